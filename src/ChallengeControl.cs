/*
 * Builds and holds the game's fixed catalog of challenges and operations in static lists, along
 * with the current selections that other code reads. Awake first copies the selected challenge's
 * trap difficulty into the current level when the "game" scene runs in challenge mode. Then, only
 * while allChallenges is still null, it builds all twenty challenges (each with an altVersion) and
 * all fifteen operations with their level lists, and loads saved best times from JSONPlayerPrefs.
 * Operation high scores are reloaded on every Awake. The two Reset methods clear both the
 * in-memory values and the stored keys, so they rely on Awake having built the lists.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Unity does not serialize static fields, so the shared state below is kept in memory for the
/// whole run and carries across scene loads rather than being saved with the scene.
/// </summary>
[System.Serializable]
public class ChallengeControl : MonoBehaviour {
	/// <summary>
	/// Filled once by Awake, in the order the challenges are added there. A Reset call that runs
	/// before any Awake has built it throws a NullReferenceException, because both Reset loops read
	/// Count on this list.
	/// </summary>
	public static List<Challenge> allChallenges;
	/// <summary>
	/// Read by Awake whenever the "game" scene starts in challenge mode, so it must be non-null by
	/// then. MakeCustomChallenge replaces it with a fresh default Challenge.
	/// </summary>
	public static Challenge selectedChallenge;
	
	/// <summary>
	/// Built in the same Awake block as allChallenges, so it is non-null whenever allChallenges is,
	/// as long as only Awake assigns these fields. Its position order follows the Add calls, not
	/// the o-number variable names.
	/// </summary>
	public static List<Operation> allOperations;
	/// <summary>
	/// None of this class's methods read or write these two fields; they are shared state for code
	/// outside this class.
	/// </summary>
	public static Operation selectedOperation;
	public static int selectedOperationIndex;
	
	/// <summary>
	/// The new Challenge is not added to allChallenges, so the best-time loading loop and
	/// ResetBestTimes never reach it. Its settings are whatever the parameterless Challenge
	/// constructor gives it until other code fills them in.
	/// </summary>
	public static void MakeCustomChallenge(){
		selectedChallenge = new Challenge();
	}
	
	/// <summary>
	/// Walks every list entry and clears its best time both in memory and in JSONPlayerPrefs.
	/// altVersion objects are not list entries, so they are not touched here.
	/// </summary>
	public static void ResetBestTimes(){
		int i;
		Challenge c;
		for(i=0;i<allChallenges.Count;i++){
			c = allChallenges[i];
			// 999999 is the same "no time yet" value Awake assigns when no saved key exists, so
			// memory and storage agree without reloading the lists.
			c.fastestTime = 999999;
			// The key is built only from the base title, matching the key Awake reads. Two
			// challenges with the same title would share one key.
			JSONPlayerPrefs.DeleteKey("challenge_" + c.title);
		}
	}
	/// <summary>
	/// Mirrors ResetBestTimes for operations: each entry's high score goes back to the "none" value
	/// and both of its keys are deleted from JSONPlayerPrefs.
	/// </summary>
	public static void ResetOperationUnlocks(){
		int i;
		Operation o;
		for(i=0;i<allOperations.Count;i++){
			o = allOperations[i];
			// -1 matches the value the high-score loop at the end of Awake assigns when no saved
			// score key exists.
			o.highScore = -1;
			// Both keys use the operation title as the suffix, so titles must stay unique for each
			// operation to keep its own saved score.
			JSONPlayerPrefs.DeleteKey("operation_score_" + o.title);
			JSONPlayerPrefs.DeleteKey("operation_unlocked_" + o.title);
			
		}
	}
	
	/// <summary>
	/// Runs on every scene that has this component. The difficulty step runs every time; the
	/// catalog build is guarded by the null check, so it happens once per run; the operation
	/// high-score loop at the end runs every time.
	/// </summary>
	void Awake(){
		int i;
		
		// Application.loadedLevelName is the name of the currently loaded scene. Both conditions
		// must hold, so another scene, or the game scene in any other mode, skips this block.
		if(Application.loadedLevelName == "game" && LevelControl.gameType == "challenge"){
			// selectedChallenge is dereferenced here, so it must have been set before the game
			// scene loads in challenge mode; a null value throws a NullReferenceException.
			LevelControl.cLevel.difficulty = selectedChallenge.trapDifficulty;
			LevelControl.cLevel.autoDifficulty = true;
		}
			
		// The lists are static, so a second Awake in a later scene finds allChallenges already
		// filled and skips the whole build, keeping the same Challenge and Operation objects and
		// their in-memory best times.
		if(allChallenges == null){
			allChallenges = new List<Challenge>();
			
			
			
			// Each challenge follows the same pattern: set the title pair, map, enemy and item
			// lists and tuning fields, call SetDimensions, write the two description strings, then
			// build altVersion from the base and overwrite a few fields before adding the base to
			// the list.
			Challenge c1 = new Challenge();
			c1.title = "Young Lava";
			c1.alternateTitle = "Old Lava";
			
			// Rows are joined with "\n" and the last row has no trailing newline, so splitting on
			// '\n' gives exactly one string per row. This map has 12 rows of 12 characters, and,
			// like every map here, it holds exactly one '=' character.
			c1.map = "------++++++\n" +
					"------++++++\n" +
					"--=---++++++\n" +
					"------++++++\n" +
					"---------+++\n" +
					"---------+++\n" + 
					"-|||||---+++\n" +
					"-----|---+++\n" +
					"-----|------\n" +
					"-----|------\n" +
					"-----|------\n" +
					"------------";
			
			// Only some challenges set objective or bigFloorTraps; the rest keep the Challenge
			// defaults for these fields.
			c1.objective = "none";
			c1.enemies = new List<string> {"guard"};
			c1.bigFloorTraps = 1;
			// Called after the map is assigned, and, in every challenge that calls it, before
			// altVersion is built from the base.
			c1.SetDimensions();
			c1.description = "Watch your step.";
			c1.altDescription = "Seriously...watch\nyour step.";
			
			// The alternate is built by passing the finished base to the Challenge(Challenge)
			// constructor; only the fields assigned on the lines after this are set explicitly for
			// the alternate here.
			c1.altVersion = new Challenge(c1);
			// A value of 1 on the base becomes 2 on the alternate; this is the only field this
			// challenge changes for its alternate.
			c1.altVersion.bigFloorTraps = 2;
			
			// Only the base object goes into allChallenges; the alternate is reachable solely
			// through its altVersion field.
			allChallenges.Add(c1);
			
			
			
			Challenge c2 = new Challenge();
			c2.title = "Catherine";
			c2.alternateTitle = "Kathryn";
			
			// 16 rows of 16 characters.
			c2.map = "----------------\n" +
					 "--------------=-\n" +
					 "--||--------||--\n" +
					 "--||--------||--\n" +
					 "----------------\n" +
					 "----------------\n" +
					 "----------------\n" +
					 "----------------\n" +
					 "----------------\n" +
					 "----------------\n" +
					 "----------------\n" +
					 "----------------\n" +
					 "--||--------||--\n" +
					 "--||--------||--\n" +
					 "----------------\n" +
					 "----------------";
			// Seven entries: four "easy laser" and three "hard laser". Each entry is a separate
			// list element, so repeating a name is how the count of that enemy type is expressed.
			c2.enemies = new List<string> {"easy laser", "easy laser", "easy laser", "easy laser",
						  "hard laser", "hard laser", "hard laser"};
			// density, sequenceLength, trapDifficulty, startingHealth and burglaryGoal are set
			// together here; trapDifficulty is the field Awake copies into
			// LevelControl.cLevel.difficulty when this challenge is selected.
			c2.density = 0;
			c2.sequenceLength = 4;
			c2.trapDifficulty = 0;
			c2.startingHealth = 0.5f;
			c2.burglaryGoal = 1;
			c2.SetDimensions();
			c2.description = "Of course there are\ntreacherous laser beams.";
			c2.altDescription = "Seems...familiar.";
			
			// No altVersion fields other than enemies are set after this line for this challenge.
			c2.altVersion = new Challenge(c2);
			
			// A new list replaces the alternate's enemies instead of adding to the existing one,
			// which leaves the base challenge's list unchanged whether or not the constructor
			// shared it. This one grows the count from 7 to 12 by adding five more "hard laser"
			// entries.
			c2.altVersion.enemies = new List<string> {"easy laser", "easy laser", "easy laser", "easy laser",
						  "hard laser", "hard laser", "hard laser", "hard laser",
						  "hard laser", "hard laser", "hard laser", "hard laser"};	  
			
			allChallenges.Add(c2);
			
			
			
			Challenge c3 = new Challenge();
			c3.title = "Crouch Behind the Walls";
			c3.alternateTitle = "Master Teleporter";
			
			c3.map = "----------------\n" +
					"-------=--------\n" +
					"----------------\n" +
					"----------------\n" +
					"----------------\n" +
					"----------------\n" +
					"----------------\n" +
					"----------------\n" +
					"----------------\n" +
					"----------------\n" +
					"----------------\n" +
					"----------------\n" +
					"----------------\n" +
					"----------------\n" +
					"----------------\n" +
					"----------------";
						  
			// Six "easy wall" entries and one "guard".
			c3.enemies = new List<string> {"easy wall", "easy wall", "easy wall", "easy wall", 
						  "easy wall", "easy wall", "guard"};
			c3.density = 0;
			c3.sequenceLength = 4;
			c3.startingHealth = 1;
			c3.trapDifficulty = 0;
			c3.burglaryGoal = 1;
			c3.SetDimensions();
			c3.description = "Seriously though - you\ncan hide behind the walls\nif you crouch.";
			c3.altDescription = "How many times\nwill you overshoot?";
			
			c3.altVersion = new Challenge(c3);
			// The alternate gets one inventory slot holding "teleport" with infiniteCharge on, and
			// raises trapDifficulty from the base's 0 to 0.4.
			c3.altVersion.inventorySlots = 1;
			c3.altVersion.inventoryItems = new List<string> {"teleport"};
			c3.altVersion.infiniteCharge = true;
			c3.altVersion.trapDifficulty = 0.4f;
			// Eight entries: one more "easy wall" than the base's six, plus the same single
			// "guard".
			c3.altVersion.enemies = new List<string> {"easy wall", "easy wall", "easy wall", "easy wall", 
											  "easy wall", "easy wall", "easy wall",
											  "guard"};
			
			allChallenges.Add(c3);
						
			
			
			Challenge c4 = new Challenge();
			c4.title = "Instagib";
			c4.alternateTitle = "Mr. Glass";
			
			// 16 rows of 16 characters, with the '=' in the second row.
			c4.map = "----------------\n" +
					 "--=---|---------\n" +
					 "------|---------\n" +
					 "|||||||---------\n" +
					 "----------------\n" +
					 "----------||||||\n" +
					 "----------|-----\n" +
					 "----------|-----\n" +
					 "----------|-----\n" +
					 "----------------\n" +
					 "||||||||--------\n" +
					 "-------|--------\n" +
					 "-------|--------\n" +
					 "-------|--------\n" +
					 "----------------\n" +
					 "----------------";
						  
			c4.enemies = new List<string> {"guard", "guard"};
			
			// 0.01 is the smallest startingHealth used by any challenge here; c19 uses the same
			// value.
			c4.startingHealth = 0.01f;
			
			// sequenceLength is set after SetDimensions here, but still before the altVersion
			// line, so it is already on the base when the base is passed to the constructor.
			c4.SetDimensions();
			
			c4.sequenceLength = 3;
			
			c4.description = "One-hit-kill.  Time to get serious.";
			c4.altDescription = "Time to get\neven MORE serious.";
			
			c4.altVersion = new Challenge(c4);
			// The alternate only changes the guard count from two to three.
			c4.altVersion.enemies = new List<string> {"guard", "guard", "guard"};
			
			allChallenges.Add(c4);
			
			
			
			
			Challenge c5 = new Challenge();
			c5.title = "Fighters Strike; Writers Block";
			c5.alternateTitle = "This One's Not A Pun";
			
			// 20 rows of 20 characters.
			c5.map = "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "---------=----------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------";
						  
			// Nine entries: four "hard wall", four "hard laser" and one "guard".
			c5.enemies = new List<string> {"hard wall", "hard wall", "hard wall", "hard wall", 
						  "hard laser", "hard laser", "hard laser", "hard laser",
						  "guard"};
			
			// Two slots filled by two "blocks+" entries; the alternate keeps the slot count and
			// swaps both entries to "blocks".
			c5.inventorySlots = 2;
			
			c5.sequenceLength = 7;
			
			c5.inventoryItems = new List<string> {"blocks+", "blocks+"};
			
			c5.density = 0.1f;
			
			// alwaysSprint is set on c5, c10 and c15 only.
			c5.alwaysSprint = true;
			
			c5.SetDimensions();
			
			c5.description = "Ponder the wordplay while you\nblock out these tribulations.";
			c5.altDescription = "Seriously, it's not.";
			
			c5.altVersion = new Challenge(c5);
			c5.altVersion.inventoryItems = new List<string> {"blocks", "blocks"};
			// Same as the base list with a second "guard", giving ten entries.
			c5.altVersion.enemies = new List<string> {"hard wall", "hard wall", "hard wall", "hard wall", 
						  "hard laser", "hard laser", "hard laser", "hard laser",
						  "guard", "guard"};
			
			allChallenges.Add(c5);
			
			
			Challenge c6 = new Challenge();
			c6.title = "Zeta";
			c6.alternateTitle = "Meejah Leezah";
			
			// 18 rows of 16 characters.
			c6.map = "------++++------\n" +
					 "------++++------\n" +
					 "--=---++++------\n" +
					 "------++++------\n" +
					 "----------------\n" +
					 "----------------\n" +
					 "----------------\n" +
					 "++++--------++++\n" +
					 "++++--------++++\n" +
					 "++++--------++++\n" +
					 "++++--------++++\n" +
					 "----------------\n" +
					 "----------------\n" +
					 "----------------\n" +
					 "------++++------\n" +
					 "------++++------\n" +
					 "------++++------\n" +
					 "------++++------";
						  
			c6.enemies = new List<string> {"easy laser", "easy laser", "easy laser", "easy laser", "easy laser",
						  "hard laser", "hard laser", "hard laser", "hard laser"};
			
			c6.SetDimensions();
			
			c6.sequenceLength = 4;
			
			c6.description = "Lasers and furniture and\na Sequence, for good measure.";
			c6.altDescription = "Better not be\nwasteful...";
			
			// The alternate adds four more "easy laser" entries to the base's nine, giving
			// thirteen, and gives one inventory slot with "blocks".
			c6.altVersion = new Challenge(c6);
			c6.altVersion.enemies = new List<string> {"easy laser", "easy laser", "easy laser", "easy laser", "easy laser",
						  "hard laser", "hard laser", "hard laser", "hard laser",
						  "easy laser", "easy laser", "easy laser", "easy laser"};
			c6.altVersion.inventorySlots = 1;
			c6.altVersion.inventoryItems = new List<string> {"blocks"};
			
			allChallenges.Add(c6);
			
			
			Challenge c7 = new Challenge();
			c7.title = "Plump Helmets";
			c7.alternateTitle = "Spelunking";
			
			// Nine entries mixing guards, floor entries and lasers; order in the list follows the
			// literal as written.
			c7.enemies = new List<string> {"guard", "guard", "guard",
						  "easy floor", "easy laser", "easy floor", "easy laser", "easy floor", 
						  "hard laser"};
			
			c7.inventorySlots = 1;
			c7.inventoryItems = new List<string> {"dig"};
			c7.infiniteCharge = true;
			
			// c7 is the only challenge with no map string and the only one that never calls
			// SetDimensions; its size comes from the levelWidth and levelHeight set just below.
			c7.digCaves = true;
			
			// 15 wide by 30 high, set directly on the fields.
			c7.levelWidth = 15;
			c7.levelHeight = 30;
			
			c7.description = "Someone has created\nan artifact: Infinite Dig.";
			c7.altDescription = "Good lord, this pickaxe\nis useful.";
			
			// The alternate lowers startingHealth to 0.33, switches objective to "tag", and swaps
			// the single "dig" for "dig+" in two slots, although the new item list has only one
			// entry.
			c7.altVersion = new Challenge(c7);
			c7.altVersion.startingHealth = 0.33f;
			c7.altVersion.objective = "tag";
			c7.altVersion.inventoryItems = new List<string> {"dig+"};
			c7.altVersion.inventorySlots = 2;
			
			allChallenges.Add(c7);
			
			
			Challenge c8 = new Challenge();
			c8.title = "Cats and Mouse";
			c8.alternateTitle = "Cats and Mouse and Explosives";
			
			// 12 rows of 12 characters.
			c8.map = "------------\n" +
					 "-----=------\n" +
					 "--|||--|||--\n" +
					 "--|------|--\n" +
					 "--|------|--\n" +
					 "------------\n" +
					 "------------\n" +
					 "--|------|--\n" +
					 "--|------|--\n" +
					 "--|||--|||--\n" +
					 "------------\n" +
					 "------------";
			
			c8.enemies = new List<string> {"guard", "guard", "guard", "guard", "guard"};
			
			c8.inventorySlots = 1;
			
			c8.startingHealth = 0.5f;
			
			c8.sequenceLength = 4;
			
			// items is a separate field from inventoryItems; here it holds two "random" entries
			// while inventoryItems is left at its default.
			c8.items = new List<string> {"random", "random"};
			
			c8.SetDimensions();
			
			c8.description = "A cramped encounter.";
			c8.altDescription = "A volatile encounter.";
			
			c8.altVersion = new Challenge(c8);
			// Five guards followed by five thieves, ten entries in all.
			c8.altVersion.enemies = new List<string> {"guard", "guard", "guard", "guard", "guard",
									 "thief", "thief", "thief", "thief", 
									 "thief"};
			
			allChallenges.Add(c8);
			
			
			Challenge c9 = new Challenge();
			c9.title = "The Juggernaut";
			c9.alternateTitle = "The Juggernautening";
			
			// 20 rows of 20 characters; the first and last rows hold a '!' at each end, four in
			// total, in addition to the single '='.
			c9.map = "!------------------!\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "---=----------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "--------------------\n" +
					 "!------------------!";
			
			c9.enemies = new List<string> {"guard", "guard", "guard"};
			
			c9.inventorySlots = 5;
			
			c9.sequenceLength = 5;
			
			c9.density = 0.08f;
			
			c9.startingHealth = 1.5f;
			
			// Five "armor" entries alongside five inventory slots and a startingHealth of 1.5, the
			// highest value any challenge here uses (c20 uses the same).
			c9.items = new List<string> {"armor", "armor", "armor", "armor", "armor"};
			
			// scanItems is set true on c9, c12, c17 and c20; the c20 alternate sets it back to
			// false.
			c9.scanItems = true;
			
			// burglaryGoal values used across these challenges range from 0.5 (c12) to 1 (c2, c3,
			// c14, c16).
			c9.burglaryGoal = 0.9f;
			
			c9.SetDimensions();
			
			c9.description = "Tank.";
			c9.altDescription = "Even tankier.";
			
			c9.altVersion = new Challenge(c9);
			// The alternate raises guards from three to five and density from 0.08 to 0.15.
			c9.altVersion.enemies = new List<string> {"guard", "guard", "guard", "guard", "guard"};
			c9.altVersion.density = 0.15f;
			
			allChallenges.Add(c9);
			
			
			
			Challenge c10 = new Challenge();
			c10.title = "Jones";
			c10.alternateTitle = "How Science Works";
			
			// 20 rows of 20 characters.
			c10.map = "--------------------\n" +
					  "--------------------\n" +
					  "----------=---------\n" +
					  "--------------------\n" +
					  "--------------------\n" +
					  "--------------------\n" +
					  "--------------------\n" +
					  "-------++++++-------\n" +
					  "-------++++++-------\n" +
					  "-------++++++-------\n" +
					  "-------++++++-------\n" +
					  "-------++++++-------\n" +
					  "-------++++++-------\n" +
					  "--------------------\n" +
					  "--------------------\n" +
					  "--------------------\n" +
					  "--------------------\n" +
					  "--------------------\n" +
					  "--------------------\n" +
					  "--------------------";
			
			// Fourteen "hard laser" entries (rows of 4, 4, 4 and 2).
			c10.enemies = new List<string> {"hard laser", "hard laser", "hard laser", "hard laser",
						  "hard laser", "hard laser", "hard laser", "hard laser",
						  "hard laser", "hard laser", "hard laser", "hard laser",
						  "hard laser", "hard laser"};
			
			c10.density = 0.1f;
			
			c10.sequenceLength = 5;
			
			c10.alwaysSprint = true;
			
			c10.SetDimensions();
			
			c10.description = "Demonstrate your laser avoidance\nprowess with a free speed bonus.";
			c10.altDescription = "I love the laser show too,\nbut mostly the pills.";
			
			c10.altVersion = new Challenge(c10);
			// Nineteen "hard laser" entries (rows of 4, 4, 4, 4 and 3), five more than the base.
			c10.altVersion.enemies = new List<string> {"hard laser", "hard laser", "hard laser", "hard laser",
						  "hard laser", "hard laser", "hard laser", "hard laser",
						  "hard laser", "hard laser", "hard laser", "hard laser",
						  "hard laser", "hard laser", "hard laser", "hard laser",
						  "hard laser", "hard laser", "hard laser"};
			
			allChallenges.Add(c10);
			
			
			
			Challenge c11 = new Challenge();
			c11.title = "Blink";
			c11.alternateTitle = "The God of Position";
			
			// 19 rows of 19 characters.
			c11.map = "----|----|----|----\n" +
					  "-=--|----|----|----\n" +
					  "----|----|----|----\n" +
					  "----|----|----|----\n" +
					  "|||||||||||||||||||\n" +
					  "----|----|----|----\n" +
					  "----|----|----|----\n" +
					  "----|----|----|----\n" +
					  "----|---------|----\n" +
					  "|||||---------|||||\n" +
					  "----|---------|----\n" +
					  "----|----|----|----\n" +
					  "----|----|----|----\n" +
					  "----|----|----|----\n" +
					  "|||||||||||||||||||\n" +
					  "----|----|----|----\n" +
					  "----|----|----|----\n" +
					  "----|----|----|----\n" +
					  "----|----|----|----";
						  
			// Thirteen entries: seven guards, three hard lasers and three easy floors.
			c11.enemies = new List<string> {"guard", "guard", "guard", "guard", "guard", "guard", "guard",
						  "hard laser", "hard laser", "hard laser", 
						  "easy floor", "easy floor", "easy floor"};
			
			c11.inventorySlots = 1;
			
			c11.sequenceLength = 4;
			
			c11.inventoryItems = new List<string> {"teleport"};
			
			c11.infiniteCharge = true;
			
			c11.SetDimensions();
			
			c11.description = "Infinite Teleport makes\nfor easier Creeping...";
			c11.altDescription = "A total game-breaker.";
			
			c11.altVersion = new Challenge(c11);
			// The only change on the alternate is the item upgrade from "teleport" to "teleport+".
			c11.altVersion.inventoryItems = new List<string> {"teleport+"};
			
			allChallenges.Add(c11);
			
			
			
			
			Challenge c12 = new Challenge();
			c12.title = "New Flesh";
			c12.alternateTitle = "Red Light/Green Light";
			
			// 15 rows of 15 characters.
			c12.map = "+++---------+++\n" +
					  "+++----=----+++\n" +
					  "+++---------+++\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "+++---------+++\n" +
					  "+++---------+++\n" +
					  "+++---------+++";
			
			// c12 sets both bigFloorTraps and objective "none", the same pair of fields c1 sets.
			c12.enemies = new List<string> {"guard", "guard"};
			
			c12.bigFloorTraps = 2;
			
			c12.inventorySlots = 1;
			
			c12.items = new List<string> {"teleport+"};
			
			c12.density = 0.35f;
			
			c12.burglaryGoal = 0.5f;
			
			c12.scanItems = true;
			
			c12.objective = "none";
			
			c12.SetDimensions();
			
			c12.description = "Ground is lava.";
			c12.altDescription = "Do I stand still\nor not?!";
			
			c12.altVersion = new Challenge(c12);
			// The alternate swaps the two guards for five thieves and keeps every other field set
			// on the base.
			c12.altVersion.enemies = new List<string> {"thief", "thief", "thief", "thief", "thief"};
			
			allChallenges.Add(c12);
			
			
			
			
			Challenge c13 = new Challenge();
			c13.title = "Pawn Endgame";
			c13.alternateTitle = "Checkmate";
			
			// 18 rows of 18 characters.
			c13.map = "++++++------++++++\n" +
					  "++++----------++++\n" +
					  "+++-----=------+++\n" +
					  "++--------------++\n" +
					  "+----------------+\n" +
					  "+----------------+\n" +
					  "------------------\n" +
					  "------------------\n" +
					  "------------------\n" +
					  "------------------\n" +
					  "------------------\n" +
					  "------------------\n" +
					  "+----------------+\n" +
					  "+----------------+\n" +
					  "++--------------++\n" +
					  "+++------------+++\n" +
					  "++++----------++++\n" +
					  "++++++------++++++";
			
			// One guard and five thieves; the alternate adds three more thieves for nine entries
			// in all.
			c13.enemies = new List<string> {"guard", "thief", "thief", "thief", "thief", "thief"};
			
			c13.objective = "none";
			
			c13.SetDimensions();
			
			c13.startingHealth = 0.5f;
			
			c13.description = "An embarrassing position\nto be pressed into.";
			c13.altDescription = "Probably should have seen\nthis one coming.";
			
			c13.altVersion = new Challenge(c13);
			c13.altVersion.enemies = new List<string> {"guard", "thief", "thief", "thief", "thief", "thief", 
									  "thief", "thief", "thief"};
			
			allChallenges.Add(c13);
			
			
			
			
			
			Challenge c14 = new Challenge();
			c14.title = "Nowhere to Hide";
			c14.alternateTitle = "Nothing to Leave";
			
			// 25 rows of 25 characters.
			c14.map = "-------------------------\n" +
					  "-------------------------\n" + 
					  "--=----------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------";
			
			// Thirteen entries: seven "hard wall" and six "spotlight".
			c14.enemies = new List<string> {"hard wall", "hard wall", "hard wall", "hard wall", "hard wall",
						   "hard wall", "hard wall", "spotlight", "spotlight", "spotlight",
						   "spotlight", "spotlight", "spotlight"};
			
			c14.density = 0.1f;
			c14.trapDifficulty = 1;
			c14.sequenceLength = 5;
			c14.burglaryGoal = 1;
			
			c14.SetDimensions();
			
			c14.description = "Just don't stand still.";
			c14.altDescription = "From easy to hard in an instant.";
			
			c14.altVersion = new Challenge(c14);
			// The alternate raises density from 0.1 to 1; the burglaryGoal line sets the same
			// value of 1 the base already has.
			c14.altVersion.density = 1;
			c14.altVersion.burglaryGoal = 1;
			
			allChallenges.Add(c14);
			
			
			
			
			Challenge c15 = new Challenge();
			c15.title = "Bisty's Fog";
			c15.alternateTitle = "The Jerk";
			
			// 12 rows of 20 characters, so this map is wider than it is tall.
			c15.map = "---------||---------\n" +
					  "------=--||---------\n" +
					  "---------||---------\n" +
					  "----||||||||||||----\n" +
					  "----|----------|----\n" +
					  "----|----------|----\n" +
					  "--|||----------|||--\n" +
					  "----|----------|----\n" +
					  "----||||----||||----\n" +
					  "-------|----|-------\n" +
					  "-------|----|-------\n" +
					  "--------------------";
						  
			// Ten "spotlight" entries.
			c15.enemies = new List<string> {"spotlight", "spotlight", "spotlight", "spotlight", "spotlight",
						   "spotlight", "spotlight", "spotlight", "spotlight", "spotlight"};
			
			c15.alwaysSprint = true;
			
			c15.SetDimensions();
			
			// 10 is the longest sequenceLength any challenge here sets; c20 uses the same value.
			c15.sequenceLength = 10;
			
			c15.description = "Maybe a free speed bonus will help.\n- The Sign Painter";
			c15.altDescription = "He's here to ruin your day.";
			
			c15.altVersion = new Challenge(c15);
			// Eight entries: seven spotlights plus one guard, replacing the base's ten spotlights.
			c15.altVersion.enemies = new List<string> {"spotlight", "spotlight", "spotlight", "spotlight", 
									  "spotlight", "spotlight", "spotlight", "guard"};
			
			allChallenges.Add(c15);
			
			
			
			
			
			Challenge c16 = new Challenge();
			c16.title = "Touchdown";
			c16.alternateTitle = "Revengeful Explocean";
			
			// 30 rows of 15 characters.
			c16.map = "---------------\n" +
					  "-------=-------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------\n" +
					  "---------------";
						  
			// Thirty-one "thief" entries (rows of 7, 7, 7, 7 and 3), the most entries of any base
			// challenge.
			c16.enemies = new List<string> {"thief", "thief", "thief", "thief", "thief", "thief", "thief", 
						   "thief", "thief", "thief", "thief", "thief", "thief", "thief", 
						   "thief", "thief", "thief", "thief", "thief", "thief", "thief",
						   "thief", "thief", "thief", "thief", "thief", "thief", "thief",
						   "thief", "thief", "thief"};
			
			c16.burglaryGoal = 1;
			
			// forceHue is set on c16 (120, and 200 on its alternate) and c20 (0); other challenges
			// keep the Challenge default.
			c16.forceHue = 120;
			
			c16.sequenceLength = 5;
			
			c16.SetDimensions();
			
			c16.description = "Hey, we said two-hand-touch!";
			c16.altDescription = "Makes you think about diving\nand whales, for some reason.";
			
			c16.altVersion = new Challenge(c16);
			// The alternate also gains one slot holding "stun" with infiniteCharge on.
			c16.altVersion.forceHue = 200;
			c16.altVersion.infiniteCharge = true;
			c16.altVersion.inventorySlots = 1;
			c16.altVersion.inventoryItems = new List<string> {"stun"};
			
			allChallenges.Add(c16);
			
			
			Challenge c17 = new Challenge();
			c17.title = "Oldboy";
			c17.alternateTitle = "#1: The Killer";
			
			// 35 rows of 7 characters, the narrowest map here.
			c17.map = "-------\n" +
					  "-------\n" +
					  "---=---\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------\n" +
					  "-------";
						  
			// Four thieves and three guards.
			c17.enemies = new List<string> {"thief", "thief", "thief", "thief", 
						   "guard", "guard", "guard"};
			
			c17.inventorySlots = 3;
			
			c17.items = new List<string> {"stun", "stun", "stun", "armor", "armor"};
			
			c17.density = 0.13f;
			
			c17.sequenceLength = 3;
			
			c17.scanItems = true;
			
			c17.SetDimensions();
			
			c17.description = "Just brutal.";
			c17.altDescription = "...Oh.";
			
			// Unlike the other challenges, the base is added before its altVersion is built.
			// Challenge is a class, so the list holds the same reference and the alternate
			// assigned below is still reachable through this entry.
			allChallenges.Add(c17);
			
			c17.altVersion = new Challenge(c17);
			// Five thieves and four guards, one more of each than the base.
			c17.altVersion.enemies = new List<string> {"thief", "thief", "thief", "thief",
						   "thief", "guard", "guard", "guard", "guard"};
			
			
			
			
			Challenge c18 = new Challenge();
			c18.title = "Hoard Mode";
			c18.alternateTitle = "Needs More Cover-Based-Shooting";
			
			// 35 rows of 25 characters.
			c18.map = "-------------------------\n" +
					  "-------------------------\n" +
					  "------------=------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "++++++++---------++++++++\n" +
					  "++++++++---------++++++++\n" +
					  "++++++++---------++++++++\n" +
					  "++++++++---------++++++++\n" +
					  "++++++++---------++++++++\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "++++++++---------++++++++\n" +
					  "++++++++---------++++++++\n" +
					  "++++++++---------++++++++\n" +
					  "++++++++---------++++++++\n" +
					  "++++++++---------++++++++\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "++++++++---------++++++++\n" +
					  "++++++++---------++++++++\n" +
					  "++++++++---------++++++++\n" +
					  "++++++++---------++++++++\n" +
					  "++++++++---------++++++++\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-------------------------";
						  
			c18.enemies = new List<string> {"thief", "thief", "thief", "thief", 
						   "guard", "guard", "guard", "guard",
						   "guard", "guard", "guard"};
			
			c18.inventorySlots = 2;
			
			c18.sequenceLength = 4;
			
			// allFurniture is set on c18 and c20 only.
			c18.allFurniture = true;
			
			c18.items = new List<string> {"random", "random", "random"};
			
			c18.burglaryGoal = 0.85f;
			
			// A density of 1 on the base, the same value the c14 alternate uses.
			c18.density = 1;
			
			c18.SetDimensions();
			
			c18.description = "All you do in this game is take cover.";
			c18.altDescription = "Waist-high walls have\nnumerous feng-shui properties.";
			
			c18.altVersion = new Challenge(c18);
			// Five slots filled by five preset inventory items.
			c18.altVersion.inventorySlots = 5;
			c18.altVersion.inventoryItems = new List<string> {"stun", "stun", 
											 "quickcharge", "quickcharge", "quickcharge"};
			// An empty list replaces the base's three "random" entries, so the alternate has no
			// items of this kind.
			c18.altVersion.items = new List<string>();
			
			allChallenges.Add(c18);
			
			
			
			
			Challenge c19 = new Challenge();
			c19.title = "Brittle Badass";
			c19.alternateTitle = "Just Do It Perfectly";
			
			// 31 rows of 21 characters.
			c19.map = "+++++++-------+++++++\n" + 
					  "+++++++-------+++++++\n" +
					  "+++++++---=---+++++++\n" +
					  "+++++++-------+++++++\n" +
					  "+++++++-------+++++++\n" +
					  "+++++++-------+++++++\n" +
					  "---------------------\n" +
					  "---------------------\n" +
					  "---------------------\n" +
					  "---------------------\n" +
					  "---------------------\n" +
					  "---------------------\n" +
					  "---------------------\n" +
					  "+++++++-------+++++++\n" +
					  "+++++++-------+++++++\n" +
					  "+++++++-------+++++++\n" +
					  "+++++++-------+++++++\n" +
					  "+++++++-------+++++++\n" +
					  "+++++++-------+++++++\n" +
					  "+++++++-------+++++++\n" +
					  "+++++++-------+++++++\n" +
					  "+++++++-------+++++++\n" +
					  "+++++++-------+++++++\n" +
					  "+++++++-------+++++++\n" +
					  "+++++++-------+++++++\n" +
					  "+++++++-------+++++++\n" +
					  "+++++++-------+++++++\n" +
					  "+++++++-------+++++++\n" +
					  "+++++++-------+++++++\n" +
					  "+++++++-------+++++++\n" +
					  "+++++++-------+++++++";
			
			c19.enemies = new List<string> {"thief", "thief", "guard", "guard", "spotlight", "spotlight",
							"easy laser", "easy laser"};
			
			c19.inventorySlots = 2;
			
			// Paired with objective "none" and three "random" items.
			c19.startingHealth = 0.01f;
			
			c19.objective = "none";
			
			c19.items = new List<string> {"random", "random", "random"};
			
			c19.SetDimensions();
			
			c19.description = "No room for error.\nPrepare for beast mode.";
			c19.altDescription = "This is probably\ngonna suck.";
			
			c19.altVersion = new Challenge(c19);
			
			// Thirteen entries: three thieves, two guards, four spotlights and four easy lasers.
			c19.altVersion.enemies = new List<string> {"thief", "thief", "thief", "guard", "guard", "spotlight",
									 "spotlight", "spotlight", "spotlight",
									 "easy laser", "easy laser", "easy laser", "easy laser"};
			
			c19.altVersion.inventorySlots = 3;
			
			// Four "random" entries against three inventory slots on the alternate.
			c19.altVersion.items = new List<string> {"random", "random", "random", "random"};
			
			allChallenges.Add(c19);
			
			
			
			
			Challenge c20 = new Challenge();
			c20.title = "Not in a Place Like This...";
			c20.alternateTitle = "Miura";
			
			// 38 rows of 25 characters, the tallest map here.
			c20.map = "-----|-------------|-----\n" + 
					  "-----|------=------|-----\n" +
					  "-----|-------------|-----\n" +
					  "-----||||||---||||||-----\n" +
					  "-|||||-------------|||||-\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "------------|------------\n" +
					  "-----------|||-----------\n" +
					  "--------|---|---|--------\n" +
					  "-------||---|---||-------\n" +
					  "------||----|----||------\n" +
					  "------|-----|-----|------\n" +
					  "------||----|----||------\n" +
					  "-------||---|---||-------\n" +
					  "--------||--|--||--------\n" +
					  "---------||-|-||---------\n" +
					  "----------|||||----------\n" +
					  "------------|------------\n" +
					  "----------|||||----------\n" +
					  "---------||-|-||---------\n" +
					  "--------||--|--||--------\n" +
					  "-------||---|---||-------\n" +
					  "------||----|----||------\n" +
					  "------|-----|-----|------\n" +
					  "------||----|----||------\n" +
					  "-------||---|---||-------\n" +
					  "---------|--|--|---------\n" +
					  "---------||-|-||---------\n" +
					  "----------|||||----------\n" +
					  "-----------|||-----------\n" +
					  "-------------------------\n" +
					  "-------------------------\n" +
					  "-|||||-------------|||||-\n" +
					  "-----||||||---||||||-----\n" +
					  "-----|-------------|-----\n" +
					  "-----|-------------|-----\n" +
					  "-----|-------------|-----";
					  
			// Eighteen entries mixing every enemy kind used in this file.
			c20.enemies = new List<string> {"thief", "thief", "thief", "guard", "guard", "guard", "guard", "guard",
						  "guard", "guard", "guard", "spotlight", "hard laser", "hard laser", "hard floor",
						  "easy floor", "hard wall", "easy wall"};
			
			c20.inventorySlots = 3;
			
			c20.burglaryGoal = 0.55f;
			
			// c20 is the only challenge that sets objective to "sequence" explicitly; its
			// alternate changes it to "tag".
			c20.objective = "sequence";
			
			c20.sequenceLength = 10;
			
			c20.startingHealth = 1.5f;
			
			// c20 is the only challenge that sets healthPacks.
			c20.healthPacks = 2;
			
			c20.forceHue = 0;
			
			c20.allFurniture = true;
			
			c20.scanItems = true;
			
			// Six "random" entries against three inventory slots.
			c20.items = new List<string> {"random", "random", "random", "random", "random", 
						"random"};
			
			c20.trapDifficulty = 1;
			
			c20.SetDimensions();
			
			c20.description = "Hell.";
			c20.altDescription = "A frenzied rage.";
			
			c20.altVersion = new Challenge(c20);
			// The alternate switches the objective to "tag", lowers startingHealth from 1.5 to 1
			// and turns scanItems off.
			c20.altVersion.objective = "tag";
			c20.altVersion.startingHealth = 1;
			c20.altVersion.scanItems = false;
			
			// Twenty-four entries, six more than the base.
			c20.altVersion.enemies = new List<string> {"thief", "thief", "thief", "guard", "guard", "guard", "guard", 
						  "guard", "guard", "guard", "guard", "guard", "spotlight", "spotlight",
						  "spotlight", "hard laser", "hard laser", "hard floor", "easy floor", "easy floor",
						  "hard wall", "easy wall", "easy wall", "easy wall"};
			
			allChallenges.Add(c20);
			
			
			
			// c20 is reused here as the loop cursor. Only list entries are visited, so altVersion
			// objects get no fastestTime from this loop. This loop sits inside the null-check
			// block, so saved times are read once per run; after that the in-memory values are the
			// ones kept.
			for(i = 0; i < allChallenges.Count; i++){
				c20 = allChallenges[i];
				// A missing key gives the 999999 placeholder, the same value ResetBestTimes
				// writes, so a reset challenge and one never played look identical.
				if(JSONPlayerPrefs.HasKey("challenge_"+ c20.title))
					c20.fastestTime = JSONPlayerPrefs.GetFloat("challenge_"+ c20.title);
				else
					c20.fastestTime = 999999;
			}
			
			
			
			
			// Operations are built in the same guarded block, right after the challenges, so both
			// lists appear together on the first Awake.
			allOperations = new List<Operation>();
			
			// Each operation sets its title, description, unlockHint and tuning fields, creates an
			// empty levels list, then adds one OperationLevel per stage in play order before the
			// operation is added to allOperations.
			Operation o1 = new Operation();
			o1.title = "CLASSIC: Normal";
			o1.description = "A summary of\na Campaign run.";
			o1.unlockHint = "Perform well...";
			// Multipliers set in this file range from 1.2 here up to 3 for o14 and o15; o8 is the
			// only operation that sets none and keeps the Operation default.
			o1.multiplier = 1.2f;
			// The list must be created before any Add below, or the first Add throws a
			// NullReferenceException.
			o1.levels = new List<OperationLevel>();
			
			// l1 is reused for every level: each block starts with a new OperationLevel, so the
			// objects already added to a list are not changed by the later assignments.
			OperationLevel l1 = new OperationLevel();
			l1.levelWidth = 12;
			l1.levelHeight = 12;
			l1.objective = "none";
			l1.difficulty = 0.25f;
			// itemString and enemyString are set on every level here, often to "" for none. Their
			// characters are kept exactly as written.
			l1.itemString = "rr";
			l1.enemyString = "";
			o1.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 12;
			l1.levelHeight = 12;
			l1.objective = "sequence";
			l1.difficulty = 0.4f;
			l1.itemString = "rr";
			l1.enemyString = "";
			// healthBoxes is set only on some levels; levels that skip it keep the OperationLevel
			// default.
			l1.healthBoxes = 1;
			o1.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 16;
			l1.levelHeight = 16;
			l1.objective = "none";
			l1.difficulty = 0.4f;
			l1.itemString = "rr";
			l1.enemyString = "t";
			o1.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 16;
			l1.levelHeight = 16;
			l1.objective = "sequence";
			l1.difficulty = 0.55f;
			l1.itemString = "rr";
			l1.enemyString = "t";
			o1.levels.Add(l1);
						
			l1 = new OperationLevel();
			l1.levelWidth = 20;
			l1.levelHeight = 20;
			l1.objective = "none";
			l1.difficulty = 0.5f;
			l1.itemString = "rr";
			l1.enemyString = "";
			l1.healthBoxes = 2;
			o1.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 20;
			l1.levelHeight = 20;
			l1.objective = "none";
			l1.difficulty = 0.6f;
			l1.itemString = "rr";
			l1.enemyString = "";
			o1.levels.Add(l1);
			
			// o1 ends up with six levels whose sizes step 12, 12, 16, 16, 20, 20.
			allOperations.Add(o1);
			
			
			
			
			
			
			Operation o2 = new Operation();
			o2.title = "CLASSIC: Hard";
			o2.description = "A spicier sampling of\nCampaign mode.";
			o2.unlockHint = "Travel a great distance...";
			// o2 also sets inventorySlots, startingHealth and maxHealth, which o1 leaves at their
			// defaults.
			o2.inventorySlots = 4;
			o2.startingHealth = 0.5f;
			o2.maxHealth = 1;
			o2.multiplier = 2;
			o2.levels = new List<OperationLevel>();
			
			
			l1 = new OperationLevel();
			l1.levelWidth = 16;
			l1.levelHeight = 16;
			l1.objective = "none";
			l1.difficulty = 0.5f;
			l1.itemString = "rr";
			l1.enemyString = "";
			o2.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 16;
			l1.levelHeight = 16;
			l1.objective = "sequence";
			l1.difficulty = 0.65f;
			l1.itemString = "rr";
			l1.enemyString = "";
			l1.healthBoxes = 1;
			o2.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 20;
			l1.levelHeight = 20;
			l1.objective = "none";
			l1.difficulty = 0.8f;
			l1.itemString = "rr";
			l1.enemyString = "t";
			o2.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 20;
			l1.levelHeight = 20;
			l1.objective = "tag";
			l1.difficulty = 0.9f;
			l1.itemString = "rr";
			l1.enemyString = "t";
			o2.levels.Add(l1);
						
			l1 = new OperationLevel();
			l1.levelWidth = 24;
			l1.levelHeight = 24;
			l1.objective = "sequence";
			l1.difficulty = 0.8f;
			l1.itemString = "rr";
			l1.enemyString = "";
			l1.healthBoxes = 1;
			o2.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 24;
			l1.levelHeight = 24;
			l1.objective = "none";
			l1.difficulty = 0.9f;
			l1.itemString = "rr";
			l1.enemyString = "";
			o2.levels.Add(l1);
			
			// o2 also has six levels, sizes 16, 16, 20, 20, 24, 24.
			allOperations.Add(o2);
			
			
			
			
			
			
			// o3 has six levels: four scaled normal levels followed by two at size 17 that carry
			// endingLevel values.
			Operation o3 = new Operation();
			o3.title = "CLASSIC: Boss Run";
			o3.description = "A quick Campaign run\nwith a big finish.";
			o3.multiplier = 2;
			o3.unlockHint = "Exceed expectations...";
			o3.levels = new List<OperationLevel>();
			
			l1 = new OperationLevel();
			l1.levelWidth = 20;
			l1.levelHeight = 20;
			l1.objective = "none";
			l1.difficulty = 0.85f;
			l1.itemString = "rr";
			l1.enemyString = "t";
			o3.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 20;
			l1.levelHeight = 20;
			l1.objective = "tag";
			l1.difficulty = 0.9f;
			l1.itemString = "rr";
			l1.enemyString = "t";
			l1.healthBoxes = 2;
			o3.levels.Add(l1);
						
			l1 = new OperationLevel();
			l1.levelWidth = 24;
			l1.levelHeight = 24;
			l1.objective = "sequence";
			l1.difficulty = 0.95f;
			l1.itemString = "rr";
			l1.enemyString = "";
			o3.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 24;
			l1.levelHeight = 24;
			l1.objective = "none";
			l1.difficulty = 1;
			l1.itemString = "rr";
			l1.enemyString = "";
			l1.healthBoxes = 1;
			o3.levels.Add(l1);
			
			// Both closing levels use difficulty 0 and empty item and enemy strings, and differ in
			// objective and endingLevel.
			l1 = new OperationLevel();
			l1.levelWidth = 17;
			l1.levelHeight = 17;
			l1.objective = "sequence";
			l1.difficulty = 0;
			l1.itemString = "";
			l1.enemyString = "";
			// endingLevel 1 here and 2 on the next level; no other level in this file sets
			// endingLevel.
			l1.endingLevel = 1;
			o3.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 17;
			l1.levelHeight = 17;
			l1.objective = "none";
			l1.difficulty = 0;
			l1.itemString = "";
			l1.enemyString = "";
			l1.endingLevel = 2;
			o3.levels.Add(l1);
			
			allOperations.Add(o3);
			
			// o4 has four levels, all at difficulty 1, alternating item strings of three and one
			// characters.
			Operation o4 = new Operation();
			o4.title = "SQUAD: Floor Trap + Sensor Bomb";
			o4.description = "Time to get decisive.";
			o4.unlockHint = "Create a Super\nFloor Trap...";
			o4.multiplier = 1.5f;
			o4.levels = new List<OperationLevel>();
			
			l1 = new OperationLevel();
			l1.levelWidth = 24;
			l1.levelHeight = 24;
			l1.objective = "sequence";
			l1.difficulty = 1;
			l1.itemString = "rrr";
			// Every level of o4 uses the same enemyString.
			l1.enemyString = "fb";
			o4.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 24;
			l1.levelHeight = 24;
			l1.objective = "none";
			l1.difficulty = 1;
			l1.itemString = "r";
			l1.enemyString = "fb";
			o4.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 30;
			l1.levelHeight = 30;
			l1.objective = "tag";
			l1.difficulty = 1;
			l1.itemString = "rrr";
			l1.enemyString = "fb";
			l1.healthBoxes = 1;
			o4.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 30;
			l1.levelHeight = 30;
			l1.objective = "none";
			l1.difficulty = 1;
			l1.itemString = "r";
			l1.enemyString = "fb";
			o4.levels.Add(l1);
			
			allOperations.Add(o4);
			
			
			
			
			
			
			
			
			
			
			// o5 has four levels with difficulty rising 0.75, 0.85, 0.9, 1.
			Operation o5 = new Operation();
			o5.title = "SQUAD: Laser + Sliding Wall";
			o5.description = "What's strong against\nbeam-type attacks?";
			o5.unlockHint = "Dip beneath lasers...";
			o5.multiplier = 1.5f;
			o5.levels = new List<OperationLevel>();
			
			l1 = new OperationLevel();
			l1.levelWidth = 16;
			l1.levelHeight = 16;
			l1.objective = "sequence";
			l1.difficulty = 0.75f;
			l1.itemString = "rr";
			l1.enemyString = "lw";
			l1.healthBoxes = 1;
			o5.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 16;
			l1.levelHeight = 16;
			l1.objective = "sequence";
			l1.difficulty = 0.85f;
			l1.itemString = "rr";
			l1.enemyString = "lw";
			o5.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 20;
			l1.levelHeight = 20;
			l1.objective = "none";
			l1.difficulty = 0.9f;
			l1.itemString = "rr";
			l1.enemyString = "lw";
			o5.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 20;
			l1.levelHeight = 20;
			l1.objective = "sequence";
			l1.difficulty = 1;
			l1.itemString = "rr";
			l1.enemyString = "lw";
			l1.healthBoxes = 1;
			o5.levels.Add(l1);
			
			// Each operation object is added once; list position is the only ordering used by the
			// high-score loop below.
			allOperations.Add(o5);
			
			// o6 has four levels, every one with one health box.
			Operation o6 = new Operation();
			o6.title = "SQUAD: Sentry + Spotlight";
			o6.description = "Stealth for purists.";
			o6.unlockHint = "vengeance";
			o6.multiplier = 2;
			o6.levels = new List<OperationLevel>();
			
			l1 = new OperationLevel();
			l1.levelWidth = 20;
			l1.levelHeight = 20;
			l1.objective = "none";
			l1.difficulty = 0.75f;
			l1.itemString = "rr";
			l1.enemyString = "so";
			l1.healthBoxes = 1;
			o6.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 20;
			l1.levelHeight = 20;
			l1.objective = "sequence";
			l1.difficulty = 0.85f;
			l1.itemString = "rr";
			l1.enemyString = "so";
			l1.healthBoxes = 1;
			o6.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 30;
			l1.levelHeight = 30;
			l1.objective = "none";
			l1.difficulty = 0.9f;
			l1.itemString = "rr";
			l1.enemyString = "so";
			l1.healthBoxes = 1;
			o6.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 30;
			l1.levelHeight = 30;
			l1.objective = "tag";
			l1.difficulty = 1;
			l1.itemString = "rr";
			l1.enemyString = "so";
			l1.healthBoxes = 1;
			o6.levels.Add(l1);
			
			allOperations.Add(o6);
			
			
			
			
			
			// o7 to o10 set mandatoryItems: one entry each for o7, o8 and o9, and two for o10.
			Operation o7 = new Operation();
			o7.title = "MANDATORY: Sprint+";
			o7.description = "No brakes no\nbrakes no brakes!";
			o7.unlockHint = "Feel the desire\nfor velocity...";
			o7.mandatoryItems = new string[] {"sprint+"};
			o7.multiplier = 1.5f;
			o7.inventorySlots = 1;
			o7.levels = new List<OperationLevel>();
			
			l1 = new OperationLevel();
			l1.levelWidth = 18;
			l1.levelHeight = 18;
			l1.objective = "none";
			l1.difficulty = 0.6f;
			// All four o7 levels use an empty itemString.
			l1.itemString = "";
			l1.enemyString = "t";
			o7.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 18;
			l1.levelHeight = 18;
			l1.objective = "sequence";
			l1.difficulty = 0.65f;
			l1.itemString = "";
			l1.enemyString = "t";
			l1.healthBoxes = 1;
			o7.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 26;
			l1.levelHeight = 26;
			l1.objective = "none";
			l1.difficulty = 0.7f;
			l1.itemString = "";
			l1.enemyString = "";
			o7.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 26;
			l1.levelHeight = 26;
			l1.objective = "tag";
			l1.difficulty = 0.75f;
			l1.itemString = "";
			l1.enemyString = "";
			o7.levels.Add(l1);
			
			allOperations.Add(o7);
			
			
			
			
			
			
			
			// o8 sets inventorySlots and mandatoryItems but no multiplier.
			Operation o8 = new Operation();
			o8.title = "MANDATORY: Stun";
			o8.description = "A somewhat aggressive mode.";
			o8.unlockHint = "Two birds with\none Stun...";
			o8.inventorySlots = 1;
			o8.mandatoryItems = new string[] {"stun"};
			o8.levels = new List<OperationLevel>();
			
			l1 = new OperationLevel();
			l1.levelWidth = 20;
			l1.levelHeight = 20;
			l1.objective = "none";
			l1.difficulty = 0.7f;
			l1.itemString = "r";
			l1.enemyString = "";
			o8.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 20;
			l1.levelHeight = 20;
			l1.objective = "none";
			l1.difficulty = 0.8f;
			l1.itemString = "r";
			l1.enemyString = "";
			l1.healthBoxes = 1;
			o8.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 26;
			l1.levelHeight = 26;
			l1.objective = "none";
			l1.difficulty = 0.9f;
			l1.itemString = "r";
			l1.enemyString = "";
			o8.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 26;
			l1.levelHeight = 26;
			l1.objective = "none";
			l1.difficulty = 1;
			l1.itemString = "r";
			l1.enemyString = "";
			o8.levels.Add(l1);
			
			allOperations.Add(o8);
			
			
			
			
			
			// o9 has four "sequence" levels, each with wallMultiplier 2 and density 0.2.
			Operation o9 = new Operation();
			o9.title = "MANDATORY: Dig+";
			o9.description = "Hungry like\na goat.";
			o9.inventorySlots = 1;
			o9.multiplier = 1.5f;
			o9.mandatoryItems = new string[] {"dig+"};
			o9.unlockHint = "Five foot diameter,\nfive feet deep,\none per day...";
			o9.levels = new List<OperationLevel>();
			
			l1 = new OperationLevel();
			l1.levelWidth = 25;
			l1.levelHeight = 25;
			l1.objective = "sequence";
			l1.difficulty = 0.65f;
			// wallMultiplier is set on o9, o13 and o14 levels only; values here range from 0 to 2.
			l1.wallMultiplier = 2;
			l1.density = 0.2f;
			l1.itemString = "rr";
			l1.enemyString = "";
			o9.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 25;
			l1.levelHeight = 25;
			l1.objective = "sequence";
			l1.difficulty = 0.75f;
			l1.wallMultiplier = 2;
			l1.density = 0.2f;
			l1.itemString = "r";
			l1.enemyString = "";
			l1.healthBoxes = 1;
			o9.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 30;
			l1.levelHeight = 30;
			l1.objective = "sequence";
			l1.difficulty = 0.8f;
			l1.wallMultiplier = 2;
			l1.density = 0.2f;
			l1.itemString = "rr";
			l1.enemyString = "t";
			o9.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 30;
			l1.levelHeight = 30;
			l1.objective = "sequence";
			l1.difficulty = 0.9f;
			l1.wallMultiplier = 2;
			l1.density = 0.2f;
			l1.itemString = "r";
			l1.enemyString = "";
			o9.levels.Add(l1);
			
			allOperations.Add(o9);
			
			
			
			
			
			// o10 uses "tag" on all four levels and sets no inventorySlots.
			Operation o10 = new Operation();
			o10.title = "MANDATORY: Teleport / Armor";
			o10.description = "Pick one.";
			o10.unlockHint = "Bundle up...";
			o10.multiplier = 2;
			// A string array rather than a List, unlike the item lists on challenges.
			o10.mandatoryItems = new string[] {"teleport", "armor"};
			o10.levels = new List<OperationLevel>();
			
			l1 = new OperationLevel();
			l1.levelWidth = 25;
			l1.levelHeight = 25;
			l1.objective = "tag";
			l1.difficulty = 0.25f;
			l1.itemString = "";
			l1.enemyString = "t";
			o10.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 25;
			l1.levelHeight = 25;
			l1.objective = "tag";
			l1.difficulty = 0.45f;
			l1.itemString = "";
			l1.enemyString = "";
			l1.healthBoxes = 1;
			o10.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 30;
			l1.levelHeight = 30;
			l1.objective = "tag";
			l1.difficulty = 0.55f;
			l1.itemString = "";
			l1.enemyString = "t";
			o10.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 30;
			l1.levelHeight = 30;
			l1.objective = "tag";
			l1.difficulty = 0.75f;
			l1.itemString = "";
			l1.enemyString = "";
			o10.levels.Add(l1);
			
			// After this Add, allOperations holds o1 through o10 in order; o12 and o13 are added
			// next, before o11, so list positions do not follow the variable numbers.
			allOperations.Add(o10);
			
			
			
			
			
			// o12 turns on teleportFestival; its levels all use density 0.35.
			Operation o12 = new Operation();
			o12.title = "ODDITY: Teleport Festival";
			o12.description = "Sorry - they got\na little excited.";
			o12.unlockHint = "Learn the hidden\npower of teleportation...";
			o12.teleportFestival = true;
			o12.multiplier = 2;
			o12.levels = new List<OperationLevel>();
			
			l1 = new OperationLevel();
			l1.levelWidth = 24;
			l1.levelHeight = 24;
			l1.objective = "sequence";
			l1.difficulty = 0.7f;
			l1.density = 0.35f;
			l1.itemString = "tt";
			l1.enemyString = "";
			o12.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 24;
			l1.levelHeight = 24;
			l1.objective = "none";
			l1.difficulty = 0.8f;
			l1.density = 0.35f;
			// Unlike the others, these item strings mix lowercase and uppercase characters.
			l1.itemString = "T";
			l1.enemyString = "";
			l1.healthBoxes = 1;
			o12.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 28;
			l1.levelHeight = 28;
			l1.objective = "none";
			l1.difficulty = 0.9f;
			l1.density = 0.35f;
			l1.itemString = "tT";
			l1.enemyString = "";
			l1.healthBoxes = 1;
			o12.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 28;
			l1.levelHeight = 28;
			l1.objective = "sequence";
			l1.difficulty = 1;
			l1.density = 0.35f;
			l1.itemString = "tt";
			l1.enemyString = "";
			o12.levels.Add(l1);
			
			allOperations.Add(o12);
			
			// o13 sets mashySmashyMode, three inventory slots and scanners to 999, and has six
			// levels.
			Operation o13 = new Operation();
			o13.title = "ODDITY: Mashy Smashy Bomber Bot";
			o13.description = "A needlessly\naggressive game mode.";
			o13.unlockHint = "It's a secret...";
			o13.mashySmashyMode = true;
			o13.inventorySlots = 3;
			o13.multiplier = 2;
			o13.scanners = 999;
			o13.levels = new List<OperationLevel>();
			
			l1 = new OperationLevel();
			l1.levelWidth = 20;
			l1.levelHeight = 20;
			l1.objective = "none";
			// Every o13 level sets burglaryGoal to 0.
			l1.burglaryGoal = 0;
			l1.difficulty = 0.7f;
			l1.density = 0.25f;
			l1.itemString = "";
			l1.enemyString = "t";
			o13.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 20;
			l1.levelHeight = 20;
			l1.objective = "none";
			l1.burglaryGoal = 0;
			l1.difficulty = 0.85f;
			l1.density = 0.3f;
			l1.healthBoxes = 1;
			l1.itemString = "r";
			l1.enemyString = "t";
			o13.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 28;
			l1.levelHeight = 28;
			l1.objective = "none";
			l1.burglaryGoal = 0;
			l1.difficulty = 0.7f;
			l1.density = 0.35f;
			l1.itemString = "r";
			l1.enemyString = "";
			o13.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 28;
			l1.levelHeight = 28;
			l1.objective = "none";
			l1.burglaryGoal = 0;
			l1.difficulty = 0.85f;
			l1.density = 0.4f;
			// wallMultiplier shrinks 0.75, 0.5, 0.35 across the last three o13 levels; the first
			// two keep the default.
			l1.wallMultiplier = 0.75f;
			l1.healthBoxes = 1;
			l1.itemString = "rr";
			l1.enemyString = "";
			o13.levels.Add(l1);
						
			l1 = new OperationLevel();
			l1.levelWidth = 35;
			l1.levelHeight = 35;
			l1.objective = "none";
			l1.burglaryGoal = 0;
			l1.difficulty = 0.7f;
			l1.density = 0.45f;
			l1.wallMultiplier = 0.5f;
			l1.itemString = "rrr";
			l1.enemyString = "";
			o13.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 35;
			l1.levelHeight = 35;
			l1.objective = "none";
			l1.burglaryGoal = 0;
			l1.difficulty = 0.8f;
			l1.density = 0.45f;
			l1.wallMultiplier = 0.35f;
			l1.healthBoxes = 1;
			l1.itemString = "rrrr";
			l1.enemyString = "";
			o13.levels.Add(l1);
			
			// With this Add, o13 takes the twelfth list position, and o11, added next, takes the
			// thirteenth.
			allOperations.Add(o13);
			
			
			
			
			
			// o11 sets both startingHealth and maxHealth to 0.01 and scanners to 1000.
			Operation o11 = new Operation();
			o11.title = "ELITE: Fragility";
			o11.description = "Strip it down.";
			o11.unlockHint = "Show off some\nperfect stealth...";
			o11.startingHealth = 0.01f;
			o11.multiplier = 2.5f;
			o11.maxHealth = 0.01f;
			o11.scanners = 1000;
			o11.levels = new List<OperationLevel>();
			
			l1 = new OperationLevel();
			l1.levelWidth = 16;
			l1.levelHeight = 16;
			l1.objective = "none";
			l1.difficulty = 0.55f;
			// All four o11 levels use only "f" characters in itemString, one or two of them.
			l1.itemString = "f";
			l1.enemyString = "";
			o11.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 16;
			l1.levelHeight = 16;
			l1.objective = "sequence";
			l1.difficulty = 0.7f;
			l1.itemString = "ff";
			l1.enemyString = "";
			o11.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 20;
			l1.levelHeight = 20;
			l1.objective = "none";
			l1.difficulty = 0.85f;
			l1.itemString = "f";
			l1.enemyString = "";
			o11.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 20;
			l1.levelHeight = 20;
			l1.objective = "tag";
			l1.difficulty = 1;
			l1.itemString = "f";
			l1.enemyString = "";
			o11.levels.Add(l1);
			
			allOperations.Add(o11);
			
			
			
			
			// o14 sets forceRectangularBuilding and the top multiplier of 3, shared only with o15.
			Operation o14 = new Operation();
			o14.title = "ELITE: Wallless";
			o14.description = "(We're pretending that\nthe hyphen isn't necessary.)";
			o14.unlockHint = "Make things hard\nfor yourself...";
			o14.multiplier = 3;
			o14.forceRectangularBuilding = true;
			o14.levels = new List<OperationLevel>();
			
			l1 = new OperationLevel();
			l1.levelWidth = 24;
			l1.levelHeight = 24;
			l1.objective = "none";
			l1.difficulty = 0.85f;
			l1.itemString = "rr";
			l1.enemyString = "t";
			l1.burglaryGoal = 0.6f;
			// Every o14 level sets wallMultiplier to 0.
			l1.wallMultiplier = 0;
			o14.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 24;
			l1.levelHeight = 24;
			l1.objective = "sequence";
			// Only the two "sequence" levels of o14 set sequenceLength; the "none" levels keep the
			// default.
			l1.sequenceLength = 3;
			l1.difficulty = 1;
			l1.itemString = "rr";
			l1.enemyString = "t";
			l1.burglaryGoal = 0.6f;
			l1.healthBoxes = 1;
			l1.wallMultiplier = 0;
			o14.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 29;
			l1.levelHeight = 29;
			l1.objective = "none";
			l1.difficulty = 0.5f;
			l1.itemString = "rr";
			l1.enemyString = "";
			l1.burglaryGoal = 0.65f;
			l1.wallMultiplier = 0;
			o14.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 29;
			l1.levelHeight = 29;
			l1.objective = "sequence";
			l1.sequenceLength = 3;
			l1.difficulty = 0.7f;
			l1.itemString = "rr";
			l1.enemyString = "";
			l1.burglaryGoal = 0.65f;
			l1.wallMultiplier = 0;
			o14.levels.Add(l1);
			
			allOperations.Add(o14);
			
			
			
			// o15 sets fpsMode and multiplier 3; its four levels step 16, 16, 24, 24 in size.
			Operation o15 = new Operation();
			o15.title = "ELITE: FPS";
			o15.description = "Why would you do\nthis to yourself?";
			o15.unlockHint = "Difficult; spicy; rude;\nanxious; amazing.";
			o15.fpsMode = true;
			o15.multiplier = 3;
			o15.levels = new List<OperationLevel>();
			
			l1 = new OperationLevel();
			l1.levelWidth = 16;
			l1.levelHeight = 16;
			l1.objective = "none";
			l1.difficulty = 0.25f;
			l1.itemString = "rr";
			l1.enemyString = "t";
			o15.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 16;
			l1.levelHeight = 16;
			l1.objective = "sequence";
			l1.difficulty = 0.4f;
			l1.itemString = "rr";
			l1.enemyString = "t";
			l1.healthBoxes = 1;
			o15.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 24;
			l1.levelHeight = 24;
			l1.objective = "none";
			l1.difficulty = 0.4f;
			l1.itemString = "rr";
			l1.enemyString = "";
			o15.levels.Add(l1);
			
			l1 = new OperationLevel();
			l1.levelWidth = 24;
			l1.levelHeight = 24;
			l1.objective = "tag";
			l1.difficulty = 0.55f;
			l1.itemString = "rr";
			l1.enemyString = "";
			o15.levels.Add(l1);
			
			allOperations.Add(o15);
		}

		// Builds a comma-joined list of every operation title with a trailing comma, for example
		// "CLASSIC: Normal,CLASSIC: Hard," after the first two.
		string operationString = "";

		// Sits outside the null-check block, so it runs on every Awake and reloads each
		// operation's high score from JSONPlayerPrefs each time. It relies on allOperations being
		// non-null, which holds once the block above has run in an earlier or the same Awake.
		for(i=0;i<allOperations.Count;i++){
			operationString = operationString + allOperations[i].title + ",";
			// A missing "operation_score_" key gives -1, the same value ResetOperationUnlocks
			// writes, so a reset operation and one never scored look the same.
			if(JSONPlayerPrefs.HasKey("operation_score_" + allOperations[i].title))
				allOperations[i].highScore =  JSONPlayerPrefs.GetFloat("operation_score_" + allOperations[i].title);
			else
				allOperations[i].highScore = -1;
		}
		
		
		
		
		
		
	}
}
