/*
 * Keeps the player's cumulative experience in a static field, loaded from JSONPlayerPrefs on Awake
 * and saved after each addition. After either step, SetLevel raises UnlockControl.currentLevel
 * while the total meets the current level's target.
 */
using UnityEngine;

[System.Serializable]
public class ProgressControl : MonoBehaviour {
	static public float experiencePoints = 0;
		
	public void Awake () {
		if (JSONPlayerPrefs.HasKey("Experience Points")) experiencePoints = JSONPlayerPrefs.GetFloat("Experience Points");
		
		SetLevel();
	}
	
	/// <summary>
	/// Targets are compared with the cumulative total: levels 0, 1 and 2 need 1, 4 and 10, then
	/// each level adds 10 more, so level 5 needs 40.
	/// </summary>
	static public float GetTargetXP(int level) {
		float targetXP = 0;
		
		if (level == 0) {
			targetXP = 1.0f;
		} else if (level == 1) {
			targetXP = 4.0f;
		} else if (level == 2) {
			targetXP = 10.0f;
		} else {
			targetXP = 10.0f + 10.0f * (level - 2);
		}
		
		return targetXP;
	}
	
	static public void AddExperience (float buildingsCompleted, float bonusPoints, float multiplier) {
		// For example, 3 buildings and 2 bonus points at multiplier 1.5 add 7.5.
		float addition = (buildingsCompleted + bonusPoints) * multiplier;
			
		experiencePoints += addition;
				
		SetLevel();
		
		JSONPlayerPrefs.SetFloat("Experience Points", experiencePoints);
	}
	
	static public void SetLevel () {
		while (true) {
			// Levels climb one at a time until the total falls short, capped at 21 in the full
			// version and at 6 in the demo.
			if (UnlockControl.currentLevel < 21 && !AlphaVersionControl.demoVersion || UnlockControl.currentLevel < 6 && AlphaVersionControl.demoVersion == true) {
				float level;

				level = GetTargetXP(UnlockControl.currentLevel);

				if (experiencePoints >= level) {
					UnlockControl.currentLevel++;
				} else {
					break;
				}
			} else {
				break;
			}
		}
	}
}
