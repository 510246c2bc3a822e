/*
 * A menu popup that shows details for the selected challenge or operation, chosen by
 * blindMenuControl.menuState. Start reads the selected entry from ChallengeControl, fills in the
 * title, description and time or multiplier texts, and collapses the container to zero height with
 * every text transparent. Update then grows the container to 350 units on a smoothstep curve while
 * fading the texts in. Once deleteMe is set, Update runs the same animation backwards and destroys
 * the object when enterTimer drops below zero. The closing sound plays once, guarded by
 * playedCloseSound.
 */
using System;
using UnityEngine;

[Serializable]
public class ChallengePopupControl : MonoBehaviour
{
	[HideInInspector]
	public float myPosition;

	[HideInInspector]
	public bool deleteMe;

	[HideInInspector]
	public string alternateTitle;

	[HideInInspector]
	public string altDescription;

	/// <summary>
	/// Font colour given to the time text when it shows "N/A".
	/// </summary>
	public Color noTimeColor;

	public int challengeIndex;

	public int myOperationIndex;

	public blindGUIText titleDisplay;

	public blindGUIText descriptionDisplay;

	public blindGUIText fastestTimeDisplay;

	public blindGUIText buildingsDisplay;

	public blindGUIText buildingsTitleDisplay;

	public blindGUIText timeTitleDisplay;

	public blindGUITexturedContainer myContainer;

	public blindGUIButton myPlayButton;

	/// <summary>
	/// Animation progress, moving 2 units per second: it rises while opening and falls while
	/// closing. Above 1 means fully open, and below 0 triggers destruction.
	/// </summary>
	private float enterTimer;

	private string myTitle;

	private string myDescription;

	private float myFastestTime;

	private Operation myOperation;

	private bool locked;

	private bool playedCloseSound;

	public ChallengePopupControl()
	{
	}

	public new virtual void Start()
	{
		blindMenuControl.myScript.menuPopupSound.Play();
		((blindGUILayer)myContainer.transform.parent.gameObject.GetComponent(typeof(blindGUILayer))).UpdateLayout();
		if (blindMenuControl.menuState == "challenges")
		{
			// Challenges whose index is at or above the unlocked count are locked. For example,
			// with 3 unlocked, indices 0 to 2 show real data and index 3 shows placeholders.
			if (UnlockControl.GetUnlockedChallenges() <= challengeIndex)
			{
				locked = true;
				myTitle = "???";
				alternateTitle = "???";
				myDescription = "This challenge is not\navailable yet...";
				altDescription = "Nice try.";
				// 999999 marks "no recorded time"; the formatting below and in Update tests for
				// this exact value.
				myFastestTime = 999999f;
			}
			else
			{
				locked = false;
				myTitle = ChallengeControl.selectedChallenge.title;
				alternateTitle = ChallengeControl.selectedChallenge.alternateTitle;
				myDescription = ChallengeControl.selectedChallenge.description;
				altDescription = ChallengeControl.selectedChallenge.altDescription;
				myFastestTime = ChallengeControl.selectedChallenge.fastestTime;
			}
			string timeText = null;
			if (myFastestTime != 999999f)
			{
				timeText = "";
				// Builds two decimals by flooring each digit separately. For 12.345: "12", then
				// ".3" from floor(123.45 % 10), then "4" from floor(1234.5 % 10), giving "12.34".
				timeText = timeText + Mathf.Floor(myFastestTime) + "";
				timeText = timeText + "." + Mathf.Floor(myFastestTime * 10f % 10f) + "";
				timeText = timeText + Mathf.Floor(myFastestTime * 100f % 10f) + "";
			}
			else
			{
				timeText = "N/A";
				fastestTimeDisplay.m_fontColor = noTimeColor;
			}
			fastestTimeDisplay.m_text = timeText;
		}
		else if (blindMenuControl.menuState == "operations")
		{
			myOperationIndex = ChallengeControl.selectedOperationIndex;
			myOperation = ChallengeControl.selectedOperation;
			if (UnlockControl.IsOperationUnlocked(ChallengeControl.selectedOperationIndex))
			{
				myTitle = myOperation.title;
				myDescription = myOperation.description;
			}
			else
			{
				// A locked operation gets a random placeholder title each time the popup opens.
				string[] choices = new string[8] { "[ Locked ]", "[ Unavailable ]", "[ Hidden ]", "[ Redacted ]", "[ Unlockable ]", "[ Ask Again Later ]", "[ Not Now ]", "[ Not Yet ]" };
				myTitle = choices[UnityEngine.Random.Range(0, choices.Length)];
				myDescription = myOperation.unlockHint;
				// An unlock hint of exactly "vengeance" is replaced by a random phrase from the
				// list below.
				if (myDescription == "vengeance")
				{
					choices = new string[8] { "Get revenge...", "Dispense justice...", "Deliver vengeance...", "Bring forth judgement...", "Achieve retribution...", "Experience schadenfreude...", "Provide punishment...", "Effectuate retaliation..." };
					myDescription = choices[UnityEngine.Random.Range(0, choices.Length)];
				}
			}
			fastestTimeDisplay.m_text = "x" + myOperation.multiplier;
			// The building count shown is half the number of entries in levels, using integer
			// division, so 7 entries show 3.
			buildingsDisplay.m_text = myOperation.levels.Count / 2 + "";
		}
		titleDisplay.m_text = myTitle;
		descriptionDisplay.m_text = myDescription;
		// The popup starts collapsed and invisible, and Update animates it open from this state.
		myContainer.m_offset.y = Mathf.Floor(myPosition);
		myContainer.m_size.y = 0f;
		titleDisplay.m_alpha = 0f;
		descriptionDisplay.m_alpha = 0f;
		fastestTimeDisplay.m_alpha = 0f;
		timeTitleDisplay.m_alpha = 0f;
		myPlayButton.m_alpha = 0f;
		if (blindMenuControl.menuState == "operations")
		{
			buildingsDisplay.m_alpha = 0f;
			buildingsTitleDisplay.m_alpha = 0f;
		}
	}

