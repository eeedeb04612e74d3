// Stand-in of the Unity engine (UnityEngine.Object and the attributes): a plain engine for the game's
// scripts to run on. A destroyed object compares equal to null, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Object gives each instance an id for hashing and a destroyed flag that makes the equality
	/// operators and the bool conversion treat it as null; creating, destroying and finding objects
	/// are handed to Cloner and Host.
	/// </summary>
	public class Object
	{
		static int nextInstanceId = 1;
		readonly int instanceId = nextInstanceId++;
		string objectName = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public override bool Equals(object other) { return this == (other as Object); }

		public override int GetHashCode() { return instanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, position, rotation);
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Host.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			Host.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.dontDestroyOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Host.FindObjects(type)) return o;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (Object o in Host.FindObjects(typeof(T))) found.Add((T)o);
			return found.ToArray();
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			// As Unity's serializer: serialized lists and arrays start empty, not null.
			foreach (System.Reflection.FieldInfo f in Cloner.SerializedFields(type))
				if (f.GetValue(so) == null && (f.FieldType.IsArray || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))))
					f.SetValue(so, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
			// Only OnEnable is sent here, whereas Unity sends Awake and then OnEnable to a newly
			// created ScriptableObject.
			Messages.Call(so, "OnEnable");
			return so;
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
