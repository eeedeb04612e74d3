/*
 * Groups toggle buttons on top of GameObjectGroupManager and keeps one object value per group
 * name. Instance creates the manager on its own GameObject on first use, and Awake points the
 * singleton at whichever manager wakes. Selecting a button calls SetSelected on every ToggleButton
 * in its group, passing true only for the given one. Group members without a ToggleButton
 * component are skipped.
 */
using System.Collections.Generic;
using Common.Utils;

namespace ralnelin.ui{
	public class ToggleButtonGroupManager : GameObjectGroupManager {

		private static ToggleButtonGroupManager instance;

		private Dictionary<string, object> sharedDatas;

		public static ToggleButtonGroupManager Instance {
			get {
				if(instance == null) {
					// The name is only the label of the GameObject created on first access.
					UnityEngine.GameObject toggleButtonGroupManagerObj = new UnityEngine.GameObject("[UI Costume Button Manager]");
					instance = toggleButtonGroupManagerObj.AddComponent<ToggleButtonGroupManager>();
				}
				return instance;
			}
		}

		protected override void Awake () {
			base.Awake();
			// A manager placed in a scene also claims the singleton here, replacing any earlier
			// one.
			instance = this;
			sharedDatas = new Dictionary<string, object>();
		}

		protected override void OnDestroy () {
			base.OnDestroy();
			sharedDatas = null;
		}
		
		public List<ToggleButton> GetToggleButtonsByGroupName (string groupName) {
			List<ToggleButton> toggleButtonList = new List<ToggleButton>();
			List<UnityEngine.GameObject> buttons = GetGameObjectsByGroup(groupName);
			for(int i = 0, size = buttons.Count; i < size; i++) {
				ToggleButton toggleButton = buttons[i].GetComponent<ToggleButton>();
				if(toggleButton != null)
					toggleButtonList.Add(toggleButton);
			}
			return toggleButtonList;
		}

		public void SelectToggleButton (string groupName, ToggleButton button) {
			List<UnityEngine.GameObject> buttons = GetGameObjectsByGroup(groupName);
			for(int i = 0, size = buttons.Count; i < size; i++) {
				ToggleButton toggleButton = buttons[i].GetComponent<ToggleButton>();
				if(toggleButton != null) {
					// The data arguments (true, true) reach SetSelected. UICostumeButton reads the
					// first as playEffect, so a selection through the manager plays the fade.
					toggleButton.SetSelected(toggleButton == button, true, true);
				}
			}
		}

		public void DeselectAllToggleButtons (string groupName) {
			List<UnityEngine.GameObject> buttons = GetGameObjectsByGroup(groupName);
			for(int i = 0, size = buttons.Count; i < size; i++) {
				ToggleButton toggleButton = buttons[i].GetComponent<ToggleButton>();
				if(toggleButton != null) {
					toggleButton.SetSelected(false, true, true);
				}
			}
		}

		public void SetSharedData (string groupName, object data) {
			// A null or empty group name stores nothing. A value set again for the same group
			// replaces the old one.
			if(!string.IsNullOrEmpty(groupName)) {
				if(sharedDatas.ContainsKey(groupName)) {
					sharedDatas[groupName] = data;
				} else {
					sharedDatas.Add(groupName, data);
				}
			}
		}

		/// <summary>
		/// Returns null for an empty name, an unknown group, or a stored null.
		/// </summary>
		public object GetSharedData (string groupName) {
			if(!string.IsNullOrEmpty(groupName) && sharedDatas.ContainsKey(groupName)) {
				return sharedDatas[groupName];
			}
			return null;
		}
	}
}