	public new virtual void Update()
	{
		if (blindMenuControl.menuState != "challenges" && blindMenuControl.menuState != "operations")
		{
			deleteMe = true;
		}
		// While alternateChallenges is set, challenge popups show the alternate texts with the
		// time forced to "N/A". The else branch rewrites the normal texts every frame, so toggling
		// the flag takes effect immediately.
		if (blindMenuControl.alternateChallenges && blindMenuControl.menuState == "challenges")
		{
			titleDisplay.m_text = alternateTitle;
			descriptionDisplay.m_text = altDescription;
			fastestTimeDisplay.m_text = "N/A";
		}
		else
		{
			titleDisplay.m_text = myTitle;
			descriptionDisplay.m_text = myDescription;
			if (blindMenuControl.menuState == "challenges")
			{
				string timeText = null;
				if (myFastestTime != 999999f)
				{
					timeText = "";
					timeText = timeText + Mathf.Floor(myFastestTime) + "";
					timeText = timeText + "." + Mathf.Floor(myFastestTime * 10f % 10f) + "";
					timeText = timeText + Mathf.Floor(myFastestTime * 100f % 10f) + "";
				}
				else
				{
					timeText = "N/A";
					fastestTimeDisplay.m_fontColor = noTimeColor;
				}
				fastestTimeDisplay.m_text = timeText;
			}
		}
		float ease = 0f;
		if (deleteMe && !playedCloseSound)
		{
			playedCloseSound = true;
			blindMenuControl.myScript.menuPopdownSound.Play();
		}
		// The animation runs while enterTimer is at most 1. Height is the smoothstep 3t²−2t³ of
		// the timer before this frame's step, so t = 0.5 gives 175.
		if (enterTimer <= 1f)
		{
			ease = enterTimer;
			ease = 3f * ease * ease - 2f * ease * ease * ease;
			myContainer.m_size.y = 350f * ease;
			if (!deleteMe)
			{
				enterTimer += Time.deltaTime * 2f;
			}
			else
			{
				enterTimer -= Time.deltaTime * 2f;
			}
			// Texts fade only in the last third of the timer: ease = 3t − 2, floored at 0. For
			// example, t = 0.8 gives 0.4, which smoothsteps to 0.352.
			ease = enterTimer * 3f - 2f;
			if (ease < 0f)
			{
				ease = 0f;
			}
			ease = 3f * ease * ease - 2f * ease * ease * ease;
			titleDisplay.m_alpha = ease;
			descriptionDisplay.m_alpha = ease;
			fastestTimeDisplay.m_alpha = ease;
			timeTitleDisplay.m_alpha = ease;
			// The play button and building texts fade in only for unlocked entries; locked ones
			// stay at the zero alpha set in Start.
			if (blindMenuControl.menuState == "operations")
			{
				if (UnlockControl.IsOperationUnlocked(myOperationIndex))
				{
					myPlayButton.m_alpha = ease;
					buildingsDisplay.m_alpha = ease;
					buildingsTitleDisplay.m_alpha = ease;
				}
			}
			else if (challengeIndex < UnlockControl.GetUnlockedChallenges())
			{
				myPlayButton.m_alpha = ease;
			}
		}
		else
		{
			// A close request while fully open resets the timer to 1, so the next frame enters the
			// animating branch and starts shrinking.
			if (deleteMe)
			{
				enterTimer = 1f;
			}
			myContainer.m_size.y = 350f;
			titleDisplay.m_alpha = 1f;
			descriptionDisplay.m_alpha = 1f;
			fastestTimeDisplay.m_alpha = 1f;
			timeTitleDisplay.m_alpha = 1f;
			if (blindMenuControl.menuState == "operations")
			{
				if (UnlockControl.IsOperationUnlocked(myOperationIndex))
				{
					myPlayButton.m_alpha = 1f;
					buildingsDisplay.m_alpha = 1f;
					buildingsTitleDisplay.m_alpha = 1f;
				}
			}
			else if (challengeIndex < UnlockControl.GetUnlockedChallenges())
			{
				myPlayButton.m_alpha = 1f;
			}
		}
		// Every frame, locked operations hide the building and multiplier texts and move the
		// description to y = 145.
		if (blindMenuControl.menuState == "operations" && !UnlockControl.IsOperationUnlocked(myOperationIndex))
		{
			buildingsDisplay.m_alpha = 0f;
			buildingsTitleDisplay.m_alpha = 0f;
			fastestTimeDisplay.m_alpha = 0f;
			timeTitleDisplay.m_alpha = 0f;
			descriptionDisplay.m_offset.y = 145f;
		}
		// Destruction happens only once the closing timer has gone below zero.
		if (!(enterTimer >= 0f))
		{
			myContainer.m_size.y = 0f;
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public new virtual void Main()
	{
	}
}
