// Stand-in of the Unity engine: delivers messages (engine messages and SendMessage) to the method of
// that name, of any access, declared with or without its one parameter.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Looks up a message method by name in the type and then its base classes, taking at most one
	/// parameter and, within the nearest class that has one, the fewest; it caches misses too and
	/// invokes it, logging exceptions instead of throwing.
	/// </summary>
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string methodName)
		{
			MethodInfo found;
			lock (cache)
			{
				if (cache.TryGetValue((type, methodName), out found)) return found;
			}
			for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != methodName || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
					if (found == null || m.GetParameters().Length < found.GetParameters().Length) found = m;
				}
			}
			lock (cache) { cache[(type, methodName)] = found; }
			return found;
		}

		/// <summary>Calls the message if the target declares it; exceptions are logged as Unity does.</summary>
		internal static object Call(object target, string methodName, object value = null)
		{
			MethodInfo m = Find(target.GetType(), methodName);
			if (m == null) return null;
			return Run(target, m, value);
		}

		internal static bool Send(object target, string methodName, object value)
		{
			MethodInfo m = Find(target.GetType(), methodName);
			if (m == null) return false;
			Run(target, m, value);
			return true;
		}

		internal static object Invoke(object target, string methodName, object value)
		{
			MethodInfo m = Find(target.GetType(), methodName);
			if (m == null) return null;
			return Run(target, m, value);
		}

		static object Run(object target, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args;
			if (ps.Length == 0) args = null;
			else
			{
				Type pt = ps[0].ParameterType;
				if (value == null && pt.IsValueType) value = Activator.CreateInstance(pt);
				args = new object[] { value };
			}
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return null;
		}
	}
}
