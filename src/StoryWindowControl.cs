/*
 * Builds and animates the story selection window in the "menu" scene and keeps story unlock
 * progress. Progress is stored in storyUnlocks as seven counts of unlocked entries, saved through
 * JSONPlayerPrefs as "Story 0" to "Story 6" plus a running total under "Story Unlocks". Start
 * loads progress, lays out one column per story with dotted lines between neighbours, and wires
 * unlocked entry buttons to StoryClick, which opens one StoryEntryControl at a time through the
 * static cEntry. Update rescales the window to the screen aspect and fades it in. When
 * closeStories is set, Update fades the window out and destroys its buttons and itself.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using Random = System.Random;

[Serializable]
public class StoryWindowControl : MonoBehaviour
{
	public GameObject storyColumnPrefab;

	public GameObject dottedLinePrefab;

	public GameObject storyEntryPrefab;

	public blindGUITexturedContainer storyWindow;

	public blindGUILayer rootLayer;

	public blindGUIText windowTitle;

	public float columnTotalWidth;

	public Texture disabledButtonTexture;

	[HideInInspector]
	public AudioSource buttonClickSound;

	[NonSerialized]
	public static blindMenuControl menuScript;

	[NonSerialized]
	public static StoryWindowControl myScript;

	/// <summary>
	/// Unlocked entry count per story; index 6 is the final story.
	/// </summary>
	[NonSerialized]
	public static int[] storyUnlocks;

	[NonSerialized]
	public static bool closeStories;

	[NonSerialized]
	public static StoryEntryControl cEntry;

	[NonSerialized]
	public static int storyLevelsUnlocked;

	/// <summary>
	/// lastStory and lastEntry record the story and entry indices of the most recent unlock made by
	/// AddStory.
	/// </summary>
	[NonSerialized]
	public static int lastStory;

	[NonSerialized]
	public static int lastEntry;

	private string[] storyNames;

	private bool deleteMe;

	private List<StoryColumnControl> columns;

	private float startTimer;

	private int numberOfStories;

	private bool finalStoryUnlocked;

	public StoryWindowControl()
	{
	}

	/// <summary>
	/// Registers the back button and the unlocked buttons for controller navigation. It reads
	/// myScript.columns, so Start must already have run in the menu. A button is added only when
	/// storyUnlocks[i] &gt; entry, so a count of 2 adds entries 0 and 1.
	/// </summary>
	public static void AddButtons()
	{
		int i = 0;
		int entry = 0;
		MenuControllerControl.ResetButtons();
		if (StoryWindowControl.menuScript != null)
		{
			MenuControllerControl.AddButton(StoryWindowControl.menuScript.backButton);
			MenuControllerControl.backButton = StoryWindowControl.menuScript.backButton;
		}
		for (i = 0; i < StoryWindowControl.myScript.columns.Count; i++)
		{
			for (entry = 0; entry < StoryWindowControl.myScript.columns[i].myButtons.Length; entry++)
			{
				if (StoryWindowControl.storyUnlocks[i] > entry)
				{
					MenuControllerControl.AddButton(StoryWindowControl.myScript.columns[i].myButtons[entry]);
				}
			}
		}
	}

	public new virtual void StoryClick(blindGUIButton sender)
	{
		int i = 0;
		int entry = 0;
		buttonClickSound.pitch = 1.25f;
		buttonClickSound.PlayOneShot(buttonClickSound.clip, AudioOptionsControl.soundsVolume);
		// Only one entry view can be open at a time; a click while cEntry is set plays the sound
		// but does nothing else.
		if (StoryWindowControl.cEntry == null)
		{
			for (i = 0; i < columns.Count; i++)
			{
				for (entry = 0; entry < columns[i].myButtons.Length; entry++)
				{
					if (sender == columns[i].myButtons[entry])
					{
						StoryWindowControl.cEntry = (StoryEntryControl)((GameObject)Object.Instantiate(storyEntryPrefab, Vector3.zero, Quaternion.identity)).GetComponent(typeof(StoryEntryControl));
						StoryWindowControl.cEntry.transform.parent = rootLayer.transform;
						StoryWindowControl.cEntry.storyIndex = i;
						StoryWindowControl.cEntry.entryIndex = entry;
						StoryWindowControl.cEntry.rootLayer = rootLayer;
						// While an entry is open, controller navigation is reduced to the back
						// button.
						MenuControllerControl.ResetButtons();
						if (StoryWindowControl.menuScript != null)
						{
							MenuControllerControl.AddButton(StoryWindowControl.menuScript.backButton);
							MenuControllerControl.backButton = StoryWindowControl.menuScript.backButton;
						}
					}
				}
			}
		}
	}

	public new virtual void LoadStoryProgress()
	{
		StoryWindowControl.storyUnlocks = new int[7];
		int story = 0;
		for (story = 0; story < 7; story++)
		{
			// In the alpha build, saved progress is ignored and overwritten with zeros.
			if (JSONPlayerPrefs.HasKey("Story " + story) && !AlphaVersionControl.alphaVersion)
			{
				StoryWindowControl.storyUnlocks[story] = JSONPlayerPrefs.GetInt("Story " + story);
			}
			else
			{
				JSONPlayerPrefs.SetInt("Story " + story, 0);
				StoryWindowControl.storyUnlocks[story] = 0;
			}
		}
		if (JSONPlayerPrefs.HasKey("Story Unlocks") && !AlphaVersionControl.alphaVersion)
		{
			StoryWindowControl.storyLevelsUnlocked = JSONPlayerPrefs.GetInt("Story Unlocks");
		}
		else
		{
			StoryWindowControl.storyLevelsUnlocked = 0;
			JSONPlayerPrefs.SetInt("Story Unlocks", 0);
		}
	}

	public new virtual void AddStory()
	{
		List<int> candidates = new List<int>();
		int story = 0;
		int chosen = 0;
		bool unlocked = false;
		// Stories 0 to 5 remain candidates while their count is not 3; in the demo, only stories
		// with nothing unlocked qualify.
		for (story = 0; story < 6; story++)
		{
			if (AlphaVersionControl.demoVersion)
			{
				if (StoryWindowControl.storyUnlocks[story] == 0)
				{
					candidates.Add(story);
				}
			}
			else if (StoryWindowControl.storyUnlocks[story] != 3)
			{
				candidates.Add(story);
			}
		}
		if (candidates.Count > 0)
		{
			chosen = candidates[UnityEngine.Random.Range(0, candidates.Count)];
			StoryWindowControl.storyUnlocks[chosen] = StoryWindowControl.storyUnlocks[chosen] + 1;
			unlocked = true;
			JSONPlayerPrefs.SetInt("Story " + chosen, StoryWindowControl.storyUnlocks[chosen]);
		}
		else if (!AlphaVersionControl.demoVersion && StoryWindowControl.storyUnlocks[6] != 3)
		{
			chosen = 6;
			StoryWindowControl.storyUnlocks[chosen] = StoryWindowControl.storyUnlocks[chosen] + 1;
			unlocked = true;
			JSONPlayerPrefs.SetInt("Story " + chosen, StoryWindowControl.storyUnlocks[chosen]);
		}
		if (unlocked)
		{
			StoryWindowControl.lastStory = chosen;
			// lastEntry is the new count minus one, which is the index of the entry just unlocked.
			StoryWindowControl.lastEntry = StoryWindowControl.storyUnlocks[chosen] - 1;
			StoryWindowControl.storyLevelsUnlocked++;
			JSONPlayerPrefs.SetInt("Story Unlocks", StoryWindowControl.storyLevelsUnlocked);
		}
	}

	public new virtual void Start()
	{
		LoadStoryProgress();
		if (Application.loadedLevelName == "menu")
		{
			// Scale is the aspect ratio divided by 16:9, capped at 1. A 4:3 screen gives 1.333 /
			// 1.778 = 0.75, while wider screens stay at 1.
			float scale = ((0f + (float)Screen.width) / (0f + (float)Screen.height) / 1.77777779f);
			if (scale > 1f)
			{
				scale = 1f;
			}
			storyWindow.m_scale = scale;
			StoryWindowControl.myScript = this;
			if (Application.loadedLevelName == "menu")
			{
				StoryWindowControl.menuScript = (blindMenuControl)GameObject.FindWithTag("God").GetComponent(typeof(blindMenuControl));
			}
			else
			{
				StoryWindowControl.menuScript = null;
			}
			int i = 0;
			int entry = 0;
			// The final story's column appears only once at least one of its entries is unlocked.
			if (StoryWindowControl.storyUnlocks[6] > 0)
			{
				numberOfStories = 7;
			}
			else
			{
				numberOfStories = 6;
			}
			blindGUITexturedContainer columnContainer = null;
			blindGUITexturedContainer dottedLine = null;
			StoryColumnControl theColumn = null;
			string[] titles = new string[9] { "Recovered Data", "Folklore", "Parables", "Fables", "Stories", "Apologues", "Legends", "Myths", "Tales" };
			windowTitle.m_text = titles[UnityEngine.Random.Range(0, titles.Length)];
			storyNames = new string[7] { "SolarGroup\nand the\nTrash Cans", "The Designer\nand the AI", "Bob\nRobertson", "Tim, Beth, and\nthe Voice\nRecorder", "The\nComplaint\nForm", "The\nIdeal\nAdvert", "Revelations" };
			columns = new List<StoryColumnControl>();
			for (i = 0; i < numberOfStories; i++)
			{
				columnContainer = (blindGUITexturedContainer)((GameObject)Object.Instantiate(storyColumnPrefab, Vector3.zero, Quaternion.identity)).GetComponent(typeof(blindGUITexturedContainer));
				columnContainer.transform.parent = storyWindow.transform;
				// Columns are spread evenly across columnTotalWidth, centred on zero. With 6
				// stories and a width of 1000, column 2 sits at −500 + 2/5·1000 = −100.
				columnContainer.m_offset.x = (0f - columnTotalWidth) / 2f + (float)i / ((float)numberOfStories - 1f) * columnTotalWidth;
				theColumn = (StoryColumnControl)columnContainer.gameObject.GetComponent(typeof(StoryColumnControl));
				if (StoryWindowControl.storyUnlocks[i] > 0)
				{
					theColumn.storyName.m_text = storyNames[i];
				}
				else
				{
					theColumn.storyName.m_text = "???";
				}
				// Each column's timer starts 0.3 s behind the previous one, staggering their
				// entrance.
				theColumn.startTimer = -(float)i * 0.3f;
				theColumn.rootLayer = rootLayer;
				theColumn.storyWindow = storyWindow;
				columns.Add(theColumn);
				for (entry = 0; entry < theColumn.myButtons.Length; entry++)
				{
					// Buttons are reparented to the root layer rather than the column, so their x
					// offset is computed here and multiplied by scale to match the scaled window.
					// Update repeats this every frame.
					theColumn.myButtons[entry].transform.parent = rootLayer.transform;
					theColumn.myButtons[entry].z = 50 - entry;
					theColumn.myButtons[entry].m_offset.x = ((0f - columnTotalWidth) / 2f + (float)i / ((float)numberOfStories - 1f) * columnTotalWidth) * scale;
					theColumn.myButtons[entry].m_scale = scale;
					// Buttons at or beyond the unlock count are disabled and get no click handler.
					if (StoryWindowControl.storyUnlocks[i] <= entry)
					{
						theColumn.myButtons[entry].m_enabled = false;
					}
					else
					{
						theColumn.myButtons[entry].m_buttonClickDelegate = StoryClick;
					}
				}
			}
			for (i = 0; i < numberOfStories - 1; i++)
			{
				dottedLine = (blindGUITexturedContainer)((GameObject)Object.Instantiate(dottedLinePrefab, Vector3.zero, Quaternion.identity)).GetComponent(typeof(blindGUITexturedContainer));
				dottedLine.transform.parent = storyWindow.transform;
				// Dotted lines sit halfway between neighbouring columns.
				dottedLine.m_offset.x = (0f - columnTotalWidth) / 2f + ((float)i + 0.5f) / ((float)numberOfStories - 1f) * columnTotalWidth;
				dottedLine.m_offset.y = 60f;
			}
			// The window and buttons start transparent, and Update fades the window in over one
			// second.
			storyWindow.m_alpha = 0f;
			for (i = 0; i < columns.Count; i++)
			{
				for (entry = 0; entry < columns[i].myButtons.Length; entry++)
				{
					columns[i].myButtons[entry].m_alpha = 0f;
				}
			}
			rootLayer.UpdateLayout();
		}
	}

	public new virtual void Update()
	{
		if (Application.loadedLevelName != "menu")
		{
			return;
		}
		int i = 0;
		int entry = 0;
		float scale = ((0f + (float)Screen.width) / (0f + (float)Screen.height) / 1.77777779f);
		if (scale > 1f)
		{
			scale = 1f;
		}
		storyWindow.m_scale = scale;
		for (i = 0; i < columns.Count; i++)
		{
			for (entry = 0; entry < columns[i].myButtons.Length; entry++)
			{
				columns[i].myButtons[entry].m_offset.x = ((0f - columnTotalWidth) / 2f + (float)i / ((float)numberOfStories - 1f) * columnTotalWidth) * scale;
				columns[i].myButtons[entry].m_scale = scale;
			}
		}
		if (StoryWindowControl.closeStories)
		{
			deleteMe = true;
		}
		if (!deleteMe)
		{
			startTimer += Time.deltaTime;
			float fade = startTimer;
			if (fade > 1f)
			{
				fade = 1f;
			}
			if (fade < 0f)
			{
				fade = 0f;
			}
			fade = 3f * fade * fade - 2f * fade * fade * fade;
			storyWindow.m_alpha = fade;
			return;
		}
		// Fades out at one alpha unit per second. At zero, the buttons are moved off screen and
		// destroyed, then the window itself is destroyed.
		storyWindow.m_alpha -= Time.deltaTime;
		for (i = 0; i < columns.Count; i++)
		{
			for (entry = 0; entry < columns[i].myButtons.Length; entry++)
			{
				if (storyWindow.m_alpha <= 0f)
				{
					columns[i].myButtons[entry].m_offset.y = -1000f;
					Object.Destroy(columns[i].myButtons[entry].gameObject);
				}
				else
				{
					columns[i].myButtons[entry].m_alpha = storyWindow.m_alpha;
				}
			}
		}
		if (!(storyWindow.m_alpha > 0f))
		{
			Object.Destroy(gameObject);
		}
	}

	public new virtual void Main()
	{
	}
}
