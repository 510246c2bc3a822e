using System;
using UnityEngine;

/// <summary>
/// Added to a smashed obstacle once its colliders are off: the smash effect plays at its place,
/// turned by rotation (the direction the debris flies), and the obstacle is destroyed.
/// </summary>
[Serializable]
public class ObstacleSmash : MonoBehaviour
{
	[NonSerialized]
	public ParticleSystem particleEffect;

	[NonSerialized]
	public Quaternion rotation = Quaternion.identity;

	public virtual void Start()
	{
		ParticleGod.Instantiate(particleEffect, transform.position, rotation);
		Destroy(gameObject);
	}
}
