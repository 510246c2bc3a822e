/*
 * Keeps the shared state for building one level: a string grid `map` of tile labels such as "air",
 * "permawall", "outside", "door", "roomless" and "gadget", the `openTiles` list of free tiles, and
 * many static fields that static helpers reach through `myScript`. `Awake` starts
 * `AwakeCoroutine`, which waits on Steam data, the loading splash and the `Splasher` fade, picks a
 * palette, runs colour picking, advances the level counter and seed, creates the scene containers,
 * and then passes control to `PreassetizeGod.Generate`. The wall generators write into `map` and
 * remove the tiles they fill from `openTiles`. `FloodFill` turns "roomless" tiles into numbered
 * rooms. `BreakCluster` swaps a merged cluster mesh back to separate obstacle meshes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SteamworksManaged;

[System.Serializable]
public partial class GodControl : MonoBehaviour
{
	public static PlayerControl heroScript;
	/// <summary>
	/// Points to the live instance so that static methods such as `SpawnBossGadget` and
	/// `BreakCluster` can reach its instance fields and prefabs; it must be set before those
	/// methods run.
	/// </summary>
	public static GodControl myScript;
	public string[] unlockedItems;
	public static string levelStatus;
	public static string objective;
	public static bool objectiveComplete;
	public static bool foodComplete;
	public static bool overdrive;
	public static int levelWidth;
	public static int levelHeight;
	/// <summary>
	/// Indexed as [x, y]; every bounds check in this file treats it as `levelWidth` by
	/// `levelHeight`.
	/// </summary>
	public static string[,] map;
	/// <summary>
	/// Free tiles that spawners draw from; every tile taken by a wall or a gadget is removed here
	/// so it cannot be chosen twice.
	/// </summary>
	public static List<Vector2> openTiles;
	/// <summary>
	/// `makeBossPermawalls` appends the tiles still open once the boss walls are placed; the list
	/// must already exist.
	/// </summary>
	public static List<Vector2> nonRoadTiles;
	/// <summary>
	/// The third index is a layer; `SpawnBossGadget` stores its gadget box at layer 0.
	/// </summary>
	public static GameObject[,,] tileObjects;
	public static GameObject key;
	public static int totalObstacles;
	public static int totalFood;
	public static int stolenObstacles;
	public static GameObject staticHero;
	public static List<Transform> holograms;
	public static List<Transform> enemies;
	public static List<Transform> untaggedEnemies;
	public static List<Transform> taggedEnemies;
	public static List<Transform> traps;
	public static float realDeltaTime;
	public static float progressNormalized;
	public static float healingMult;
	public static float scanlineAlpha;
	public static string upgradeText;
	public static float upgradeTextTimer;
	public static Vector2 heroSpawnPosition;
	public static Color[] paletteColors;
	public static Color carpetColor;
	public static Transform tagBox;
	public static float challengeTimer;
	public static bool gotFoodBonus;
	public static string[] staticItems;
	public static Vector2 lastBlock;
	public static bool paused;
	public static bool storyLevel;
	public static int sequenceLength;
	public static int totalTags;
	public static List<Transform> sequenceTargets;
	public static int blockTeleportTimer;
	public static int furnitureSet;
	public static int currentBuildingNumber;
	public static int currentFloorNumber;
	public static bool newBuilding;
	public static int endingLevel;
	public static float saveAndQuitTime = 2f;
	public static GameObject cBoss;
	public static BossControl cBossScript;
	public static MonoBehaviour ssao;
	/// <summary>
	/// `AwakeCoroutine` sets this to 45 each time a level starts.
	/// </summary>
	public static int unpauseTicker;
	public static int endingLevelSeed;
	/// <summary>
	/// Set to true in `Awake` before the setup coroutine starts.
	/// </summary>
	public static bool initializing;
	public static bool pickingColors;
	public static bool allowSaveAndQuit;
	public static float saveAndQuitTimer;
	public static bool maxFood;
	private float unusedAssetTimer = 1f;
	[HideInInspector]
	public GameObject hero;
	[HideInInspector]
	public GameObject startFlag;
	private float resetTimer;
	private float lastFrameTime;
	private GameObject obstacleContainer;
	private GameObject[] floorContainers;
	private GameObject[] ceilingContainers;
	private GameObject wallContainer;
	private GameObject aoContainer;
	private GameObject bgContainer;
	private GameObject groundContainer;
	private GameObject tileTrapContainer;
	private GameObject distantBuildingContainer;
	[HideInInspector]
	public List<string> currentItems;
	[HideInInspector]
	public List<Vector2> unshuffledOpenTiles;
	private int floorHeight;
	private float gTimeScale;
	private float floorDisplayAlpha;
	private float buildingDisplayAlpha;
	private List<Obstacle> availableObstacles;
	private float roundDisplayTimer;
	private List<Vector2> allPermawallTiles;
	private List<GameObject> allObstacleClusters;
	private List<GameObject> allWallClusters;
	private List<GameObject> allClusteredObstacles;
	/// <summary>
	/// Parallel to `allClusteredObstacles`: entry i is the merged cluster object that holds the
	/// mesh of obstacle i, so both lists must be added to and removed from together.
	/// </summary>
	private List<GameObject> clusterTargets;
	private bool setupClusters;
	private bool specialLevel;
	private List<Door> allDoors;
	/// <summary>
	/// Room number of each tile, written by `FloodFill` for room tiles and for the doors it
	/// reaches.
	/// </summary>
	private int[,] roomMap;
	private List<Room> allRooms;
	private bool spawnedStoryPedestal;
	/// <summary>
	/// Set by `makeBossPermawalls` from the chosen gap band.
	/// </summary>
	private Vector3 bossSpawnPosition;
	private List<Vector2> sequenceSpawnPositions;
	private StoryWindowControl storyWindow;
	public Obstacle[] allObstacles;
	public Obstacle[] allObstacles2;
	public Obstacle[] allObstacles3;
	public Obstacle storyPedestal;
	public UpgradeBox[] upgrades;
	public GameObject[] doodads;
	public GameObject[] smallDoodads;
	public GameObject[] doodads2;
	public GameObject[] smallDoodads2;
	public GameObject[] wallDoodads;
	public float wallDoodadSpawnChance;
	public GameObject[] bgDoodads;
	public GameObject[] groundTiles;
	public float buildingSpread = 110f;
	public float doodadSpawnChance;
	public float bgDoodadSpawnChance;
	public LevelControl levelScript;
	public Texture2D paletteTexture;
	public Texture2D originalPalette;
	public Texture2D[] floorTextures;
	public Texture2D[] originalFloors;
	[HideInInspector]
	public Texture2D originalFloor;
	public Texture2D[] floorNormals;
	public Material floorMaterial;
	public Transform deferredLightsContainer;
	public GameObject deferredLightPrefab;
	public GameObject floorPrefab;
	public GameObject ceilingPrefab;
	public GameObject splitFloorPrefab;
	public GameObject lowWallPrefab;
	public GameObject highWallPrefab;
	public GameObject wallWindowPrefab;
	public GameObject wallWindowlessPrefab;
	public GameObject buildingEdgeCapPrefab;
	public GameObject buildingPillarPrefab;
	public GameObject buildingLowerPillarPrefab;
	public Material buildingWallSolidMaterial;
	public Material buildingWallFadeMaterial;
	public GameObject buildingWallPrefab;
	public float buildingWallHeight;
	public GameObject groundPrefab;
	public GameObject buildingAOPrefab;
	public GameObject heroPrefab;
	public GameObject hologramPrefab;
	public GameObject guardPrefab;
	public GameObject laserPrefab;
	public GameObject tileTrapPrefab;
	public GameObject slidingWallPrefab;
	public GameObject spotlightPrefab;
	public GameObject thiefPrefab;
	public GameObject startPrefab;
	public GameObject permawallPrefab;
	public GameObject permawallLinePrefab;
	public GameObject permawallCornerPrefab;
	public GameObject permawallTPrefab;
	public GameObject permawallCrossPrefab;
	public GameObject permawallPrefab2;
	public GameObject permawallLinePrefab2;
	public GameObject permawallCornerPrefab2;
	public GameObject permawallTPrefab2;
	public GameObject permawallCrossPrefab2;
	public GameObject permawallPrefab3;
	public GameObject permawallLinePrefab3;
	public GameObject permawallCornerPrefab3;
	public GameObject permawallTPrefab3;
	public GameObject permawallCrossPrefab3;
	public GameObject gadgetBoxPrefab;
	public GameObject gadgetSpawnEffect;
	public GameObject healthPackPrefab;
	public GameObject[] distantBuildingPrefabs;
	public GameObject teleportBlockPrefab;
	public GameObject bonusPrefab;
	public GameObject endingGatePrefab;
	public GameObject bossPrefab;
	public ParticleSystem teleportFromEffect;
	public ParticleSystem teleportToEffect;
	public ParticleSystem obstacleStealParticleEffect;
	public ParticleSystem obstacleSmashParticleEffect;
	public GameObject blockPrefab;
	public GameObject keyPrefab;
	public GameObject sequencePadPrefab;
	public int startingLevelWidth;
	public int startingLevelHeight;
	public int startingGuards;
	public float burglaryGoal;
	public float objectSpawnChance;
	public int targetGadgets;
	public float gadgetSpawnChance;
	public int numberOfGadgets;
	public int numberOfHealthPacks;
	public int numberOfUpgrades;
	public float numberOfWalls;
	public int maxWallIterations;
	public float trapMinRadius;
	public float trapMaxRadius;
	public float healthPackValue;
	public Transform floor;
	public CameraControl cameraScript;
	public Camera cam;
	public int iconSize;
	public int clusterVertTarget;
	public static int smashedFood = 0;
	private bool didSaveAndQuit = false;
	public AudioSource gadgetBoxSound;
	public AudioSource healthBoxSound;
	public AudioSource upgradeBoxSound;
	public AudioSource itemSelectSound;
	public AudioSource bonusSound;
	public AudioSource levelCompleteSound;
	public AudioSource elevatorDingSound;
	public GUIStyle upgradeStyle;

	/// <summary>
	/// Comparison for sorting enemy layouts by ascending fitness, so the lowest fitness sorts
	/// first; equal fitness returns 0 and leaves those entries in no fixed order under an unstable
	/// sort.
	/// </summary>
	public virtual int CompareLayouts(EnemyLayout a, EnemyLayout b)
	{
		if (a.fitness < b.fitness)
		{
			return -1;
		}
		else
		{
			if (a.fitness > b.fitness)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}
	}


	/// <summary>
	/// Same ascending-by-fitness ordering as `CompareLayouts`, for sequence layouts.
	/// </summary>
	public virtual int CompareSequences(SequenceLayout a, SequenceLayout b)
	{
		if (a.fitness < b.fitness)
		{
			return -1;
		}
		else
		{
			if (a.fitness > b.fitness) return 1;
			return 0;
		}
	}


	/// <summary>
	/// Makes one random attempt and returns whether it placed a gadget box holding item `type`;
	/// callers that need a box must call again on false. `openTiles` must not be empty, because
	/// `Random.Range(0, 0)` returns 0 and indexing an empty list throws.
	/// </summary>
	public static bool SpawnBossGadget(string type)
	{
		// Find a tile valid for gadget spawning (3 blocks away from boss)
		int tileIndex = Random.Range(0, openTiles.Count);
		Vector2 tile = openTiles[tileIndex];
		// The distance includes the boss's height, since the tile point has y = 0. Example: with
		// the boss at (4.5, 0, 8), tile (4, 6) has its centre at (4.5, 0, 6.5), which is 1.5 away,
		// so it is rejected. A tile whose label is not "air" is rejected as well, but it stays in
		// `openTiles`.
		if (!((cBoss.transform.position - new Vector3(tile.x + 0.5f, 0, tile.y + 0.5f)).magnitude <= 3) && map[(int) tile.x, (int) tile.y] == "air")
		{
			// Removing the tile from `openTiles` and relabelling it "gadget" keeps the other
			// spawners off it.
			openTiles.RemoveAt(tileIndex);
			map[(int) tile.x, (int) tile.y] = "gadget";
			GameObject spawnee = (GameObject) Instantiate(myScript.gadgetBoxPrefab, new Vector3(tile.x + 0.5f, 0.5f, tile.y + 0.5f), Quaternion.identity);
			// The tracker records the single tile the box occupies, with a value of 0.
			TileTracker script = (TileTracker) spawnee.AddComponent(typeof(TileTracker));
			script.tiles = new Vector2[]{tile};
			script.value = 0;
			spawnee.transform.parent = myScript.obstacleContainer.transform;
			((GadgetBoxControl) spawnee.GetComponent(typeof(GadgetBoxControl))).myItem = type;
			((GadgetBoxControl) spawnee.GetComponent(typeof(GadgetBoxControl))).SetMaterial();
			// Registers the box on the tile grid so that code looking up this tile finds it.
			tileObjects[(int) tile.x, (int) tile.y, 0] = spawnee;
			ParticleGod.Instantiate(myScript.gadgetSpawnEffect, spawnee.transform.position, Quaternion.identity);
			return true;
		}
		else
		{
			return false;
		}
	}


	/// <summary>
	/// `initializing` is raised before the coroutine starts, so other scripts can see it during the
	/// same frame; the rest of setup runs over many frames.
	/// </summary>
	public virtual void Awake()
	{
		initializing = true;
		StartCoroutine_Auto(AwakeCoroutine());
	}


	/// <summary>
	/// Builds the level start over many frames. It blocks on Steam data, the splash states and
	/// colour picking, in that order, and stops early on a loading error or when save-and-quit is
	/// already allowed.
	/// </summary>
	public virtual IEnumerator AwakeCoroutine()
	{
		if (SteamManager.Initialized)
		{
			unlockedItems = new string[]{};
			// Polls the Steam store once per frame and keeps waiting while the result is null or
			// empty. A save with no unlocked items therefore holds the coroutine here.
			do
			{
				if (SteamManager.LoadStringArray("unlockedItems") != null)
				{
					unlockedItems = SteamManager.LoadStringArray("unlockedItems");
				}
				yield return null;
			}
			while ((unlockedItems == null ? int.MinValue : unlockedItems.Length) < 1);
		}
		// Sets up `SpawnPrefab` to create a flat white quad under "Bricks", centred on the level.
		// Example: a 20 by 14 level gives position (9.5, 0.1, 6.5) and scale (1020, 714, 1).
		// `levelWidth / 2` is integer division, so a width of 21 also centres at 9.5.
		SpawnPrefab p = GetComponent(typeof(SpawnPrefab)) as SpawnPrefab;
		p.enabled = true;
		p.method = "create2d";
		p = GetComponent(typeof(SpawnPrefab)) as SpawnPrefab;
		p.parent = "Bricks";
		p.position = new Vector3(levelWidth / 2 - 0.5f, 0.1f, levelHeight / 2 - 0.5f);
		p.prefab = "_Colorful/Textures/White1x1";
		p.rotation = Quaternion.identity;
		p.scale = new Vector3(levelWidth * 51, levelHeight * 51, 1);
		p.SpawnNow();
		Debug.Log("set bottom layer scale to " + (levelWidth * 51) + ", " + (levelHeight * 51));
		// A skipped load is marked done so the wait below passes at once.
		if (LevelControl.skip)
		{
			LoadingSplashControl.status = LoadingSplashControl.LoadingStatus.done;
		}
		// Only the first level starts the loading splash, and only if it has not started yet.
		if (LevelControl.currentLevel == 1)
		{
			if (LoadingSplashControl.status == LoadingSplashControl.LoadingStatus.pending)
			{
				((LoadingSplashControl) ((Transform) GameObject.Find("Loading Splash").transform.GetChild(0)).gameObject.GetComponent("LoadingSplashControl")).Init();
			}
		}
		// Waits until loading either finishes or fails. On failure the splash is destroyed and the
		// level is never built.
		while (LoadingSplashControl.status != LoadingSplashControl.LoadingStatus.done && LoadingSplashControl.status != LoadingSplashControl.LoadingStatus.error)
		{
			yield return null;
		}
		if (LoadingSplashControl.status == LoadingSplashControl.LoadingStatus.error)
		{
			Object.Destroy(GameObject.Find("Loading Splash"));
			yield break;
		}
		if (GameObject.Find("Loading Splash") != null)
		{
			Object.Destroy(GameObject.Find("Loading Splash"));
		}
		// When save-and-quit is already allowed, the progress is reset and setup stops here.
		if (LogoControl.allowSaveAndQuit)
		{
			progressNormalized = 0;
			yield break;
		}
		// Asks the `Splasher` to fade in and waits for it to report "fadedin".
		Splasher.status = "started";
		while (Splasher.status != "fadedin")
		{
			yield return null;
		}
		Debug.Log(LoadingSplashControl.status);
		Debug.Log("spawning level...");
		LevelControl.curLevelCompleted = false;
		// On the first level, saved progress is loaded and the screen is held for 2 seconds before
		// the fade-out; every level then waits for the fade to end. In the other branch the
		// fade-out starts without waiting.
		if (LoadingSplashControl.status == LoadingSplashControl.LoadingStatus.done && Splasher.status == "fadedin")
		{
			if (LevelControl.currentLevel == 1)
			{
				LoadProgress();
				progressNormalized = 0;
				yield return new WaitForSeconds(2);
				Splasher.status = "fadingout";
			}
			LoadingSplashControl.status = LoadingSplashControl.LoadingStatus.idle;
			while (Splasher.status != "ended")
			{
				yield return null;
			}
		}
		else
		{
			Splasher.status = "fadingout";
			LoadingSplashControl.status = LoadingSplashControl.LoadingStatus.idle;
		}
		// Scales with the level size. Example: 20 + 14 = 34, and 34 / 21 ≈ 1.62, which rounds up
		// to 2.
		maxWallIterations = (int) Mathf.Ceil((levelWidth + levelHeight) / 21f);
		SerializePermawalls spScript = (SerializePermawalls) GetComponent(typeof(SerializePermawalls));
		// Sorts the unlocked item names in place.
		System.Array.Sort(unlockedItems);
		DamageAdsToggler script = GameObject.Find("Ad Toggler").GetComponent(typeof(DamageAdsToggler)) as DamageAdsToggler;
		script.enabled = false;
		staticHero = GameObject.Find("staticHeroName");
		// Copies the item list out of the static hero before clearing the hero's list and hiding
		// the object.
		staticItems = (string[]) ((StatHeroControl) staticHero.GetComponent(typeof(StatHeroControl))).items.Clone();
		staticHero.GetComponent<StatHeroControl>().items = null;
		staticHero.SetActive(false);
		// Later levels use palette 2. The first level uses palette 0, and if it is not the first
		// splash, palette 0 is followed by a random step of 1 to 4 (the integer upper bound is
		// exclusive).
		if (LevelControl.currentLevel > 1)
		{
			assignPalette(2);
		}
		else
		{
			if (Splasher.firstSplash)
			{
				assignPalette(0);
			}
			else
			{
				int index = Random.Range(1, 5);
				assignPalette(0);
				nextPalette(index);
			}
		}
		yield return new WaitForSeconds(0);
		// Colour picking must finish before the level counter moves on.
		yield return StartCoroutine(new ColorPickingRoutine(this).GetEnumerator());
		yield return new WaitForSeconds(0);
		LevelControl.currentLevel++;
		// The seed is stored under the level number from before the increment. Example: frame 1000
		// at 3.2 s gives 7500 + floor(19971.2) = 27471, and 27471 mod 1053243 stays 27471.
		LevelControl.levelSeeds.Add(LevelControl.currentLevel - 1, (int) ((Time.frameCount * 7.5f + Mathf.Floor(Time.realtimeSinceStartup * 6241)) % 1053243));
		unpauseTicker = 45;
		Debug.Log("finding gadget tiles...");
		obstacleContainer = new GameObject();
		obstacleContainer.name = "Obstacle Container";
		clusterTargets = new List<GameObject>();
		allObstacleClusters = new List<GameObject>();
		allWallClusters = new List<GameObject>();
		allClusteredObstacles = new List<GameObject>();
		// A floor height of 0 or less still gets one floor container and one ceiling container.
		if (floorHeight > 0)
		{
			floorContainers = new GameObject[floorHeight];
			ceilingContainers = new GameObject[floorHeight];
		}
		else
		{
			floorContainers = new GameObject[1];
			ceilingContainers = new GameObject[1];
		}
		wallContainer = new GameObject();
		wallContainer.name = "Wall Container";
		aoContainer = new GameObject();
		aoContainer.name = "AO Container";
		bgContainer = new GameObject();
		bgContainer.name = "Doodad Container";
		groundContainer = new GameObject();
		groundContainer.name = "Ground Container";
		tileTrapContainer = new GameObject();
		tileTrapContainer.name = "Tile Trap Container";
		distantBuildingContainer = new GameObject();
		distantBuildingContainer.name = "Background Building Container";
		int i;
		// In endless2 this matches levels 6, 11, 16 and so on. An ending in the range 1 to 4 is
		// drawn only if none is set yet, and level 6 is always forced to ending 1.
		if (LevelControl.endless2 && LevelControl.currentLevel % 5 == 1 && LevelControl.currentLevel > 5)
		{
			if (endingLevel == 0)
			{
				endingLevel = Random.Range(1, 5);
				endingLevelSeed = (int) ((Time.frameCount * 7.5f + Mathf.Floor(Time.realtimeSinceStartup * 6241)) % 1053243);
			}
			if (LevelControl.currentLevel == 6)
			{
				endingLevel = 1;
			}
		}
		// Resets the story index when a first level starts before the splash has ended.
		if (LevelControl.currentLevel == 1 && Splasher.status != "ended")
		{
			LevelControl.cStory = 0;
		}
		if (LevelControl.gameType == "story" || LevelControl.gameType == "tutorial" || LevelControl.gameType == "campaign" || LevelControl.gameType == "operation" || (LevelControl.endless2 && LevelControl.currentLevel % 5 == 1 && LevelControl.currentLevel > 5))
		{
			// On the final level (ending 1, story index 19, or six campaign buildings completed),
			// the upgrade prompt is hidden, the red filter is applied and every floor texture is
			// replaced.
			if (endingLevel == 1 || (LevelControl.gameType == "story" && LevelControl.cStory == 19) || (LevelControl.gameType == "campaign" && LevelControl.cCampaign.buildingsCompleted == 6))
			{
				GameObject.Find("Upgrade Click Prompt").SetActive(false);
				System.GC.Collect();
				redFilterize();
				for (i = 0; i < floorTextures.Length; i++)
				{
					floorTextures[i] = (Texture2D) Resources.Load("_Colorful/Textures/ThiefTiles");
				}
			}
		}
		// Hands off to `PreassetizeGod`, which continues building the level from the state
		// prepared above.
		PreassetizeGod pGod = (PreassetizeGod) GetComponent(typeof(PreassetizeGod));
		pGod.Generate();
	}


	/// <summary>
	/// Scanline flood fill from `startTile` that numbers one room as `room`. Each "roomless" tile
	/// it reaches becomes "air", is written to `roomMap` and is added to the returned list. Door
	/// tiles get the room number but are neither expanded nor returned, so a door between two rooms
	/// keeps the number of the last fill that reached it. A start tile that is not roomless returns
	/// an empty list.
	/// </summary>
	public virtual System.Collections.Generic.List<UnityEngine.Vector2> FloodFill(UnityEngine.Vector2 startTile, int room)
	{
		int x = default(int);
		System.Collections.Generic.List<UnityEngine.Vector2> roomTiles = new System.Collections.Generic.List<UnityEngine.Vector2>();
		roomTiles.Add(startTile);
		Vector2 t = default(Vector2);
		Vector2 west = default(Vector2);
		Vector2 east = default(Vector2);
		List<Vector2> l = new List<Vector2>();
		// `roomTiles` is used as a queue. Duplicate entries are harmless because tiles already
		// filled are now "air" and fail the roomless check.
		while (roomTiles.Count > 0)
		{
			t = roomTiles[0];
			if (checkRoomlessTile(t, map))
			{
				west = t;
				east = t;
				// Extends the span west and east along the row, then queues the rows above and
				// below for every tile in the span, and the tiles past its ends (doors there get
				// the room number).
				while (checkRoomlessTile(west - Vector2.right, map))
				{
					west -= Vector2.right;
				}
				while (checkRoomlessTile(east + Vector2.right, map))
				{
					east += Vector2.right;
				}
				roomTiles.Add(west - Vector2.right);
				roomTiles.Add(east + Vector2.right);
				for (x = (int) west.x; x <= east.x; x++)
				{
					// Relabelling to "air" is what stops a tile from being filled twice.
					map[x, (int) t.y] = "air";
					l.Add(new Vector2(x, t.y));
					roomMap[x, (int) t.y] = room;
					if (checkRoomlessTile(new Vector2(x, t.y + 1), map) || checkDoorTile(new Vector2(x, t.y + 1), map))
					{
						roomTiles.Add(new Vector2(x, t.y + 1));
					}
					if (checkRoomlessTile(new Vector2(x, t.y - 1), map) || checkDoorTile(new Vector2(x, t.y - 1), map))
					{
						roomTiles.Add(new Vector2(x, t.y - 1));
					}
				}
			}
			else
			{
				if (checkDoorTile(t, map))
				{
					roomMap[(int) t.x, (int) t.y] = room;
				}
			}
			roomTiles.RemoveAt(0);
		}
		return l;
	}


	/// <summary>
	/// Converts hue in degrees, with saturation and value (expected in 0 to 1), into an opaque RGB
	/// colour. The hue is wrapped into [0, 360) first. Example: h = 200, s = 0.5, v = 0.8 gives
	/// chroma 0.4, hDash ≈ 3.33 and x ≈ 0.267. That selects (0, 0.267, 0.4), and adding m = 0.4
	/// gives about (0.4, 0.667, 0.8).
	/// </summary>
	public virtual UnityEngine.Color HSVToRGB(float h, float s, float v)
	{
		while (h < 0)
		{
			h += 360;
		}
		while (h >= 360)
		{
			h -= 360;
		}
		Color rgb = default(Color);
		float chroma = v * s;
		float hDash = h / 60f;
		float x = chroma * (1 - Mathf.Abs(hDash % 2 - 1));
		if (hDash < 1)
		{
			rgb = new Color(chroma, x, 0);
		}
		else
		{
			if (hDash < 2)
			{
				rgb = new Color(x, chroma, 0);
			}
			else
			{
				if (hDash < 3)
				{
					rgb = new Color(0, chroma, x);
				}
				else
				{
					if (hDash < 4)
					{
						rgb = new Color(0, x, chroma);
					}
					else
					{
						if (hDash < 5)
						{
							rgb = new Color(x, 0, chroma);
						}
						else
						{
							if (hDash < 6)
							{
								rgb = new Color(chroma, 0, x);
							}
						}
					}
				}
			}
		}
		float m = v - chroma;
		rgb.r += m;
		rgb.g += m;
		rgb.b += m;
		return rgb;
	}


	/// <summary>
	/// Searches diamond rings of growing Manhattan distance around `tile` for the first tile that
	/// is off the map or labelled "permawall" or "outside". The search always ends, because the
	/// rings eventually leave the map. It returns either the ring distance or a direction code for
	/// that tile: +y gives 0, −y gives 2, −x gives 1 and +x gives 3.
	/// </summary>
	public virtual int OrientPositionToWalls(Vector2 tile, bool getDistance)
	{
		int x;
		int y;
		int dist = 1;
		Vector2 tempTargetTile = default(Vector2);
		while (true)
		{
			bool willBreak = false;
			// Within a ring, cells are tried with x rising from −dist and then y rising, and the
			// first hit wins.
			for (x = -dist; x <= dist; x++)
			{
				for (y = -dist; y <= dist; y++)
				{
					if (Mathf.Abs(x) + Mathf.Abs(y) == dist)
					{
						tempTargetTile = tile + new Vector2(x, y);
						if (tempTargetTile.x < 0 || tempTargetTile.x >= levelWidth || tempTargetTile.y < 0 || tempTargetTile.y >= levelHeight)
						{
							willBreak = true;
							break;
						}
						if (map[(int) tempTargetTile.x, (int) tempTargetTile.y] == "permawall" || map[(int) tempTargetTile.x, (int) tempTargetTile.y] == "outside")
						{
							willBreak = true;
							break;
						}
					}
				}
				if (willBreak)
				{
					break;
				}
			}
			if (willBreak)
			{
				break;
			}
			dist += 1;
		}
		int ret;
		if (getDistance)
		{
			ret = dist;
		}
		else
		{
			x = (int) (tempTargetTile.x - tile.x);
			y = (int) (tempTargetTile.y - tile.y);
			// When |x| equals |y| the x axis decides. Example: from (5, 5), a wall found at (5, 3)
			// gives y = −2 and returns 2, while a hit at (4, 4) gives x = −1 and returns 1.
			ret = (Mathf.Abs(y) > Mathf.Abs(x))?((y <= 0)?2:0):((x <= 0)?1:3);
		}
		return ret;
	}


	/// <summary>
	/// Picks `numberOfObstacles` distinct obstacle types into `availableObstacles`, with the count
	/// clamped to between 1 and `allObstacles.Length`.
	/// </summary>
	public virtual void PickObstacles(int numberOfObstacles)
	{
		availableObstacles = new List<Obstacle>();
		bool hasZeroTypeObstacles = false;
		if (numberOfObstacles < 1)
		{
			numberOfObstacles = 1;
		}
		if (numberOfObstacles > allObstacles.Length)
		{
			numberOfObstacles = allObstacles.Length;
		}
		// In building, tutorial, campaign and operation games, Random is seeded from the
		// building's colour seed unless the ending is 1 or 3, so the same building repeats the
		// same picks.
		if (LevelControl.gameType == "building" || LevelControl.gameType == "tutorial" || LevelControl.gameType == "campaign" || LevelControl.gameType == "operation")
		{
			if (endingLevel != 3 && endingLevel != 1)
			{
				Random.seed = LevelControl.cBuilding.colorSeed;
			}
		}
		int i;
		int j;
		List<Obstacle> allPossibleObstacles = new List<Obstacle>();
		for (i = 0; i < allObstacles.Length; i++)
		{
			allPossibleObstacles.Add(allObstacles[i]);
		}
		for (i = 0; i < numberOfObstacles; i++)
		{
			// Picking without replacement: each chosen type is removed from the pool.
			j = Random.Range(0, allPossibleObstacles.Count);
			availableObstacles.Add(allPossibleObstacles[j]);
			if (allPossibleObstacles[j].maxInstances == 0)
			{
				hasZeroTypeObstacles = true;
			}
			allPossibleObstacles.RemoveAt(j);
		}
		// If none of the picks has `maxInstances` of 0, up to three random picks are set to 0;
		// repeats may land on the same one. This changes the `Obstacle` objects themselves, which
		// are shared with `allObstacles`.
		for (i = 0; i < 3; i++)
		{
			if (!hasZeroTypeObstacles)
			{
				availableObstacles[Random.Range(0, availableObstacles.Count)].maxInstances = 0;
			}
		}
		// Random is reseeded from the frame count and clock for building, campaign and operation
		// games, with the same ending exception; tutorial is not in this list.
		if (LevelControl.gameType == "building" || LevelControl.gameType == "campaign" || LevelControl.gameType == "operation")
		{
			if (endingLevel != 1 && endingLevel != 3)
			{
				Random.seed = (int) ((Time.frameCount * 7.5f + Mathf.Floor(Time.realtimeSinceStartup * 6241)) % 1053243);
			}
		}
	}


	/// <summary>
	/// Tints `paletteTexture` from `originalPalette` over several frames while reporting loading
	/// progress. On the first level it then sets up the game-mode tracker and the pause state, and
	/// allows save-and-quit.
	/// </summary>
	public virtual IEnumerator TintPalette()
	{
		Debug.Log("tinting palette...");
		int tilePos = 0;
		int floorPos = 0;
		while (tilePos < paletteTexture.width * paletteTexture.height)
		{
			// Progress counts both cursors against twice the pixel count, offset by −0.1.
			LoadingSplashControl.progress = ((float) floorPos + (float) tilePos) / ((float) paletteTexture.width * (float) paletteTexture.height * 2) - 0.1f;
			if (floorPos < paletteTexture.width * paletteTexture.height)
			{
				// The first pass tints every 75th pixel by `carpetColor`. It must complete before
				// the second pass begins.
				paletteTexture.SetPixel(floorPos % paletteTexture.width, (int) Mathf.Floor(floorPos / paletteTexture.width), originalPalette.GetPixel(floorPos % paletteTexture.width, (int) Mathf.Floor(floorPos / paletteTexture.width)) * carpetColor);
				floorPos += 75;
			}
			else
			{
				// The second pass tints each pixel by a palette entry. Example: tilePos 13 gives
				// (13 / 6) % 10 = 2, so the index is 2 × 10 + 13 % 6 = 21. The largest index is
				// 95, so `paletteColors` needs at least 96 entries.
				paletteTexture.SetPixel(tilePos % paletteTexture.width, (int) Mathf.Floor(tilePos / paletteTexture.width), originalPalette.GetPixel(tilePos % paletteTexture.width, (int) Mathf.Floor(tilePos / paletteTexture.width)) * paletteColors[((int) Mathf.Floor(tilePos / 6) % 10) * 10 + tilePos % 6]);
				tilePos++;
			}
			// Yields about 50 times over the whole job. Example: a 64 by 64 texture gives 8192 /
			// 50 = 163, so it yields whenever the sum of the two cursors is a multiple of 163.
			if ((floorPos + tilePos) % (paletteTexture.width * paletteTexture.height * 2 / 50) == 0)
			{
				yield return new WaitForSeconds(0);
			}
		}
		if (!didSaveAndQuit)
		{
			// Uploads the edited pixels without rebuilding mipmaps and keeps the texture readable.
			paletteTexture.Apply(false, false);
			SerializePermawalls spScript = (SerializePermawalls) GetComponent(typeof(SerializePermawalls));
			if (LevelControl.currentLevel == 1)
			{
				if (LevelControl.gameType == "story")
				{
					StatTracker.asCurrentGame = new AlphaSurvival();
					LevelControl.cStory = 0;
					spScript.storyPedestalIndex = Random.Range(1, 3);
					spScript.keyPedestalIndex = 3;
				}
				else
				{
					if (LevelControl.gameType == "endless2")
					{
						StatTracker.asCurrentGame = new EndlessSurvival();
						endingLevel = 0;
						// Gives a new endless2 run a 1 in 50 chance of an early ending in the
						// range 1 to 4.
						if (Random.Range(0, 50) == 1)
						{
							endingLevel = Random.Range(1, 5);
						}
					}
					else
					{
						if (LevelControl.gameType == "tutorial")
						{
							StatTracker.asCurrentGame = new Tutorial();
						}
						else
						{
							if (LevelControl.gameType == "campaign")
							{
								StatTracker.asCurrentGame = new BuildingCampaign();
							}
						}
					}
				}
				// Resets the first-time counters and initialisation flag of the pause menu, turns
				// the pause controller off, and moves the UI object to the origin.
				GameObject pooper = (GameObject) GameObject.Find("Pauser");
				if ((Pause) ((Transform) pooper.transform.GetChild(0)).gameObject.GetComponent(typeof(Pause)))
				{
					((Pause) ((Transform) pooper.transform.GetChild(0)).gameObject.GetComponent(typeof(Pause))).firstTimers = 0;
					((Pause) ((Transform) pooper.transform.GetChild(0)).gameObject.GetComponent(typeof(Pause))).initialized = false;
				}
				if ((PauseController) StatTracker.asCurrentGame.pizazz.gameObject.GetComponent(typeof(PauseController)))
				{
					((PauseController) StatTracker.asCurrentGame.pizazz.gameObject.GetComponent(typeof(PauseController))).isOn = false;
				}
				if ((UserInterfaceControl) StatTracker.asCurrentGame.stat.gameObject.GetComponent(typeof(UserInterfaceControl)))
				{
					((UserInterfaceControl) StatTracker.asCurrentGame.stat.gameObject.GetComponent(typeof(UserInterfaceControl))).pizazz.gameObject.transform.position = Vector3.zero;
				}
				LogoControl.allowSaveAndQuit = true;
			}
		}
	}


	/// <summary>
	/// Places `walls` random permawalls. When it lands on a tile that is already a permawall it
	/// draws again, yielding a frame once more than 0.02 s of real time has passed so loading does
	/// not stall. It never ends if every tile is already a permawall.
	/// </summary>
	public virtual IEnumerator makePermawalls(int walls)
	{
		float hangTimer = Time.realtimeSinceStartup;
		int x;
		int y;
		int i;
		for (i = 0; i < walls; i++)
		{
			x = Random.Range(0, levelWidth);
			y = Random.Range(0, levelHeight);
			while (map[x, y] == "permawall")
			{
				if (Time.realtimeSinceStartup > hangTimer + 0.02f)
				{
					yield return new WaitForSeconds(0);
					hangTimer = Time.realtimeSinceStartup;
				}
				x = Random.Range(0, levelWidth);
				y = Random.Range(0, levelHeight);
			}
			map[x, y] = "permawall";
			// When the coin flip passes, the tile below (y − 1) also becomes a wall, or the tile
			// above when y is 0.
			if (((int) Mathf.Round(Random.Range(0, 1))) == 1)
			{
				if (y > 0)
				{
					map[x, y - 1] = "permawall";
				}
				else
				{
					if (y < levelHeight - 1)
					{
						map[x, y + 1] = "permawall";
					}
				}
			}
			Vector2 tempTile = new Vector2(x, y);
			// Only the chosen tile itself is looked up and removed from `openTiles`.
			int tempTileIndex = openTiles.IndexOf(tempTile);
			if (tempTileIndex != -1)
			{
				openTiles.RemoveAt(tempTileIndex);
			}
		}
	}


	// Mirrors a tile across the vertical centre line, or across the horizontal one when mirrorAxis is set.
	public virtual Vector2 mirrorVector(Vector2 vec, bool mirrorAxis)
	{
		// Example: with `levelWidth` 20, x = 3 has its centre at 3.5, giving 10 − (3.5 − 10) − 0.5
		// = 16, so 3 maps to 16 and 0 maps to 19. With an odd width of 21, the middle column 10
		// maps to itself.
		Vector2 center = vec + new Vector2(0.5f, 0.5f);
		float half;
		Vector2 ret;
		if (!mirrorAxis)
		{
			half = levelWidth / 2f;
			ret = new Vector2(half - (center.x - half) - 0.5f, vec.y);
		}
		else
		{
			half = levelHeight / 2f;
			ret = new Vector2(vec.x, half - (center.y - half) - 0.5f);
		}
		return ret;
	}


	/// <summary>
	/// Works like `makePermawalls`, but each placed wall and its optional neighbour are also
	/// written at the mirrored position, and both tiles are removed from `openTiles`.
	/// </summary>
	public virtual IEnumerator makeMirroredPermawalls(int walls, bool mirrorAxis)
	{
		float hangTimer = Time.realtimeSinceStartup;
		int x;
		int y;
		int i;
		Vector2 currentMirror;
		int mirrorX;
		int mirrorY;
		for (i = 0; i < walls; i++)
		{
			x = Random.Range(0, levelWidth);
			y = Random.Range(0, levelHeight);
			while (map[x, y] == "permawall")
			{
				if (Time.realtimeSinceStartup > hangTimer + 0.02f)
				{
					yield return new WaitForSeconds(0);
				}
				hangTimer = Time.realtimeSinceStartup;
				x = Random.Range(0, levelWidth);
				y = Random.Range(0, levelHeight);
			}
			map[x, y] = "permawall";
			currentMirror = mirrorVector(new Vector2(x, y), mirrorAxis);
			mirrorX = (int) currentMirror.x;
			mirrorY = (int) currentMirror.y;
			map[mirrorX, mirrorY] = "permawall";
			if (((int) Mathf.Round(Random.Range(0, 1))) == 1)
			{
				if (y > 0)
				{
					map[x, y - 1] = "permawall";
					map[mirrorX, mirrorY - 1] = "permawall";
				}
				else
				{
					if (y < levelHeight - 1)
					{
						map[x, y + 1] = "permawall";
						map[mirrorX, mirrorY + 1] = "permawall";
					}
				}
			}
			Vector2 tempTile = new Vector2(x, y);
			Vector2 tempMirror = new Vector2(mirrorX, mirrorY);
			int tempTileIndex = openTiles.IndexOf(tempTile);
			if (tempTileIndex != -1)
			{
				openTiles.RemoveAt(tempTileIndex);
			}
			tempTileIndex = openTiles.IndexOf(tempMirror);
			if (tempTileIndex != -1)
			{
				openTiles.RemoveAt(tempTileIndex);
			}
		}
	}


	// Lays out the boss arena as rows of wall pillars with alternating gaps, and picks the boss spawn row.
	public virtual IEnumerator makeBossPermawalls()
	{
		int i;
		int j;
		int k;
		float hangTimer = Time.realtimeSinceStartup;
		int minRows = 3;
		int maxRows = 6;
		float midRows = (minRows + maxRows) / 2f;
		// `numRows` is 3 to 5, and `numCols = 9 − numRows` is 6 to 4, so there are always 9 bands
		// in total.
		int numRows = Random.Range(minRows, maxRows);
		int numCols = (int) (2f * midRows - numRows);
		List<int> possibleRows = new List<int>(new int[]{0, 1, 2, 3, 4, 5});
		// Keeps `numRows` of the six 3-tile bands along x by removing random ones.
		for (i = 6; i > numRows; i--)
		{
			possibleRows.RemoveAt(Random.Range(0, possibleRows.Count));
		}
		// The boss band is never the first or last kept band. Example: with kept bands {0, 2, 3,
		// 5}, it is band 2 or 3, giving a spawn at (7, 0, 4) or (10, 0, 4).
		int bossRow = possibleRows[Random.Range(1, possibleRows.Count - 1)];
		bossSpawnPosition = new Vector3(bossRow * 3 + 1, 0, 4);
		for (i = 0; i < levelWidth; i++)
		{
			for (j = 0; j < levelHeight; j++)
			{
				if (Time.realtimeSinceStartup > hangTimer + 0.02f)
				{
					yield return null;
					hangTimer = Time.realtimeSinceStartup;
				}
				// Within a kept x band, the first two columns become full-height walls and the
				// third stays open as a corridor.
				if (i % 3 != 2 && possibleRows.IndexOf(i / 3) != -1)
				{
					map[i, j] = "permawall";
					k = openTiles.IndexOf(new Vector2(i, j));
					if (k != -1)
					{
						openTiles.RemoveAt(k);
					}
				}
			}
		}
		bool colTicker;
		int rowCounter;
		List<int> possibleCols = new List<int>(new int[]{0, 1, 2, 3, 4, 5});
		for (i = 6; i > numCols; i--)
		{
			possibleCols.RemoveAt(Random.Range(0, possibleCols.Count));
		}
		for (i = 0; i < levelWidth; i++)
		{
			for (j = 0; j < levelHeight; j++)
			{
				// For rows inside the kept y bands (skipping each band's third row), the wall
				// state starts from the band's index parity in `possibleCols`. It flips once for
				// each kept x band at or below the current one, so the walled and open stretches
				// alternate from band to band.
				if (j % 3 != 2 && possibleCols.IndexOf(j / 3) != -1)
				{
					rowCounter = i / 3;
					colTicker = possibleCols.IndexOf(j / 3) % 2 == 0;
					while (rowCounter >= 0)
					{
						if (Time.realtimeSinceStartup > hangTimer + 0.02f)
						{
							yield return null;
							hangTimer = Time.realtimeSinceStartup;
						}
						if (possibleRows.IndexOf(rowCounter) != -1)
						{
							colTicker = !colTicker;
						}
						rowCounter--;
					}
					if (colTicker)
					{
						map[i, j] = "permawall";
						k = openTiles.IndexOf(new Vector2(i, j));
						if (k != -1)
						{
							openTiles.RemoveAt(k);
						}
					}
				}
			}
		}
		// Every tile still open after the boss layout is copied into `nonRoadTiles`.
		for (i = 0; i < openTiles.Count; i++)
		{
			nonRoadTiles.Add(openTiles[i]);
		}
	}


	/// <summary>
	/// Positions off the map count as walls, so edge checks treat the border as blocked.
	/// </summary>
	public virtual bool checkWallTile(UnityEngine.Vector2 cTile, string[,] map)
	{
		bool ret;
		if (cTile.x < 0 || cTile.x >= levelWidth || cTile.y < 0 || cTile.y >= levelHeight)
		{
			ret = true;
		}
		else
		{
			ret = map[(int) cTile.x, (int) cTile.y] == "permawall" || map[(int) cTile.x, (int) cTile.y] == "outside";
		}
		return ret;
	}


	/// <summary>
	/// Positions off the map are never doors.
	/// </summary>
	public virtual bool checkDoorTile(UnityEngine.Vector2 cTile, string[,] map)
	{
		bool ret;
		if (cTile.x < 0 || cTile.x >= levelWidth || cTile.y < 0 || cTile.y >= levelHeight)
		{
			ret = false;
		}
		else
		{
			ret = map[(int) cTile.x, (int) cTile.y] == "door";
		}
		return ret;
	}


	/// <summary>
	/// Positions off the map are never roomless, which keeps `FloodFill` inside the grid.
	/// </summary>
	public virtual bool checkRoomlessTile(UnityEngine.Vector2 cTile, string[,] map)
	{
		bool ret;
		if (cTile.x < 0 || cTile.x >= levelWidth || cTile.y < 0 || cTile.y >= levelHeight)
		{
			ret = false;
		}
		else
		{
			ret = map[(int) cTile.x, (int) cTile.y] == "roomless";
		}
		return ret;
	}


	// Hides the merged mesh of the target's cluster and makes the mesh of every obstacle in that cluster visible again.
	public static void BreakCluster(GameObject target)
	{
		// Nothing happens unless `target` is a registered clustered obstacle.
		int chosen = myScript.allClusteredObstacles.IndexOf(target);
		int i;
		int j;
		GameObject tempClusterTarget = null;
		GameObject tempObj = null;
		MeshFilter tempFilter = null;
		MeshFilter[] tempFilters = null;
		if (chosen != -1)
		{
			tempClusterTarget = myScript.clusterTargets[chosen];
			// The check on whether the cluster mesh is visible makes a second call for the same
			// cluster do nothing.
			if (tempClusterTarget.renderer.enabled)
			{
				tempClusterTarget.renderer.enabled = false;
				// Every obstacle that shares this cluster target gets its own mesh turned back on.
				for (i = 0; i < myScript.clusterTargets.Count; i++)
				{
					if (myScript.clusterTargets[i] == tempClusterTarget)
					{
						tempObj = myScript.allClusteredObstacles[i];
						tempFilter = null;
						tempFilter = (MeshFilter) tempObj.GetComponent(typeof(MeshFilter));
						// The renderer to show is chosen in this order: the obstacle's own
						// `MeshFilter`; otherwise the first child filter not named "Furniture
						// Shiner"; and if the own filter has no renderer, the first other such
						// child. Each obstacle must have one of these, or the final line throws.
						if (tempFilter == null)
						{
							tempFilters = tempObj.GetComponentsInChildren<MeshFilter>();
							for (j = 0; j < tempFilters.Length; j++)
							{
								if (tempFilters[j].gameObject.name != "Furniture Shiner")
								{
									tempFilter = tempFilters[j];
									break;
								}
							}
						}
						else
						{
							if (tempFilter.renderer == null)
							{
								tempFilters = tempObj.GetComponentsInChildren<MeshFilter>();
								for (j = 0; j < tempFilters.Length; j++)
								{
									if (tempFilters[j] != tempFilter && tempFilters[j].gameObject.name != "Furniture Shiner")
									{
										tempFilter = tempFilters[j];
										break;
									}
								}
							}
						}
						tempFilter.renderer.enabled = true;
					}
				}
			}
		}
	}
}
