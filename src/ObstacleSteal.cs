using System;
using UnityEngine;

/// <summary>
/// Added to a stolen obstacle once its colliders are off: the steal effect plays where it stood,
/// and the obstacle flies into the hero, shrinking as it goes, then is destroyed.
/// </summary>
[Serializable]
public class ObstacleSteal : MonoBehaviour
{
	[NonSerialized]
	public ParticleSystem particleEffect;

	[NonSerialized]
	public Transform hero;

	// Seconds from the steal until the obstacle reaches the hero.
	private float stealTime = 0.35f;

	private float timer;

	private Vector3 startPosition;

	private Vector3 startScale;

	public virtual void Start()
	{
		startPosition = transform.position;
		startScale = transform.localScale;
		ParticleGod.Instantiate(particleEffect, transform.position, Quaternion.Euler(-90f, 0f, 0f));
	}

	public virtual void Update()
	{
		timer += Time.deltaTime / stealTime;
		if (timer >= 1f)
		{
			Destroy(gameObject);
			return;
		}
		// Eased in, so the pull speeds up toward the hero.
		transform.position = Vector3.Lerp(startPosition, hero.position + Vector3.up * 0.5f, timer * timer);
		transform.localScale = startScale * (1f - timer);
	}
}
