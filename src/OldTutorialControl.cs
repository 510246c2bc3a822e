/*
 * Runs the step-by-step tutorial hints and sets public static ability flags. Start chooses the
 * first hint state and flags from the building's current floor, or enables everything and removes
 * itself when the game type is not "tutorial". Update moves cState one step whenever that step's
 * condition is met, such as camera use, spawning, crouching, objective, inventory, health or
 * victory, opening flags as it goes, and OnGUI draws the text for the current state. States 0–5
 * belong to floor 0, 6–9 to floor 1, 10–12 to floor 2 and 13–16 to floor 3.
 */
using UnityEngine;

[System.Serializable]
public class OldTutorialControl : MonoBehaviour
{
	public GUIStyle tutorialStyle;
	
	[System.NonSerialized]
	public static int cState;
	[System.NonSerialized]
	public static bool canMove;
	[System.NonSerialized]
	public static bool canSpawn;
	[System.NonSerialized]
	public static bool canSteal;
	[System.NonSerialized]
	public static bool canUpgrade;
	[System.NonSerialized]
	public static bool canFinish;
	
	string[] tutorialTexts;
	string tutorialText;
	
	float cameraTimer;

	public virtual void Start () {
		// Outside the tutorial, every ability is enabled and the component removes itself at once
		// (a delayed Destroy would still let this frame's Update read the hints only a tutorial
		// fills), so the static flags stay true.
		if (LevelControl.gameType != "tutorial")
		{
			canSpawn = true;
			canMove = true;
			canSteal = true;
			canUpgrade = true;
			canFinish = true;
			Object.DestroyImmediate(this);
		}
		else
		{
			tutorialTexts = new string[]{"It was probably a good decision to partake in this tutorial.  Begin by testing your camera controls by pressing the A and D keys.", "You can use the Arrow Keys to move around.  You haven't spawned yet, but for now, you can use the movement controls to take a quick look around the level.  Press the Spacebar when you are ready to spawn.", "Crouching is vital to a successful sneaking mission.  Press the Left Shift key to toggle crouching, but note the difference in movement speed.", "You can steal furniture objects like desks and filing cabinets by pressing the Spacebar.  Note your Burglary Meter, which fills up as you steal more obstacles.  Finding and stealing the Key is your main objective for now, though:  Go ahead and pick it up.", "Completing your main objective causes all enemies in the area to go into overdrive, so be careful about when you decide to take the Key.  Once your burglary meter is full and you have completed your main objective, you can return to the Flag to win.", "", "This room has a patrolling guard, so be careful not to get spotted or everything will start to go south...\nTo help out, blue \"!\" boxes contain useful gadgets.  Try picking up the one in this room.", "This gadget is Sprint.  If you pause the game with the P key, you can see a basic description of your current gadget.  Sprint is one of the less powerful gadgets, but you'll have to experiment with all of them to understand their various uses.  You can Use a gadget with the S key, or Discard a gadget with the W key.  Go ahead and discard this gadget before you complete the level.", "Try to finish this level without getting caught by the guard.", "", "This level has a Tagging objective instead of a Key.  Note the red arrow above each enemy.  To start, you'll need to find the special Tagger item in a gadget box.", "Now that you have the Tagger, you'll need to use it on each enemy and trap in the area by getting close to them and hitting the Use key.  Note that you'll still need to be stealing furniture - burglary is always your secondary objective.", "", "Nice work!  One more room and you'll be ready to play.  As you probably already understand, running out of health means Game Over.  Health packs like the one in this room will replenish a small amount of your health.", "Some levels contain special upgrade boxes.  These will give you an bonus (like an extra inventory slot) that persists through later floors.  The catch is that you cannot pick them up until you've both completed your main objective and reached your burglary goal.", "", ""};
			
			// Floor 0 begins with spawning, moving and stealing locked until the camera step;
			// canUpgrade is not touched. On floors outside 0–3, cState and the flags keep their
			// earlier static values.
			if (LevelControl.cBuilding.currentFloor == 0)
			{
				cameraTimer = 0;
				cState = 0;
				canSpawn = false;
				canMove = false;
				canSteal = false;
				canFinish = true;
			}
			else if (LevelControl.cBuilding.currentFloor == 1)
			{
				cState = 6;
				canSpawn = true;
				canMove = true;
				canSteal = true;
				// Finishing stays locked until the gadget is discarded in state 7.
				canFinish = false;
			}
			else if (LevelControl.cBuilding.currentFloor == 2)
			{
				cState = 10;
				canSpawn = true;
				canMove = true;
				canSteal = true;
				canFinish = true;
			}
			else if (LevelControl.cBuilding.currentFloor == 3)
			{
				cState = 13;
				canSpawn = true;
				canMove = true;
				canSteal = true;
				canUpgrade = false;
				// Upgrades stay locked until health rises above 1, and finishing until
				// inventorySlots exceeds 1.
				canFinish = false;
			}
		}
	}
	
