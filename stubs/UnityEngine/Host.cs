// Stand-in of the Unity engine: the host, which plays the engine's part. It holds the world, steps
// frames (Start, Update, coroutines, LateUpdate, OnGUI, end of frame, destroys, scene loads) and
// resets the world between runs. A test or the start program drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static partial class Host
	{
		/// <summary>The frame step used when none is given: 30 frames a second.</summary>
		public const float DefaultStep = 1f / 30f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
		static readonly List<Object> pendingDestroys = new List<Object>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly Dictionary<string, int> levelIndexes = new Dictionary<string, int>();
		static string pendingLevel;
		static AsyncOperation pendingLevelOperation;

		/// <summary>What a scene holds, by scene name: run when the scene loads (engine scenes are not written).</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		/// <summary>Every error and exception logged since the last reset.</summary>
		public static readonly List<string> Errors = new List<string>();

		/// <summary>Called at the start of each frame, before Start and Update (devices, audio, input).</summary>
		internal static event Action FrameStarted;

		/// <summary>Called when the world is reset.</summary>
		internal static event Action WorldReset;

		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
		}

		/// <summary>Empties the world and starts again at time zero, with its own persistent-data folder when given.</summary>
		public static void Reset(string persistentDataPath = null)
		{
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			objects.Clear();
			timedDestroys.Clear();
			pendingDestroys.Clear();
			invokes.Clear();
			levelIndexes.Clear();
			pendingLevel = null;
			pendingLevelOperation = null;
			Scenes.Clear();
			Errors.Clear();
			Time.ResetClock();
			Random.InitState(0);
			Application.ResetState(persistentDataPath);
			PlayerPrefs.Reload();
			Resources.ClearCache();
			Screen.ResetState();
			if (WorldReset != null) WorldReset();
		}

		/// <summary>Runs one frame of dt seconds of unscaled time.</summary>
		public static void Step(float dt = DefaultStep)
		{
			Time.Advance(dt);
			if (FrameStarted != null) FrameStarted();

			// What was destroyed between frames (in a scene's Awake, or by the host) is gone before this frame's Start.
			DestroyPending();
			RunStarts();
			foreach (MonoBehaviour b in Behaviours())
				if (b.enabledState && b.started && !b.destroyed) Messages.Call(b, "Update");
			RunInvokes();
			RunCoroutines(false);
			foreach (MonoBehaviour b in Behaviours())
				if (b.enabledState && b.started && !b.destroyed) Messages.Call(b, "LateUpdate");
			GuiButtons.Clear();
			GuiTexts.Clear();
			foreach (MonoBehaviour b in Behaviours())
				if (b.enabledState && b.started && !b.destroyed) Messages.Call(b, "OnGUI");
			guiClick = null;
			RunCoroutines(true);

			for (int i = timedDestroys.Count - 1; i >= 0; i--)
			{
				if (Time.time >= timedDestroys[i].Value)
				{
					pendingDestroys.Add(timedDestroys[i].Key);
					timedDestroys.RemoveAt(i);
				}
			}
			DestroyPending();
			if (pendingLevel != null) LoadPendingLevel();
		}

		static void DestroyPending()
		{
			while (pendingDestroys.Count > 0)
			{
				Object o = pendingDestroys[0];
				pendingDestroys.RemoveAt(0);
				DestroyNow(o);
			}
		}

		/// <summary>Runs frames for the given seconds of unscaled time.</summary>
		public static void Run(float seconds, float dt = DefaultStep)
		{
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / dt));
			for (int i = 0; i < frames; i++) Step(dt);
		}

		/// <summary>Runs frames until the condition holds; false if it still does not after maxSeconds.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds = 60f, float dt = DefaultStep)
		{
			float elapsed = 0f;
			while (!condition())
			{
				if (elapsed > maxSeconds) return false;
				Step(dt);
				elapsed += dt;
			}
			return true;
		}

		/// <summary>The application goes to the background (true) or comes back (false).</summary>
		public static void Pause(bool paused)
		{
			Broadcast("OnApplicationPause", paused);
			Broadcast("OnApplicationFocus", !paused);
		}

		/// <summary>The application quits: OnApplicationQuit, and PlayerPrefs are written.</summary>
		public static void Quit()
		{
			Broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		static void Broadcast(string message, object value)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.awoken && !b.destroyed) Messages.Call(b, message, value);
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		/// <summary>Live objects in hierarchy order: roots in creation order, each followed by its children.</summary>
		internal static List<GameObject> LiveObjects()
		{
			List<GameObject> ordered = new List<GameObject>();
			foreach (GameObject go in objects)
				if (go.transform.parent == null && !go.destroyed && !go.suspended) AddTree(go, ordered);
			return ordered;
		}

		static void AddTree(GameObject go, List<GameObject> ordered)
		{
			ordered.Add(go);
			foreach (Transform child in go.transform.children)
				if (!child.gameObject.destroyed) AddTree(child.gameObject, ordered);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in LiveObjects())
				foreach (Component c in go.components)
					if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
			return list;
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject go in LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToArray())
					if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
			}
		}

		/// <summary>Wakes, enables and disables the behaviours of the object and its children to match their state.</summary>
		internal static void RefreshActivation(GameObject go)
		{
			if (go.isAsset || go.suspended || go.destroyed) return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (c is AudioSource) ((AudioSource)c).Refresh(active);
				if (b == null) continue;
				if (active && !b.awoken && !b.destroyed)
				{
					b.awoken = true;
					Messages.Call(b, "Awake");
				}
				if (go.destroyed) return;
				bool wanted = active && b.enabled && !b.destroyed;
				if (wanted && !b.enabledState)
				{
					b.enabledState = true;
					Messages.Call(b, "OnEnable");
				}
				else if (!wanted && b.enabledState)
				{
					b.enabledState = false;
					Messages.Call(b, "OnDisable");
				}
				if (!active) foreach (Coroutine co in b.coroutines.ToArray()) co.Stop();
			}
			foreach (Transform child in go.transform.children.ToArray()) RefreshActivation(child.gameObject);
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.started || !b.enabledState || b.destroyed) continue;
				b.started = true;
				IEnumerator routine = Messages.Call(b, "Start") as IEnumerator;
				if (routine != null) StartCoroutine(b, routine, "Start");
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine, methodName);
			owner.coroutines.Add(co);
			co.Resume();
			return co;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			List<Coroutine> all = new List<Coroutine>();
			foreach (MonoBehaviour b in Behaviours()) all.AddRange(b.coroutines);
			foreach (Coroutine co in all)
				if (!co.owner.destroyed && co.ReadyToResume(endOfFrame)) co.Resume();
		}

		internal static void ScheduleInvoke(MonoBehaviour owner, string method, float time)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time });
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (Time.time < e.due) continue;
				if (e.owner.destroyed) { invokes.Remove(e); continue; }
				invokes.Remove(e);
				if (!Messages.Send(e.owner, e.method, null))
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
			}
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t > 0f) timedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			else if (!pendingDestroys.Contains(obj)) pendingDestroys.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				go.destroyed = true;
				go.transform.SetParentRaw(null);
				objects.Remove(go);
				return;
			}
			Component component = obj as Component;
			if (component != null)
			{
				if (component is Transform) { DestroyNow(component.gameObject); return; }
				DestroyComponent(component);
				component.gameObject.components.Remove(component);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !b.destroyed)
			{
				if (b.enabledState)
				{
					b.enabledState = false;
					Messages.Call(b, "OnDisable");
				}
				if (b.awoken) Messages.Call(b, "OnDestroy");
				foreach (Coroutine co in b.coroutines.ToArray()) co.Stop();
			}
			c.destroyed = true;
		}

		internal static void RequestLevel(string levelName, AsyncOperation operation)
		{
			pendingLevel = levelName;
			pendingLevelOperation = operation;
		}

		static void LoadPendingLevel()
		{
			string levelName = pendingLevel;
			AsyncOperation operation = pendingLevelOperation;
			pendingLevel = null;
			pendingLevelOperation = null;

			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);

			int index;
			if (!levelIndexes.TryGetValue(levelName, out index))
			{
				index = levelIndexes.Count;
				levelIndexes[levelName] = index;
			}
			Application.SetLoadedLevel(levelName, index);
			Action build;
			if (Scenes.TryGetValue(levelName, out build)) build();
			if (operation != null) operation.done = true;
			Broadcast("OnLevelWasLoaded", index);
		}
	}
}
