/*
 * Holds one campaign run's progress, score and counters. The constructor sets the starting and
 * current difficulty, zeroes score and bonuses, resets the shared static PlayerControl.scanners
 * and starts with a multiplier of 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Campaign {
	public float startingDifficulty;
	public float descriptiveDifficulty;
	public float currentDifficulty;
	
	public int buildingsCompleted;
	public int floorsCompleted;
	public float score;
	public float multiplier;
	public float bonuses;
	public int roundsSinceHealth;
	public int roundsSinceUpgrade;
	public int totalUpgrades;
	public int specialLevels;
	public int levelsSinceSpecial;
	public int maxFoodNoDamageCounter;
	public List<string> collectedBonuses;

	public bool victory = false;
	
	public Campaign(float difficulty) {
		currentDifficulty = difficulty;
		startingDifficulty = difficulty;
		// Maps starting difficulty onto a 0-based scale: 0.25 gives 0 and 1.0 gives 1.
		descriptiveDifficulty = (startingDifficulty-0.25f) / 0.75f;
		if ( cInput.GetButton( "Previous Gadget" ) ) {
		}
		buildingsCompleted = 0;
		PlayerControl.scanners = 0;
		multiplier = 1;
		bonuses = 0;
		score = 0;
		specialLevels = 0;
		collectedBonuses = new List<string>();
	}
}
