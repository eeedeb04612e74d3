// Stand-in of the Unity engine: Time, Debug, Application, PlayerPrefs, Screen and the small
// settings classes. Time is game time stepped by Host; PlayerPrefs persist in a file under
// Application.persistentDataPath, the folder named by RALNELIN_DATA.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		static float timeScaleValue = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// No smoothing here: smoothDeltaTime is the last frame's deltaTime, where Unity averages
		/// it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return timeScaleValue; }
			set { timeScaleValue = value < 0f ? 0f : value; }
		}

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScaleValue;
			time += deltaTime;
			realtimeSinceStartup += dt;
		}

		internal static void ResetClock()
		{
			timeScaleValue = 1f;
			time = 0f;
			deltaTime = 0f;
			unscaledDeltaTime = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Always true in this stub, while Unity gives true only in the editor and in development
		/// builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

		/// <summary>
		/// Besides printing, errors and exceptions are added to Host.Errors, which Unity does not
		/// have; the tests assert that this list is empty.
		/// </summary>
		public static void LogError(object message)
		{
			Host.Errors.Add(Convert.ToString(message));
			Console.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Host.Errors.Add(exception.ToString());
			Console.WriteLine("Exception: " + exception);
		}

		/// <summary>Pauses the editor; the player goes on.</summary>
		public static void Break() { Log("Debug.Break"); }
	}

	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11
	}

	public enum ThreadPriority
	{
		BelowNormal = 1,
		Normal = 2
	}

	public enum UserAuthorization
	{
		WebCam = 1,
		Microphone = 2
	}

	public static class Application
	{
		static string persistentPath;

		public static string loadedLevelName { get; private set; } = "";
		public static int loadedLevel { get; private set; }
		/// <summary>
		/// Fixed at Android here, and isPlaying is fixed at true, while Unity reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

		/// <summary>The folder named by RALNELIN_DATA, else a "ralnelin" folder under the user's local data folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (persistentPath == null)
				{
					string fromEnvironment = Environment.GetEnvironmentVariable("RALNELIN_DATA");
					persistentPath = !string.IsNullOrEmpty(fromEnvironment) ? fromEnvironment
						: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "ralnelin");
				}
				Directory.CreateDirectory(persistentPath);
				return persistentPath;
			}
		}

		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

		public static void LoadLevel(string name) { Host.RequestLevel(name, null); }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation operation = new AsyncOperation();
			Host.RequestLevel(name, operation);
			return operation;
		}

		/// <summary>
		/// Only logs the URL, while Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
		{
			AsyncOperation operation = new AsyncOperation();
			operation.done = true;
			return operation;
		}

		/// <summary>
		/// True for every mode without asking, while Unity reports whether the user has granted
		/// that authorization.
		/// </summary>
		public static bool HasUserAuthorization(UserAuthorization mode) { return true; }

		internal static void SetLoadedLevel(string name, int index)
		{
			loadedLevelName = name;
			loadedLevel = index;
		}

		internal static void ResetState(string dataPath)
		{
			persistentPath = dataPath;
			loadedLevelName = "";
			loadedLevel = 0;
			targetFrameRate = -1;
			backgroundLoadingPriority = ThreadPriority.Normal;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null) Load();
				return values;
			}
		}

		static void Load()
		{
			values = new Dictionary<string, object>();
			string path = FilePath;
			if (!File.Exists(path)) return;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
			{
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
				{
					JsonElement typed = p.Value;
					string kind = typed.GetProperty("type").GetString();
					JsonElement v = typed.GetProperty("value");
					if (kind == "int") values[p.Name] = v.GetInt32();
					else if (kind == "float") values[p.Name] = v.GetSingle();
					else values[p.Name] = v.GetString();
				}
			}
		}

		/// <summary>Forgets what is in memory; the next access reads the file of the current data folder.</summary>
		internal static void Reload() { values = null; }

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static string GetString(string key) { return GetString(key, ""); }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
				{
					writer.WriteStartObject();
					foreach (KeyValuePair<string, object> pair in Values)
					{
						writer.WriteStartObject(pair.Key);
						if (pair.Value is int) { writer.WriteString("type", "int"); writer.WriteNumber("value", (int)pair.Value); }
						else if (pair.Value is float) { writer.WriteString("type", "float"); writer.WriteNumber("value", (float)pair.Value); }
						else { writer.WriteString("type", "string"); writer.WriteString("value", (string)pair.Value); }
						writer.WriteEndObject();
					}
					writer.WriteEndObject();
				}
				File.WriteAllBytes(FilePath, stream.ToArray());
			}
		}
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static int sleepTimeout { get; set; }

		/// <summary>
		/// Only stores the size and ignores the full-screen flag, while Unity also switches
		/// full-screen mode.
		/// </summary>
		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
		}

		internal static void ResetState()
		{
			SetResolution(1280, 720, true);
			sleepTimeout = SleepTimeout.SystemSetting;
		}

		static Screen() { ResetState(); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class QualitySettings
	{
		public static int antiAliasing { get; set; }
	}
}
