/*
 * Queues achievement names in a static list and shows them one at a time in pooled popup windows.
 * Any code can call the static ShowAchievement to append a name, but only after some instance's
 * Start has created the list. Update runs only on an instance whose Start found the "GUI
 * Container" object. When no window is active, it spawns one for the head of the queue and fills
 * in its title and description. It then counts the shared timer down and, when the timer reaches
 * zero, removes the head, returns the window to the pool and picks a new random title.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class AchievementManagerControl : MonoBehaviour
{
	public GameObject windowPrefab;
	public blindGUILayer myLayer;
	
	[System.NonSerialized]
	static public List<string> achievementsUnlocked;
	[System.NonSerialized]
	static public bool spawnedMyself;
	[System.NonSerialized]
	static public float windowLength = 7;
	[System.NonSerialized]
	static public float achievementTimer = windowLength;
	
	blindGUIController GUIContainer;
	AchievementWindowControl myWindow;
	string cDescription;
	string cTitle;
	string[] titles;

	public virtual void Start()
	{
		if (!(spawnedMyself))
		{
			achievementsUnlocked = new List<string>();
			spawnedMyself = true;
		}
		
		GameObject container = GameObject.Find("GUI Container");
		
		if (container != null)
			GUIContainer = (blindGUIController)container.GetComponent(typeof(blindGUIController));
		
		titles = new string[] { "ATTENTION", "AMAZING", "ALERT", "IMPORTANT", "HEYO", "AWESOME", "SWEET", "GREAT", "WHAT WHAT" };
		
		SetTitle();
	}

	public virtual void SetTitle()
	{
		// The integer overload of Random.Range excludes its upper bound, so any index from 0 to 8
		// of the nine titles can be picked.
		cTitle = titles[UnityEngine.Random.Range(0, titles.Length)];
	}

	public virtual void SetDescription(string achievement)
	{
		if (achievement == "CLASSIC: Normal")
			cDescription = "For reaching Building 4,";
			
		else if (achievement == "CLASSIC: Hard")
			cDescription = "For reaching Building 6,";
			
		else if (achievement == "CLASSIC: Boss Run")
			cDescription = "For surviving the trial,";
			
		else if (achievement == "SQUAD: Floor Trap + Sensor Bomb")
			cDescription = "For creating a\nSuper Floor Trap,";
			
		else if (achievement == "SQUAD: Laser + Sliding Wall")
			cDescription = "For completing Laser\nChallenges,";
			
		else if (achievement == "SQUAD: Sentry + Spotlight")
			cDescription = "For your delicious revenge,";
		
		else if (achievement == "MANDATORY: Sprint+")
			cDescription = "For chaining a Sprint,";
			
		else if (achievement == "MANDATORY: Stun")
			cDescription = "For getting two bonuses\nwith one Stun,";
		
		else if (achievement == "MANDATORY: Dig+")
			cDescription = "For using Dig so\nmuch in one level,";
			
		else if (achievement == "MANDATORY: Teleport / Armor")
			cDescription = "For stacking up on\nArmors,";
			
		else if (achievement == "ODDITY: Teleport Festival")
			cDescription = "For Tagging while\nTeleporting,";
			
		else if (achievement == "ODDITY: Mashy Smashy Bomber Bot")
			cDescription = "For being cheeky,";
			
		else if (achievement == "ELITE: Fragility")
			cDescription = "For MaxFood/NoDamage four\ntimes in a row,";
			
		else if (achievement == "ELITE: Wallless") 
			cDescription = "For trying a wall-free\nCustom level,";
			
		else if (achievement == "ELITE: FPS")
			cDescription = "For completing Campaign\non a high difficulty,";
		
		// The suffix is appended to whatever cDescription already holds, so "MANDATORY: Sprint+"
		// yields "For chaining a Sprint,\nyou have been awarded\na new Operation.".
		cDescription += "\nyou have been awarded\na new Operation.";
	}

	static public void ShowAchievement(string achievement)
	{
		achievementsUnlocked.Add(achievement);
	}

	public virtual void Update()
	{
		if (GUIContainer != null)
		{
			if (achievementsUnlocked.Count > 0)
			{
				bool spawnNewWindow = false;
				
				// A new window is needed when there is none yet or when the previous pooled one
				// has been deactivated.
				if (myWindow == null)
					spawnNewWindow = true;
			
				else if (!(myWindow.gameObject.activeSelf))
					spawnNewWindow = true;
			
				if (spawnNewWindow)
				{
					myWindow = (AchievementWindowControl)ParticleGod.Instantiate(windowPrefab, Vector3.zero, Quaternion.identity).GetComponent(typeof(AchievementWindowControl));
					myWindow.transform.parent = myLayer.transform;
					myLayer.UpdateLayout();
					
					myWindow.myTitle = cTitle;
					SetDescription(achievementsUnlocked[0]);
					myWindow.myDescription = cDescription;
				}
				
				// Time only counts while no screen transition is showing, and each frame takes off
				// at most 0.1 s, so a long frame cannot skip most of a popup.
				if (TransitionControl.transitionAlpha == 0)
				{
					if (Time.deltaTime < 0.1f)
						achievementTimer -= Time.deltaTime;
							
					else
						achievementTimer -= 0.1f;
				}
				
				// Passes progress from 0 to 1 to the window; for example, 3.5 s left of 7 gives
				// 0.5.
				myWindow.timer = 1 - achievementTimer/windowLength;

				if (achievementTimer <= 0)
				{
					achievementsUnlocked.RemoveAt(0);
					// Hands the window back through ParticleGod together with the prefab recorded
					// on its PooledParticleControl.
					ParticleGod.Destroy(myWindow.gameObject, ((PooledParticleControl)myWindow.gameObject.GetComponent(typeof(PooledParticleControl))).myPrefab);
					myLayer.UpdateLayout();
					
					achievementTimer = windowLength;
					SetTitle();
					// Clearing the reference makes the next frame spawn a fresh window for the
					// next queued name.
					myWindow = null;
				}
			}
		}
	}
}
