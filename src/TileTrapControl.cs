/*
 * Runs the floor spike traps of a level, with static state listing the trap tiles and whether
 * traps are on, super or white super. The first Update after GodControl.initializing clears calls
 * LateStart, which builds up to 50 lights and a per-tile distance field to the nearest trap. Later
 * Updates find the trap materials once, ease heat and dissolve cutoffs, toggle activation on a
 * timer, shake trapObject and flicker the lights. They also damage a hero standing on a trap tile,
 * report music intensity and lift the trap sounds above the hero by the interpolated trap
 * distance.
 */
using System;


using System.Collections.Generic;

using UnityEngine;



[Serializable]

public class TileTrapControl : MonoBehaviour
{
	public Material trapMaterial;

	public Material trapHeatMaterial;

	public Material trapOuterHeatMaterial;

	public Color[] outerHeatColors;

	public Texture deactivatedTexture;

	public Texture activatedTexture;

	public Texture superDeactivatedTexture;

	public Texture superActivatedTexture;

	public Texture whiteDeactivatedTexture;

	public Texture whiteActivatedTexture;

	public float switchTime;

	public float keyTimeMult;

	public Transform hero;

	public float damagePerSecond;

	public Renderer[] spikeRenderers;

	public Renderer spikeRenderer;

	public Renderer outerHeatRenderer;

	public int numberOfDeferredLights;

	public Color normalLightColor;

	public Color purpleLightColor;

	public AudioSource activateSound;

	public AudioSource deactivateSound;

	public AudioSource damageSound;

	public AudioSource burningSound;

	[NonSerialized]
	public static bool superMode;

	[NonSerialized]
	public static bool whiteSuper;

	[NonSerialized]
	public static bool trapsActivated;

	/// <summary>
	/// Trap tiles as whole tile coordinates; Update compares the hero's floored tile against them
	/// by value.
	/// </summary>
	[NonSerialized]
	public static List<Vector2> trapTiles;

	[NonSerialized]
	public static GameObject playerDamageEffect;

	[NonSerialized]
	public static GameObject superTrapEffect;

	[NonSerialized]
	public static Transform trapObject;

	/// <summary>
	/// Straight-line distance from each tile index to the nearest entry of trapTiles, indexed [x,
	/// z] and rebuilt by LateStart.
	/// </summary>
	[NonSerialized]
	public static float[,] trapDistances;

	private float trapTimer;

	private float damageEffectTimer;

	private bool noSpikes;

	private ParticleSystem cSuperEffect;

	private Light[] deferredLights;

	private Transform deferredLightContainer;

	private bool setupMaterials;

	/// <summary>
	/// heat eases toward heatTarget, which is 1 while traps are on and 0 while off; oldHeatTarget
	/// keeps the previous frame's target so the sounds can detect switches.
	/// </summary>
	private float heat = 1f;

	private float heatTarget = 1f;

	private float oldHeatTarget = 1f;

	private bool didLateStart;

	public static float GetDistanceToTraps(Vector3 position)
	{
		// Subtracting 0.5 moves tile centres onto whole numbers so the four surrounding tile
		// values blend bilinearly; e.g. position (3.75, y, 2.5) gives point (3.25, 2), row z=2
		// blends tiles 3 and 4 at 0.25, and with a z fraction of 0 that row is the result.
		Vector2 point = new Vector2(position.x, position.z) - Vector2.one * 0.5f;
		float lowerRow = default(float);
		float upperRow = default(float);
		float fraction = point.x - Mathf.Floor(point.x);
		Vector2 tile = new Vector2(Mathf.Floor(point.x), Mathf.Floor(point.y));
		Vector2 nextTile = new Vector2(Mathf.Floor(point.x) + 1, Mathf.Floor(point.y));
		lowerRow = Mathf.Lerp(GetTileDistance(tile), GetTileDistance(nextTile), fraction);
		tile = new Vector2(Mathf.Floor(point.x), Mathf.Floor(point.y) + 1);
		nextTile = new Vector2(Mathf.Floor(point.x + 1), Mathf.Floor(point.y) + 1);
		upperRow = Mathf.Lerp(GetTileDistance(tile), GetTileDistance(nextTile), fraction);
		fraction = point.y - Mathf.Floor(point.y);
		return Mathf.Lerp(lowerRow, upperRow, fraction);
	}

