/*
 * Singleton component that keeps game objects under group names. The instance is created on first
 * access if none exists. The groups map names to lists, while a flat list of every registered
 * object stops any object from joining more than one group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Utils
{
	/// <summary>
	/// アイテム管理.
	/// </summary>
	public class GameObjectGroupManager : MonoBehaviour
	{
		//staticフィールド.
		private static GameObjectGroupManager instance;

		//メンバ変数.
		protected Dictionary<string, List<GameObject>> groups;
		/// <summary>
		/// Objects already in this list are refused by RegisterGroup, so each object sits in at
		/// most one group.
		/// </summary>
		protected List<GameObject> gameObjects;
		
		/// <summary>
		/// The instance.
		/// </summary>
		public static GameObjectGroupManager Instance
		{
			get
			{
				// AddComponent runs Awake here, so instance and both collections are set before
				// returning.
				if(instance == null)
				{
					instance = new GameObject("[GameObject Group Manager]").AddComponent<GameObjectGroupManager>();
				}
				
				return instance;
			}
		}
		
		protected virtual void Awake ()
		{
			instance = this;
			this.groups = new Dictionary<string, List<GameObject>>();
			this.gameObjects = new List<GameObject>();
		}

		protected virtual void OnDestroy ()
		{
			this.groups = null;
			this.gameObjects = null;
		}
		
		public void RegisterGroup(string groupName, GameObject go)
		{
			if(string.IsNullOrEmpty(groupName) || go == null || this.gameObjects.Contains(go))
				return;
			
			List<GameObject> list = null;
			if(!this.groups.TryGetValue(groupName, out list))
			{
				list = new List<GameObject>();
				this.groups.Add(groupName, list);
			}
			
			list.Add(go);
			this.gameObjects.Add(go);
		}
		
		public void UnregisterGroup(string groupName, GameObject go)
		{
			if(string.IsNullOrEmpty(groupName) || go == null || !this.groups.ContainsKey(groupName) || !this.gameObjects.Contains(go))
				return;
			
			// An emptied list stays in the dictionary, so its name later yields that empty list.
			List<GameObject> list = this.groups[groupName];
			list.Remove(go);
			
			this.gameObjects.Remove(go);
		}		
		
		public List<GameObject> GetGameObjectsByGroup(string groupName)
		{
			// Callers get the stored list itself, so changes to it change the group; unknown names
			// get a new empty list.
			if(this.groups.ContainsKey(groupName))
				return this.groups[groupName];
			else
				return new List<GameObject>(0);
		}
	}
}
