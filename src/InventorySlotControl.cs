/*
 * Drives one inventory slot of the HUD: it slides in, shows the item's name, icon and charge
 * percentage, flashes on charge and item changes, and slides out and destroys itself once its
 * index is no longer below PlayerControl.inventorySlots. Other code sets the public state (myItem,
 * myCharge, selected, showCharge, noCharge, iconShake), and Update turns it into alpha, offsets,
 * colours and textures every frame, comparing against last frame's values kept in the old* fields.
 * SetIcon runs when the item changes, picks the icon and shows a hint the first time an item is
 * met. The static encounteredItems list is shared by all slots, filled from saved prefs in Start
 * and extended by SetIcon.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class InventorySlotControl : MonoBehaviour
{
	public blindGUIText chargeDisplay;

	public blindGUIText chargeShadow;

	public blindGUIText nameDisplay;

	public blindGUIText nameShadow;

	public blindGUITexturedContainer myContainer;

	public blindGUITexturedContainer discardDisplay;

	public blindGUITexturedContainer iconDisplay;

	public blindGUITexturedContainer noChargeIndicator;

	public blindGUIText taggerDisplay;

	public blindGUIText hintDisplay;

	public Color chargeColor1;

	public Color chargeColor2;

	public Color disabledChargeColor;

	public Color unselectedNameColor;

	public Color taggingCompleteColor;

	public Color taggingIncompleteColor;

	public Texture[] backgroundTextures;

	public Texture[] itemIcons;

	public bool showCharge;

	public bool selected;

	/// <summary>
	/// Percent charge; below 100 the slot is drawn as not ready, and each whole hundred counts as a
	/// step for colour, size and container shake.
	/// </summary>
	public float myCharge;

	public string myItem;

	public string myHint;

	public float discardTimer;

	/// <summary>
	/// One-shot request: Update clears it and starts a flicker of the no-charge indicator.
	/// </summary>
	public bool noCharge;

	/// <summary>
	/// Horizontal icon shake strength, decaying by two per second; Update sets it to 2 when the
	/// slot leaves.
	/// </summary>
	public float iconShake;

	public int myIndex;

	public string[] allItems;

	/// <summary>
	/// Starts at -2.5, so the slide-in begins after 2.5 seconds of real time and runs while it goes
	/// from 0 to 1.
	/// </summary>
	public float enterTimer;

	private float oldCharge;

	/// <summary>
	/// Each oscillator flips every frame, so a shaking element alternates between its shaken offset
	/// and its rest offset.
	/// </summary>
	private bool chargeOscillator;

	private float chargeShake;

	private float baseChargeOffset;

	private float containerShake;

	private float baseContainerOffset;

	private bool containerOscillator;

	private bool iconOscillator;

	private bool oldSelected;

	/// <summary>
	/// Eases from 0 to 1 while selected and back while not, driving the slot's sideways offset.
	/// </summary>
	private float selectedTimer;

	private string oldItem;

	private int flickerStyle;

	private float flickerTimer;

	/// <summary>
	/// Picked once per slot in Start and wrapped around the untagged-enemy count.
	/// </summary>
	private string[] brackets;

	private bool tagOscillator;

	private float tagShake;

	private int oldTagNumber;

	private bool showHint;

	private bool doneExitShake;

	private float hintTimer;

	/// <summary>
	/// Frame counter for the discard flash; its period shortens as the drop timer rises.
	/// </summary>
	private int discardOscillator;

	[NonSerialized]
	public static List<string> encounteredItems;

	public InventorySlotControl()
	{
		enterTimer = -2.5f;
		containerOscillator = true;
		iconOscillator = true;
		oldItem = "none";
		hintTimer = 15f;
	}

	public virtual void SetIcon()
	{
		// An item is new when it is not in the shared list and is neither empty nor null; it is
		// then added, saved as "Item_"+name so Start finds it on the next load, and its hint shows
		// for 15 seconds.
		if (encounteredItems.IndexOf(myItem) == -1 && myItem != string.Empty && myItem != null)
		{
			showHint = true;
			hintTimer = 15f;
			hintDisplay.m_text = myHint;
			encounteredItems.Add(myItem);
			JSONPlayerPrefs.SetInt("Item_" + myItem, 1);
		}
		else
		{
			showHint = false;
			hintDisplay.m_alpha = 0f;
		}
		// The tagger count is hidden unless the item is "tagger".
		taggerDisplay.m_alpha = 0f;
		if (myItem == string.Empty)
		{
			iconDisplay.m_alpha = 0f;
			return;
		}
		iconDisplay.m_alpha = 1f;
		string item = myItem;
		// Plain and "+" versions share an icon, each with its own scale and vertical offset; a
		// name matched by none of these keeps the previous texture at full alpha.
		if (item == "invisible" || item == "invisible+")
		{
			iconDisplay.m_backgroundTexture = itemIcons[0];
			iconDisplay.m_scale = 1.1f;
			iconDisplay.m_offset.y = -4f;
			return;
		}
		if (item == "sprint" || item == "sprint+")
		{
			iconDisplay.m_backgroundTexture = itemIcons[1];
			iconDisplay.m_scale = 1f;
			iconDisplay.m_offset.y = 4f;
			return;
		}
		if (item == "blocks" || item == "blocks+")
		{
			iconDisplay.m_backgroundTexture = itemIcons[2];
			iconDisplay.m_scale = 0.8f;
			iconDisplay.m_offset.y = 10f;
			return;
		}
		if (item == "teleport" || item == "teleport+")
		{
			iconDisplay.m_backgroundTexture = itemIcons[3];
			iconDisplay.m_scale = 1.4f;
			iconDisplay.m_offset.y = -5f;
			return;
		}
		if (item == "dig" || item == "dig+")
		{
			iconDisplay.m_backgroundTexture = itemIcons[4];
			iconDisplay.m_scale = 1f;
			iconDisplay.m_offset.y = 0f;
			return;
		}
		if (item == "stun")
		{
			iconDisplay.m_backgroundTexture = itemIcons[5];
			iconDisplay.m_scale = 1f;
			iconDisplay.m_offset.y = 0f;
			return;
		}
		if (item == "freebie" || item == "freebie+")
		{
			iconDisplay.m_backgroundTexture = itemIcons[6];
			iconDisplay.m_scale = 1f;
			iconDisplay.m_offset.y = 20f;
			return;
		}
		if (item == "quickcharge" || item == "quickcharge+")
		{
			iconDisplay.m_backgroundTexture = itemIcons[7];
			iconDisplay.m_scale = 1.2f;
			iconDisplay.m_offset.y = 25f;
			return;
		}
		if (item == "armor")
		{
			iconDisplay.m_backgroundTexture = itemIcons[8];
			iconDisplay.m_scale = 0.7f;
			iconDisplay.m_offset.y = 17f;
			return;
		}
		if (!(item == "tagger"))
		{
			return;
		}
		// The tagger shows the count text in place of an icon.
		iconDisplay.m_alpha = 0f;
		iconDisplay.m_scale = 1f;
		iconDisplay.m_offset.y = 0f;
		taggerDisplay.m_alpha = 1f;
	}

	public virtual void Start()
	{
		int i = default(int);
		hintDisplay.m_alpha = 0f;
		discardDisplay.m_alpha = 0f;
		myContainer.m_offset.x = -200f;
		baseChargeOffset = chargeDisplay.m_offset.y;
		oldCharge = myCharge;
		baseContainerOffset = myContainer.m_offset.y;
		// Only the first slot to start loads the list; later slots reuse the static one.
		if (RuntimeServices.EqualityOperator(encounteredItems, null))
		{
			encounteredItems = new List<string>();
			for (i = 0; i < allItems.Length; i++)
			{
				if (JSONPlayerPrefs.HasKey("Item_" + allItems[i]))
				{
					encounteredItems.Add(allItems[i]);
				}
			}
		}
		// Random.Range with ints excludes 5, so any of the five bracket pairs can be picked; the
		// last shows the bare count.
		switch (UnityEngine.Random.Range(0, 5))
		{
		case 0:
			brackets = new string[2] { "(", ")" };
			break;
		case 1:
			brackets = new string[2] { "[", "]" };
			break;
		case 2:
			brackets = new string[2] { "{", "}" };
			break;
		case 3:
			brackets = new string[2] { "-", "-" };
			break;
		case 4:
			brackets = new string[2] { string.Empty, string.Empty };
			break;
		}
	}

	public virtual void Update()
	{
		bool flag = true;
		float blend = default(float);
		bool showChargeReadout = default(bool);
		if (showHint && PlayerControl.spawned)
		{
			// The 15-second hint timer uses scaled time, so it pauses when time is frozen, while
			// the fade uses real time; alpha rises about one per second and is held at 0.5 during
			// voiceover.
			hintTimer -= Time.deltaTime;
			if (hintTimer > 0f)
			{
				hintDisplay.m_alpha += GodControl.realDeltaTime;
				if (VoiceoverControl.playing)
				{
					if (hintDisplay.m_alpha > 0.5f)
					{
						hintDisplay.m_alpha = 0.5f;
					}
				}
				else if (hintDisplay.m_alpha > 1f)
				{
					hintDisplay.m_alpha = 1f;
				}
			}
			else
			{
				hintDisplay.m_alpha -= GodControl.realDeltaTime;
				if (hintDisplay.m_alpha < 0f)
				{
					hintDisplay.m_alpha = 0f;
					showHint = false;
				}
			}
		}
		else
		{
			hintDisplay.m_alpha -= GodControl.realDeltaTime;
			if (hintDisplay.m_alpha < 0f)
			{
				hintDisplay.m_alpha = 0f;
			}
		}
		if (taggerDisplay.m_alpha == 1f)
		{
			// Text is the count inside the brackets, e.g. "[3]"; the colour switches to the
			// complete colour at zero.
			taggerDisplay.m_text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(brackets[0], (object)GodControl.untaggedEnemies.Count), brackets[1]);
			if (GodControl.untaggedEnemies.Count == 0)
			{
				taggerDisplay.m_fontColor = taggingCompleteColor;
			}
			else
			{
				taggerDisplay.m_fontColor = taggingIncompleteColor;
			}
			if (GodControl.untaggedEnemies.Count != oldTagNumber)
			{
				tagShake = 1f;
			}
			oldTagNumber = GodControl.untaggedEnemies.Count;
			// Alternates each unpaused frame between 30 and 30 - 20*tagShake, a 20-unit jump at
			// full shake; while time is frozen it rests at 30.
			if (tagOscillator && Time.timeScale != 0f)
			{
				tagOscillator = false;
				taggerDisplay.m_offset.y = 30f - 20f * tagShake;
			}
			else
			{
				tagOscillator = true;
				taggerDisplay.m_offset.y = 30f;
			}
			// Decays over 2.5 seconds; the white tint uses its square root, so tagShake 0.25 still
			// gives a half blend.
			tagShake -= Time.deltaTime / 2.5f;
			if (tagShake <= 0f)
			{
				tagShake = 0f;
			}
			blend = tagShake;
			blend = Mathf.Pow(blend, 0.5f);
			taggerDisplay.m_fontColor = Color.Lerp(taggerDisplay.m_fontColor, Color.white, blend);
		}
		// Only positive real frame times advance the slide-in.
		if (!(GodControl.realDeltaTime <= 0f))
		{
			enterTimer += GodControl.realDeltaTime;
		}
		if (myIndex < PlayerControl.inventorySlots)
		{
			// In the first second the slide uses smoothstep 3t²-2t³: at enterTimer 0.5 the blend
			// is 0.5 and x is -85, halfway from -200 to 30.
			if (!(enterTimer < 0f) && !(enterTimer > 1f))
			{
				blend = enterTimer;
				blend = 3f * blend * blend - 2f * blend * blend * blend;
				myContainer.m_offset.x = Mathf.Lerp(-200f, 30f, blend);
			}
			else if (!(enterTimer <= 1f))
			{
				// After the slide-in, selection eases x between 30 and 70 over a third of a
				// second.
				if (selected)
				{
					selectedTimer += GodControl.realDeltaTime * 3f;
				}
				else
				{
					selectedTimer -= GodControl.realDeltaTime * 3f;
				}
				if (selectedTimer > 1f)
				{
					selectedTimer = 1f;
				}
				if (selectedTimer < 0f)
				{
					selectedTimer = 0f;
				}
				blend = selectedTimer;
				blend = 3f * blend * blend - 2f * blend * blend * blend;
				myContainer.m_offset.x = Mathf.Lerp(30f, 70f, blend);
			}
		}
		showChargeReadout = true;
		// Challenges with infinite charge hide the percentage.
		if (LevelControl.gameType == "challenge" || LevelControl.gameType == "single")
		{
			if (ChallengeControl.selectedChallenge.infiniteCharge)
			{
				showChargeReadout = false;
			}
		}
		if (!showCharge || myItem == string.Empty)
		{
			showChargeReadout = false;
		}
		if (showChargeReadout)
		{
			chargeDisplay.m_alpha = 1f;
			chargeDisplay.m_text = RuntimeServices.op_Addition((object)Mathf.Floor(myCharge), "%");
			if (myCharge < 100f)
			{
				chargeDisplay.m_scale = 0.8f;
				chargeDisplay.m_fontColor = disabledChargeColor;
			}
			else
			{
				// Above 100, each whole hundred adds half to the blend: 150 gives 0, 250 gives
				// 0.5, 350 gives 1, moving toward the larger size and second colour.
				blend = Mathf.Floor((myCharge - 100f) / 100f) / 2f;
				chargeDisplay.m_scale = Mathf.Lerp(0.8f, 1f, blend);
				chargeDisplay.m_fontColor = Color.Lerp(chargeColor1, chargeColor2, blend);
			}
			if (oldCharge != myCharge)
			{
				chargeShake = 1f;
				// Crossing a hundred also shakes the container, started out of phase with the
				// charge text.
				if (Mathf.Floor(oldCharge / 100f) != Mathf.Floor(myCharge / 100f))
				{
					containerShake = 1f;
					containerOscillator = !chargeOscillator;
				}
			}
			if (!(chargeShake <= 0f) && Time.timeScale != 0f)
			{
				// Blend is positive only while chargeShake is above 0.75, so the white flash lasts
				// the first quarter second; Color.Lerp clamps the negative part to no tint.
				blend = chargeShake * 4f - 3f;
				chargeDisplay.m_fontColor = Color.Lerp(chargeDisplay.m_fontColor, Color.white, blend);
				// flag is always true, so this just tests the oscillator.
				if (chargeOscillator == flag)
				{
					chargeOscillator = false;
					chargeDisplay.m_offset.y = baseChargeOffset + chargeShake * 10f;
				}
				else
				{
					chargeOscillator = true;
					chargeDisplay.m_offset.y = baseChargeOffset;
				}
				chargeShake = chargeShake - GodControl.realDeltaTime;
			}
		}
		else
		{
			chargeDisplay.m_alpha = 0f;
		}
		oldCharge = myCharge;
		if (noCharge)
		{
			noCharge = false;
			flickerStyle = UnityEngine.Random.Range(0, 3);
			// The flicker timer falls by 1.5 per second, so the effect lasts two thirds of a
			// second.
			flickerTimer = 1f;
		}
		if (!(flickerTimer <= 0f) && Time.timeScale != 0f)
		{
			if (flickerStyle == 0)
			{
				blend = flickerTimer;
				blend = 3f * blend * blend - 2f * blend * blend * blend;
				noChargeIndicator.m_alpha = blend;
			}
			else if (flickerStyle == 1)
			{
				// The chance of showing falls with the timer; the first frame, at exactly 1, is
				// always shown.
				if (UnityEngine.Random.value < flickerTimer || flickerTimer == 1f)
				{
					noChargeIndicator.m_alpha = 1f;
				}
				else
				{
					noChargeIndicator.m_alpha = 0f;
				}
			}
			else if (flickerStyle == 2)
			{
				// The parity of ceil(timer*8) changes every eighth of the timer, so the indicator
				// blinks about every 1/12 second.
				if (Mathf.Ceil(flickerTimer * 8f) % 2f == 0f)
				{
					noChargeIndicator.m_alpha = 1f;
				}
				else
				{
					noChargeIndicator.m_alpha = 0f;
				}
			}
			flickerTimer = flickerTimer - GodControl.realDeltaTime * 1.5f;
		}
		else
		{
			noChargeIndicator.m_alpha = 0f;
		}
		if (!(containerShake <= 0f) && Time.timeScale != 0f)
		{
			if (containerOscillator == flag)
			{
				containerOscillator = false;
				myContainer.m_offset.y = baseContainerOffset - containerShake * 15f;
			}
			else
			{
				containerOscillator = true;
				myContainer.m_offset.y = baseContainerOffset;
			}
			containerShake = containerShake - GodControl.realDeltaTime;
		}
		if (!(iconShake <= 0f) && Time.timeScale != 0f)
		{
			if (iconOscillator == flag)
			{
				iconOscillator = false;
				iconDisplay.m_offset.x = iconShake * 5f;
			}
			else
			{
				iconOscillator = true;
				iconDisplay.m_offset.x = -iconShake * 5f;
			}
			iconShake = iconShake - GodControl.realDeltaTime * 2f;
		}
		nameDisplay.m_text = myItem.ToUpper();
		if (myItem == "quickcharge+")
		{
			nameDisplay.m_scale = 0.7f;
		}
		else
		{
			nameDisplay.m_scale = 0.8f;
		}
		// In that challenge the "dig" item is shown under a different name.
		if (myItem == "dig" && LevelControl.gameType == "challenge" && ChallengeControl.selectedChallenge.title == "Plump Helmets")
		{
			nameDisplay.m_text = "ENDISWAL";
		}
		// A changed item re-runs SetIcon and shakes the container; oldItem starts as "none", so
		// the first frame does this for any other item.
		if (myItem != oldItem)
		{
			SetIcon();
			containerShake = 1f;
			containerOscillator = !chargeOscillator;
		}
		if (!selected)
		{
			// Unselected icons are dimmed more when the charge is shown.
			if (iconDisplay.m_alpha != 0f)
			{
				if (showCharge)
				{
					iconDisplay.m_alpha = 0.3f;
				}
				else
				{
					iconDisplay.m_alpha = 0.75f;
				}
			}
			discardDisplay.m_alpha = 0f;
			if (showCharge)
			{
				nameDisplay.m_fontColor = unselectedNameColor;
			}
			else
			{
				nameDisplay.m_fontColor = Color.white;
			}
			// Unselected slots use texture 0 when not ready or empty and 1 when ready; selected
			// slots use 2 and 3 the same way.
			if ((myCharge < 100f && showCharge) || myItem == string.Empty)
			{
				myContainer.m_backgroundTexture = backgroundTextures[0];
			}
			else
			{
				myContainer.m_backgroundTexture = backgroundTextures[1];
			}
		}
		else
		{
			if (iconDisplay.m_alpha != 0f)
			{
				if (!showCharge || !(myCharge < 100f))
				{
					iconDisplay.m_alpha = 1f;
				}
				else
				{
					iconDisplay.m_alpha = 0.5f;
				}
			}
			nameDisplay.m_fontColor = Color.white;
			if (myCharge < 100f && showCharge)
			{
				myContainer.m_backgroundTexture = backgroundTextures[2];
			}
			else
			{
				myContainer.m_backgroundTexture = backgroundTextures[3];
			}
			// The discard icon flashes by frame count: at drop blend 0 it is on 6 of every 12
			// frames, at blend 1 on 1 of every 2.
			if (!(PlayerControl.dropGadgetTimerNormalized <= 0f))
			{
				blend = PlayerControl.dropGadgetTimerNormalized;
				discardOscillator++;
				if (discardOscillator >= Mathf.Lerp(12f, 2f, blend))
				{
					discardOscillator = 0;
				}
				if (discardOscillator < Mathf.Lerp(6f, 1f, blend))
				{
					discardDisplay.m_alpha = 1f;
				}
				else
				{
					discardDisplay.m_alpha = 0f;
				}
			}
			else
			{
				// -1 so the next flash starts counting at 0 after its first increment.
				discardOscillator = -1;
				discardDisplay.m_alpha = 0f;
			}
		}
		oldItem = myItem;
		// Shadows copy the final text and scale of this frame, offset a few units from the main
		// text.
		nameShadow.m_text = nameDisplay.m_text;
		nameShadow.m_scale = nameDisplay.m_scale;
		nameShadow.m_offset = new Vector2(nameDisplay.m_offset.x + 2f, nameDisplay.m_offset.y + 4f);
		chargeShadow.m_text = chargeDisplay.m_text;
		chargeShadow.m_scale = chargeDisplay.m_scale;
		chargeShadow.m_offset = new Vector2(chargeDisplay.m_offset.x - 2f, chargeDisplay.m_offset.y - 4f);
		chargeShadow.m_alpha = chargeDisplay.m_alpha;
		// The slot is beyond the player's current slot count, so it leaves: the icon shakes once,
		// then the slot slides away.
		if (myIndex >= PlayerControl.inventorySlots)
		{
			if (!doneExitShake)
			{
				doneExitShake = true;
				iconShake = 2f;
			}
			// Slides left at 500 per second and is destroyed once past -200; from the selected
			// position 70 this takes about 0.54 seconds.
			myContainer.m_offset.x -= 500f * GodControl.realDeltaTime;
			if (!(myContainer.m_offset.x >= -200f))
			{
				myContainer.m_alpha = 0f;
				UnityEngine.Object.Destroy(gameObject);
			}
		}
	}

	public virtual void Main()
	{
	}
}
