/*
 * Runs the oven's destruction sequence. It flashes, plays sounds and shakes the camera at random
 * intervals for 3 seconds. At 2.75 seconds it triggers one big explosion that breaks the oven
 * surroundings and disables the boss parts linked to the oven. The object destroys itself at 10
 * seconds. Update shares the flash state and timers across these steps.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class OvenExplosionControl : MonoBehaviour
{
	public GameObject bigExplosionEffect;

	public Transform flash;

	public BossControl bossScript;

	public AudioSource explosionSound;

	public AudioClip[] explosionClips;

	private float timer;

	private bool madeBigExplosion;

	private int flashStatus;

	private float flashTimer;

	public OvenExplosionControl()
	{
	}

	public virtual void Start()
	{
		flash.renderer.enabled = false;
	}

	public virtual void Update()
	{
		int i = default(int);
		flashTimer -= Time.deltaTime;
		// A new flash is scheduled every 0.2–0.5 s. After 3 seconds the reset below pushes this
		// timer back to 10 every frame, so flashes stop.
		if (!(flashTimer > 0))
		{
			flashTimer = UnityEngine.Random.Range(0.2f, 0.5f);
			flashStatus = 2;
		}
		if (flashStatus == 2)
		{
			CameraControl.shake += 4f;
			explosionSound.PlayOneShot(explosionClips[UnityEngine.Random.Range(0, Extensions.get_length(explosionClips))], UnityEngine.Random.Range(0.35f, 0.65f));
			flash.renderer.enabled = true;
			flash.position = transform.position + UnityEngine.Random.insideUnitSphere;
			flash.localScale = UnityEngine.Vector3.one * UnityEngine.Random.Range(2f, 4f);
			flashStatus--;
		}
		else if (flashStatus == 1)
		{
			// The flash is halved for one frame after it appears, and then hidden.
			flash.localScale = flash.localScale * 0.5f;
			flashStatus--;
		}
		else
		{
			flash.renderer.enabled = false;
		}
		timer += Time.deltaTime;
		if (!(timer >= 3f))
		{
			CameraControl.shake += 7f * Time.deltaTime;
		}
		else
		{
			flashStatus = 0;
			flashTimer = 10f;
		}
		// madeBigExplosion makes this fire exactly once. Setting state 1 gives the big 6.5-sized
		// flash the same one-frame shrink before it is hidden.
		if (!(timer <= 2.75f) && !madeBigExplosion)
		{
			flashStatus = 1;
			flash.renderer.enabled = true;
			flash.position = transform.position;
			flash.localScale = UnityEngine.Vector3.one * 6.5f;
			madeBigExplosion = true;
			CameraControl.shake += 15f;
			ParticleGod.Instantiate(bigExplosionEffect, transform.position, Quaternion.Euler((float)(-90), (float)0, (float)0));
			BossControl.BreakOvenSurroundings();
			i = 0;
			// Each entry in the boss's partsDestroyedWithOven list has its enabled flag set to
			// false.
			for (; i < Extensions.get_length(bossScript.partsDestroyedWithOven); i++)
			{
				bossScript.partsDestroyedWithOven[i].enabled = false;
			}
		}
		if (!(timer <= 10f))
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
