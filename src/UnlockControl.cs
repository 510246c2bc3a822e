/*
 * Holds a static table of 22 unlock levels and answers what the player can use at currentLevel.
 * Each level lists items, traps, challenge tiers, campaign tiers or a custom-mode flag. Awake
 * fills the table once per process and loads experience points and the stories count from
 * JSONPlayerPrefs. Every static query indexes allUnlockLevels, so Awake must run before any of
 * them. Most queries clamp currentLevel to the last level, then either scan upward collecting
 * cumulative unlocks or scan downward taking the newest tier; operation unlock state lives
 * separately in JSONPlayerPrefs under keys built from operation titles.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The queries are static and read only the static fields, so any script can call them once one
/// instance has woken.
/// </summary>
[System.Serializable]
public class UnlockControl : MonoBehaviour {
	[System.NonSerialized]
	public static int currentLevel = 0;
	[System.NonSerialized]
	public static int storiesFound = 0;
	[System.NonSerialized]
	public static UnlockLevel[] allUnlockLevels;
	public UnlockControl () {}
	public void Awake () {
		// The null check makes the build happen once; later Awake calls, even from new instances,
		// neither rebuild the table nor reload the saved values below.
		if (allUnlockLevels==null) {
			// Each level gets an UnlockLevel and then its own Unlock array sized to its entry
			// count. Every slot is filled before any field is set, because new arrays start with
			// null slots.
			allUnlockLevels=new UnlockLevel[22];
			for(var i=0;i<allUnlockLevels.Length;i++) {
				allUnlockLevels[i]=new UnlockLevel();
			}
			// Level 0 holds the starting kit and has no hint or unlockList text; the upward scans
			// include it for any non-negative currentLevel.
			allUnlockLevels[0].myUnlocks=new Unlock[6];
			for(var j=0;j<allUnlockLevels[0].myUnlocks.Length;j++) {
				allUnlockLevels[0].myUnlocks[j]=new Unlock();
			}
			allUnlockLevels[0].myUnlocks[0].type="item";
			allUnlockLevels[0].myUnlocks[0].title="sprint";
			allUnlockLevels[0].myUnlocks[1].type="item";
			allUnlockLevels[0].myUnlocks[1].title="dig";
			allUnlockLevels[0].myUnlocks[2].type="item";
			allUnlockLevels[0].myUnlocks[2].title="blocks";
			allUnlockLevels[0].myUnlocks[3].type="trap";
			allUnlockLevels[0].myUnlocks[3].title="easy laser";
			allUnlockLevels[0].myUnlocks[4].type="item";
			allUnlockLevels[0].myUnlocks[4].title="invisible";
			allUnlockLevels[0].myUnlocks[5].type="trap";
			allUnlockLevels[0].myUnlocks[5].title="easy floor";
			allUnlockLevels[1].myUnlocks=new Unlock[1];
			for(var k=0;k<allUnlockLevels[1].myUnlocks.Length;k++) {
				allUnlockLevels[1].myUnlocks[k]=new Unlock();
			}
			allUnlockLevels[1].myUnlocks[0].type="item";
			allUnlockLevels[1].myUnlocks[0].title="freebie";
			// hint is the teaser text for a level and unlockList the text of what it grants; both
			// may carry \n line breaks for display.
			allUnlockLevels[1].hint="A life-saver?";
			allUnlockLevels[1].unlockList="the wonderful Freebie.";
			allUnlockLevels[2].myUnlocks=new Unlock[1];
			for(var l=0;l<allUnlockLevels[2].myUnlocks.Length;l++) {
				allUnlockLevels[2].myUnlocks[l]=new Unlock();
			}
			allUnlockLevels[2].myUnlocks[0].type="challenges";
			// Challenge entries carry a tier in index rather than a title. GetUnlockedChallenges
			// multiplies it by 4, or by 3 in the demo, so tier 1 means levels 1-4 or 1-3, matching
			// the text.
			allUnlockLevels[2].myUnlocks[0].index=1;
			allUnlockLevels[2].hint="Extra special trials?";
			// The text is fixed when the table is built, while GetUnlockedChallenges reads
			// demoVersion on every call.
			if (!AlphaVersionControl.demoVersion) {
				allUnlockLevels[2].unlockList="Challenge levels 1-4.";
			} else {
				allUnlockLevels[2].unlockList="Challenge levels 1-3.";
			}
			allUnlockLevels[3].myUnlocks=new Unlock[2];
			for(var m=0;m<allUnlockLevels[3].myUnlocks.Length;m++) {
				allUnlockLevels[3].myUnlocks[m]=new Unlock();
			}
			allUnlockLevels[3].myUnlocks[0].type="item";
			allUnlockLevels[3].myUnlocks[0].title="quickcharge";
			allUnlockLevels[3].myUnlocks[1].type="campaign";
			// Campaign tiers rise with the level; GetCampaignDifficulty turns tier 2 here into
			// 0.3.
			allUnlockLevels[3].myUnlocks[1].index=2;
			allUnlockLevels[3].hint="More juice?";
			allUnlockLevels[3].unlockList="A handy passive item,\nand tougher Campaigns.";
			allUnlockLevels[4].myUnlocks=new Unlock[1];
			for(var n=0;n<allUnlockLevels[4].myUnlocks.Length;n++) {
				allUnlockLevels[4].myUnlocks[n]=new Unlock();
			}
			allUnlockLevels[4].myUnlocks[0].type="item";
			allUnlockLevels[4].myUnlocks[0].title="sprint+";
			allUnlockLevels[4].hint="A premium version\nof an old item?";
			allUnlockLevels[4].unlockList="Sprint Plus.";
			allUnlockLevels[5].myUnlocks=new Unlock[1];
			for(var o=0;o<allUnlockLevels[5].myUnlocks.Length;o++) {
				allUnlockLevels[5].myUnlocks[o]=new Unlock();
			}
			allUnlockLevels[5].myUnlocks[0].type="trap";
			allUnlockLevels[5].myUnlocks[0].title="easy wall";
			allUnlockLevels[5].hint="A devious machine?";
			allUnlockLevels[5].unlockList="a Sliding Wall Trap.";
			allUnlockLevels[6].myUnlocks=new Unlock[3];
			for(var p=0;p<allUnlockLevels[6].myUnlocks.Length;p++) {
				allUnlockLevels[6].myUnlocks[p]=new Unlock();
			}
			allUnlockLevels[6].myUnlocks[0].type="item";
			allUnlockLevels[6].myUnlocks[0].title="teleport";
			allUnlockLevels[6].myUnlocks[1].type="campaign";
			allUnlockLevels[6].myUnlocks[1].index=3;
			allUnlockLevels[6].myUnlocks[2].type="challenges";
			allUnlockLevels[6].myUnlocks[2].index=2;
			allUnlockLevels[6].hint="Magic tricks?";
			if (!AlphaVersionControl.demoVersion) {
				allUnlockLevels[6].unlockList="a teleporter item,\nChallenge levels 5-8,\nand tougher Campaigns.";
			} else {
				allUnlockLevels[6].unlockList="a teleporter item,\nChallenge levels 4-6,\nand tougher Campaigns.";
			}
			allUnlockLevels[7].myUnlocks=new Unlock[1];
			for(var q=0;q<allUnlockLevels[7].myUnlocks.Length;q++) {
				allUnlockLevels[7].myUnlocks[q]=new Unlock();
			}
			allUnlockLevels[7].myUnlocks[0].type="item";
			allUnlockLevels[7].myUnlocks[0].title="armor";
			allUnlockLevels[7].hint="Protection?";
			allUnlockLevels[7].unlockList="a passive Armor item.";
			allUnlockLevels[8].myUnlocks=new Unlock[1];
			for(var r=0;r<allUnlockLevels[8].myUnlocks.Length;r++) {
				allUnlockLevels[8].myUnlocks[r]=new Unlock();
			}
			allUnlockLevels[8].myUnlocks[0].type="trap";
			allUnlockLevels[8].myUnlocks[0].title="hard laser";
			allUnlockLevels[8].hint="An upgrade to\nan old enemy?";
			allUnlockLevels[8].unlockList="a more Terrible Laser Trap.";
			allUnlockLevels[9].myUnlocks=new Unlock[2];
			for(var s=0;s<allUnlockLevels[9].myUnlocks.Length;s++) {
				allUnlockLevels[9].myUnlocks[s]=new Unlock();
			}
			allUnlockLevels[9].myUnlocks[0].type="item";
			allUnlockLevels[9].myUnlocks[0].title="stun";
			allUnlockLevels[9].myUnlocks[1].type="campaign";
			allUnlockLevels[9].myUnlocks[1].index=4;
			allUnlockLevels[9].hint="A chance to\nfight back?";
			allUnlockLevels[9].unlockList="a deployable Stun item,\nand tougher Campaigns.";
			allUnlockLevels[10].myUnlocks=new Unlock[2];
			for(var t=0;t<allUnlockLevels[10].myUnlocks.Length;t++) {
				allUnlockLevels[10].myUnlocks[t]=new Unlock();
			}
			allUnlockLevels[10].myUnlocks[0].type="trap";
			allUnlockLevels[10].myUnlocks[0].title="spotlight";
			allUnlockLevels[10].myUnlocks[1].type="challenges";
			allUnlockLevels[10].myUnlocks[1].index=3;
			allUnlockLevels[10].hint="Ethereal hazards,\nand new Challenges?";
			allUnlockLevels[10].unlockList="a mysterious Spotlight Trap,\nand Challenge levels 9-12.";
			allUnlockLevels[11].myUnlocks=new Unlock[1];
			for(var u=0;u<allUnlockLevels[11].myUnlocks.Length;u++) {
				allUnlockLevels[11].myUnlocks[u]=new Unlock();
			}
			allUnlockLevels[11].myUnlocks[0].type="trap";
			allUnlockLevels[11].myUnlocks[0].title="hard floor";
			allUnlockLevels[11].hint="Floor traps\nget nastier?";
			allUnlockLevels[11].unlockList="a more Terrible Floor Trap,\nand a special visit\nfrom Little Bird.";
			allUnlockLevels[12].myUnlocks=new Unlock[2];
			for(var v=0;v<allUnlockLevels[12].myUnlocks.Length;v++) {
				allUnlockLevels[12].myUnlocks[v]=new Unlock();
			}
			allUnlockLevels[12].myUnlocks[0].type="item";
			allUnlockLevels[12].myUnlocks[0].title="dig+";
			allUnlockLevels[12].myUnlocks[1].type="campaign";
			allUnlockLevels[12].myUnlocks[1].index=5;
			allUnlockLevels[12].hint="Another premium item?";
			allUnlockLevels[12].unlockList="Dig Plus,\nand tougher Campaigns.";
			allUnlockLevels[13].myUnlocks=new Unlock[1];
			for(var w=0;w<allUnlockLevels[13].myUnlocks.Length;w++) {
				allUnlockLevels[13].myUnlocks[w]=new Unlock();
			}
			allUnlockLevels[13].myUnlocks[0].type="item";
			allUnlockLevels[13].myUnlocks[0].title="blocks+";
			allUnlockLevels[13].hint="A deceptively powerful\npremium item?";
			allUnlockLevels[13].unlockList="Blocks Plus.";
			allUnlockLevels[14].myUnlocks=new Unlock[1];
			for(var x=0;x<allUnlockLevels[14].myUnlocks.Length;x++) {
				allUnlockLevels[14].myUnlocks[x]=new Unlock();
			}
			allUnlockLevels[14].myUnlocks[0].type="trap";
			allUnlockLevels[14].myUnlocks[0].title="thief";
			allUnlockLevels[14].hint="He knows\nyou're there...";
			allUnlockLevels[14].unlockList="the Sensor Bomb.";
			allUnlockLevels[15].myUnlocks=new Unlock[3];
			for(var y=0;y<allUnlockLevels[15].myUnlocks.Length;y++) {
				allUnlockLevels[15].myUnlocks[y]=new Unlock();
			}
			allUnlockLevels[15].myUnlocks[0].type="item";
			allUnlockLevels[15].myUnlocks[0].title="quickcharge+";
			allUnlockLevels[15].myUnlocks[1].type="challenges";
			allUnlockLevels[15].myUnlocks[1].index=4;
			allUnlockLevels[15].myUnlocks[2].type="campaign";
			allUnlockLevels[15].myUnlocks[2].index=6;
			allUnlockLevels[15].hint="Immediate juice,\nand more Challenges?";
			allUnlockLevels[15].unlockList="the insta-cast Quickcharge+,\nChallenge levels 13-16,\nand tougher Campaigns.";
			allUnlockLevels[16].myUnlocks=new Unlock[1];
			for(var z=0;z<allUnlockLevels[16].myUnlocks.Length;z++) {
				allUnlockLevels[16].myUnlocks[z]=new Unlock();
			}
			allUnlockLevels[16].myUnlocks[0].type="item";
			allUnlockLevels[16].myUnlocks[0].title="invisible+";
			allUnlockLevels[16].hint="Proactive camouflage?";
			allUnlockLevels[16].unlockList="Invisible Plus.";
			allUnlockLevels[17].myUnlocks=new Unlock[1];
			for(var aa=0;aa<allUnlockLevels[17].myUnlocks.Length;aa++) {
				allUnlockLevels[17].myUnlocks[aa]=new Unlock();
			}
			allUnlockLevels[17].myUnlocks[0].type="trap";
			allUnlockLevels[17].myUnlocks[0].title="hard wall";
			allUnlockLevels[17].hint="A rude bastard\nof a trap?";
			allUnlockLevels[17].unlockList="Terrible Sliding Wall Traps.";
			allUnlockLevels[18].myUnlocks=new Unlock[2];
			for(var ab=0;ab<allUnlockLevels[18].myUnlocks.Length;ab++) {
				allUnlockLevels[18].myUnlocks[ab]=new Unlock();
			}
			allUnlockLevels[18].myUnlocks[0].type="item";
			allUnlockLevels[18].myUnlocks[0].title="freebie+";
			allUnlockLevels[18].myUnlocks[1].type="campaign";
			allUnlockLevels[18].myUnlocks[1].index=7;
			allUnlockLevels[18].hint="A wonderful\npremium item?";
			allUnlockLevels[18].unlockList="Freebie Plus,\nand the toughest Campaigns.";
			allUnlockLevels[19].myUnlocks=new Unlock[1];
			for(var ac=0;ac<allUnlockLevels[19].myUnlocks.Length;ac++) {
				allUnlockLevels[19].myUnlocks[ac]=new Unlock();
			}
			allUnlockLevels[19].myUnlocks[0].type="item";
			allUnlockLevels[19].myUnlocks[0].title="teleport+";
			allUnlockLevels[19].hint="The final gadget?";
			allUnlockLevels[19].unlockList="Teleport Plus.";
			allUnlockLevels[20].myUnlocks=new Unlock[1];
			for(var ad=0;ad<allUnlockLevels[20].myUnlocks.Length;ad++) {
				allUnlockLevels[20].myUnlocks[ad]=new Unlock();
			}
			allUnlockLevels[20].myUnlocks[0].type="challenges";
			allUnlockLevels[20].myUnlocks[0].index=5;
			allUnlockLevels[20].hint="The final challenges?";
			allUnlockLevels[20].unlockList="The last four\nChallenge levels.\nBe careful...";
			allUnlockLevels[21].myUnlocks=new Unlock[1];
			for(var ae=0;ae<allUnlockLevels[21].myUnlocks.Length;ae++) {
				allUnlockLevels[21].myUnlocks[ae]=new Unlock();
			}
			// The only entry of type custom, so IsCustomLevelAvailable becomes true only once
			// currentLevel reaches 21.
			allUnlockLevels[21].myUnlocks[0].type="custom";
			allUnlockLevels[21].myUnlocks[0].index=1;
			allUnlockLevels[21].hint="The ending?";
			allUnlockLevels[21].unlockList="Custom Level mode.";
			// Saved values are read only when their keys exist, so a first run keeps the existing
			// values.
			if (JSONPlayerPrefs.HasKey("Experience Points") ) {
				ProgressControl.experiencePoints=JSONPlayerPrefs.GetFloat("Experience Points");
			}
			if (JSONPlayerPrefs.HasKey("Stories Found") ) {
				storiesFound=JSONPlayerPrefs.GetInt("Stories Found");
			}
		}
	}
	/// <summary>
	/// Scans every reached level from 0 upward and returns true on the first item entry whose title
	/// matches exactly, case included. For example, sprint+ is found once currentLevel is 4 or
	/// more.
	/// </summary>
	public static bool IsItemUnlocked (string item) {
		int levelIterator;
		int itemIterator;
		// Clamping to Length-1 keeps the index inside the 22 levels when currentLevel is past the
		// end.
		for(levelIterator=0;levelIterator<=Mathf.Min(currentLevel, allUnlockLevels.Length-1);levelIterator++) {
			for(itemIterator=0;itemIterator<allUnlockLevels[levelIterator].myUnlocks.Length;itemIterator++) {
				if (allUnlockLevels[levelIterator].myUnlocks[itemIterator].type=="item") {
					if (allUnlockLevels[levelIterator].myUnlocks[itemIterator].title==item) {
						return true;
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Same upward scan as IsItemUnlocked but for trap entries; for example, hard laser becomes
	/// true at currentLevel 8.
	/// </summary>
	public static bool IsTrapUnlocked (string trap) {
		int levelIterator;
		int itemIterator;
		for(levelIterator=0;levelIterator<=Mathf.Min(currentLevel, allUnlockLevels.Length-1);levelIterator++) {
			for(itemIterator=0;itemIterator<allUnlockLevels[levelIterator].myUnlocks.Length;itemIterator++) {
				if (allUnlockLevels[levelIterator].myUnlocks[itemIterator].type=="trap") {
					if (allUnlockLevels[levelIterator].myUnlocks[itemIterator].title==trap) {
						return true;
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Returns guard first, which is not in the table and so always present, then each reached trap
	/// title in level order. At currentLevel 5 the list is guard, easy laser, easy floor, easy
	/// wall.
	/// </summary>
	public static List<string> GetUnlockedTraps () {
		int levelIterator;
		int itemIterator;
		List<string> returnList = new List<string>();
		returnList.Add("guard");
		for(levelIterator=0;levelIterator<=Mathf.Min(currentLevel, allUnlockLevels.Length-1);levelIterator++) {
			for(itemIterator=0;itemIterator<allUnlockLevels[levelIterator].myUnlocks.Length;itemIterator++) {
				if (allUnlockLevels[levelIterator].myUnlocks[itemIterator].type=="trap") {
					returnList.Add(allUnlockLevels[levelIterator].myUnlocks[itemIterator].title);
				}
			}
		}
		return returnList;
	}
	/// <summary>
	/// Same as GetUnlockedTraps but over all 22 levels regardless of currentLevel, giving the full
	/// trap list with guard first.
	/// </summary>
	public static List<string> GetAllTraps () {
		int levelIterator;
		int itemIterator;
		List<string> returnList = new List<string>();
		returnList.Add("guard");
		for(levelIterator=0;levelIterator<allUnlockLevels.Length;levelIterator++) {
			for(itemIterator=0;itemIterator<allUnlockLevels[levelIterator].myUnlocks.Length;itemIterator++) {
				if (allUnlockLevels[levelIterator].myUnlocks[itemIterator].type=="trap") {
					returnList.Add(allUnlockLevels[levelIterator].myUnlocks[itemIterator].title);
				}
			}
		}
		return returnList;
	}
	/// <summary>
	/// Scans downward from the clamped currentLevel so the newest challenge tier wins. At
	/// currentLevel 7 it passes level 7, finds tier 2 at level 6 and returns 8, or 6 in the demo.
	/// Below level 2 nothing matches and it returns 0.
	/// </summary>
	public static int GetUnlockedChallenges () {
		int levelIterator;
		int itemIterator;
		levelIterator=Mathf.Min(currentLevel, allUnlockLevels.Length-1);
		for (;levelIterator>=0;levelIterator--) {
			for(itemIterator=0;itemIterator<allUnlockLevels[levelIterator].myUnlocks.Length;itemIterator++) {
				if (allUnlockLevels[levelIterator].myUnlocks[itemIterator].type=="challenges") {
					if (!AlphaVersionControl.demoVersion) {
						return allUnlockLevels[levelIterator].myUnlocks[itemIterator].index*4;
					} else {
						return allUnlockLevels[levelIterator].myUnlocks[itemIterator].index*3;
					}
				}
			}
		}
		return 0;
	}
	/// <summary>
	/// Looks up the operation title by list position and reports whether any value is stored for
	/// it, so both a normal unlock (1) and a bulk unlock (2) count. index must be a valid position
	/// in ChallengeControl.allOperations.
	/// </summary>
	public static bool IsOperationUnlocked (int index) {
		Operation newOp=ChallengeControl.allOperations[index];
		String operationTitle=newOp.title;
		if (JSONPlayerPrefs.HasKey("operation_unlocked_"+operationTitle)) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// True only when the stored value is 2, the value UnlockAllOperations writes; an operation
	/// unlocked normally stores 1 and reports false.
	/// </summary>
	public static bool IsOperationCheated (int index) {
		Operation newOp=ChallengeControl.allOperations[index];
		String operationTitle=newOp.title;
		if (JSONPlayerPrefs.GetInt("operation_unlocked_"+operationTitle)==2) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Finds the first operation with a matching title. The notice and the saved value of 1 happen
	/// only when no key exists yet, so an operation already marked 2 stays 2. The achievement call,
	/// keyed by the operation's list position, repeats on every match, and a title with no match
	/// only logs.
	/// </summary>
	public static void UnlockOperation (String title) {
		int iterator;
		for(iterator=0;iterator<ChallengeControl.allOperations.Count;iterator++) {
			if (ChallengeControl.allOperations[iterator].title==title) {
				if (!JSONPlayerPrefs.HasKey("operation_unlocked_"+title)) {
					AchievementManagerControl.ShowAchievement(title);
					JSONPlayerPrefs.SetInt("operation_unlocked_"+title, 1);
				}
				SteamAPIControl.UnlockAchievement("OPERATION_"+iterator);
				return;
			}
		}
		Debug.Log("Could not find operation: "+title);
	}
	/// <summary>
	/// Marks with 2 every operation not already unlocked normally, so IsOperationCheated can tell
	/// them apart. Stored values of 1 are kept, and the operation at position 11 is never written.
	/// </summary>
	public static void UnlockAllOperations () {
		int iterator;
		for(iterator=0;iterator<ChallengeControl.allOperations.Count;iterator++) {
			if (iterator!=11 && JSONPlayerPrefs.GetInt("operation_unlocked_"+ChallengeControl.allOperations[iterator].title)!=1) {
				JSONPlayerPrefs.SetInt("operation_unlocked_"+ChallengeControl.allOperations[iterator].title, 2);
			}
		}
	}
	/// <summary>
	/// Same downward search as GetUnlockedChallenges but for objective entries; it returns the raw
	/// index of the newest one reached, or 0 when none is.
	/// </summary>
	public static int GetUnlockedObjectives () {
		int levelIterator;
		int itemIterator;
		levelIterator=Mathf.Min(currentLevel, allUnlockLevels.Length-1);
		for (;levelIterator>=0;levelIterator--) {
			for(itemIterator=0;itemIterator<allUnlockLevels[levelIterator].myUnlocks.Length;itemIterator++) {
				if (allUnlockLevels[levelIterator].myUnlocks[itemIterator].type=="objective") {
					return allUnlockLevels[levelIterator].myUnlocks[itemIterator].index;
				}
			}
		}
		return 0;
	}
	/// <summary>
	/// Upward scan that checks only the entry type, so any reached custom entry makes custom levels
	/// available.
	/// </summary>
	public static bool IsCustomLevelAvailable () {
		int levelIterator;
		int itemIterator;
		for(levelIterator=0;levelIterator<=Mathf.Min(currentLevel, allUnlockLevels.Length-1);levelIterator++) {
			for(itemIterator=0;itemIterator<allUnlockLevels[levelIterator].myUnlocks.Length;itemIterator++) {
				if (allUnlockLevels[levelIterator].myUnlocks[itemIterator].type=="custom") {
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Downward search for the newest campaign tier, scaled by 0.15. At currentLevel 10 the tier 4
	/// entry of level 9 gives 0.6, and before level 3 the result is 0.
	/// </summary>
	public static float GetCampaignDifficulty () {
		int levelIterator;
		int itemIterator;
		levelIterator=Mathf.Min(currentLevel, allUnlockLevels.Length-1);
		for (;levelIterator>=0;levelIterator--) {
			for(itemIterator=0;itemIterator<allUnlockLevels[levelIterator].myUnlocks.Length;itemIterator++) {
				if (allUnlockLevels[levelIterator].myUnlocks[itemIterator].type=="campaign") {
					return allUnlockLevels[levelIterator].myUnlocks[itemIterator].index*0.15f;
				}
			}
		}
		return 0;
	}
	public void Main () {}
}
