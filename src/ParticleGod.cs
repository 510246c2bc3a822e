using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pooled stand-ins for Object.Instantiate and Object.Destroy, for effects and other objects that
/// are spawned often. Each prefab keeps a pool of inactive instances; Instantiate reuses one when it
/// can, and Destroy deactivates an instance and returns it to its prefab's pool. Every instance
/// carries a PooledParticleControl that knows its prefab (its per-instance half).
/// </summary>
public static class ParticleGod
{
	private static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

	/// <summary>
	/// prefab is a GameObject or a component on one (a ParticleSystem). A reused instance is moved,
	/// turned and re-enabled, so its OnEnable restarts it.
	/// </summary>
	public static GameObject Instantiate(Object prefab, Vector3 position, Quaternion rotation)
	{
		GameObject prefabObject = prefab as GameObject;
		if (prefabObject == null)
		{
			prefabObject = ((Component)prefab).gameObject;
		}
		List<GameObject> pool = null;
		GameObject instance = null;
		if (pools.TryGetValue(prefabObject, out pool))
		{
			// Instances destroyed with their scene are dropped.
			while (pool.Count > 0 && instance == null)
			{
				instance = pool[pool.Count - 1];
				pool.RemoveAt(pool.Count - 1);
			}
		}
		if (instance != null)
		{
			instance.transform.position = position;
			instance.transform.rotation = rotation;
			instance.SetActive(true);
		}
		else
		{
			instance = (GameObject)Object.Instantiate(prefabObject, position, rotation);
		}
		PooledParticleControl pooled = (PooledParticleControl)instance.GetComponent(typeof(PooledParticleControl));
		if (pooled == null)
		{
			pooled = (PooledParticleControl)instance.AddComponent(typeof(PooledParticleControl));
		}
		pooled.myPrefab = prefabObject;
		return instance;
	}

	/// <summary>
	/// Returns instance to the pool of prefab. Without a prefab the instance cannot be reused and is
	/// destroyed.
	/// </summary>
	public static void Destroy(GameObject instance, GameObject prefab)
	{
		if (prefab == null)
		{
			Object.Destroy(instance);
			return;
		}
		List<GameObject> pool = null;
		if (!pools.TryGetValue(prefab, out pool))
		{
			pool = new List<GameObject>();
			pools.Add(prefab, pool);
		}
		instance.SetActive(false);
		if (pool.IndexOf(instance) == -1)
		{
			pool.Add(instance);
		}
	}
}
