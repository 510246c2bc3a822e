/*
 * Plays a timed final explosion sequence and then removes the object at 15 seconds. For the first
 * 5 seconds Update fires random flashes with sounds and camera shake, and after 2 seconds adds
 * particle bursts. From 5.5 seconds it spawns three growing bulb explosions and then lights the
 * scene and advances the boss stage. OnGUI reads the same timer to fade the screen to white and
 * back. The flash state, flash timer and main timer are shared across the steps, so their order
 * within Update matters.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FinalExplosionControl : MonoBehaviour
{
	public GameObject bigExplosionEffect;

	public Transform flash;

	public ParticleSystem[] bulbExplosions;

	public ParticleSystem streakSpawner;

	public ParticleSystem explosionBurstEffect;

	public GUIStyle fadeToWhiteStyle;

	public AudioSource explosionSound;

	public AudioClip[] explosionClips;

	private float timer;

	private bool madeBigExplosion;

	/// <summary>
	/// Flash state: 2 shows a new flash, 1 shrinks it for one frame, and 0 hides it.
	/// </summary>
	private int flashStatus;

	private float flashTimer;

	private int bulbsSpawned;

	private bool startedStreaks;

	public FinalExplosionControl()
	{
	}

	public virtual void Start()
	{
		flash.renderer.enabled = false;
	}

	public virtual void Update()
	{
		flashTimer -= Time.deltaTime;
		// A new flash is scheduled every 0.1–0.35 s, but only while the sequence is under 5
		// seconds old.
		if (!(flashTimer > 0) && !(timer >= 5f))
		{
			flashTimer = UnityEngine.Random.Range(0.1f, 0.35f);
			flashStatus = 2;
		}
		if (flashStatus == 2)
		{
			// Before 2 seconds only a quieter sound plays; after that each flash also spawns a
			// burst aimed upward at a random heading and plays louder.
			if (!(timer <= 2f))
			{
				ParticleGod.Instantiate(explosionBurstEffect, transform.position, Quaternion.Euler(UnityEngine.Random.Range((float)0, -90f), UnityEngine.Random.Range((float)0, 360f), (float)0));
				CameraControl.shake += 2f;
				explosionSound.PlayOneShot(explosionClips[UnityEngine.Random.Range(0, Extensions.get_length(explosionClips))], UnityEngine.Random.Range(0.8f, 1f));
			}
			else
			{
				explosionSound.PlayOneShot(explosionClips[UnityEngine.Random.Range(0, Extensions.get_length(explosionClips))], UnityEngine.Random.Range(0.6f, 0.8f));
			}
			CameraControl.shake += 5f;
			flash.renderer.enabled = true;
			flash.position = transform.position + (UnityEngine.Random.insideUnitSphere * 2f);
			flash.localScale = UnityEngine.Vector3.one * UnityEngine.Random.Range(4f, 7f);
			flashStatus--;
		}
		else if (flashStatus == 1)
		{
			// The frame after a flash the flash is halved in size, giving a brief two-frame pop
			// before it is hidden.
			flash.localScale = flash.localScale * 0.5f;
			flashStatus--;
		}
		else
		{
			flash.renderer.enabled = false;
		}
		timer += Time.deltaTime;
		if (!(timer <= 1f) && !startedStreaks)
		{
			startedStreaks = true;
			streakSpawner.enableEmission = true;
		}
		if (!(timer >= 5f))
		{
			CameraControl.shake += 7f * Time.deltaTime;
		}
		else
		{
			// This is reset every frame after 5 seconds so no random flashes restart. The bulb
			// step below can still set state 1 later in the same frame.
			flashStatus = 0;
			flashTimer = 10f;
		}
		// The bulb thresholds are 5.5 + n^1.4 × 0.425. For n = 0, 1, 2 they are 5.5, about 5.93
		// and about 6.62 seconds, so the gaps widen.
		if (!(timer <= 5.5f + (Mathf.Pow((float)bulbsSpawned, 1.4f) * 0.425f)) && bulbsSpawned < 3)
		{
			ParticleGod.Instantiate(bulbExplosions[bulbsSpawned], transform.position, Quaternion.Euler((float)(-90), (float)0, (float)0));
			bulbsSpawned++;
			// The shake grows with each bulb: 5, then 10, then 15.
			CameraControl.shake += 5f * bulbsSpawned;
			flashStatus = 1;
			flash.renderer.enabled = true;
			flash.position = transform.position;
			flash.localScale = UnityEngine.Vector3.one * (6f + (bulbsSpawned * 1f));
			// After the third bulb the shadow light is set and the boss moves to stage 5. This
			// runs only once, because bulbsSpawned stops at 3.
			if (bulbsSpawned == 3)
			{
				VideoOptionsControl.shadowLight.intensity = 0.75f;
				BossControl.currentStage = 5;
			}
		}
		if (!(timer <= 15f))
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void OnGUI()
	{
		float a = default(float);
		a = 0;
		// Alpha is 0 until 5.5 s and ramps to 1 by 7 s (for example 6.25 s gives 0.5). It holds at
		// 1 until 13 s and falls back to 0 at 15 s, when the object is destroyed.
		if (!(timer <= 13f))
		{
			a = 1f - ((timer - 13f) / 2f);
		}
		else if (!(timer <= 7f))
		{
			a = 1f;
		}
		else if (!(timer <= 5.5f))
		{
			a = (timer - 5.5f) / 1.5f;
		}
		if (!(a <= 0))
		{
			// A negative depth draws this box above GUI drawn at higher depth values.
			GUI.depth = -2;
			Color guiColor = GUI.color;
			guiColor.a = a;
			GUI.color = guiColor;
			GUI.Box(new Rect((float)0, (float)0, (float)Screen.width, (float)Screen.height), string.Empty, fadeToWhiteStyle);
			// The alpha is put back to 1 so that later GUI drawing in the frame is not tinted.
			guiColor = GUI.color;
			guiColor.a = 1f;
			GUI.color = guiColor;
		}
	}

	public virtual void Main()
	{
	}
}
