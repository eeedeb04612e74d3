// Stand-in of the Unity engine: Instantiate. The object tree is cloned; serialized fields (public or
// [SerializeField]) are copied, references into the cloned tree point at the clones, and other
// fields start fresh, as Unity's serialization does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceObject = original as GameObject;
			if (sourceObject == null && original is Component) sourceObject = ((Component)original).gameObject;
			if (sourceObject == null)
			{
				Dictionary<object, object> single = new Dictionary<object, object>();
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				single[original] = copy;
				CopySerializedFields(original, copy, single);
				copy.name = original.name + "(Clone)";
				if (copy is ScriptableObject) Messages.Call(copy, "OnEnable");
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>();
			List<GameObject> created = new List<GameObject>();
			GameObject root = CloneTree(sourceObject, null, map, created);
			root.name = sourceObject.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform)) CopySerializedFields(pair.Key, pair.Value, map);
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			foreach (GameObject go in created) go.suspended = false;
			Host.RefreshActivation(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<GameObject> created)
		{
			GameObject go = new GameObject(source.name, false);
			go.suspended = true;
			created.Add(go);
			map[source] = go;
			map[source.transform] = go.transform;
			go.tag = source.tag;
			go.layer = source.layer;
			if (!source.activeSelf) go.SetActive(false);
			go.transform.SetParentRaw(parent);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = go.CreateComponent(c.GetType());
				if (c is Behaviour) ((Behaviour)copy).enabled = ((Behaviour)c).enabled;
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map, created);
			return go;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
			return IsSerializableType(f.FieldType);
		}

		internal static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			// A jagged array or a list of arrays or lists counts as serialized here and is copied
			// in full, unlike Unity, whose serializer skips fields whose elements are themselves
			// arrays or lists.
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericType) return false;
			if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
			return t.IsSerializable;
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) yield return f;
		}

		static void CopySerializedFields(object source, object target, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SerializedFields(source.GetType()))
				f.SetValue(target, CloneValue(f.GetValue(source), f.FieldType, map));
		}

		static object CloneValue(object value, Type type, Dictionary<object, object> map)
		{
			// A null array, list or serializable class stays null in the clone, unlike Unity,
			// whose serialization gives such a field an empty array or list or a newly constructed
			// instance.
			if (value == null) return null;
			if (value is Object)
			{
				object mapped;
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			if (value is string || type.IsPrimitive || type.IsEnum || type.IsValueType) return value;
			if (type.IsArray)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) copy.SetValue(CloneValue(source.GetValue(i), type.GetElementType(), map), i);
				return copy;
			}
			if (value is IList)
			{
				Type element = type.GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) copy.Add(CloneValue(item, element, map));
				return copy;
			}
			object clone = Activator.CreateInstance(value.GetType(), true);
			CopySerializedFields(value, clone, map);
			return clone;
		}
	}
}