	public virtual void Update () {
		// The text is read before the state advances, so a new hint appears from the next frame.
		tutorialText = tutorialTexts[cState];
		
		if (cState == 0)
		{
			// Needs the Camera axis non-zero for over 2 seconds in total; the timer never resets,
			// so short presses add up.
			if (Input.GetAxis("Camera") != 0)
			{
				cameraTimer += Time.deltaTime;
				if (cameraTimer > 2.0F)
				{
					canMove = true;
					canSpawn = true;
					cState++;
				}
			}
		}
		else if (cState == 1)
		{
			if (PlayerControl.spawned == true)
				cState++;
		}
		else if (cState == 2)
		{
			if (PlayerControl.crouching)
			{
				canSteal = true;
				cState++;
			}
		}
		else if (cState == 3)
		{
			if (GodControl.objectiveComplete)
				cState ++;
		}
		else if (cState == 4)
		{
			if (GodControl.levelStatus == "victory")
				cState++;
		}
		
		// Each floor's states form a separate else-if chain, so a chain takes at most one step per
		// frame; the state after each chain's last check (5, 9, 12, 16) has no check and stays.
		if (cState == 6)
		{
			if (PlayerControl.inventory.Count > 0)
				cState++;
		}
		else if (cState == 7)
		{
			// Completes when the inventory is empty again after the gadget was picked up in state
			// 6.
			if (PlayerControl.inventory.Count == 0)
			{
				cState++;
				canFinish = true;
			}
		}
		else if (cState == 8)
		{
			if (GodControl.levelStatus == "victory")
				cState++;
		}
		
		if (cState == 10)
		{
			if (PlayerControl.inventory.Count > 0)
				cState++;
		}
		else if (cState == 11)
		{
			if (GodControl.objectiveComplete)
				cState++;
		}
		
		if (cState == 13)
		{
			if (PlayerControl.health > 1)
			{
				cState++;
				canUpgrade = true;
			}
		}
		else if (cState == 14)
		{
			if (PlayerControl.inventorySlots > 1)
			{
				cState++;
				canFinish = true;
			}
		}
		else if (cState == 15)
		{
			if (GodControl.levelStatus == "victory")
				cState++;
		}
	}

	public virtual void OnGUI () {
		if (tutorialText.Length > 0)
		{
			GUI.depth = 0;
			// Font size scales with screen height, 40 at 1200 pixels: 36 at 1080 and 24 at 720.
			tutorialStyle.fontSize = (int)(Screen.height / 1200.0F * 40);
			GUILayout.BeginArea(new Rect(Screen.width/4, 0, Screen.width/2, Screen.height));
			// The box sits in the middle half of the width; one flexible space above and four
			// below put it about a fifth of the way down the free vertical space.
			GUILayout.FlexibleSpace();
			GUILayout.Box(tutorialText, tutorialStyle);
			GUILayout.FlexibleSpace();
			GUILayout.FlexibleSpace();
			GUILayout.FlexibleSpace();
			GUILayout.FlexibleSpace();
			GUILayout.EndArea();
		}
	}
}
