using System.Collections.Generic;
using UnityEngine;

public static partial class SceneComposer
{
	/// <summary>The narrator: the bird sipping from its cup, and its lines one by one.</summary>
	static void LittleBird()
	{
		Boot();
		Transition();
		MainCamera();
		Transform gui = GUIRoot();
		Navigator(gui);
		LittleBirdControl bird = Add<LittleBirdControl>("Little Bird");
		bird.birdBack = Element<blindGUITexturedContainer>("Bird Back", gui);
		bird.birdMain = Element<blindGUITexturedContainer>("Bird", gui);
		bird.birdText = Text("Bird Text", gui);
		bird.sipDuration = 4f;
	}

	/// <summary>Between buildings: the building drawing, its title and floor, the COMPLETE banner.</summary>
	static void Intermission()
	{
		Boot();
		Transition();
		MainCamera();
		Transform gui = GUIRoot();
		IntermissionControl screen = Add<IntermissionControl>("Intermission");
		blindGUILayer building = Layer("Building Layer", gui);
		screen.buildingLayer = building;
		screen.buildingShadow = Element<blindGUITexturedContainer>("Building Shadow", building.transform);
		screen.buildingDisplay = Element<blindGUITexturedContainer>("Building", building.transform);
		screen.arrow = Element<blindGUITexturedContainer>("Arrow", building.transform);
		screen.buildingTitle = Text("Building Title", building.transform);
		screen.floorDisplay = Text("Floor Display", building.transform);
		screen.buildingComplete = Text("Building Complete", gui);
		screen.travelTime = 4f;
		screen.floorTime = 2f;
	}

	/// <summary>The score screen after a run, with the experience bar and the level-up window.</summary>
	static void Stats()
	{
		Boot();
		Transition();
		Tables();
		MainCamera();
		Transform gui = GUIRoot();
		StatScreenControl stats = Add<StatScreenControl>("Stat Screen");
		stats.startDelay = 1f;
		stats.levelUpTitles = new string[] { "LEVEL UP" };
		stats.unlockIcons = Textures(21);
		stats.progressBarLayer = Layer("Progress Bar Layer", gui);
		blindGUILayer levelUp = Layer("Level Up Layer", gui, 0f);
		stats.levelUpLayer = levelUp;
		stats.levelUpWindow = Element<blindGUITexturedContainer>("Level Up Window", levelUp.transform);
		stats.levelUpFlash = Element<blindGUITexturedContainer>("Level Up Flash", levelUp.transform);
		stats.levelUpIcon = Element<blindGUITexturedContainer>("Level Up Icon", levelUp.transform);
		stats.levelUpTitleShadow = Text("Level Up Title Shadow", levelUp.transform);
		stats.levelUpTitle = Text("Level Up Title", levelUp.transform);
		stats.levelUpContentShadow = Text("Level Up Content Shadow", levelUp.transform);
		stats.levelUpContent = Text("Level Up Content", levelUp.transform);
		stats.levelUpCloseShadow = Text("Level Up Close Shadow", levelUp.transform);
		stats.levelUpClose = Text("Level Up Close", levelUp.transform);

		GameObject brick = Prefab("Progress Brick", typeof(blindGUITexturedContainer), typeof(BrickControl));
		BrickControl brickScript = brick.GetComponent<BrickControl>();
		brickScript.myBrick = brick.GetComponent<blindGUITexturedContainer>();
		GameObject popup = Prefab("Bonus Popup", typeof(blindGUIText), typeof(BonusPopupControl));
		popup.GetComponent<BonusPopupControl>().myText = popup.GetComponent<blindGUIText>();
		brickScript.bonusPopup = popup;
		stats.progressBrickPrefab = brick;
	}

	/// <summary>The ride home after Building Seven: the hero rolling past buildings, suburb, forest and river.</summary>
	static void Ending()
	{
		Boot();
		Transition();
		MainCamera();
		Transform gui = GUIRoot();
		Navigator(gui);
		EndingCutsceneControl ending = Add<EndingCutsceneControl>("Ending");
		ending.hero = Obj("Hero").transform;
		ending.heroShadow = Obj("Hero Shadow").transform;
		// the ground the hero walks on (its top at 0), kept ahead of the camera
		ending.groundPlane = Obj("Ground Plane").transform;
		Box(ending.groundPlane.gameObject, 15, new Vector3(0f, -0.5f, 0f), new Vector3(1000f, 1f, 1000f));
		ending.buildings = new List<Transform>();
		for (int i = 1; i <= 3; i++) ending.buildings.Add(Obj("Building " + i).transform);
		ending.treePrefabs = new GameObject[] { Prefab("Tree") };
		GameObject river = Prefab("River");
		Obj("Rocks", river.transform);
		Obj("Water", river.transform);
		ending.riverPrefab = river;
		ending.optionsMenu = OptionsMenuPrefab();
		ending.optionsContainer = Layer("Options Container", gui);
		ending.skipButton = Button("Skip Button", gui);
	}

	/// <summary>
	/// The developers' subtitle timing tool: a voice clip on a track from x -10 to 10, a scrubber
	/// marking the playhead, and a mark (selectable on layer 8) for each cue.
	/// </summary>
	static void SubtitleTool()
	{
		Camera camera = MainCamera();
		camera.transform.position = new Vector3(0f, 10f, 0f);
		camera.transform.eulerAngles = new Vector3(90f, 0f, 0f);
		SubtitleUtility tool = Add<SubtitleUtility>("Subtitle Utility");
		tool.audioSource = Add<AudioSource>("Voice", tool.transform);
		tool.audioSource.clip = AudioClip.Create("voice entry", 44100 * 20, 1, 44100, false, false);
		tool.scrubber = Obj("Scrubber").transform;
		GameObject mark = Prefab("Track Mark");
		Mesh(mark);
		Add<BoxCollider>(mark);
		mark.layer = 8;
		tool.trackMarkPrefab = mark;
		tool.subtitles = new List<Subtitle>();
		foreach (int seconds in new int[] { 1, 6 })
		{
			Subtitle cue = new Subtitle();
			cue.position = 44100 * seconds;
			cue.text = "cue at " + seconds + " s";
			tool.subtitles.Add(cue);
		}
	}

	/// <summary>The prize screen.</summary>
	static void Congrats()
	{
		Boot();
		Transition();
		MainCamera();
		Transform gui = GUIRoot();
		CongratsControl congrats = Add<CongratsControl>("Congrats");
		congrats.congratsText = Text("Congrats Text", gui);
		congrats.congratsText.m_text = "CONGRATULATIONS";

		// the prize: icons that fade in one after another and open their pages when clicked (blank icons, placeholder
		// addresses); they start a second in, a second to fade, half a second apart (the fade needs a length)
		SoftwareIconControl software = Add<SoftwareIconControl>("Software Icons");
		software.icons = new blindGUITexturedContainer[3];
		software.URLs = new string[3];
		for (int i = 0; i < 3; i++)
		{
			software.icons[i] = Element<blindGUITexturedContainer>("Software Icon " + (i + 1), gui);
			Button("Software Icon " + (i + 1) + " Button", software.icons[i].transform);
			software.URLs[i] = "http://example.com/software-" + (i + 1);
		}
		software.startDelay = 1f;
		software.fadeDuration = 1f;
		software.fadeInterval = 0.5f;
	}
}
