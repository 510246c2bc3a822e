/*
 * Runs the front menu as an immediate-mode GUI that switches screens on the static menuState
 * string ("main", "single", "building", "campaign"). Each screen edits static settings through
 * sliders, so the values are shared by every instance and kept for the rest of the session. A
 * START, NEW GAME or CONTINUE press has LevelControl build or load the level data, sets
 * LevelControl.gameType, then sets TransitionControl.transitionAction to "game". Update toggles
 * the single-level mode on Tab and refreshes the saved-campaign position shown on the campaign
 * screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MenuControl : MonoBehaviour
{
	/// <summary>
	/// Target of the level-building calls made by the Tutorial, START and NEW GAME buttons; it is
	/// used unchecked, so it must be set before those buttons are pressed.
	/// </summary>
	public LevelControl levelScript;

	[NonSerialized]
	public static string menuState = "main";

	[NonSerialized]
	public static string singleMode = "auto";

	[NonSerialized]
	public static int widthValue = 12;

	[NonSerialized]
	public static int heightValue = 12;

	[NonSerialized]
	public static int enemiesValue = 1;

	[NonSerialized]
	public static int burglaryValue = 50;

	/// <summary>
	/// Starts at 0, the C# default, unlike the other slider values.
	/// </summary>
	[NonSerialized]
	public static int wallsValue;

	[NonSerialized]
	public static float objectSpawnValue = 0.2f;

	[NonSerialized]
	public static int targetGadgets = 2;

	[NonSerialized]
	public static float startDifficulty = 0.2f;

	[NonSerialized]
	public static float finalDifficulty = 0.4f;

	[NonSerialized]
	public static int floorsValue = 3;

	/// <summary>
	/// Starts at 0, so the automatic single-level difficulty slider opens at 0%.
	/// </summary>
	[NonSerialized]
	public static float difficultyValue;

	[NonSerialized]
	public static float campaignDifficulty;

	/// <summary>
	/// Stored index plus one, as shown on the campaign screen; -1 until a save has been read.
	/// </summary>
	[HideInInspector]
	public int loadedFloor;

	[HideInInspector]
	public int loadedBuilding;

	public virtual void Start()
	{
		// -1 means no save has been read yet.
		loadedFloor = -1;
		loadedBuilding = -1;
	}

	public virtual void Update()
	{
		// Tab switches the single-level screen between the manual slider list and the one
		// difficulty slider, and only while that screen is open.
		if (menuState == "single" && Input.GetKeyDown(KeyCode.Tab))
		{
			if (singleMode == "manual")
			{
				singleMode = "auto";
			}
			else
			{
				singleMode = "manual";
			}
		}
		// Polled every frame, so a save written or removed during play shows up at once. For
		// example, 2 buildings completed and stored floor 0 give "Building 3, Floor 1".
		if (PlayerPrefs.HasKey("SavedGameExists"))
		{
			loadedBuilding = PlayerPrefs.GetInt("SG_buildingsCompleted") + 1;
			loadedFloor = PlayerPrefs.GetInt("SG_currentFloor") + 1;
		}
	}

	// A single level also reads the selected challenge (walls, enemy kinds, preset map, and
	// the enemy and gadget letters an automatic one is remade from when lost): a blank one that
	// keeps the menu's walls (-1) and leaves each enemy's kind on this floor to chance, with
	// letters drawn for the floors it is remade into and no gadget letters (gadgets at random).
	public virtual void MakeSingleChallenge()
	{
		// MakeCustomChallenge runs first so selectedChallenge exists before its fields are
		// overwritten.
		ChallengeControl.MakeCustomChallenge();
		ChallengeControl.selectedChallenge.wallMultiplier = -1;
		// The list gets one null entry per enemy, sized from cLevel.spawnEnemies. The level must
		// already hold its enemy count when this runs.
		ChallengeControl.selectedChallenge.enemies = new List<string>(new string[LevelControl.cLevel.spawnEnemies]);
		ChallengeControl.selectedChallenge.enemyString = string.Empty;
		for (int i = 0; i < LevelControl.cLevel.spawnEnemies; i++)
		{
			// The int overload of Random.Range excludes its upper bound, so the index runs 0 to 5
			// and each of the six letters can come up.
			ChallengeControl.selectedChallenge.enemyString += "slfwob"[UnityEngine.Random.Range(0, 6)];
		}
		ChallengeControl.selectedChallenge.itemString = string.Empty;
	}

	public virtual void OnGUI()
	{
		// Every screen uses a 300-pixel column centred on the screen, starting at Screen.width / 2
		// - 150; a 1280-wide screen puts it at x = 490. The FlexibleSpace calls above and below
		// centre it vertically.
		if (menuState == "main")
		{
			GUILayout.BeginArea(new Rect(Screen.width / 2 - 150, 0f, 300f, Screen.height));
			GUILayout.FlexibleSpace();
			// The button is evaluated first, so it is always drawn. A click is ignored while a
			// transition is already pending, and the same check guards every START, NEW GAME and
			// CONTINUE button.
			if (GUILayout.Button("Tutorial") && TransitionControl.transitionAction == string.Empty)
			{
				// The tutorial building is made before the tutorial level.
				levelScript.MakeTutorialBuilding();
				levelScript.MakeTutorialLevel();
				LevelControl.gameType = "tutorial";
				TransitionControl.transitionAction = "game";
			}
			// The screen-switch and Back buttons have no transition check, so they change screens
			// even while a transition is pending.
			if (GUILayout.Button("Single Level"))
			{
				menuState = "single";
			}
			if (GUILayout.Button("Single Building"))
			{
				menuState = "building";
			}
			if (GUILayout.Button("Campaign"))
			{
				menuState = "campaign";
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndArea();
		}
		else if (menuState == "single")
		{
			if (singleMode == "manual")
			{
				GUILayout.BeginArea(new Rect(Screen.width / 2 - 150, 0f, 300f, Screen.height));
				GUILayout.FlexibleSpace();
				if (GUILayout.Button("Back", GUILayout.Width(50f)))
				{
					menuState = "main";
				}
				GUILayout.Box("Press Tab for automatic difficulty control");
				GUILayout.BeginHorizontal(GUILayout.Width(300f), GUILayout.ExpandHeight(false), GUILayout.ExpandWidth(false));
				GUILayout.Label("Room Width");
				GUILayout.Label("(" + widthValue + ")");
				GUILayout.FlexibleSpace();
				// Casting the slider's float to int truncates, so 12.7 becomes 12. The range is 10
				// to 40.
				widthValue = (int)GUILayout.HorizontalSlider((float)widthValue, 10f, 40f, GUILayout.Width(100f));
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal(GUILayout.Width(300f), GUILayout.ExpandHeight(false), GUILayout.ExpandWidth(false));
				GUILayout.Label("Room Length");
				GUILayout.Label("(" + heightValue + ")");
				GUILayout.FlexibleSpace();
				heightValue = (int)GUILayout.HorizontalSlider((float)heightValue, 10f, 40f, GUILayout.Width(100f));
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal(GUILayout.Width(300f), GUILayout.ExpandHeight(false), GUILayout.ExpandWidth(false));
				GUILayout.Label("Number of Enemies");
				GUILayout.Label("(" + enemiesValue + ")");
				GUILayout.FlexibleSpace();
				enemiesValue = (int)GUILayout.HorizontalSlider((float)enemiesValue, 0f, 20f, GUILayout.Width(100f));
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal(GUILayout.Width(300f), GUILayout.ExpandHeight(false), GUILayout.ExpandWidth(false));
				GUILayout.Label("Number of Walls");
				GUILayout.Label("(" + wallsValue + ")");
				GUILayout.FlexibleSpace();
				wallsValue = (int)GUILayout.HorizontalSlider((float)wallsValue, 0f, 40f, GUILayout.Width(100f));
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal(GUILayout.Width(300f), GUILayout.ExpandHeight(false), GUILayout.ExpandWidth(false));
				GUILayout.Label("Burglary Goal");
				GUILayout.Label("(" + burglaryValue + "%)");
				GUILayout.FlexibleSpace();
				burglaryValue = (int)GUILayout.HorizontalSlider((float)burglaryValue, 1f, 100f, GUILayout.Width(100f));
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal(GUILayout.Width(300f), GUILayout.ExpandHeight(false), GUILayout.ExpandWidth(false));
				GUILayout.Label("Obstacle Spawn Chance");
				// The fraction is shown as a rounded percent, so 0.2 displays as 20%.
				GUILayout.Label("(" + Mathf.Round(objectSpawnValue * 100f) + "%)");
				GUILayout.FlexibleSpace();
				objectSpawnValue = GUILayout.HorizontalSlider(objectSpawnValue, 0f, 1f, GUILayout.Width(100f));
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal(GUILayout.Width(300f), GUILayout.ExpandHeight(false), GUILayout.ExpandWidth(false));
				GUILayout.Label("Target Number of Gadgets");
				GUILayout.Label("(" + Mathf.Round(targetGadgets) + ")");
				GUILayout.FlexibleSpace();
				targetGadgets = (int)GUILayout.HorizontalSlider((float)targetGadgets, 0f, 15f, GUILayout.Width(100f));
				GUILayout.EndHorizontal();
				if (GUILayout.Button("START") && TransitionControl.transitionAction == string.Empty)
				{
					// MakeLevel runs first, and the slider values are then written over the level
					// it made. That order leaves these settings in force rather than whatever
					// MakeLevel assigned.
					levelScript.MakeLevel(widthValue, heightValue);
					LevelControl.cLevel.levelWidth = widthValue;
					LevelControl.cLevel.levelHeight = heightValue;
					LevelControl.cLevel.spawnEnemies = enemiesValue;
					// The percent slider is turned into a fraction, so 50 becomes 0.5.
					LevelControl.cLevel.burglaryGoal = (float)burglaryValue / 100f;
					LevelControl.cLevel.objectSpawnChance = objectSpawnValue;
					LevelControl.cLevel.numberOfWalls = wallsValue;
					LevelControl.cLevel.targetGadgets = targetGadgets;
					// Called after spawnEnemies is set, because the challenge sizes its enemy list
					// and letter string from it.
					MakeSingleChallenge();
					LevelControl.gameType = "single";
					TransitionControl.transitionAction = "game";
				}
				GUILayout.FlexibleSpace();
				GUILayout.EndArea();
			}
			else if (singleMode == "auto")
			{
				GUILayout.BeginArea(new Rect(Screen.width / 2 - 150, 0f, 300f, Screen.height));
				GUILayout.FlexibleSpace();
				if (GUILayout.Button("Back", GUILayout.Width(50f)))
				{
					menuState = "main";
				}
				GUILayout.Box("Press Tab for manual difficulty control");
				GUILayout.BeginHorizontal(GUILayout.Width(300f), GUILayout.ExpandHeight(false), GUILayout.ExpandWidth(false));
				GUILayout.Label("Room Width");
				GUILayout.Label("(" + widthValue + ")");
				GUILayout.FlexibleSpace();
				widthValue = (int)GUILayout.HorizontalSlider((float)widthValue, 10f, 40f, GUILayout.Width(100f));
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal(GUILayout.Width(300f), GUILayout.ExpandHeight(false), GUILayout.ExpandWidth(false));
				GUILayout.Label("Room Length");
				GUILayout.Label("(" + heightValue + ")");
				GUILayout.FlexibleSpace();
				heightValue = (int)GUILayout.HorizontalSlider((float)heightValue, 10f, 40f, GUILayout.Width(100f));
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal(GUILayout.Width(300f), GUILayout.ExpandHeight(false), GUILayout.ExpandWidth(false));
				GUILayout.Label("Difficulty");
				GUILayout.Label("(" + Mathf.Round(difficultyValue * 100f) + "%)");
				GUILayout.FlexibleSpace();
				difficultyValue = GUILayout.HorizontalSlider(difficultyValue, 0f, 1f, GUILayout.Width(100f));
				GUILayout.EndHorizontal();
				if (GUILayout.Button("START") && TransitionControl.transitionAction == string.Empty)
				{
					// Here only width, height and the difficulty are passed. MakeSingleChallenge
					// then reads whatever enemy count the level holds after MakeLevelDifficulty.
					levelScript.MakeLevelDifficulty(widthValue, heightValue, difficultyValue);
					MakeSingleChallenge();
					LevelControl.gameType = "single";
					TransitionControl.transitionAction = "game";
				}
				GUILayout.FlexibleSpace();
				GUILayout.EndArea();
			}
		}
		else if (menuState == "building")
		{
			GUILayout.BeginArea(new Rect(Screen.width / 2 - 150, 0f, 300f, Screen.height));
			GUILayout.FlexibleSpace();
			if (GUILayout.Button("Back", GUILayout.Width(50f)))
			{
				menuState = "main";
			}
			GUILayout.BeginHorizontal(GUILayout.Width(300f), GUILayout.ExpandHeight(false), GUILayout.ExpandWidth(false));
			GUILayout.Label("Room Width");
			GUILayout.Label("(" + widthValue + ")");
			GUILayout.FlexibleSpace();
			widthValue = (int)GUILayout.HorizontalSlider((float)widthValue, 10f, 40f, GUILayout.Width(100f));
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal(GUILayout.Width(300f), GUILayout.ExpandHeight(false), GUILayout.ExpandWidth(false));
			GUILayout.Label("Room Length");
			GUILayout.Label("(" + heightValue + ")");
			GUILayout.FlexibleSpace();
			heightValue = (int)GUILayout.HorizontalSlider((float)heightValue, 10f, 40f, GUILayout.Width(100f));
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal(GUILayout.Width(300f), GUILayout.ExpandHeight(false), GUILayout.ExpandWidth(false));
			GUILayout.Label("Starting difficulty");
			GUILayout.Label("(" + Mathf.Round(startDifficulty * 100f) + "%)");
			GUILayout.FlexibleSpace();
			startDifficulty = GUILayout.HorizontalSlider(startDifficulty, 0f, 1f, GUILayout.Width(100f));
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal(GUILayout.Width(300f), GUILayout.ExpandHeight(false), GUILayout.ExpandWidth(false));
			// Raises the final difficulty to the start value before its slider is drawn. With
			// start 0.5 and final 0.4, final shows 50%. Dragging final below start lasts only
			// until the next GUI pass.
			if (finalDifficulty < startDifficulty)
			{
				finalDifficulty = startDifficulty;
			}
			GUILayout.Label("Final difficulty");
			GUILayout.Label("(" + Mathf.Round(finalDifficulty * 100f) + "%)");
			GUILayout.FlexibleSpace();
			finalDifficulty = GUILayout.HorizontalSlider(finalDifficulty, 0f, 1f, GUILayout.Width(100f));
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal(GUILayout.Width(300f), GUILayout.ExpandHeight(false), GUILayout.ExpandWidth(false));
			GUILayout.Label("Number of Floors");
			GUILayout.Label("(" + floorsValue + ")");
			GUILayout.FlexibleSpace();
			// Truncated to a whole floor count from 2 to 6.
			floorsValue = (int)GUILayout.HorizontalSlider((float)floorsValue, 2f, 6f, GUILayout.Width(100f));
			GUILayout.EndHorizontal();
			if (GUILayout.Button("START") && TransitionControl.transitionAction == string.Empty)
			{
				// Only the building's parameters go to MakeBuilding, and no single challenge is
				// made for this mode.
				levelScript.MakeBuilding(widthValue, heightValue, startDifficulty, finalDifficulty, floorsValue);
				LevelControl.gameType = "building";
				TransitionControl.transitionAction = "game";
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndArea();
		}
		else if (menuState == "campaign")
		{
			GUILayout.BeginArea(new Rect(Screen.width / 2 - 150, 0f, 300f, Screen.height));
			GUILayout.FlexibleSpace();
			if (GUILayout.Button("Back", GUILayout.Width(50f)))
			{
				menuState = "main";
			}
			// CONTINUE shows when a campaign is saved or a load is pending; with no save left the
			// label keeps what it last read (-1 at first).
			if (PlayerPrefs.HasKey("SavedGameExists") || PlayerControl.loading)
			{
				GUILayout.Label("Building " + loadedBuilding + ", Floor " + loadedFloor);
				if (GUILayout.Button("CONTINUE") && TransitionControl.transitionAction == string.Empty)
				{
					// Loads the stored campaign before the transition starts, in place of building
					// a new one.
					LevelControl.LoadSaveData();
					LevelControl.gameType = "campaign";
					TransitionControl.transitionAction = "game";
				}
				GUILayout.Label("\nOR\n");
			}
			GUILayout.BeginHorizontal(GUILayout.Width(300f), GUILayout.ExpandHeight(false), GUILayout.ExpandWidth(false));
			GUILayout.Label("Starting difficulty");
			// Starts at 0, so a new campaign defaults to 0% difficulty until the slider moves.
			GUILayout.Label("(" + Mathf.Round(campaignDifficulty * 100f) + "%)");
			GUILayout.FlexibleSpace();
			campaignDifficulty = GUILayout.HorizontalSlider(campaignDifficulty, 0f, 1f, GUILayout.Width(100f));
			GUILayout.EndHorizontal();
			if (GUILayout.Button("NEW GAME") && TransitionControl.transitionAction == string.Empty)
			{
				// NEW GAME is offered whether or not a save exists.
				levelScript.MakeCampaign(campaignDifficulty);
				LevelControl.gameType = "campaign";
				TransitionControl.transitionAction = "game";
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndArea();
		}
	}
}
