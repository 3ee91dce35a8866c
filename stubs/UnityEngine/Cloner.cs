// Stand-in for the Unity 4 engine API (UnityEngine): Instantiate. Deep-copies a GameObject with its
// children and components; serialized fields (public or [SerializeField]) are copied, references
// into the copied hierarchy are re-pointed to the copies, other fields keep their initial values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Builds the whole copy tree before copying any fields, so every copied object is already in
	/// map when references are re-pointed. Unlike Unity, a field whose type is a serializable class
	/// keeps null here when the source holds null.
	/// </summary>
	internal static class Cloner
	{
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			Transform t = copy.transform;
			t.m_LocalPosition = position ?? source.transform.position;
			t.m_LocalRotation = rotation.HasValue ? rotation.Value.Safe() : source.transform.rotation;
			t.m_LocalScale = source.transform.lossyScale;
			Engine.ChangeLive(copy, () => copy.m_IsPrefab = false);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = GameObject.CreatePrefab(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.m_Active = source.m_Active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.m_Children)
			{
				GameObject cc = CopyTree(child.gameObject, map);
				cc.m_IsPrefab = false;
				cc.transform.m_Parent = copy.transform;
				copy.transform.m_Children.Add(cc.transform);
			}
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)))
						Set(f, to, CopyValue(f.GetValue(from), map));
		}

		static readonly object Skip = new object();

		/// <summary>A value Unity would not serialize is left at the copy's own initial value.</summary>
		static void Set(FieldInfo f, object target, object value)
		{
			if (value != Skip) f.SetValue(target, value);
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
				case string _: return value;
				case Array a:
					Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) { object v = CopyValue(a.GetValue(i), map); na.SetValue(v == Skip ? null : v, i); }
					return na;
				case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
					IList nl = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in l) { object v = CopyValue(item, map); nl.Add(v == Skip ? null : v); }
					return nl;
			}
			Type type = value.GetType();
			if (type.IsValueType) return value;
			if (!type.IsDefined(typeof(SerializableAttribute)) || value is IEnumerable || value is Delegate) return Skip;
			object copy = Activator.CreateInstance(type, true);
			// Every field of a nested serializable object is copied here, private ones too, while
			// Unity copies only public or [SerializeField] ones.
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsDefined(typeof(NonSerializedAttribute))) Set(f, copy, CopyValue(f.GetValue(value), map));
			return copy;
		}
	}
}
