// Stand-in for the ObjectPool Unity script: CreatePool keeps recycled copies of a prefab, Spawn
// reuses one or instantiates, activates and places it, Recycle deactivates a pooled object and
// keeps it, and destroys one that came from no pool.
using System.Collections.Generic;
using UnityEngine;

public sealed class ObjectPool : MonoBehaviour
{
	static readonly Dictionary<Component, List<Component>> pools = new Dictionary<Component, List<Component>>(ReferenceEqualityComparer.Instance);
	static readonly Dictionary<GameObject, Component> spawnedFrom = new Dictionary<GameObject, Component>(ReferenceEqualityComparer.Instance);

	public static void CreatePool<T>(T prefab) where T : Component
	{
		if (prefab != null && !pools.ContainsKey(prefab)) pools[prefab] = new List<Component>();
	}

	public static T Spawn<T>(T prefab, Vector3 position) where T : Component
	{
		List<Component> pool;
		if (pools.TryGetValue(prefab, out pool))
		{
			pool.RemoveAll(c => c == null);
			if (pool.Count > 0)
			{
				T reused = (T)pool[pool.Count - 1];
				pool.RemoveAt(pool.Count - 1);
				reused.transform.localPosition = position;
				reused.gameObject.SetActive(true);
				return reused;
			}
		}
		T obj = (T)Instantiate(prefab, position, prefab.transform.localRotation);
		if (pool != null) spawnedFrom[obj.gameObject] = prefab;
		obj.gameObject.SetActive(true);
		return obj;
	}

	internal static void Recycle(Component obj)
	{
		Component prefab;
		if (spawnedFrom.TryGetValue(obj.gameObject, out prefab) && pools.ContainsKey(prefab))
		{
			if (pools[prefab].Contains(obj)) return;
			obj.transform.parent = null;
			obj.gameObject.SetActive(false);
			pools[prefab].Add(obj);
		}
		else
			Destroy(obj.gameObject);
	}
}

public static class ObjectPoolExtensions
{
	public static void Recycle<T>(this T obj) where T : Component { ObjectPool.Recycle(obj); }
}
