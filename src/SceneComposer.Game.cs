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
		// the old tutorial's hints (it removes itself from any other game type)
		Add<OldTutorialControl>("Tutorial Hints");

		Transform gui = GUIRoot("GUI Controller");
		tutorial.tutorialLayer = Layer("Tutorial Layer", gui);
		Hud(gui);
		Navigator(gui);
		// the white screen of a teleport, faded out in half a second
		Add<TeleportFlashControl>("Teleport Flash").fadeSpeed = 2f;

		// the floor traps of the level switch on and off together, glowing in three heats
		TileTrapControl traps = Add<TileTrapControl>("Floor Traps");
		traps.outerHeatColors = new Color[] { Color.white, Color.white, Color.white };
		traps.switchTime = 2f;
		// a hero standing on a hot trap loses a bar of health in two seconds
		traps.damagePerSecond = 0.5f;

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
		// the numbers the main camera draws over the pads of a sequence (up to five)
		hudScript.sequenceLabelTextures = Textures(5);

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
		// the in-world labels are drawn over what the main camera renders
		Add<SpacialUIControl>(rig.cam.gameObject);
		rig.bgCam = Add<Camera>("Background Camera", rig.transform);
		// the boss intro's camera stands in for the main one while it plays
		rig.bossCam = Add<Camera>("Boss Camera", rig.transform, "MainCamera");
		Add<SSAOEffectDepthCutoff>(rig.bossCam.gameObject);
		rig.bossCam.gameObject.SetActive(false);
		rig.fpsCam = Add<Camera>("FPS Camera", rig.transform);
		Add<SSAOEffectDepthCutoff>(rig.fpsCam.gameObject);
		rig.fpsCam.gameObject.SetActive(false);
		rig.tutorialCam = Add<Camera>("Tutorial Camera", rig.transform);
		rig.isoAngle = 45f;
		// springs toward the hero and toward its turn: about a tile behind a running hero, settled within a second
		rig.movementDivisor = rig.spinDivisor = 0.25f;
		rig.movementDamping = rig.spinDamp = 0.7f;
		rig.camDist = 10f;
		// Z and C turn the view a quarter turn a second; the mouse a degree per unit of its axis
		rig.joystickSpeed = 90f;
		rig.mouseCameraForce = 1f;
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
		// the story entries a story pedestal unlocks (the window itself is only shown in the menu)
		Add<StoryWindowControl>(godObject);
		Add<AudioListener>(godObject);

		god.levelScript = level;
		god.cameraScript = rig;
		god.cam = rig.cam;
		// the starting items (unlock level 0)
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
		god.distantBuildingPrefabs = new GameObject[] { FoggedBlock("Distant Building") };
		god.buildingWallPrefab = BuildingWallPrefab();
		// the wall pieces of the three sets (lone, line, corner, T, cross); a flung wall's mesh is read
		foreach (string set in new string[] { "", "2", "3" })
			foreach (string piece in new string[] { "permawallPrefab", "permawallLinePrefab", "permawallCornerPrefab", "permawallTPrefab", "permawallCrossPrefab" })
				typeof(GodControl).GetField(piece + set).SetValue(god, Wall(Solid(piece + set)));
		// the building's outer walls stand on its edge (the sliding walls' beams stop at them); each floor tile is ground
		god.wallWindowPrefab = Facade("Wall Window");
		god.wallWindowlessPrefab = Facade("Wall Windowless");
		god.floorPrefab = Prefab("Floor");
		Box(god.floorPrefab, 15, new Vector3(0f, -0.05f, 0f), new Vector3(1f, 0.1f, 1f));

		GameObject bomb = Solid("Bomb", typeof(BombControl), typeof(Rigidbody));
		BombControl bombScript = bomb.GetComponent<BombControl>();
		bombScript.spawnEffect = Effect("Bomb Spawn").gameObject;
		// thrown up at 5 units a second (a hop of about a second under gravity), its fuse burns 2 seconds, past its landing
		bombScript.upForce = 5f;
		bombScript.timerDuration = 2f;
		// the puff thrown with a bomb shows a frame later, as the bomb does, if the floor is still played
		Add<ParticleSystemRenderer>(bombScript.spawnEffect);
		Add<MashyEffectControl>(bombScript.spawnEffect);
		bombScript.explosionPrefab = BombExplosionPrefab();
		god.heroPrefab = HeroPrefab(bomb);
		god.startPrefab = ElevatorPrefab();
		god.guardPrefab = GuardPrefab(bomb);
		god.thiefPrefab = ThiefPrefab();
		god.laserPrefab = LaserPrefab();
		god.slidingWallPrefab = SlidingWallPrefab();
		god.spotlightPrefab = SpotlightPrefab();
		god.endingGatePrefab = EndingGatePrefab();
		god.bossPrefab = BossPrefab(god);
		god.healthPackPrefab = Reachable(Solid("Health Pack"), 1f);
		god.healthPackValue = 0.25f;
		god.tileTrapPrefab = Solid("Floor Trap");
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

	/// <summary>Four furniture pieces: one tile low, one tile high, two tiles low, one tile low stackable. Only the
	/// one-tile low pieces may stand on another (a topper takes one tile), so the others are floored.</summary>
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
		piece.floored = height > 1 || second.HasValue;
		piece.graphic = Reachable(Solid(name), height);
		// the second tile lies on the piece's -z (its offset turned as the graphic is)
		if (second.HasValue)
		{
			BoxCollider box = piece.graphic.GetComponent<BoxCollider>();
			box.center += new Vector3(0f, 0f, -0.5f);
			box.size += new Vector3(0f, 0f, 1f);
		}
		return piece;
	}

	static UpgradeBox Upgrade(string type)
	{
		UpgradeBox box = new UpgradeBox();
		box.type = type;
		box.myPrefab = Reachable(Solid("Upgrade " + type), 1f);
		Scanner(box.myPrefab);
		return box;
	}

	/// <summary>A prefab that is drawn: a mesh on its root.</summary>
	static GameObject Solid(string name, params Type[] components)
	{
		GameObject prefab = Prefab(name, components);
		Mesh(prefab);
		return prefab;
	}

	/// <summary>
	/// A thing the hero reaches for (furniture, pickups, walls to dig): a one-tile box collider of the
	/// given height standing on the floor (the prefab is placed with its middle half a unit up), on the
	/// obstacle layer (8) that the hero's reach looks at.
	/// </summary>
	static GameObject Reachable(GameObject prefab, float height, string tag = null)
	{
		BoxCollider box = Add<BoxCollider>(prefab);
		box.size = new Vector3(1f, height, 1f);
		box.center = new Vector3(0f, height * 0.5f - 0.5f, 0f);
		prefab.layer = 8;
		if (tag != null) prefab.tag = tag;
		return prefab;
	}

	/// <summary>A collider of this box on the object, on the layer.</summary>
	static BoxCollider Box(GameObject go, int layer, Vector3 center, Vector3 size)
	{
		BoxCollider box = Add<BoxCollider>(go);
		box.center = center;
		box.size = size;
		go.layer = layer;
		return box;
	}

	/// <summary>
	/// A wall piece (placed a unit up): the tile's box from the floor to 2.5, on the obstacle layer (8) for the
	/// hero's reach and dig, and the same box on the wall layer (14) that blocks a sentry's sight.
	/// </summary>
	static GameObject Wall(GameObject prefab)
	{
		Reachable(prefab, 2.5f, "Permawall").GetComponent<BoxCollider>().center = new Vector3(0f, 0.25f, 0f);
		Box(Obj("Wall", prefab.transform, "Permawall"), 14, new Vector3(0f, 0.25f, 0f), new Vector3(1f, 2.5f, 1f));
		return prefab;
	}

	/// <summary>An outer wall (placed on the building's edge, facing in): the tile's box just outside, 2.5 high, on the
	/// obstacle layer.</summary>
	static GameObject Facade(string name)
	{
		GameObject prefab = Prefab(name);
		Box(prefab, 8, new Vector3(0f, 1.25f, -0.5f), new Vector3(1f, 2.5f, 1f));
		prefab.tag = "Permawall";
		return prefab;
	}

	static GameObject[] Blanks(string name)
	{
		return new GameObject[] { Prefab(name) };
	}

	static ParticleSystem Effect(string name)
	{
		return Prefab(name, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
	}

	/// <summary>
	/// A block building stretched to its height after it is made, with a fog bank at its foot (five units high: a
	/// non-zero height is needed for the fog to show).
	/// </summary>
	static GameObject FoggedBlock(string name)
	{
		GameObject block = Solid(name, typeof(HeightFogControl));
		HeightFogControl fog = block.GetComponent<HeightFogControl>();
		fog.myFog = Mesh(Obj("Fog", block.transform)).transform;
		fog.fogHeight = 5f;
		return block;
	}

	static GadgetScannerControl Scanner(GameObject prefab)
	{
		GadgetScannerControl scanner = Add<GadgetScannerControl>(prefab);
		scanner.scanDisplay = Obj("Scan Display", prefab.transform);
		return scanner;
	}

	// ---- prefabs ----

	static GameObject TooltipPrefab()
	{
		GameObject prefab = Prefab("Tooltip", typeof(TooltipTextControl));
		TooltipTextControl text = prefab.GetComponent<TooltipTextControl>();
		Renderer label = Mesh(Obj("Text", prefab.transform), 2);
		text.myText = Add<TextMesh>(label.gameObject);
		text.myOutline = Mesh(Obj("Outline", prefab.transform));
		return prefab;
	}

	static GameObject HeroPrefab(GameObject bomb)
	{
		GameObject hero = Prefab("Hero", typeof(PlayerControl), typeof(Rigidbody));
		hero.tag = "Player";
		PlayerControl player = hero.GetComponent<PlayerControl>();
		// the body (layer 16, which passes through the ground and the stun traps): the code sets its centre, 2 up
		// standing (the floor to 4), 0 crouching, 8 out of play while teleporting
		player.myCollider = Add<CapsuleCollider>(hero);
		player.myCollider.radius = 0.35f;
		player.myCollider.height = 4f;
		hero.layer = 16;
		// he walks the floor's plane (his layer passes through the ground, so nothing would hold him up)
		hero.GetComponent<Rigidbody>().useGravity = false;
		player.heroGraphic = Add<Animation>("Hero Graphic", hero.transform).transform;
		Parts(player, "armature", "rollyBall", "teleportX", "eatSounds", "spawnAudioFilter");
		Mesh(player.teleportX);
		// the head, where his lines of sight start: a standing hero's height up
		Obj("Head", hero.transform, "PlayerHead").transform.localPosition = new Vector3(0f, 1.5f, 0f);
		// the ears turn with the camera, so they are a part of their own (the body stays upright)
		AudioListenerControl ears = Add<AudioListenerControl>("Ears", hero.transform);
		ears.myAudioListener = Add<AudioListener>(ears.gameObject);
		player.doneLightCurve = AnimationCurve.Linear(0, 0, 1, 2);
		// health is counted in whole bars (a freebie revives at a quarter); hard campaigns start and top out lower
		player.startingHealth = 1f;
		player.hardStartingHealth = 0.5f;
		player.maxHealth = 1.5f;
		player.hardMaxHealth = 1f;
		player.accel = player.spawnAccel = 1f;
		player.sprintAccel = 1.6f;
		player.crouchSpeedMultiplier = 0.5f;
		player.damping = 0.9f;
		// a tile of furniture eaten gives 10 charge (scaled by the gadget's own speed); the tips' times and reach
		player.globalChargeSpeed = 10f;
		player.invisibleTime = player.sprintTime = 10f;
		player.dropGadgetTime = 1f;
		player.teleportDistance = 4f;
		// on the moving elevator (and at victory) he is eased onto its middle, most of the way in half a second
		player.elevatorSmooth = 5f;
		player.trapPrefab = Prefab("Stun Trap", typeof(TrapControl), typeof(VacuumedStunControl));
		// set down a unit up, on the floor: what a sentry's shot strikes
		Box(player.trapPrefab, 17, new Vector3(0f, -0.5f, 0f), new Vector3(0.6f, 1f, 0.6f));
		player.trapPrefab.tag = "PlayerTrap";
		// the boss's vacuum switches it on when it swallows the trap
		player.trapPrefab.GetComponent<VacuumedStunControl>().enabled = false;
		Parts(player.trapPrefab.GetComponent<TrapControl>(), "myShield");
		Mesh(player.trapPrefab.GetComponent<TrapControl>().myShield.gameObject);
		player.bombPrefab = bomb;
		return hero;
	}

	/// <summary>
	/// A bomb's fireball: it swells to four units across (the blast breaks the tiles within two) in about a third of a
	/// second and fades out in half a second (it needs an opaque colour to fade from and a falloff to go).
	/// </summary>
	static GameObject BombExplosionPrefab()
	{
		GameObject prefab = Prefab("Bomb Explosion", typeof(BombExplosionControl));
		Mesh(prefab).sharedMaterials[0].color = Color.white;
		BombExplosionControl explosion = prefab.GetComponent<BombExplosionControl>();
		explosion.explosionSize = 4f;
		explosion.expandSmooth = 10f;
		explosion.alphaFalloff = 2f;
		return prefab;
	}

	/// <summary>A storey of the building's outer wall (they are stacked under the floor), its window tilted by the building's jitter.</summary>
	static GameObject BuildingWallPrefab()
	{
		GameObject prefab = Prefab("Building Wall", typeof(ExteriorWallControl));
		Parts(prefab.GetComponent<ExteriorWallControl>(), "windows");
		return prefab;
	}

	static GameObject ElevatorPrefab()
	{
		GameObject prefab = Prefab("Elevator", typeof(ElevatorControl));
		ElevatorControl elevator = prefab.GetComponent<ElevatorControl>();
		Parts(elevator, "platformGraphic", "sheathGraphics", "lights");
		Mesh(elevator.lights[0]);
		elevator.glassShaders = new Shader[] { Shader.Find("Unlit/Texture"), Shader.Find("Unlit/Texture") };
		elevator.springForce = elevator.exitSpringForce = elevator.sheathSpringForce = 1f;
		elevator.springDamp = elevator.sheathSpringDamp = 0.8f;
		return prefab;
	}

	static GameObject GuardPrefab(GameObject bomb)
	{
		GameObject prefab = Prefab("Guard", typeof(GuardControl));
		prefab.tag = "Guard";
		// standing 0.9 up: a body from the floor to 1.8 on the robots' layer (13), where a block is not set down; a
		// trigger (the casts meet it, the hero is not shoved about by it)
		Box(prefab, 13, Vector3.zero, new Vector3(0.6f, 1.8f, 0.6f)).isTrigger = true;
		GuardControl guard = prefab.GetComponent<GuardControl>();
		guard.bodyGraphic = Add<Animation>("Body", prefab.transform).transform;
		Parts(guard, "upperTurret", "lowerTurret", "barRenderer");
		guard.bombPrefab = bomb;
		guard.brownianElasticDivisor = 1f;
		// walks about 2 tiles a second on patrol and 4 when alerted; sees 45 degrees to each side
		guard.movementAccel = 20f;
		guard.aggroMovementAccel = 40f;
		guard.movementDamping = 0.85f;
		guard.spinDivisor = 10f;
		guard.spinAggroDivisor = 5f;
		guard.spinDamp = 0.8f;
		guard.turretSmooth = guard.brownianLookSmooth = 5f;
		guard.brownianDamping = 0.9f;
		guard.lineOfSightAngle = 45f;
		guard.farLOSAngle = 30f;
		guard.lineOfSightDist = 8f;
		guard.lineOfSightTheftMult = 1.5f;
		guard.LOSSmooth = 1f;
		guard.touchDist = 1f;
		guard.spottedCounterDamping = 0.9f;
		guard.spottedThreshold = 5f;
		guard.overdriveTime = 5f;
		guard.questionMarkTime = 3f;
		// two shots a second, each taking about a tenth of a bar
		guard.gunFireRate = 0.5f;
		guard.gunDamage = 0.1f;
		guard.maxAccuracyDist = 10f;
		return prefab;
	}

	static GameObject ThiefPrefab()
	{
		GameObject prefab = Prefab("Thief", typeof(ThiefControl));
		prefab.tag = "Thief";
		Box(prefab, 13, Vector3.zero, new Vector3(0.6f, 1.8f, 0.6f)).isTrigger = true;
		ThiefControl thief = prefab.GetComponent<ThiefControl>();
		Parts(thief, "bodyGraphic", "barRenderer");
		// the crackling line to the obstacle it tags and moves, the one the hero and the sentries load
		thief.tagLinePrefab = (GameObject)Resources.Load("Line Connector");
		thief.brownianElasticDivisor = 1f;
		// like a sentry's pace (faster in super mode); it bursts on the hero within a tile
		thief.movementAccel = 20f;
		thief.aggroMovementAccel = 40f;
		thief.superMovementAccel = 60f;
		thief.movementDamping = 0.85f;
		thief.brownianDamping = 0.9f;
		thief.brownianLookSmooth = thief.colorSmooth = 5f;
		thief.touchDist = 1f;
		return prefab;
	}

	/// <summary>Two beams (low and high), each with its sparks, flare, light and sound.</summary>
	static GameObject LaserPrefab()
	{
		GameObject prefab = Prefab("Laser", typeof(LaserControl));
		prefab.tag = "Laser";
		// its post, on the obstacle layer (a sliding wall's beam stops at it); the beams start inside it
		Box(prefab, 8, new Vector3(0f, 1f, 0f), new Vector3(0.4f, 2f, 0.4f));
		LaserControl laser = prefab.GetComponent<LaserControl>();
		Parts(laser, "sparks:2", "flares:2", "damageSounds:2", "humSounds:2", "deferredLights:2");
		// the beams turn at up to 90 degrees a second (180 in super mode, which turns back about every two seconds),
		// reach across the largest floor and take a bar of health in two seconds of touching
		laser.spinAccel = 10f;
		laser.superSpinAccel = 20f;
		laser.spinDamp = 0.9f;
		laser.changeDirChance = 0.01f;
		laser.maxDist = 50f;
		laser.damagePerSecond = 0.5f;
		// each flare flickers; each beam's sparks sizzle in a loop that is silent while they are off
		foreach (LensFlare flare in laser.flares) Add<LaserFlareControl>(flare.gameObject);
		foreach (ParticleSystem sparks in laser.sparks)
		{
			EnableLoopByParticles sizzle = Add<EnableLoopByParticles>(sparks.gameObject);
			sizzle.myParticleSystem = sparks;
			sizzle.myAudioSource = Add<AudioSource>(sparks.gameObject);
			sizzle.myAudioSource.loop = true;
		}
		// shown over the laser while the hero teleports
		Add<LaserTeleportControl>(prefab).myTeleportPlane = Mesh(Obj("Teleport Plane", prefab.transform));
		return prefab;
	}

	/// <summary>Two wall halves; a colour for each of the three super levels, and light colours for easy, hard and each super level.</summary>
	static GameObject SlidingWallPrefab()
	{
		GameObject prefab = Prefab("Sliding Wall", typeof(SlidingWallControl));
		SlidingWallControl wall = prefab.GetComponent<SlidingWallControl>();
		Parts(wall, "wall1", "wall2", "wall1Renderer", "wall2Renderer", "barColliders:2", "barRenderers:2", "wallsMain:2");
		// each beam runs from the body along its x (wall2 backwards), stretched to its length, from the floor to 2 (the
		// body stands a unit up)
		wall.wallColliders = new Collider[] { Add<BoxCollider>(wall.wall1.gameObject), Add<BoxCollider>(wall.wall2.gameObject) };
		((BoxCollider)wall.wallColliders[0]).center = new Vector3(0.5f, 0f, 0f);
		((BoxCollider)wall.wallColliders[1]).center = new Vector3(-0.5f, 0f, 0f);
		foreach (Collider beam in wall.wallColliders) ((BoxCollider)beam).size = new Vector3(1f, 2f, 0.2f);
		wall.superColors = new Color[] { Color.white, Color.white, Color.white };
		wall.lightColors = new Color[] { Color.white, Color.white, Color.white, Color.white, Color.white };
		// the halves slide a tile a second within 3 units of the hero, faster further off (twice at 13), and take a bar
		// of health in two seconds of touching
		wall.moveSpeed = 1f;
		wall.slowestDistance = 3f;
		wall.distanceSpeedFactor = 0.1f;
		wall.damagePerSecond = 0.5f;
		return prefab;
	}

	static GameObject SpotlightPrefab()
	{
		GameObject prefab = Prefab("Spotlight", typeof(SpotlightControl), typeof(Rigidbody));
		// it glides over the floor
		prefab.GetComponent<Rigidbody>().useGravity = false;
		SpotlightControl spotlight = prefab.GetComponent<SpotlightControl>();
		Parts(spotlight, "myRenderer");
		// it is pulled toward its wander point, or where it caught the hero, closing over half the gap in a second and
		// nearly all of it in two (its charge), without overshooting; a strike takes a fifth of a bar of health (as a
		// sliding wall's zap)
		spotlight.wanderPower = spotlight.trackingPower = 0.1f;
		spotlight.damping = spotlight.trackingDamping = 0.9f;
		spotlight.damagePerHit = 0.2f;
		return prefab;
	}

	static GameObject EndingGatePrefab()
	{
		GameObject prefab = Prefab("Ending Gate", typeof(EndingGateControl));
		Parts(prefab.GetComponent<EndingGateControl>(), "beamGraphics", "topGraphic", "lights", "itemBlockedEffects");
		return prefab;
	}

	/// <summary>The boss: vacuum, mower and oven, each with its parts.</summary>
	static GameObject BossPrefab(GodControl god)
	{
		GameObject prefab = Prefab("Boss", typeof(BossControl), typeof(Rigidbody), typeof(Animation));
		BossControl boss = prefab.GetComponent<BossControl>();
		Parts(boss, "vacuumTubeRenderer", "oven", "ovenPivotContainer", "ovenDoorPivotContainer", "mowerBladeBlurs", "ovenHeat", "ovenDoor",
			"mowerBlade", "armature", "bones", "ovenWindow", "ovenChildren", "tires:4", "ovenFire", "partsDestroyedWithOven", "normalCollider",
			"ovenColliders", "ovenClosedCollider", "mowerSmashFurnitureSounds:4", "laserSounds:2", "smallExplosionSounds",
			"vacuumEffect", "vacuumSmokeEffect", "vacuumSparkEffect", "mowerSmokeEffect", "ovenLight");
		// driven by its own code (kinematic); its body fills the middle of its 2x2 tiles. From the oven stage the oven's
		// back turns with the oven, its door side (the pivot's -x) open, and the trigger inside it; the door shuts on
		// the open side
		prefab.GetComponent<Rigidbody>().isKinematic = true;
		((BoxCollider)boss.normalCollider).center = new Vector3(0f, 0.75f, 0f);
		((BoxCollider)boss.normalCollider).size = Vector3.one * 1.5f;
		OvenPart(boss.ovenColliders[0], boss, new Vector3(0.5f, 0.75f, 0f), new Vector3(0.8f, 1.5f, 1.2f));
		OvenPart(boss.ovenClosedCollider, boss, new Vector3(-1f, 0.75f, 0f), new Vector3(0.1f, 1.5f, 1.2f));
		BoxCollider inside = Add<BoxCollider>(Obj("Oven Trigger", boss.ovenPivotContainer));
		OvenPart(inside, boss, new Vector3(-0.6f, 0.75f, 0f), new Vector3(0.8f, 1.5f, 1f));
		inside.enabled = inside.isTrigger = true;
		Add<OvenTriggerControl>(inside.gameObject);
		boss.vacuumSegments = 8;
		// the tube sizes its points by its own segment count when it wakes
		boss.vacuumTubeRenderer.numberOfSegments = boss.vacuumSegments;
		boss.ovenHeatColors = new Color[] { Color.red, Color.white };
		boss.vacuumTubeRenderer.meshFilter = Mesh(boss.vacuumTubeRenderer.gameObject).GetComponent<MeshFilter>();
		// it drives two tiles a second and stops 3.5 tiles from the hero; the tube reaches him there (not the intro's
		// sweep, at least four tiles off) and settles on him in about half a second
		boss.moveSpeed = 2f;
		boss.vacuumReach = 3.75f;
		boss.vacuumTargetSmooth = 3f;
		boss.vacuumSegmentLength = 1f;
		boss.vacuumElasticForce = 0.3f;
		boss.vacuumTargetElasticForce = 0.1f;
		boss.vacuumDamping = 0.8f;
		boss.vacuumAntigravForce = 0.01f;
		boss.vacuumBrownianForce = boss.vacuumForceDiffusion = 0.01f;
		boss.vacuumDeathSpinForce = 0.02f;
		boss.ovenRotateSpeed = 90f;
		// the door swings shut (open is 1) in its first second
		boss.ovenDoorShutCurve = AnimationCurve.Linear(0, 1, 1, 0);
		// it calls up the floor's own hazards
		boss.spotlightPrefab = god.spotlightPrefab;
		boss.laserPrefab = god.laserPrefab;
		boss.thiefPrefab = god.thiefPrefab;
		// the oven's blast when a stun goes off beside it: it flashes for three seconds, then breaks the tiles round it
		GameObject blast = Prefab("Oven Explosion", typeof(OvenExplosionControl));
		OvenExplosionControl explosion = blast.GetComponent<OvenExplosionControl>();
		explosion.flash = Mesh(Obj("Flash", blast.transform)).transform;
		explosion.explosionClips = new AudioClip[] { new AudioClip() };
		boss.ovenExplosionEffect = blast;
		boss.finalExplosionEffect = FinalExplosionPrefab();
		return prefab;
	}

	/// <summary>A box of the oven, turning with it (off until its stage).</summary>
	static void OvenPart(Collider part, BossControl boss, Vector3 center, Vector3 size)
	{
		part.transform.parent = boss.ovenPivotContainer;
		((BoxCollider)part).center = center;
		((BoxCollider)part).size = size;
		part.enabled = false;
	}

	/// <summary>
	/// The boss's end: five seconds of flashes and bursts, then its three bulbs blow one by one (the last moves the
	/// fight to stage 5) and the screen fades to white and back.
	/// </summary>
	static GameObject FinalExplosionPrefab()
	{
		GameObject prefab = Prefab("Final Explosion", typeof(FinalExplosionControl));
		FinalExplosionControl final = prefab.GetComponent<FinalExplosionControl>();
		final.flash = Mesh(Obj("Flash", prefab.transform)).transform;
		Parts(final, "streakSpawner");
		final.explosionBurstEffect = Effect("Explosion Burst");
		final.explosionClips = new AudioClip[] { new AudioClip() };
		final.bulbExplosions = new ParticleSystem[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject bulb = Prefab("Bulb Explosion " + (i + 1), typeof(ParticleSystem), typeof(OvenBulbControl), typeof(ParticleKiller));
			Mesh(bulb);
			bulb.GetComponent<ParticleKiller>().killTime = 1f;
			final.bulbExplosions[i] = bulb.GetComponent<ParticleSystem>();
		}
		return prefab;
	}

	static GameObject GadgetBoxPrefab()
	{
		GameObject prefab = Reachable(Prefab("Gadget Box", typeof(GadgetBoxControl), typeof(AudioSource)), 1f);
		GadgetBoxControl box = prefab.GetComponent<GadgetBoxControl>();
		box.myGraphic = Mesh(Obj("Graphic", prefab.transform)).transform;
		box.itemDisplay = Mesh(Obj("Item Display", prefab.transform));
		Scanner(prefab);
		return prefab;
	}

	/// <summary>The blocks gadget's block: it settles into a two-high wall the hero can eat again (on a fresh tap).</summary>
	static GameObject BlockPrefab()
	{
		GameObject prefab = Reachable(Prefab("Block", typeof(BlockControl)), 2f, "PlacedBlock");
		BlockControl block = prefab.GetComponent<BlockControl>();
		block.myGraphic = Mesh(Obj("Graphic", prefab.transform, "PlacedBlock")).transform;
		// it drops from 4 units up into place in about a third of a second
		block.placementSmooth = 10f;
		return prefab;
	}

	static GameObject SplitFloorPrefab()
	{
		GameObject prefab = Prefab("Split Floor", typeof(SplitFloorControl));
		var panels = new Transform[4];
		for (int i = 0; i < 4; i++) panels[i] = Obj("Panel " + (i + 1), prefab.transform).transform;
		prefab.GetComponent<SplitFloorControl>().floorPanels = panels;
		return prefab;
	}
}