	public static float GetTileDistance(Vector2 tile)
	{
		// Out-of-range tiles are clamped to the grid edge, so lookups near borders reuse edge
		// values; e.g. (-1, levelHeight) reads [0, levelHeight - 1].
		if (!(tile.x >= 0))
		{
			tile.x = 0;
		}
		if (!(tile.y >= 0))
		{
			tile.y = 0;
		}
		if (!(tile.x < GodControl.levelWidth))
		{
			tile.x = GodControl.levelWidth - 1;
		}
		if (!(tile.y < GodControl.levelHeight))
		{
			tile.y = GodControl.levelHeight - 1;
		}
		return trapDistances[(int)tile.x, (int)tile.y];
	}

	public virtual void LateStart()
	{
		// One light per trap tile, capped at 50, so 80 trap tiles still give 50 lights; with no
		// trap tiles no lights are made and deferredLights stays unset, which the light loop
		// avoids by checking trapTiles.Count.
		numberOfDeferredLights = trapTiles.Count;
		if (numberOfDeferredLights > 50)
		{
			numberOfDeferredLights = 50;
		}
		int i = default(int);
		int j = default(int);
		int t = default(int);
		whiteSuper = false;
		superMode = false;
		// The effect prefabs are static, so they are loaded from Resources once and reused by
		// later instances.
		if (playerDamageEffect == null)
		{
			playerDamageEffect = (Resources.Load("Player Damage Sparks") as GameObject);
			superTrapEffect = (Resources.Load("Super Floor Particle Effect") as GameObject);
		}
		trapTimer = switchTime;
		trapsActivated = true;
		hero = GameObject.FindWithTag("Player").transform;
		deferredLightContainer = new GameObject().transform;
		deferredLightContainer.gameObject.name = "Tile Trap Lights";
		if (trapTiles.Count > 0)
		{
			GameObject lightObject = null;
			i = 0;
			while (i < numberOfDeferredLights)
			{
				lightObject = new GameObject();
				lightObject.AddComponent(typeof(Light));
				lightObject.light.enabled = false;
				lightObject.transform.parent = deferredLightContainer;
				i++;
			}
			deferredLights = deferredLightContainer.GetComponentsInChildren<Light>();
		}
		trapDistances = (Array.CreateInstance(typeof(float), GodControl.levelWidth, GodControl.levelHeight) as float[,]);
		float nearest = default(float);
		float distance = default(float);
		i = 0;
		while (i < GodControl.levelWidth)
		{
			j = 0;
			while (j < GodControl.levelHeight)
			{
				// Brute force over every trap tile for every grid cell; with no trap tiles each
				// cell keeps float.MaxValue.
				nearest = float.MaxValue;
				t = 0;
				while (t < trapTiles.Count)
				{
					distance = (trapTiles[t] - new Vector2((float)i, (float)j)).magnitude;
					if (!(distance >= nearest))
					{
						nearest = distance;
					}
					t++;
				}
				trapDistances[i, j] = nearest;
				j++;
			}
			i++;
		}
	}

