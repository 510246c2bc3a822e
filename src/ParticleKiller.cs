using System;
using UnityEngine;

/// <summary>
/// On effect prefabs: how long the effect lives. A pooled instance (one with a
/// PooledParticleControl) is returned to its pool after killTime by that component; any other
/// instance is destroyed here after killTime.
/// </summary>
[Serializable]
public class ParticleKiller : MonoBehaviour
{
	public float killTime;

	private float timer;

	public virtual void Update()
	{
		if (GetComponent(typeof(PooledParticleControl)) != null)
		{
			return;
		}
		timer += Time.deltaTime;
		if (timer > killTime)
		{
			Destroy(gameObject);
		}
	}
}
