using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Ralnelin.Tests
{
	/// <summary>
	/// Each test starts from a reset world with its own persistent-data folder, and with the game's
	/// static event table emptied.
	/// </summary>
	public abstract class WorldTest : IDisposable
	{
		protected readonly string DataPath;

		protected WorldTest()
		{
			DataPath = Path.Combine(Path.GetTempPath(), "ralnelin-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(DataPath);
			Host.Reset(DataPath);
			foreach (FieldInfo field in typeof(EventManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
			{
				object table = field.GetValue(null);
				if (table is IDictionary) ((IDictionary)table).Clear();
				if (table is IList) ((IList)table).Clear();
			}
		}

		/// <summary>An inactive root to lay a scene out under: set the fields, then activate it.</summary>
		protected static GameObject SceneRoot(string name = "Scene")
		{
			GameObject root = new GameObject(name);
			root.SetActive(false);
			return root;
		}

		/// <summary>A new child object of parent holding a T.</summary>
		protected static T Child<T>(GameObject parent, string name = null) where T : Component
		{
			GameObject go = new GameObject(name ?? typeof(T).Name);
			go.transform.parent = parent.transform;
			return go.AddComponent<T>();
		}

		public void Dispose()
		{
			Host.Reset();
			try { Directory.Delete(DataPath, true); } catch (IOException) { }
		}
	}
}
