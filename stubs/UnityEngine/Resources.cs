// Stand-in of the Unity engine: Resources.Load reads the Resources folder beside the program.
// .txt/.csv/.bytes give a TextAsset, .wav an AudioClip, .png a Texture2D, and .json either a
// ScriptableObject (its serialized fields by name; "$type" names the class when the caller does
// not) or a prefab (an object tree: "name", "components" with their fields, "children").
// A prefab is an asset: it is not in the world until it is instantiated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Load tries the registered extensions in turn, reads the first matching file that exists,
	/// caches the asset by path plus extension, and returns it only if it suits the wanted type, or
	/// a prefab's component when a component type is asked; when a loader returns null or the type
	/// does not fit, the next extension is tried. JsonAssets builds a prefab by first creating
	/// every object and component in the tree, then filling their fields from the collected JSON.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		/// <summary>Loaders by file extension: (resource path, file bytes, wanted type) to asset.</summary>
		internal static readonly Dictionary<string, Func<string, byte[], Type, Object>> FileLoaders = new Dictionary<string, Func<string, byte[], Type, Object>>
		{
			{ ".json", JsonAssets.Load },
			{ ".txt", LoadText },
			{ ".csv", LoadText },
			{ ".bytes", LoadText },
			{ ".wav", (path, bytes, type) => AudioClip.FromWav(bytes, Path.GetFileName(path)) },
			{ ".png", (path, bytes, type) => Texture2D.FromImage(bytes, Path.GetFileName(path)) },
			{ ".jpg", (path, bytes, type) => Texture2D.FromImage(bytes, Path.GetFileName(path)) },
		};

		public static string RootPath { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path)) return null;
			foreach (KeyValuePair<string, Func<string, byte[], Type, Object>> loader in FileLoaders)
			{
				string file = Path.Combine(RootPath, path + loader.Key);
				if (!File.Exists(file)) continue;
				string key = path + loader.Key;
				Object asset;
				// A cached asset that has been destroyed compares equal to null, so it is loaded
				// again and replaces the cache entry.
				if (!cache.TryGetValue(key, out asset) || asset == null)
				{
					asset = loader.Value(path, File.ReadAllBytes(file), systemTypeInstance);
					if (asset == null) continue;
					if (string.IsNullOrEmpty(asset.name)) asset.name = Path.GetFileName(path);
					cache[key] = asset;
				}
				Object typed = Typed(asset, systemTypeInstance);
				if (typed != null) return typed;
			}
			return null;
		}

		static Object Typed(Object asset, Type type)
		{
			if (type.IsInstanceOfType(asset)) return asset;
			GameObject prefab = asset as GameObject;
			if (prefab != null && typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
			if (asset is TextAsset && type == typeof(Object)) return asset;
			return null;
		}

		static Object LoadText(string path, byte[] bytes, Type type)
		{
			return new TextAsset(bytes);
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Nothing is unloaded here and the operation is done at once, unlike Unity, which
			// frees unused assets over the following frames.
			AsyncOperation operation = new AsyncOperation();
			operation.done = true;
			return operation;
		}

		internal static void ClearCache() { cache.Clear(); }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset(byte[] bytes) { data = bytes; }

		public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); }

		public string text { get { return System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }

		public byte[] bytes { get { return data; } }
	}

	/// <summary>Reads the JSON form of assets and prefabs into objects.</summary>
	internal static class JsonAssets
	{
		internal static Object Load(string path, byte[] bytes, Type wanted)
		{
			using (JsonDocument doc = JsonDocument.Parse(bytes, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
			{
				JsonElement root = doc.RootElement;
				if (root.TryGetProperty("components", out _) || root.TryGetProperty("children", out _))
				{
					List<KeyValuePair<object, JsonElement>> pending = new List<KeyValuePair<object, JsonElement>>();
					GameObject prefab = BuildPrefab(root, null, pending);
					foreach (KeyValuePair<object, JsonElement> p in pending) Populate(p.Key, p.Value);
					return prefab;
				}
				if (typeof(TextAsset) == wanted) return new TextAsset(bytes);
				Type type = wanted;
				JsonElement typeName;
				if (root.TryGetProperty("$type", out typeName)) type = FindType(typeName.GetString());
				if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract) return null;
				ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(type, true);
				asset.name = Path.GetFileName(path);
				Populate(asset, root);
				Messages.Call(asset, "OnEnable");
				return asset;
			}
		}

		static GameObject BuildPrefab(JsonElement json, Transform parent, List<KeyValuePair<object, JsonElement>> pending)
		{
			JsonElement v;
			GameObject go = new GameObject(json.TryGetProperty("name", out v) ? v.GetString() : "GameObject", true);
			if (json.TryGetProperty("active", out v) && !v.GetBoolean()) go.SetActive(false);
			if (json.TryGetProperty("tag", out v)) go.tag = v.GetString();
			go.transform.SetParentRaw(parent);
			if (json.TryGetProperty("position", out v)) go.transform.localPosition = (Vector3)Convert(v, typeof(Vector3));
			if (json.TryGetProperty("scale", out v)) go.transform.localScale = (Vector3)Convert(v, typeof(Vector3));
			if (json.TryGetProperty("components", out v))
			{
				foreach (JsonElement c in v.EnumerateArray())
				{
					Type type = FindType(c.GetProperty("$type").GetString());
					if (type == null) throw new InvalidDataException("Unknown component type " + c.GetProperty("$type").GetString());
					Component component = type == typeof(Transform) ? go.transform : go.CreateComponent(type);
					pending.Add(new KeyValuePair<object, JsonElement>(component, c));
				}
			}
			if (json.TryGetProperty("children", out v))
				foreach (JsonElement child in v.EnumerateArray()) BuildPrefab(child, go.transform, pending);
			return go;
		}

		internal static Type FindType(string name)
		{
			Type found = null;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = assembly.GetType(name, false);
				if (t != null) return t;
				if (found != null) continue;
				try
				{
					foreach (Type each in assembly.GetTypes())
						if (each.Name == name) { found = each; break; }
				}
				catch (ReflectionTypeLoadException) { }
			}
			return found;
		}

		/// <summary>Sets the object's serialized fields from the JSON object's properties of the same name.</summary>
		internal static void Populate(object target, JsonElement json)
		{
			foreach (FieldInfo f in Cloner.SerializedFields(target.GetType()))
			{
				JsonElement v;
				if (json.TryGetProperty(f.Name, out v)) f.SetValue(target, Convert(v, f.FieldType));
			}
			Behaviour behaviour = target as Behaviour;
			JsonElement enabled;
			if (behaviour != null && json.TryGetProperty("enabled", out enabled)) behaviour.enabled = enabled.GetBoolean();
		}

		static object Convert(JsonElement v, Type type)
		{
			if (v.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (type == typeof(bool)) return v.GetBoolean();
			if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt32());
			if (type.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), type, System.Globalization.CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(type)) return Resources.Load(v.GetString(), type);
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				List<object> items = new List<object>();
				foreach (JsonElement item in v.EnumerateArray()) items.Add(Convert(item, element));
				Array array = Array.CreateInstance(element, items.Count);
				for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement item in v.EnumerateArray()) list.Add(Convert(item, type.GetGenericArguments()[0]));
				return list;
			}
			object value = Activator.CreateInstance(type, true);
			if (v.ValueKind == JsonValueKind.Array)
			{
				int i = 0;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					if (i >= v.GetArrayLength()) break;
					f.SetValue(value, Convert(v[i++], f.FieldType));
				}
				return value;
			}
			if (type.IsValueType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					JsonElement fv;
					if (v.TryGetProperty(f.Name, out fv)) f.SetValue(value, Convert(fv, f.FieldType));
				}
				return value;
			}
			Populate(value, v);
			return value;
		}
	}
}
