using System;
using UnityEngine;

/// <summary>
/// A ghost copy of an object that teleports. It slides by targetOffset (from the old place toward
/// the new one; zero for the copy left at the new place) while shrinking away, then is destroyed.
/// </summary>
[Serializable]
public class TeleportBlockControl : MonoBehaviour
{
	public Vector3 targetOffset;

	// Seconds the ghost lasts.
	private float ghostTime = 0.4f;

	private float timer;

	private Vector3 startPosition;

	private Vector3 startScale;

	public virtual void Start()
	{
		startPosition = transform.position;
		startScale = transform.localScale;
	}

	public virtual void Update()
	{
		timer += Time.deltaTime / ghostTime;
		if (timer >= 1f)
		{
			Destroy(gameObject);
			return;
		}
		transform.position = startPosition + targetOffset * timer;
		transform.localScale = startScale * (1f - timer);
	}
}