	public virtual void Update()
	{
		if (!didLateStart)
		{
			if (!GodControl.initializing)
			{
				LateStart();
				didLateStart = true;
			}
			return;
		}
		int i = default(int);
		bool takingDamage = false;
		// Runs once: child renderers whose mesh name lacks "Combined" are destroyed, but
		// Object.Destroy takes effect only after the frame, so the second lookup still returns
		// them and the loop below skips them with continue.
		if (spikeRenderer == null && !noSpikes && !setupMaterials)
		{
			setupMaterials = true;
			spikeRenderers = GameObject.FindWithTag("TileTrap").GetComponentsInChildren<Renderer>();
			for (i = 0; i < spikeRenderers.Length; i++)
			{
				if (((MeshFilter)spikeRenderers[i].gameObject.GetComponent(typeof(MeshFilter))).mesh.name.IndexOf("Combined") == -1)
				{
					UnityEngine.Object.Destroy(spikeRenderers[i].gameObject);
				}
			}
			spikeRenderers = GameObject.FindWithTag("TileTrap").GetComponentsInChildren<Renderer>();
			if (spikeRenderers == null)
			{
				noSpikes = true;
			}
			else
			{
				for (i = 0; i < spikeRenderers.Length; i++)
				{
					if (((MeshFilter)spikeRenderers[i].gameObject.GetComponent(typeof(MeshFilter))).mesh.name.IndexOf("Combined") == -1)
					{
						continue;
					}
					// Reading .material gives a per-renderer instance whose name ends in "
					// (Instance)", which is why the names are matched with that suffix.
					if (spikeRenderers[i].material.name.IndexOf("Spike") != -1)
					{
						spikeRenderer = spikeRenderers[i];
					}
					else if (spikeRenderers[i].material.name == "Tile Trap (Instance)")
					{
						trapMaterial = spikeRenderers[i].material;
					}
					else if (spikeRenderers[i].material.name == "Tile Trap Heat (Instance)")
					{
						trapHeatMaterial = spikeRenderers[i].material;
					}
					else if (spikeRenderers[i].material.name == "Tile Trap Outer Heat (Instance)")
					{
						trapOuterHeatMaterial = spikeRenderers[i].material;
						outerHeatRenderer = spikeRenderers[i];
					}
				}
				if (spikeRenderer != null)
				{
					spikeRenderer.enabled = false;
				}
			}
		}
		if (!superMode)
		{
			trapMaterial.mainTexture = deactivatedTexture;
			trapHeatMaterial.mainTexture = activatedTexture;
		}
		else if (!whiteSuper)
		{
			trapMaterial.mainTexture = superDeactivatedTexture;
			trapHeatMaterial.mainTexture = superActivatedTexture;
		}
		else
		{
			trapMaterial.mainTexture = whiteDeactivatedTexture;
			trapHeatMaterial.mainTexture = whiteActivatedTexture;
		}
		// Heat rises at rate 3.5 and falls faster at 5.5, snapping to 0 below 0.05 so the heat
		// layer fully disappears.
		if (!(heatTarget <= heat))
		{
			heat = Mathf.Lerp(heat, heatTarget, 3.5f * Time.deltaTime);
		}
		else
		{
			heat = Mathf.Lerp(heat, heatTarget, 5.5f * Time.deltaTime);
			if (!(heat >= 0.05f))
			{
				heat = 0f;
			}
		}
		// Smoothstep of 1 - 0.6 * heat: heat 1 gives c = 0.4 and a cutoff of 3(0.16) - 2(0.064) =
		// 0.352, while heat 0 gives 1; while on and unpaused the cutoff jitters by up to ±0.05
		// scaled by heat.
		float cutoff = 1f - 0.6f * heat;
		cutoff = 3f * cutoff * cutoff - 2f * cutoff * cutoff * cutoff;
		if ((!GodControl.paused) && heatTarget == 1f)
		{
			cutoff += UnityEngine.Random.Range(-0.05f, 0.05f) * heat;
		}
		trapHeatMaterial.SetFloat("_Cutoff", cutoff);
		// The outer heat follows heatTarget directly with no easing: on gives c = 0.55 and a
		// cutoff of about 0.575 before a -0.1 to 0.05 jitter, and off gives 1.
		cutoff = 1f - 0.45f * heatTarget;
		cutoff = 3f * cutoff * cutoff - 2f * cutoff * cutoff * cutoff;
		if ((!GodControl.paused) && heatTarget == 1f)
		{
			cutoff += UnityEngine.Random.Range(-0.1f, 0.05f) * heat;
		}
		if (trapOuterHeatMaterial != null)
		{
			if (!superMode)
			{
				// outerHeatColors needs three entries, for normal, super and white super.
				trapOuterHeatMaterial.SetColor("_Emission", outerHeatColors[0]);
			}
			else if (!whiteSuper)
			{
				trapOuterHeatMaterial.SetColor("_Emission", outerHeatColors[1]);
			}
			else
			{
				trapOuterHeatMaterial.SetColor("_Emission", outerHeatColors[2]);
			}
			float offsetX = trapOuterHeatMaterial.mainTextureOffset.x + Time.deltaTime * 0.75f;
			Vector2 offset = trapOuterHeatMaterial.mainTextureOffset;
			offset.x = offsetX;
			trapOuterHeatMaterial.mainTextureOffset = offset;
			trapOuterHeatMaterial.SetFloat("_Cutoff", cutoff);
		}
		if (superMode)
		{
			if (AlphaVersionControl.alphaVersion)
			{
				superMode = false;
			}
			else
			{
				// The super particle system is made once and its own emission stays off, so it
				// emits only through the Emit calls below.
				if (cSuperEffect == null)
				{
					cSuperEffect = ParticleGod.Instantiate(superTrapEffect, Vector3.zero, Quaternion.Euler(-90f, 0f, 0f)).particleSystem;
					cSuperEffect.enableEmission = false;
				}
				// While time is stopped or the hero teleports, trapObject returns to x = z = 0 so
				// no shake offset is left behind.
				if (Time.timeScale == 0f || PlayerControl.teleporting)
				{
					Vector3 position = trapObject.position;
					position.z = 0f;
					trapObject.position = position;
					position = trapObject.position;
					position.x = 0f;
					trapObject.position = position;
				}
				else if (trapsActivated)
				{
					Vector2 tile = default(Vector2);
					if (whiteSuper)
					{
						cSuperEffect.startColor = Color.white;
					}
					i = 0;
					// Bursts at 20 random trap tiles, which may repeat, with Emit(ceil(100 *
					// deltaTime)) each; at deltaTime 0.0167 that is 2 particles per tile and 40
					// per frame.
					while (i < 20)
					{
						tile = trapTiles[UnityEngine.Random.Range(0, trapTiles.Count)];
						cSuperEffect.transform.position = new Vector3(tile.x + 0.5f, 0f, tile.y + 0.5f);
						cSuperEffect.Emit((int)Mathf.Ceil(100f * Time.deltaTime));
						i++;
					}
					cSuperEffect.enableEmission = false;
					// Shake amplitude depends on state: ±0.08 when super and on, ±0.01 when super
					// and off, ±0.018 when normal and on, none otherwise.
					Vector3 position = trapObject.position;
					position.x = UnityEngine.Random.Range(-0.08f, 0.08f);
					trapObject.position = position;
					float shakeZ = UnityEngine.Random.Range(-0.08f, 0.08f);
					position = trapObject.position;
					position.z = shakeZ;
					trapObject.position = position;
				}
				else
				{
					Vector3 position = trapObject.position;
					position.x = UnityEngine.Random.Range(-0.01f, 0.01f);
					trapObject.position = position;
					float shakeZ = UnityEngine.Random.Range(-0.01f, 0.01f);
					position = trapObject.position;
					position.z = shakeZ;
					trapObject.position = position;
				}
			}
		}
		else if (trapsActivated && Time.timeScale != 0f && !PlayerControl.teleporting)
		{
			Vector3 position = trapObject.position;
			position.x = UnityEngine.Random.Range(-0.018f, 0.018f);
			trapObject.position = position;
			float shakeZ = UnityEngine.Random.Range(-0.018f, 0.018f);
			position = trapObject.position;
			position.z = shakeZ;
			trapObject.position = position;
		}
		else
		{
			Vector3 position = trapObject.position;
			position.z = 0f;
			trapObject.position = position;
			position = trapObject.position;
			position.x = 0f;
			trapObject.position = position;
		}
		if (trapTiles.Count > 0)
		{
			Vector2 lightTile = default(Vector2);
			i = 0;
			// Each unpaused frame, every light jumps to a random spot over a random trap tile, 0.2
			// to 0.8 inside it and 0.1 to 0.4 high, with random range and intensity, which gives
			// the flicker; while paused or teleporting the last values are kept.
			while (i < deferredLights.Length)
			{
				if (!VideoOptionsControl.maxLighting)
				{
					deferredLights[i].enabled = false;
				}
				else if (!trapsActivated)
				{
					deferredLights[i].enabled = false;
				}
				else
				{
					deferredLights[i].enabled = true;
					if (!GodControl.paused && !PlayerControl.teleporting)
					{
						if (!superMode)
						{
							deferredLights[i].range = UnityEngine.Random.Range(1.5f, 3f);
							deferredLights[i].intensity = UnityEngine.Random.Range(0.25f, 0.5f);
						}
						else
						{
							deferredLights[i].range = UnityEngine.Random.Range(2f, 4f);
							deferredLights[i].intensity = UnityEngine.Random.Range(0.7f, 1.3f);
						}
						lightTile = trapTiles[UnityEngine.Random.Range(0, trapTiles.Count)];
						deferredLights[i].transform.position = new Vector3(lightTile.x + UnityEngine.Random.Range(0.2f, 0.8f), UnityEngine.Random.Range(0.1f, 0.4f), lightTile.y + UnityEngine.Random.Range(0.2f, 0.8f));
						if (!superMode)
						{
							deferredLights[i].color = normalLightColor;
						}
						else
						{
							deferredLights[i].color = ((!whiteSuper) ? purpleLightColor : Color.white);
						}
					}
				}
				i++;
			}
		}
		Vector2 heroTile = default(Vector2);
		if (!(damageEffectTimer <= 0f))
		{
			damageEffectTimer -= Time.deltaTime;
		}
		// The switch timer only counts down while the hero is not teleporting; while teleporting
		// the spike mesh is shown and the outer heat hidden.
		if (!PlayerControl.teleporting)
		{
			if (spikeRenderer != null)
			{
				spikeRenderer.enabled = false;
			}
			if (outerHeatRenderer != null)
			{
				outerHeatRenderer.enabled = true;
			}
			trapTimer -= Time.deltaTime;
			if (!(trapTimer > 0f))
			{
				if (!superMode)
				{
					// Normal mode alternates on and off every switchTime, or after a random
					// keyTimeMult-to-1 fraction of it under overdrive.
					if (GodControl.overdrive)
					{
						trapTimer = switchTime * UnityEngine.Random.Range(keyTimeMult, 1f);
					}
					else
					{
						trapTimer = switchTime;
					}
					if (trapsActivated)
					{
						trapsActivated = false;
						heatTarget = 0f;
					}
					else
					{
						trapsActivated = true;
						heatTarget = 1f;
					}
				}
				else if (trapsActivated)
				{
					// In super mode the off phase lasts 0.35 to 0.7 of switchTime (0.2 to 0.4 for
					// white super) and the on phase only 0.1 s, so the traps pulse briefly.
					trapsActivated = false;
					heatTarget = 0f;
					if (!whiteSuper)
					{
						trapTimer = switchTime * UnityEngine.Random.Range(0.35f, 0.7f);
					}
					else
					{
						trapTimer = switchTime * UnityEngine.Random.Range(0.2f, 0.4f);
					}
				}
				else
				{
					trapsActivated = true;
					heatTarget = 1f;
					trapTimer = 0.1f;
				}
			}
		}
		else
		{
			if (spikeRenderer != null)
			{
				spikeRenderer.enabled = true;
			}
			if (outerHeatRenderer != null)
			{
				outerHeatRenderer.enabled = false;
			}
		}
		if (trapsActivated && PlayerControl.spawned && PlayerControl.invisibility == 0 && !PlayerControl.teleporting && GodControl.levelStatus == "playing")
		{
			float heroX = Mathf.Floor(hero.position.x);
			Vector3 heroPosition = hero.position;
			heroTile = new Vector2(heroX, Mathf.Floor(heroPosition.z));
			if (trapTiles.IndexOf(heroTile) != -1 && !PlayerControl.dead)
			{
				// The spark effect is spawned at most once per 0.1 s while damage continues.
				if (!(damageEffectTimer > 0f))
				{
					ParticleGod.Instantiate(playerDamageEffect, hero.position + new Vector3(0f, 0.1f, 0f), Quaternion.identity);
					damageEffectTimer = 0.1f;
				}
				takingDamage = true;
				if (!superMode)
				{
					// Damage scales with deltaTime; e.g. damagePerSecond 10 at deltaTime 0.02
					// removes 0.2 health and adds 3.6 shake, and super mode multiplies the damage
					// by 6.
					PlayerControl.health -= damagePerSecond * Time.deltaTime;
					CameraControl.shake += damagePerSecond * 18f * Time.deltaTime;
				}
				else
				{
					PlayerControl.health -= damagePerSecond * 6f * Time.deltaTime;
					CameraControl.shake += damagePerSecond * 25f * Time.deltaTime;
				}
			}
		}
		if (PlayerControl.spawned && !PlayerControl.teleporting)
		{
			float heroX = Mathf.Floor(hero.position.x);
			Vector3 heroPosition = hero.position;
			Vector2 nearbyTile = new Vector2(heroX, Mathf.Floor(heroPosition.z));
			if (trapTiles.IndexOf(nearbyTile) != -1)
			{
				MusicControl.ReportIntensity(0.75f * Time.deltaTime, 0.4f);
			}
			else
			{
				// Off a trap tile, one random neighbour is sampled per frame (integer Random.Range
				// excludes 2, giving offsets -1 to 1), and it counts only if a linecast at height
				// 0.5 to its centre hits nothing in layer mask 256.
				nearbyTile.x += UnityEngine.Random.Range(-1, 2);
				nearbyTile.y += UnityEngine.Random.Range(-1, 2);
				if (trapTiles.IndexOf(nearbyTile) != -1)
				{
					float heroPointX = hero.position.x;
					float lineHeight = 0.5f;
					Vector3 heroPositionNow = hero.position;
					Vector3 heroPoint = new Vector3(heroPointX, lineHeight, heroPositionNow.z);
					Vector3 tilePoint = new Vector3(nearbyTile.x + 0.5f, 0.5f, nearbyTile.y + 0.5f);
					if (!Physics.Linecast(heroPoint, tilePoint, 256))
					{
						MusicControl.ReportIntensity(0.75f * Time.deltaTime, 0.4f);
					}
				}
			}
		}
		float distanceToTraps = GetDistanceToTraps(hero.position);
		// Raising the sounds above the hero by the nearest trap distance puts them farther from
		// the hero the farther the hero is from any trap.
		activateSound.transform.position = hero.position + Vector3.up * distanceToTraps;
		deactivateSound.transform.position = hero.position + Vector3.up * distanceToTraps;
		burningSound.transform.position = hero.position + Vector3.up * distanceToTraps;
		if (trapTiles.Count > 0)
		{
			// The activation and deactivation sounds fire on the frame heatTarget flips, detected
			// against last frame's value.
			if (oldHeatTarget == 0f && heatTarget == 1f)
			{
				activateSound.Play();
			}
			else if (oldHeatTarget == 1f && heatTarget == 0f)
			{
				deactivateSound.Play();
			}
			oldHeatTarget = heatTarget;
			if (!burningSound.isPlaying)
			{
				burningSound.Play();
			}
			// The burning loop keeps playing and is muted rather than stopped while traps are off.
			if (heatTarget == 1f)
			{
				burningSound.volume = 1f;
			}
			else
			{
				burningSound.volume = 0f;
			}
		}
		else
		{
			burningSound.Stop();
		}
		if (takingDamage)
		{
			// The damage sound fades in and out at rate 6 instead of starting and stopping.
			damageSound.volume = Mathf.Lerp(damageSound.volume, 1f, 6f * Time.deltaTime);
		}
		else
		{
			damageSound.volume = Mathf.Lerp(damageSound.volume, 0f, 6f * Time.deltaTime);
		}
	}

	public virtual void Main()
	{
	}
}
