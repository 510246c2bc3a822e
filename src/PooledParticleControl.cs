/*
 * Replays a pooled effect every time it is enabled: on the first Update after enabling, it
 * restarts every child particle system and audio source. If a ParticleKiller gave a lifetime, the
 * object is handed back to ParticleGod with its prefab once that time has passed.
 */
using System;
using UnityEngine;

[Serializable]
public class PooledParticleControl : MonoBehaviour
{
	public float lifetime;

	public ParticleSystem[] myParticleSystems;

	public AudioSource[] myAudioSources;

	private bool isParticle;

	[NonSerialized]
	public GameObject myPrefab;

	private float timer;

	private bool doneLateEnable;

	public void Awake()
	{
		ParticleKiller particleKiller = (ParticleKiller)GetComponent(typeof(ParticleKiller));
		// Only objects with a ParticleKiller take its killTime and become eligible for return;
		// this script never returns the others.
		if (particleKiller != null)
		{
			lifetime = ((ParticleKiller)GetComponent(typeof(ParticleKiller))).killTime;
			isParticle = true;
		}
		myParticleSystems = GetComponentsInChildren<ParticleSystem>();
		myAudioSources = GetComponentsInChildren<AudioSource>();
	}

	public void OnEnable()
	{
		// Clearing the flag moves the restart to the next Update instead of doing it here.
		doneLateEnable = false;
	}

	public void LateEnable()
	{
		int i;
		timer = 0f;
		for (i = 0; i < myParticleSystems.Length; i++)
		{
			myParticleSystems[i].Play();
		}
		for (i = 0; i < myAudioSources.Length; i++)
		{
			myAudioSources[i].Play();
		}
		doneLateEnable = true;
	}

	public void Update()
	{
		if (!doneLateEnable)
		{
			LateEnable();
		}
		timer += Time.deltaTime;
		// The object is returned on the first frame where timer is strictly greater than lifetime.
		if (timer <= lifetime || !isParticle)
		{
			return;
		}
		ParticleGod.Destroy(gameObject, myPrefab);
	}
}
