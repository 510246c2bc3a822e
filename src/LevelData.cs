/*
 * Builds the generation settings for one level from the static LevelControl.gameType. In campaign
 * mode, health packs and upgrade boxes are rolled from random values and the campaign's
 * rounds-since counters, and the constructor advances those counters. Operation and single modes
 * decode their character strings into item and enemy name lists on the selected entry. Challenge
 * and single modes then overwrite most values from ChallengeControl.selectedChallenge.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelData {
	public int levelWidth;
	public int levelHeight;
	public int spawnEnemies;
	public int numberOfWalls;
	public float burglaryGoal;
	public float objectSpawnChance;
	public float targetGadgets;
	public bool autoDifficulty;
	public float difficulty;
	public string objective;
	public float totalHealingValue;
	public int healthPacks;
	public int upgradeBoxes;

	public LevelData(int w, int h) {
		levelWidth = w;
		levelHeight = h;
		if (LevelControl.gameType == "campaign") {
			// The base is random in [0.25, 1) and is raised to a power that grows with buildings
			// completed, then scaled by rounds without health. Example: 0 buildings and 3 dry
			// rounds give 0.75 to 3, truncated, and the int Range call adds -1, 0 or 1.
			healthPacks = (int)(Mathf.Pow(UnityEngine.Random.value * 0.75f + 0.25f, LevelControl.cCampaign.buildingsCompleted * 0.2f + 1f) * LevelControl.cCampaign.roundsSinceHealth);
			healthPacks += UnityEngine.Random.Range(-1, 2);
		} else if (LevelControl.gameType == "operation") {
			healthPacks = ChallengeControl.selectedOperation.cLevel.healthBoxes;
		} else {
			// Scales with the square root of the area: a 40 by 40 level gives 2, then -2 to +1 is
			// added.
			healthPacks = (int) (Mathf.Pow ( w*h / (40f*40f), 0.5f) * 2f);
			healthPacks += UnityEngine.Random.Range(-2, 2);
		}
		// Operation levels keep the exact count from the operation, while every other mode is
		// clamped to 0..2.
		if (LevelControl.gameType != "operation") {
			if (healthPacks > 2) {
				healthPacks = 2;
			}
			if (healthPacks < 0){
				healthPacks = 0;
			}
		}
		// This runs after the clamp, so a streak of zero-pack levels raises roundsSinceHealth and
		// the next roll's multiplier.
		if (LevelControl.gameType == "campaign") {
			if (healthPacks == 0) {
				LevelControl.cCampaign.roundsSinceHealth ++;
			} else {
				LevelControl.cCampaign.roundsSinceHealth = 0;
			}
		}

		if (LevelControl.gameType == "campaign") {
			// With roundsSinceUpgrade at 0 the product stays below 1 and truncates to 0, so after
			// the -1..1 adjustment and the clamp to 0..3 only 0 or 1 box is possible.
			upgradeBoxes = (int) ((UnityEngine.Random.value * 0.75f + 0.25f) * (1f+LevelControl.cCampaign.roundsSinceUpgrade));
			upgradeBoxes += UnityEngine.Random.Range (-1, 2);
		} else {
			upgradeBoxes = 0;
		}
		if (upgradeBoxes > 3) {
			upgradeBoxes = 3;
		}
		if (upgradeBoxes < 0) {
			upgradeBoxes = 0;
		}

		var templevelOverride = false;
		if (LevelControl.gameType == "campaign") {
			if (upgradeBoxes == 0) {
				LevelControl.cCampaign.roundsSinceUpgrade ++;
			} else {
				LevelControl.cCampaign.roundsSinceUpgrade = 0;
			}
			// This top-up comes after the 0..3 clamp, so it can exceed 3: with 1 upgrade so far,
			// floor 1 of the fourth building gets 4 boxes.
			if (LevelControl.cCampaign.buildingsCompleted == 3 && LevelControl.cBuilding.currentFloor == 1 && upgradeBoxes < 5 - LevelControl.cCampaign.totalUpgrades) {
				upgradeBoxes = 5 - LevelControl.cCampaign.totalUpgrades;
				templevelOverride = true;
			}
		}
		// Until all three tutorials are read, at most one box spawns, unless the top-up above
		// applied.
		if (upgradeBoxes > 1 && !templevelOverride) {
			if (!TutorialControl.HasReadTutorial("scanner") || !TutorialControl.HasReadTutorial("inventory") || !TutorialControl.HasReadTutorial("multiplier")){
				upgradeBoxes = 1;
			}
		}

		// totalHealingValue has no initializer and nothing earlier here sets it, so the clamp
		// leaves it at 1.
		if (totalHealingValue > 3) {
			totalHealingValue = 3;
		}
		if (totalHealingValue < 1) {
			totalHealingValue = 1;
		}
		// The -1 values stay as they are in campaign and operation modes; the challenge branch
		// below replaces spawnEnemies, burglaryGoal and objectSpawnChance.
		spawnEnemies = -1;
		numberOfWalls = 0;
		burglaryGoal = -1;
		objectSpawnChance = -1;
		targetGadgets = 2;
		// Gives roughly 25% none, 50% sequence and 25% tag.
		var rand = UnityEngine.Random.value;
		if (rand < 0.25f) {
			objective = "none";
		} else if (rand < 0.75f) {
			objective = "sequence";
		} else {
			objective = "tag";
		}

		// The first six campaign buildings follow a fixed order: buildings 0–1 use none, 2–3
		// sequence, 4 tag, and 5 none on its first floor and tag on later floors.
		if (LevelControl.gameType == "campaign" && LevelControl.cCampaign.buildingsCompleted < 6) {
			if (LevelControl.cCampaign.buildingsCompleted < 2) {
				objective = "none";
			} else if (LevelControl.cCampaign.buildingsCompleted < 4) {
				objective = "sequence";
			} else if (LevelControl.cCampaign.buildingsCompleted < 5) {
				objective = "tag";
			} else  {
				if (LevelControl.cBuilding.currentFloor == 0) {
					objective = "none";
				} else {
					objective = "tag";
				}
			}
		}

		// The list is rebuilt on every construction, so repeating the level does not duplicate
		// items. Lowercase letters give the base item and uppercase the "+" form; x, a and r
		// ignore case, and unlisted characters are skipped.
		if (LevelControl.gameType == "operation") {
			ChallengeControl.selectedOperation.cLevel.items = new List<string>();
			for (var i = 0; i < ChallengeControl.selectedOperation.cLevel.itemString.Length; i ++) {
				var ch = ChallengeControl.selectedOperation.cLevel.itemString.Substring(i, 1);
				if (ch == "i") {
					ChallengeControl.selectedOperation.cLevel.items.Add("invisible");
				} else if (ch == "I") {
					ChallengeControl.selectedOperation.cLevel.items.Add("invisible+");
				} else if (ch == "s") {
					ChallengeControl.selectedOperation.cLevel.items.Add("sprint");
				} else if (ch == "S") {
					ChallengeControl.selectedOperation.cLevel.items.Add("sprint+");
				} else if (ch == "b") {
					ChallengeControl.selectedOperation.cLevel.items.Add("blocks");
				} else if (ch == "B") {
					ChallengeControl.selectedOperation.cLevel.items.Add("blocks+");
				} else if (ch == "t") {
					ChallengeControl.selectedOperation.cLevel.items.Add("teleport");
				} else if (ch == "T") {
					ChallengeControl.selectedOperation.cLevel.items.Add("teleport+");
				} else if (ch == "d") {
					ChallengeControl.selectedOperation.cLevel.items.Add("dig");
				} else if (ch == "D") {
					ChallengeControl.selectedOperation.cLevel.items.Add("dig+");
				} else if (ch == "x" || ch == "X") {
					ChallengeControl.selectedOperation.cLevel.items.Add("stun");
				} else if (ch == "f") {
					ChallengeControl.selectedOperation.cLevel.items.Add("freebie");
				} else if (ch == "F") {
					ChallengeControl.selectedOperation.cLevel.items.Add("freebie+");
				} else if (ch == "q") {
					ChallengeControl.selectedOperation.cLevel.items.Add("quickcharge");
				} else if (ch == "Q") {
					ChallengeControl.selectedOperation.cLevel.items.Add("quickcharge+");
				} else if (ch == "a" || ch == "A") {
					ChallengeControl.selectedOperation.cLevel.items.Add("armor");
				} else if (ch == "r" || ch == "R") {
					ChallengeControl.selectedOperation.cLevel.items.Add("random");
				}
			}
		}

		// Challenge values replace the rolls above, including an unclamped health pack count, and
		// upgrade boxes are turned off.
		if (LevelControl.gameType == "challenge" || LevelControl.gameType == "single") {
			objective = ChallengeControl.selectedChallenge.objective;
			objectSpawnChance = ChallengeControl.selectedChallenge.density;
			burglaryGoal = ChallengeControl.selectedChallenge.burglaryGoal;
			healthPacks = ChallengeControl.selectedChallenge.healthPacks;
			upgradeBoxes = 0;
			if (LevelControl.gameType == "single") {
				// Only single mode rebuilds the enemy and item lists; challenge mode uses whatever
				// lists the selected challenge already holds.
				ChallengeControl.selectedChallenge.enemies = new List<string>();
				for (var i = 0; i < ChallengeControl.selectedChallenge.enemyString.Length; i ++) {
					// Enemy letters are lowercased, so their case does not matter, unlike the item
					// letters below.
					var ch = ChallengeControl.selectedChallenge.enemyString.Substring (i, 1).ToLower();
					if (ch == "s") {
						ChallengeControl.selectedChallenge.enemies.Add ("guard");
					} else if (ch == "l") {
						ChallengeControl.selectedChallenge.enemies.Add ("easy laser");
					} else if (ch == "f") {
						ChallengeControl.selectedChallenge.enemies.Add ("easy floor");
					} else if (ch == "w") {
						ChallengeControl.selectedChallenge.enemies.Add ("easy wall");
					} else if (ch == "o") {
						ChallengeControl.selectedChallenge.enemies.Add ("spotlight");
					} else if (ch == "b") {
						ChallengeControl.selectedChallenge.enemies.Add ("thief");
					}
				}
				// Uses the same letter-to-item mapping as the operation branch.
				ChallengeControl.selectedChallenge.items = new List<string>();
				for (var i = 0; i < ChallengeControl.selectedChallenge.itemString.Length; i ++) {
					var ch = ChallengeControl.selectedChallenge.itemString.Substring(i, 1);
					if (ch == "i") {
						ChallengeControl.selectedChallenge.items.Add("invisible");
					} else if (ch == "I") {
						ChallengeControl.selectedChallenge.items.Add("invisible+");
					} else if (ch == "s") {
						ChallengeControl.selectedChallenge.items.Add("sprint");
					} else if (ch == "S") {
						ChallengeControl.selectedChallenge.items.Add("sprint+");
					} else if (ch == "b") {
						ChallengeControl.selectedChallenge.items.Add("blocks");
					} else if (ch == "B") {
						ChallengeControl.selectedChallenge.items.Add("blocks+");
					} else if (ch == "t") {
						ChallengeControl.selectedChallenge.items.Add("teleport");
					} else if (ch == "T") {
						ChallengeControl.selectedChallenge.items.Add("teleport+");
					} else if (ch == "d") {
						ChallengeControl.selectedChallenge.items.Add("dig");
					} else if (ch == "D") {
						ChallengeControl.selectedChallenge.items.Add("dig+");
					} else if (ch == "x" || ch == "X") {
						ChallengeControl.selectedChallenge.items.Add("stun");
					} else if (ch == "f") {
						ChallengeControl.selectedChallenge.items.Add("freebie");
					} else if (ch == "F") {
						ChallengeControl.selectedChallenge.items.Add("freebie+");
					} else if (ch == "q") {
						ChallengeControl.selectedChallenge.items.Add("quickcharge");
					} else if (ch == "Q") {
						ChallengeControl.selectedChallenge.items.Add("quickcharge+");
					} else if (ch == "a" || ch == "A") {
						ChallengeControl.selectedChallenge.items.Add("armor");
					} else if (ch == "r" || ch == "R") {
						ChallengeControl.selectedChallenge.items.Add("random");
					}
				}
			}
			// The enemy and gadget targets are the list lengths, so every decoded letter counts
			// once.
			spawnEnemies = ChallengeControl.selectedChallenge.enemies.Count;
			targetGadgets = ChallengeControl.selectedChallenge.items.Count;
			// Walls are about twice the enemy count. The int Range call adds -2 to +1, so 3
			// enemies give 4 to 7 walls.
			numberOfWalls = (int) Mathf.Round ((spawnEnemies * 2) + UnityEngine.Random.Range(-2, 2));
		}
	}
}
