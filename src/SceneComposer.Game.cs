using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneComposer
{
	/// <summary>
	/// The level scene. GodControl (on the object tagged "God") builds the floor from its prefabs
	/// and tables; the camera rig follows the hero it makes; the GUI holds the HUD and pause layers.
	/// </summary>
	static void Game()
	{
		Boot();
		Transition();
		TutorialControl tutorial = Tables();

		// what GodControl's start-up waits on and finds by name
		Add<LoadingSplashControl>("Loading Splash Control", Obj("Loading Splash").transform);
		Add<Splasher>("Splasher");
		Add<DamageAdsToggler>("Ad Toggler");
		Add<StatHeroControl>("staticHeroName");
		Obj("Upgrade Click Prompt");

		Light sun = Add<Light>("Level Light");
		Add<VideoOptionsControl>(sun.gameObject);

		LevelControl level = Add<LevelControl>("Level Control");
		tutorial.tooltipPrefab = TooltipPrefab();

		Transform gui = GUIRoot("GUI Controller");
		tutorial.tutorialLayer = Layer("Tutorial Layer", gui);
		Hud(gui);
		Navigator(gui);

		CameraControl rig = CameraRig();
		GodControl god = God(level, rig);
		Add<Pathfinding>(god.gameObject).godScript = god;
	}

	/// <summary>The HUD layer (inventory slots, bonuses, timers) and the pause screen.</summary>
	static InterfaceControl Hud(Transform gui)
	{
		blindGUILayer hud = Layer("HUD", gui);
		hud.tag = "HUD";
		InterfaceControl hudScript = Add<InterfaceControl>(hud.gameObject);
		hudScript.hudLayer = hud;
		blindGUILayer pause = Layer("Pause Layer", gui, 0f);
		hudScript.pauseLayer = pause;
		hudScript.resumeButton = Button("Resume Button", pause.transform, 0);
		hudScript.restartButton = Button("Restart Button", pause.transform, 1);
		hudScript.forfeitButton = Button("Forfeit Button", pause.transform, 2);
		hudScript.forfeitConfirmButton = Button("Forfeit Confirm Button", pause.transform, 3);
		hudScript.foodDisplay = Text("Food Display", hud.transform);
		hudScript.bestTimeDisplay = Text("Best Time Display", hud.transform);

		GameObject slot = Prefab("Inventory Slot", typeof(blindGUITexturedContainer), typeof(InventorySlotControl));
		InventorySlotControl slotScript = slot.GetComponent<InventorySlotControl>();
		slotScript.myContainer = slot.GetComponent<blindGUITexturedContainer>();
		// shown only while the slot holds the tagger
		slotScript.taggerDisplay = Element<blindGUIText>("Tagger Display", slot.transform, 0f);
		slotScript.backgroundTextures = Textures(4);
		slotScript.itemIcons = Textures(9);
		slotScript.allItems = new string[] { "invisible", "invisible+", "sprint", "sprint+", "blocks", "blocks+", "teleport", "teleport+",
			"dig", "dig+", "stun", "freebie", "freebie+", "quickcharge", "quickcharge+", "armor" };
		hudScript.inventorySlotPrefab = slot;

		GameObject bonus = Prefab("Bonus", typeof(blindGUIText), typeof(BonusControl));
		bonus.GetComponent<BonusControl>().textDisplay = bonus.GetComponent<blindGUIText>();
		hudScript.bonusPrefab = bonus;
		hudScript.timerPrefab = Prefab("Pie Timer", typeof(blindGUILayer), typeof(PieTimerControl));
		hudScript.optionsMenu = OptionsMenuPrefab();
		return hudScript;
	}

	static CameraControl CameraRig()
	{
		CameraControl rig = Add<CameraControl>("Camera Rig");
		rig.cam = Add<Camera>("Main Camera", rig.transform, "MainCamera");
		Add<SSAOEffectDepthCutoff>(rig.cam.gameObject);
		rig.bgCam = Add<Camera>("Background Camera", rig.transform);
		rig.bossCam = Add<Camera>("Boss Camera", rig.transform);
		Add<SSAOEffectDepthCutoff>(rig.bossCam.gameObject);
		rig.bossCam.gameObject.SetActive(false);
		rig.fpsCam = Add<Camera>("FPS Camera", rig.transform);
		Add<SSAOEffectDepthCutoff>(rig.fpsCam.gameObject);
		rig.fpsCam.gameObject.SetActive(false);
		rig.tutorialCam = Add<Camera>("Tutorial Camera", rig.transform);
		rig.isoAngle = 45f;
		rig.movementDivisor = rig.spinDivisor = 1f;
		return rig;
	}

	static GodControl God(LevelControl level, CameraControl rig)
	{
		GameObject godObject = Obj("God", null, "God");
		GodControl god = Add<GodControl>(godObject);
		Add<SpawnPrefab>(godObject);
		Add<SerializePermawalls>(godObject);
		Add<PreassetizeGod>(godObject);
		Add<CampusGroundsControl>(godObject);
		Add<AudioListener>(godObject);

		god.levelScript = level;
		god.cameraScript = rig;
		god.cam = rig.cam;
		god.unlockedItems = new string[] { "sprint", "dig", "blocks", "invisible" };
		god.currentItems = new List<string>();
		god.buildingWallHeight = 3.5f;

		// the palette and floor textures are read back pixel by pixel, so they have real sizes
		god.paletteTexture = new Texture2D(64, 64);
		god.originalPalette = new Texture2D(64, 64);
		god.originalFloors = new Texture2D[] { new Texture2D(8, 8) };
		god.floorTextures = new Texture2D[] { new Texture2D(8, 8) };
		god.originalFloor = god.originalFloors[0];

		god.allObstacles = Furniture("Furniture A");
		god.allObstacles2 = Furniture("Furniture B");
		god.allObstacles3 = Furniture("Furniture C");
		god.storyPedestal = Piece("Story Pedestal", 1);
		god.upgrades = new UpgradeBox[] { Upgrade("inventory"), Upgrade("scanner"), Upgrade("multiplier") };
		god.doodads = Blanks("Doodad");
		god.smallDoodads = Blanks("Small Doodad");
		god.doodads2 = Blanks("Doodad 2");
		god.smallDoodads2 = Blanks("Small Doodad 2");
		god.wallDoodads = Blanks("Wall Doodad");
		god.bgDoodads = Blanks("Background Doodad");
		god.groundTiles = Blanks("Ground Tile");
		god.distantBuildingPrefabs = Blanks("Distant Building");

		god.heroPrefab = HeroPrefab();
		god.startPrefab = ElevatorPrefab();
		god.guardPrefab = GuardPrefab();
		god.thiefPrefab = ThiefPrefab();
		god.gadgetBoxPrefab = GadgetBoxPrefab();
		god.blockPrefab = BlockPrefab();
		god.teleportBlockPrefab = Prefab("Teleport Block", typeof(TeleportBlockControl));
		god.sequencePadPrefab = Prefab("Sequence Pad", typeof(SequencePadControl));
		god.splitFloorPrefab = SplitFloorPrefab();
		god.teleportFromEffect = Effect("Teleport From");
		god.teleportToEffect = Effect("Teleport To");
		god.obstacleStealParticleEffect = Effect("Obstacle Steal");
		god.obstacleSmashParticleEffect = Effect("Obstacle Smash");
		return god;
	}

	// ---- level data ----

	/// <summary>Four furniture pieces: one tile low, one tile high, two tiles low, one tile low stackable.</summary>
	static Obstacle[] Furniture(string set)
	{
		return new Obstacle[] {
			Piece(set + " 1", 1), Piece(set + " 2", 2), Piece(set + " 3", 1, new Vector2(1, 0)), Piece(set + " 4", 1, null, true) };
	}

	static Obstacle Piece(string name, int height, Vector2? second = null, bool stackable = false)
	{
		Obstacle piece = new Obstacle();
		piece.tiles = second.HasValue ? new Vector2[] { Vector2.zero, second.Value } : new Vector2[] { Vector2.zero };
		piece.stackableTiles = new bool[piece.tiles.Length];
		for (int i = 0; i < piece.stackableTiles.Length; i++) piece.stackableTiles[i] = stackable;
		piece.value = piece.tiles.Length;
		piece.height = height;
		piece.graphic = Prefab(name);
		return piece;
	}

	static UpgradeBox Upgrade(string type)
	{
		UpgradeBox box = new UpgradeBox();
		box.type = type;
		box.myPrefab = Prefab("Upgrade " + type);
		Scanner(box.myPrefab);
		return box;
	}

	static GameObject[] Blanks(string name)
	{
		return new GameObject[] { Prefab(name) };
	}

	static ParticleSystem Effect(string name)
	{
		return Prefab(name, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
	}

	static GadgetScannerControl Scanner(GameObject prefab)
	{
		GadgetScannerControl scanner = Add<GadgetScannerControl>(prefab);
		scanner.scanDisplay = Obj("Scan Display", prefab.transform);
		return scanner;
	}

	// ---- prefab parts ----

	static T Part<T>(GameObject parent, string name) where T : Component
	{
		return Add<T>(name, parent.transform);
	}

	static Transform Child(GameObject parent, string name, string tag = null)
	{
		return Obj(name, parent.transform, tag).transform;
	}

	static Renderer Rend(GameObject parent, string name, int materials = 1)
	{
		MeshRenderer r = Part<MeshRenderer>(parent, name);
		var list = new Material[materials];
		for (int i = 0; i < materials; i++) list[i] = new Material(Shader.Find("Unlit/Texture"));
		r.sharedMaterials = list;
		return r;
	}

	// ---- prefabs ----

	static GameObject TooltipPrefab()
	{
		GameObject prefab = Prefab("Tooltip", typeof(TooltipTextControl));
		TooltipTextControl text = prefab.GetComponent<TooltipTextControl>();
		Renderer label = Rend(prefab, "Text", 2);
		text.myText = Add<TextMesh>(label.gameObject);
		text.myOutline = Rend(prefab, "Outline");
		return prefab;
	}

	static GameObject HeroPrefab()
	{
		GameObject hero = Prefab("Hero", typeof(PlayerControl), typeof(Rigidbody));
		hero.tag = "Player";
		PlayerControl player = hero.GetComponent<PlayerControl>();
		player.myCollider = Add<CapsuleCollider>(hero);
		player.heroGraphic = Part<Animation>(hero, "Hero Graphic").transform;
		player.armature = Child(hero, "Armature");
		player.rollyBall = Child(hero, "Rolly Ball");
		Child(hero, "Head", "PlayerHead");
		player.teleportX = Rend(hero, "Teleport X").gameObject;
		player.eatSounds = new AudioSource[] { Part<AudioSource>(hero, "Eat Sound") };
		player.spawnAudioFilter = Add<AudioChorusFilter>(hero);
		AudioListenerControl ears = Add<AudioListenerControl>(hero);
		ears.myAudioListener = Add<AudioListener>(hero);
		player.doneLightCurve = AnimationCurve.Linear(0, 0, 1, 2);
		player.startingHealth = player.hardStartingHealth = 100f;
		player.maxHealth = player.hardMaxHealth = 200f;
		player.accel = player.sprintAccel = player.spawnAccel = 1f;
		player.damping = 0.9f;
		player.trapPrefab = Prefab("Stun Trap", typeof(TrapControl));
		player.bombPrefab = Prefab("Bomb", typeof(BombControl), typeof(Rigidbody));
		return hero;
	}

	static GameObject ElevatorPrefab()
	{
		GameObject prefab = Prefab("Elevator", typeof(ElevatorControl));
		ElevatorControl elevator = prefab.GetComponent<ElevatorControl>();
		elevator.platformGraphic = Child(prefab, "Platform");
		elevator.sheathGraphics = new Transform[] { Child(prefab, "Sheath") };
		elevator.lights = new GameObject[] { Rend(prefab, "Light").gameObject };
		elevator.glassShaders = new Shader[] { Shader.Find("Unlit/Texture"), Shader.Find("Unlit/Texture") };
		elevator.springForce = elevator.exitSpringForce = elevator.sheathSpringForce = 1f;
		elevator.springDamp = elevator.sheathSpringDamp = 0.8f;
		return prefab;
	}

	static GameObject GuardPrefab()
	{
		GameObject prefab = Prefab("Guard", typeof(GuardControl));
		prefab.tag = "Guard";
		GuardControl guard = prefab.GetComponent<GuardControl>();
		guard.bodyGraphic = Part<Animation>(prefab, "Body").transform;
		guard.upperTurret = Child(prefab, "Upper Turret");
		guard.lowerTurret = Child(prefab, "Lower Turret");
		guard.barRenderer = Rend(prefab, "Bar");
		guard.brownianElasticDivisor = 1f;
		return prefab;
	}

	static GameObject ThiefPrefab()
	{
		GameObject prefab = Prefab("Thief", typeof(ThiefControl));
		prefab.tag = "Thief";
		ThiefControl thief = prefab.GetComponent<ThiefControl>();
		thief.bodyGraphic = Child(prefab, "Body");
		thief.barRenderer = Rend(prefab, "Bar");
		thief.brownianElasticDivisor = 1f;
		return prefab;
	}

	static GameObject GadgetBoxPrefab()
	{
		GameObject prefab = Prefab("Gadget Box", typeof(GadgetBoxControl), typeof(AudioSource), typeof(BoxCollider));
		GadgetBoxControl box = prefab.GetComponent<GadgetBoxControl>();
		box.myGraphic = Child(prefab, "Graphic");
		box.itemDisplay = Rend(prefab, "Item Display");
		Scanner(prefab);
		return prefab;
	}

	static GameObject BlockPrefab()
	{
		GameObject prefab = Prefab("Block", typeof(BlockControl), typeof(BoxCollider));
		BlockControl block = prefab.GetComponent<BlockControl>();
		block.myGraphic = Rend(prefab, "Graphic").transform;
		return prefab;
	}

	static GameObject SplitFloorPrefab()
	{
		GameObject prefab = Prefab("Split Floor", typeof(SplitFloorControl));
		var panels = new Transform[4];
		for (int i = 0; i < 4; i++) panels[i] = Child(prefab, "Panel " + (i + 1));
		prefab.GetComponent<SplitFloorControl>().floorPanels = panels;
		return prefab;
	}
}
