/*
 * Pulls an object into the vacuum nozzle with shaking over half a second. It then sets
 * BossControl.eatingStun and destroys itself. The two curves control progress along the path and
 * the shake strength.
 */
using System;
using UnityEngine;

[Serializable]
public class VacuumedStunControl : MonoBehaviour
{
	public AnimationCurve shakeCurve;

	public float shakeAmount;

	public AnimationCurve positionCurve;

	private float animTimer;

	private Vector3 startPosition;

	public VacuumedStunControl()
	{
	}

	public virtual void Start()
	{
		startPosition = Vector3.zero;
	}

	public virtual void Update()
	{
		// A zero startPosition means it has not been captured yet, so the first Update records
		// where the object is.
		if (startPosition == Vector3.zero)
		{
			startPosition = transform.position;
		}
		// Dividing by 0.5 makes animTimer reach 1 after half a second.
		animTimer += Time.deltaTime / 0.5f;
		transform.position = Vector3.Lerp(startPosition, BossControl.vacuumNozzlePosition, positionCurve.Evaluate(animTimer));
		// The jitter is added after the lerp, so the path itself stays smooth while the drawn
		// position shakes.
		transform.position = transform.position + (UnityEngine.Random.insideUnitSphere * shakeAmount * shakeCurve.Evaluate(animTimer));
		if (!(animTimer <= 1f))
		{
			BossControl.eatingStun = true;
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
