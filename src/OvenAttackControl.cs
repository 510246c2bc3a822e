/*
 * Drives a short oven blast that can hit the player and fades its flickering shells over one
 * second. After that it hands the object back to the particle pool. Setup is deferred from
 * OnEnable to the first Update after each enable. The trigger callbacks set a flag that Update
 * reads.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class OvenAttackControl : MonoBehaviour
{
	public Transform shellContainer;

	private float timer;

	private Vector3 startPosition;

	private bool hittingPlayer;

	private Renderer[] shells;

	private bool doneLateEnable;

	public OvenAttackControl()
	{
	}

	public virtual void OnEnable()
	{
		// Clearing this makes the next Update rerun LateEnable, so a reused pooled instance starts
		// fresh.
		doneLateEnable = false;
	}

	public virtual void LateEnable()
	{
		timer = 0;
		hittingPlayer = false;
		startPosition = shellContainer.position;
		// The shell renderers are cached once per enable and reused every frame for the flicker.
		shells = shellContainer.GetComponentsInChildren<Renderer>();
	}

	public virtual void Update()
	{
		if (!doneLateEnable)
		{
			doneLateEnable = true;
			LateEnable();
		}
		int i = default(int);
		timer += Time.deltaTime;
		// While the player is touching the blast in the first 0.25 s, every frame deals 666 damage
		// and adds shake. The flag is set by the trigger callbacks and cleared only in LateEnable.
		if (!(timer >= 0.25f) && hittingPlayer && !PlayerControl.dead)
		{
			CameraControl.shake += 5f;
			PlayerControl.health -= 666f;
		}
		if (!GodControl.paused)
		{
			// f shrinks from 1 to 0 over the first second, then is clamped and raised to 0.75. For
			// example, timer 0.5 gives 0.5^0.75 ≈ 0.59, which scales the shells' y and z.
			float f = 1f - timer;
			if (!(f <= 1f))
			{
				f = 1f;
			}
			if (!(f >= 0))
			{
				f = 0;
			}
			f = Mathf.Pow(f, 0.75f);
			i = 0;
			for (; i < Extensions.get_length(shells); i++)
			{
				Color color = shells[i].material.GetColor("_TintColor");
				color.a = UnityEngine.Random.Range(0.1f, 0.4f);
				shells[i].material.SetColor("_TintColor", color);
				shells[i].transform.localScale = new Vector3(UnityEngine.Random.Range(80f, 100f), UnityEngine.Random.Range(100f, 200f) * f, UnityEngine.Random.Range(100f, 200f) * f);
				shells[i].transform.localPosition = UnityEngine.Random.insideUnitSphere * 0.5f;
			}
		}
		if (!(timer <= 1f))
		{
			// After one second the object goes back to the pool under the prefab recorded by its
			// PooledParticleControl.
			ParticleGod.Destroy(gameObject, ((PooledParticleControl)GetComponent(typeof(PooledParticleControl))).myPrefab);
		}
	}

	public virtual void OnTriggerEnter(Collider hit)
	{
		if (hit.tag == "Player")
		{
			hittingPlayer = true;
		}
	}

	public virtual void OnTriggerStay(Collider hit)
	{
		// This sets the flag again if the player was already inside when LateEnable cleared it
		// after an earlier enter.
		if (hit.tag == "Player" && !hittingPlayer)
		{
			hittingPlayer = true;
		}
	}

	public virtual void Main()
	{
	}
}
