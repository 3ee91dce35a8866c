// Stand-in for the Unity 4 engine API (UnityEngine): message dispatch by name. A method is looked
// up on the most derived class first, private ones included, walking up to the base classes, so a
// subclass's private Update hides the base's.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static MethodInfo Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) { found = m; break; }
				if (found != null) break;
			}
			cache[(type, name)] = found;
			return found;
		}

		internal static bool Has(MonoBehaviour target, string name, int args)
		{
			MethodInfo m = Find(target.GetType(), name);
			return m != null && m.GetParameters().Length == args;
		}

		/// <summary>Calls the method with the value when it takes one parameter; false when there is
		/// no such method.</summary>
		internal static bool Send(MonoBehaviour target, string name, object value)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return false;
			Invoke(target, m, value);
			return true;
		}

		internal static object Call(MonoBehaviour target, string name, object value)
		{
			MethodInfo m = Find(target.GetType(), name);
			return m == null ? null : Invoke(target, m, value);
		}

		static object Invoke(MonoBehaviour target, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException ex)
			{
				Debug.LogError(ex.InnerException.GetType().Name + ": " + ex.InnerException.Message + " in " + target.GetType().Name + "." + m.Name + "\n" + ex.InnerException.StackTrace);
				return null;
			}
		}
	}
}
