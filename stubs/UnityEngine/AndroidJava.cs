// Stand-in of the Unity engine: the Android bridge, plain. No Java runs: every call is recorded in
// AndroidJavaObject.Calls; results are a new AndroidJavaObject when one is asked for, else default.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>Every call since the world was reset, as "Class.method(arg, ...)".</summary>
		public static readonly List<string> Calls = new List<string>();

		readonly string className;

		static AndroidJavaObject() { Host.WorldReset += Calls.Clear; }

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		public void Call(string methodName, params object[] args) { Record(methodName, args); }

		public T Call<T>(string methodName, params object[] args)
		{
			Record(methodName, args);
			return Result<T>(methodName);
		}

		public void CallStatic(string methodName, params object[] args) { Record(methodName, args); }

		public T Get<T>(string fieldName)
		{
			Record(fieldName, null);
			return Result<T>(fieldName);
		}

		public T GetStatic<T>(string fieldName)
		{
			Record(fieldName, null);
			return Result<T>(fieldName);
		}

		public void Dispose() { }

		public override string ToString() { return className; }

		void Record(string member, object[] args)
		{
			Calls.Add(className + "." + member + (args == null ? "" : "(" + string.Join(", ", args) + ")"));
		}

		static T Result<T>(string member)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(member);
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
