/*
 * Builds a random ending route, then drives its camera and hero each frame. Start places three
 * buildings and lays the suburb, forest and river zones along negative z in random order. It fills
 * each zone with houses and a street, trees, or a river, and leaves cPosition at the far end of
 * the route. Update measures unscaled frame time, handles pause and the skip speed-up, and holds
 * then eases the camera in. It then walks the hero along -z with a noise sway, and has the camera
 * trail the hero to the route's end, where a timer picks the next transition.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class EndingCutsceneControl : MonoBehaviour
{
	public GameObject housePrefab;
	public GameObject streetPrefab;
	public GameObject[] treePrefabs;
	public GameObject riverPrefab;
	public Transform groundPlane;
	public Transform hero;
	public Transform heroShadow;
	public List<Transform> buildings;
	private Vector3 suburbPosition = new Vector3();
	private Vector3 forestPosition = new Vector3();
	private Vector3 riverPosition = new Vector3();
	private Vector3 startRotation = new Vector3();
	private Vector3 normalRotation = new Vector3();
	private Vector3 suburbRotation = new Vector3();
	private Vector3 riverRotation = new Vector3();
	/// <summary>
	/// Starts negative so Update holds the camera at startRotation for five seconds of scaled time
	/// before the ten-second ease.
	/// </summary>
	private float cutsceneTimer = -5f;
	private Vector3 targetPosition = new Vector3();
	private Vector3 targetRotation = new Vector3();
	/// <summary>
	/// Start sets this to the z where the last zone ends, and Update stops the camera at cPosition
	/// + 100.
	/// </summary>
	private float cPosition = 0f;
	private float finishedTimer = 0f;
	private float heroGroundPosition = 0.01f;
	[NonSerialized]
	public static bool paused = false;
	[NonSerialized]
	public static float realDeltaTime = 0f;
	public GameObject optionsMenu;
	public blindGUILayer optionsContainer;
	public blindGUIButton skipButton;
	private OptionsMenuControl cOptions;
	private float previousFrameTime = 0f;
	[NonSerialized]
	public static bool hurryUp = false;
	
	/// <summary>
	/// Skipping works only from the pause screen: it unpauses and sets hurryUp, which makes Update
	/// ramp timeScale toward 50.
	/// </summary>
	public virtual void ClickSkip(blindGUIButton sender)
	{
		if (paused)
		{
			hurryUp = true;
			paused = false;
		}
	}
	
	public virtual void Start()
	{
		int i = 0;
		int j = 0;
		float f = 0f;
		Transform t = null;
		hurryUp = false;
		previousFrameTime = Time.realtimeSinceStartup;
		VoiceoverControl.PlayEntry(7, 1);
		((blindGUIParentElement)skipButton).m_alpha = 0;
		skipButton.m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(ClickSkip);
		startRotation = new Vector3(317f, 0f, 0f);
		normalRotation = new Vector3(-7f, 0f, 0f);
		suburbRotation = new Vector3(30f, 0f, 0f);
		riverRotation = new Vector3(10f, 30f, 0f);
		hero.position = new Vector3(0f, 0f, 175f);
		targetPosition = new Vector3(0f, 7f, 5.8f);
		targetRotation = normalRotation;
		i = 0;
		for (; i < 3; i++)
		{
			// Picks a random building that is still in the list. Removing it at the end of the
			// loop keeps any building from being picked twice, so the list needs at least three
			// entries.
			j = UnityEngine.Random.Range(0, buildings.Count);
			Transform tr = buildings[j];
			// Gives x positions -175, 0 and 175 for i = 0, 1 and 2.
			int z = -175 + (175 * i);
			Vector3 buildingPosition = tr.position;
			buildingPosition.x = z;
			tr.position = buildingPosition;
			tr.localScale = Vector3.one * UnityEngine.Random.Range(30f, 50f);
			Vector3 buildingScale = tr.localScale;
			// The int Range excludes 200, so heights run from 100 to 199, and the next lines lift
			// the building by half that y scale.
			buildingScale.y = UnityEngine.Random.Range(100, 200);
			tr.localScale = buildingScale;
			buildingPosition = tr.position;
			buildingPosition.y = tr.localScale.y / 2f;
			tr.position = buildingPosition;
			Quaternion buildingRotation = tr.rotation;
			Vector3 buildingAngles = buildingRotation.eulerAngles;
			buildingAngles.y = 90f * UnityEngine.Random.Range(0, 4);
			buildingRotation.eulerAngles = buildingAngles;
			tr.rotation = buildingRotation;
			buildings.RemoveAt(j);
		}
		List<string> zones = new List<string>(new string[] {"suburb", "forest", "river"});
		string curZone = null;
		cPosition = -150f;
		// Lays the zones back to back in random order; each takes the current cPosition, then
		// moves it by the zone's length. The lengths sum to 1450, so cPosition always ends at
		// -1600. For example, suburb, river, forest puts them at z -150, -900 (700 minus the
		// river's extra 200) and -1100.
		for (; zones.Count > 0;)
		{
			i = UnityEngine.Random.Range(0, zones.Count);
			curZone = zones[i];
			if (curZone == "suburb")
			{
				suburbPosition = new Vector3(0f, 0f, cPosition);
				cPosition -= 550f;
			}
			else if (curZone == "forest")
			{
				forestPosition = new Vector3(0f, 0f, cPosition);
				cPosition -= 500f;
			}
			else if (curZone == "river")
			{
				riverPosition = new Vector3(230f, 0f, cPosition - 200f);
				// Half the time the river moves to the other side, and its camera yaw is mirrored
				// to match.
				if (!(UnityEngine.Random.value >= 0.5f))
				{
					riverPosition.x = -riverPosition.x;
					riverRotation.y = -riverRotation.y;
				}
				cPosition -= 400f;
			}
			zones.RemoveAt(i);
		}
		i = 0;
		// Makes 15 rows 35 units apart, with two columns on each side at x ±32 and ±87. Each spot
		// gets a house with chance 0.8, and the y rotation swaps between the inner and outer
		// columns.
		for (; i < 15; i++)
		{
			j = 0;
			for (; j < 2; j++)
			{
				if (!(UnityEngine.Random.value >= 0.8f))
				{
					Instantiate(housePrefab, suburbPosition + new Vector3(32f + (j * 55f), 0f, -i * 35f), UnityEngine.Quaternion.Euler(-90f, new int[]{0, 180}[j], 0f));
				}
				if (!(UnityEngine.Random.value >= 0.8f))
				{
					Instantiate(housePrefab, suburbPosition + new Vector3(-32f - (j * 55f), 0f, -i * 35f), UnityEngine.Quaternion.Euler(-90f, new int[]{180, 0}[j], 0f));
				}
			}
		}
		// The offset -245 is the middle of the house rows, which run from z 0 to -490.
		Transform street = ((GameObject)Instantiate(streetPrefab, suburbPosition + new Vector3(0f, 0.01f, -245f), Quaternion.Euler(-90f, 90f, 0f))).transform;
		street.localScale = UnityEngine.Vector3.one * 210f;
		if (!(UnityEngine.Random.value >= 0.5f))
		{
			Vector3 streetAngles = street.eulerAngles;
			streetAngles.y = -90f;
			street.eulerAngles = streetAngles;
		}
		i = 0;
		for (; i < 31; i++)
		{
			j = 0;
			for (; j < 5; j++)
			{
				// A triangular weight that peaks at the middle row. Row 15 gives f = 1 and a 0.45
				// tree chance, rows 0 and 30 give none, and row 5 gives about 0.46 after the
				// power, so about a 0.21 chance.
				f = 1f - Mathf.Abs(i - 15f) / 15f;
				f = Mathf.Pow(f, 0.7f);
				if (!(UnityEngine.Random.value >= 0.45f * f))
				{
					t = ((GameObject)Instantiate(treePrefabs[UnityEngine.Random.Range(0, treePrefabs.Length)], forestPosition + new Vector3(15 + (j * 15), 0, -i * 15), Quaternion.Euler(-90, UnityEngine.Random.value * 360, 0))).transform;
					t.localScale = UnityEngine.Vector3.one * UnityEngine.Random.Range(75f, 150f);
					t.position = t.position + new Vector3(UnityEngine.Random.Range(-2f, 2f), 0, UnityEngine.Random.Range(-2f, 2f));
				}
				if (!(UnityEngine.Random.value >= 0.45f * f))
				{
					t = ((GameObject)Instantiate(treePrefabs[UnityEngine.Random.Range(0, treePrefabs.Length)], forestPosition + new UnityEngine.Vector3(-15 - (j * 15), 0, -i * 15), Quaternion.Euler(-90, UnityEngine.Random.value * 360, 0))).transform;
					t.localScale = UnityEngine.Vector3.one * UnityEngine.Random.Range(60f, 150f);
					t.position = t.position + new UnityEngine.Vector3(UnityEngine.Random.Range(-2f, 2f), 0, UnityEngine.Random.Range(-2f, 2f));
				}
			}
		}
		Transform river = ((GameObject)Instantiate(riverPrefab, riverPosition, Quaternion.Euler(0f, UnityEngine.Random.value * 360f, 0f))).transform;
		Transform rocks = river.Find("Rocks");
		Transform water = river.Find("Water");
		// Water and rocks share one random height between -5 and -0.1.
		float waterLevel = UnityEngine.Random.Range(-5f, -0.1f);
		Vector3 waterPosition = water.position;
		waterPosition.y = waterLevel;
		water.position = waterPosition;
		Vector3 rocksPosition = rocks.position;
		rocksPosition.y = waterLevel;
		rocks.position = rocksPosition;
	}
	
	public virtual void Update()
	{
		realDeltaTime = Time.realtimeSinceStartup - previousFrameTime;
		previousFrameTime = Time.realtimeSinceStartup;
		if (cInput.GetButtonDown("Pause") || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
		{
			paused = !paused;
		}
		if (paused)
		{
			// Spawns the options menu once per pause. When the menu reports closeOptions, the
			// reference is dropped, so the next pause spawns a new one.
			if (cOptions == null)
			{
				cOptions = (OptionsMenuControl)((GameObject)Instantiate(optionsMenu, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity)).GetComponent(typeof(OptionsMenuControl));
				cOptions.transform.parent = optionsContainer.transform;
				cOptions.menuContainer = optionsContainer;
			}
			else if (cOptions.closeOptions)
			{
				cOptions = null;
			}
			Time.timeScale = 0f;
			((blindGUIParentElement)skipButton).m_alpha = Mathf.Lerp(((blindGUIParentElement)skipButton).m_alpha, 1f, 1f * realDeltaTime);
		}
		else
		{
			if (hurryUp)
			{
				// Eases toward 50 using real time, because scaled deltaTime grows as the speed
				// rises.
				Time.timeScale = Mathf.Lerp(Time.timeScale, 50f, 0.5f * realDeltaTime);
			}
			else
			{
				Time.timeScale = 1f;
			}
			((blindGUIParentElement)skipButton).m_alpha = Mathf.Lerp(((blindGUIParentElement)skipButton).m_alpha, 0f, 1f * realDeltaTime);
		}
		float i = 0f;
		RaycastHit hit = new RaycastHit();
		Vector3 groundPosition = groundPlane.position;
		// Keeps the ground plane 100 units ahead of the camera in z, and hides it while the camera
		// is within 350 units of the river's z.
		groundPosition.z = Camera.main.transform.position.z + 100f;
		groundPlane.position = groundPosition;
		if (!(Mathf.Abs(Camera.main.transform.position.z - riverPosition.z) >= 350f))
		{
			groundPlane.gameObject.SetActive(false);
		}
		else
		{
			groundPlane.gameObject.SetActive(true);
		}
		cutsceneTimer += Time.deltaTime;
		if (!(cutsceneTimer >= 0f))
		{
			Camera.main.transform.eulerAngles = startRotation;
		}
		else if (!(cutsceneTimer >= 10f))
		{
			i = cutsceneTimer / 10f;
			// Smoothstep 3t² − 2t³ starts and ends at zero speed. For example, t = 0.25 gives
			// 0.15625 and t = 0.5 gives 0.5.
			i = 3f * (i * i) - 2f * (i * i * i);
			Camera.main.transform.rotation = Quaternion.Slerp(Quaternion.Euler(startRotation), Quaternion.Euler(normalRotation), i);
		}
		else
		{
			Vector3 heroPosition = hero.position;
			// The hero moves 17 units per second of scaled time toward -z, so hurrying speeds it
			// up too.
			heroPosition.z = hero.position.z - 17f * Time.deltaTime;
			hero.position = heroPosition;
			heroPosition = hero.position;
			// Mathf.Lerp clamps t to 1, so x is set straight to two summed Perlin octaves. These
			// are scaled to about ±0.3 around 0.
			heroPosition.x = Mathf.Lerp(hero.position.x, (((Mathf.PerlinNoise(hero.position.z / 6f, 0f) + Mathf.PerlinNoise(hero.position.z / 9.7f, 0f) * 0.5f) / 1.5f - 0.5f) * 0.6f), 3f);
			hero.position = heroPosition;
			// Uses the same noise with the first octave offset, scaled by 9 for a roll of about
			// ±4.5 degrees.
			float heroTilt = ((Mathf.PerlinNoise(hero.position.z / 6f + 0.15f, 0f) + Mathf.PerlinNoise(hero.position.z / 9.7f, 0f) * 0.5f) / 1.5f - 0.5f) * 9f;
			Quaternion heroRotation = hero.rotation;
			Vector3 heroAngles = heroRotation.eulerAngles;
			heroAngles.z = heroTilt;
			heroRotation.eulerAngles = heroAngles;
			hero.rotation = heroRotation;
			// The camera target follows the hero only forward: z updates only while the point 65
			// units behind the hero is further along -z than the target.
			if (!(hero.position.z - 65f >= targetPosition.z))
			{
				// Once that point passes cPosition + 100, the camera eases there and stops, and
				// finishedTimer counts up. After 12 seconds the action becomes "stats" if
				// LevelControl.cCampaign is non-null, and "menu" otherwise.
				if (!(hero.position.z - 65f <= cPosition + 100f))
				{
					targetPosition.z = Mathf.Lerp(targetPosition.z, hero.position.z - 65f, 3.5f * Time.deltaTime);
				}
				else
				{
					finishedTimer += Time.deltaTime;
					targetPosition.z = Mathf.Lerp(targetPosition.z, cPosition + 100f, 3.5f * Time.deltaTime);
					if (!(finishedTimer <= 12f))
					{
						if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(LevelControl.cCampaign, null))
						{
							TransitionControl.transitionAction = "stats";
						}
						else
						{
							TransitionControl.transitionAction = "menu";
						}
					}
				}
			}
			// Casts down from y = 2 just ahead of the hero and smooths the ground height toward
			// the hit, or toward 0 with no hit. The shadow then sits 0.01 above that height.
			if (Physics.Raycast(new Vector3(hero.position.x, 2, hero.position.z - 0.1f), -UnityEngine.Vector3.up, out hit))
			{
				heroGroundPosition = Mathf.Lerp(heroGroundPosition, hit.point.y, 6 * Time.deltaTime);
			}
			else
			{
				heroGroundPosition = Mathf.Lerp(heroGroundPosition, 0, 6 * Time.deltaTime);
			}
			heroPosition = hero.position;
			heroPosition.y = heroGroundPosition;
			hero.position = heroPosition;
			heroShadow.position = new Vector3(hero.position.x, heroGroundPosition + 0.01f, hero.position.z);
			float cameraZ = Camera.main.transform.position.z;
			// The suburb band runs from suburbPosition.z to 500 below it, and the river band is
			// ±170 around the river's z. They are checked in that order, and anywhere else the
			// camera returns to height 7 and normalRotation.
			if (!(cameraZ >= suburbPosition.z) && !(cameraZ <= suburbPosition.z - 500f))
			{
				targetPosition.y = Mathf.Lerp(targetPosition.y, 27f, 0.8f * Time.deltaTime);
				targetRotation = Vector3.Lerp(targetRotation, suburbRotation, 0.8f * Time.deltaTime);
			}
			else if (!(cameraZ >= riverPosition.z + 170f) && !(cameraZ <= riverPosition.z - 170f))
			{
				targetPosition.y = Mathf.Lerp(targetPosition.y, 10f, 0.8f * Time.deltaTime);
				targetRotation = Vector3.Lerp(targetRotation, riverRotation, 0.8f * Time.deltaTime);
			}
			else
			{
				targetPosition.y = Mathf.Lerp(targetPosition.y, 7f, 0.8f * Time.deltaTime);
				targetRotation = Vector3.Lerp(targetRotation, normalRotation, 0.8f * Time.deltaTime);
			}
			// Both position and rotation follow with a factor of 0.5·dt, so the camera trails its
			// target rather than jumping to it.
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, targetPosition, 0.5f * Time.deltaTime);
			Camera.main.transform.rotation = Quaternion.Slerp(Camera.main.transform.rotation, Quaternion.Euler(targetRotation), 0.5f * Time.deltaTime);
		}
	}
	
	public virtual void Main()
	{
	}
	
	public EndingCutsceneControl()
	{
	}
}
