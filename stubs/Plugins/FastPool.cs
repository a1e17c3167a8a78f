// Stand-in of the FastPool plug-in (object pools): FastPoolManager.GetPool(prefab) gives the
// prefab's pool (made on first use), whose FastInstantiate hands out a new clone of the prefab.
// The game never gives clones back to a pool, so a pool never has a free one to hand out again.
using System.Collections.Generic;
using UnityEngine;

public class FastPool
{
	public readonly GameObject SourcePrefab;

	public FastPool(GameObject prefab)
	{
		SourcePrefab = prefab;
	}

	public GameObject FastInstantiate()
	{
		return (GameObject)Object.Instantiate(SourcePrefab);
	}

	public T FastInstantiate<T>() where T : Component
	{
		return FastInstantiate().GetComponent<T>();
	}
}

public static class FastPoolManager
{
	static readonly Dictionary<object, FastPool> pools = new Dictionary<object, FastPool>(ReferenceEqualityComparer.Instance);

	// Called as FastPoolManager.GetPool(prefab) and as prefab.GetPool(true).
	public static FastPool GetPool(this Component prefab, bool createIfNotExists = true)
	{
		GameObject go = prefab.gameObject;
		FastPool pool;
		if (!pools.TryGetValue(go, out pool) && createIfNotExists)
		{
			pool = new FastPool(go);
			pools[go] = pool;
		}
		return pool;
	}
}
