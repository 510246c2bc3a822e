/*
 * Builds one playable level across several frames as a Unity coroutine, writing almost all of its
 * results into GodControl's static fields and the owner instance. MoveNext drives the private
 * BuildLevel iterator, which runs a fixed sequence of stages: reset globals, choose a furniture
 * set, lay out ground and skyline, outline the tile map, add walls, doors and rooms, spawn the
 * hero and objectives, trial enemy layouts, build floors, facades and pillars, trial furniture
 * layouts, grow floor traps, and finish the containers. GodControl.map holds one string tag per
 * tile and GodControl.openTiles lists the free tiles. Each stage claims tiles from openTiles and
 * tags them in map, and later stages read those tags or reset them to "air". Long loops check a
 * real-time budget and yield a frame once it is spent.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GodControl : MonoBehaviour {
	internal sealed partial class LevelBuildRoutine : Boo.Lang.GenericGenerator<Coroutine> {
		internal sealed partial class LevelBuildEnumerator : Boo.Lang.GenericGeneratorEnumerator<Coroutine>, System.Collections.IEnumerator {
			/// <summary>
			/// The GodControl instance whose prefabs, containers and counters the build reads and
			/// fills. The static helpers below work only on GodControl's static state.
			/// </summary>
			internal GodControl owner;

			public LevelBuildEnumerator(GodControl self_) {
				owner = self_;
			}

			/// <summary>
			/// Created on the first MoveNext, so no build work runs until Unity first advances the
			/// coroutine.
			/// </summary>
			private IEnumerator<Coroutine> steps;

			/// <summary>
			/// Passes each value BuildLevel yields on to Unity through Yield. A null value waits
			/// one frame, and a Coroutine value waits until that coroutine finishes. When the inner
			/// iterator ends, the generator is closed and false stops the coroutine.
			/// </summary>
			public override bool MoveNext() {
				if (steps == null) steps = BuildLevel();
				if (steps.MoveNext()) return Yield(2, steps.Current);
				YieldDefault(1);
				return false;
			}

			/// <summary>
			/// Stage order matters. Temporary map tags such as "door", "enemy", "sequence" and
			/// "trap" are written by one stage, read by later stages, and turned back into "air"
			/// before the end.
			/// </summary>
			private IEnumerator<Coroutine> BuildLevel() {
				// Real time at the last yield. Each long loop compares the current time with it
				// and yields a frame once more than 0.02 seconds have passed, so the build never
				// stalls a single frame for long.
				float frameStart = 0;
				// These counters are shared by every loop below. Some values carry over between
				// stages: j, for example, holds the openTiles index of the hero or key tile until
				// RemoveAt uses it.
				int i = 0, j = 0, k = 0, l = 0;
				Vector2 pos = Vector2.zero;
				float angle = 0;
				GameObject tileObject = null;

				// Global listener volume is silenced and per-run status, timers and flags are
				// reset before anything is spawned.
				AudioListener.volume = 0;
				GodControl.realDeltaTime = 0;
				owner.lastFrameTime = Time.realtimeSinceStartup;
				GodControl.stolenObstacles = 0;
				GodControl.levelStatus = "elevator arrive";
				GodControl.objectiveComplete = false;
				GodControl.foodComplete = false;
				GodControl.overdrive = false;
				owner.resetTimer = 0;
				// Waits for the colour-picking coroutine to finish before any level data is read.
				yield return owner.StartCoroutine(new ColorPickingRoutine(owner).GetEnumerator());

				// With no current level, a default campaign is created: six buildings completed, a
				// 17 by 17 floor, 2 health, one inventory slot and an empty inventory. The rest of
				// the build can then assume cLevel, cCampaign and cBuilding exist.
				if (LevelControl.cLevel == null) {
					owner.levelScript.MakeCampaign(0);
					LevelControl.cCampaign.buildingsCompleted = 6;
					owner.levelScript.MakeCampaignBuilding();
					LevelControl.cBuilding.levelWidth = 17;
					LevelControl.cBuilding.levelHeight = 17;
					LevelControl.cLevel.levelWidth = 17;
					LevelControl.cLevel.levelHeight = 17;
					PlayerControl.health = 2;
					PlayerControl.inventorySlots = 1;
					PlayerControl.inventory = new List<Gadget>();
					PlayerControl.selectedGadget = 0;
					LevelControl.gameType = "campaign";
				}
				GodControl.unpauseTicker = 0;
				GodControl.endingLevel = 0;
				if (LevelControl.gameType == "campaign") {
					// Campaign progress picks the set: 0–1 buildings give set 1, 2–3 give set 2,
					// 4–6 give set 3, and 7 or more pick 1, 2 or 3 at random, because
					// Random.Range's integer upper bound is exclusive. For example, 6 completed
					// buildings give set 3.
					if (LevelControl.cCampaign.buildingsCompleted < 2) GodControl.furnitureSet = 1;
					else if (LevelControl.cCampaign.buildingsCompleted < 4) GodControl.furnitureSet = 2;
					else if (LevelControl.cCampaign.buildingsCompleted < 7) GodControl.furnitureSet = 3;
					else GodControl.furnitureSet = Random.Range(1, 4);
				}
				else {
					// Outside the campaign, set 1 is always offered, and sets 2 and 3 are offered
					// only once their preference keys exist. One entry is then picked uniformly
					// from the offered sets.
					List<int> furnitureSets = new List<int>();
					furnitureSets.Add(1);
					if (JSONPlayerPrefs.HasKey("Furniture Set")) furnitureSets.Add(2);
					if (JSONPlayerPrefs.HasKey("Another Furniture Set")) furnitureSets.Add(3);
					GodControl.furnitureSet = furnitureSets[Random.Range(0, furnitureSets.Count)];
				}
				// Sets 2 and 3 swap the obstacle and wall prefab references on the owner. Set 1
				// keeps the references already assigned.
				if (GodControl.furnitureSet == 2) {
					owner.allObstacles = owner.allObstacles2;
					owner.permawallPrefab = owner.permawallPrefab2;
					owner.permawallLinePrefab = owner.permawallLinePrefab2;
					owner.permawallTPrefab = owner.permawallTPrefab2;
					owner.permawallCornerPrefab = owner.permawallCornerPrefab2;
					owner.permawallCrossPrefab = owner.permawallCrossPrefab2;
					owner.doodads = owner.doodads2;
					owner.smallDoodads = owner.smallDoodads2;
					// Writing this key makes set 2 available to non-campaign modes through the
					// HasKey check above.
					JSONPlayerPrefs.SetInt("Furniture Set", 1);
				}
				else if (GodControl.furnitureSet == 3) {
					owner.allObstacles = owner.allObstacles3;
					owner.permawallPrefab = owner.permawallPrefab3;
					owner.permawallLinePrefab = owner.permawallLinePrefab3;
					owner.permawallTPrefab = owner.permawallTPrefab3;
					owner.permawallCornerPrefab = owner.permawallCornerPrefab3;
					owner.permawallCrossPrefab = owner.permawallCrossPrefab3;
					owner.doodads = owner.doodads2;
					owner.smallDoodads = owner.smallDoodads2;
					// Same unlock step for set 3.
					JSONPlayerPrefs.SetInt("Another Furniture Set", 1);
				}
				// Saves the unlock flags at once, so they persist even if the build never
				// finishes.
				JSONPlayerPrefs.Save();
				GodControl.blockTeleportTimer = 0;
				GodControl.sequenceLength = 0;
				GodControl.staticItems = owner.unlockedItems;
				owner.availableObstacles = new List<Obstacle>();
				GodControl.maxFood = false;
				GodControl.smashedFood = 0;
				// Each level gets a slightly different shadow light strength, between 0.35 and
				// 0.55.
				VideoOptionsControl.shadowLight.intensity = Random.Range(0.35f, 0.55f);
				if (LevelControl.gameType == "campaign") {
					GodControl.currentBuildingNumber = LevelControl.cCampaign.buildingsCompleted;
					GodControl.currentFloorNumber = LevelControl.cBuilding.currentFloor;
					// A floor number of 2 marks the first floor of a new building.
					GodControl.newBuilding = GodControl.currentFloorNumber == 2;
				}
				if (LevelControl.gameType == "operation") {
					// Operations store building and floor in one index. For example, cLevelIndex 5
					// gives building 2 and floor 1.
					GodControl.currentBuildingNumber = ChallengeControl.selectedOperation.cLevelIndex / 2;
					GodControl.currentFloorNumber = ChallengeControl.selectedOperation.cLevelIndex % 2;
					GodControl.newBuilding = GodControl.currentFloorNumber == 2;
				}
				// A single challenge played with a wall multiplier of 0 unlocks this operation.
				if (LevelControl.gameType == "single" && ChallengeControl.selectedChallenge.wallMultiplier == 0) UnlockControl.UnlockOperation("ELITE: Wallless");
				GodControl.challengeTimer = 0;
				GodControl.paused = false;
				owner.gTimeScale = 1;
				owner.roundDisplayTimer = 0;
				GodControl.upgradeTextTimer = 0;
				GodControl.gotFoodBonus = false;
				// (-1, -1) lies outside every grid, so it cannot match a real tile.
				GodControl.lastBlock = new Vector2(-1, -1);
				GodControl.myScript = owner.gameObject.GetComponent<GodControl>();
				owner.storyWindow = owner.gameObject.GetComponent<StoryWindowControl>();
				// SSAO is switched only when its current state differs from the video option.
				GodControl.ssao = CameraControl.cameraScript.cam.GetComponent<SSAOEffectDepthCutoff>();
				if (VideoOptionsControl.SSAO) {
					if (!GodControl.ssao.enabled) GodControl.ssao.enabled = true;
				}
				else if (GodControl.ssao.enabled) GodControl.ssao.enabled = false;
				GodControl.scanlineAlpha = 0;
				// Empty parent objects group the spawned pieces. Later stages attach combining and
				// shadow components to each group as a whole.
				owner.obstacleContainer = new GameObject();
				owner.obstacleContainer.name = "Obstacle Container";
				owner.bgContainer = new GameObject();
				owner.bgContainer.name = "Building Exterior Container";
				owner.aoContainer = new GameObject();
				owner.aoContainer.name = "Building AO Container";
				owner.tileTrapContainer = new GameObject();
				owner.tileTrapContainer.name = "Tile Trap Container";
				owner.tileTrapContainer.tag = "TileTrap";
				// Tile traps look up their parent through this static transform.
				TileTrapControl.trapObject = owner.tileTrapContainer.transform;
				owner.distantBuildingContainer = new GameObject();
				owner.distantBuildingContainer.name = "Distant Building Container";
				// floorHeight is the number of storeys below this floor, and it sets how far down
				// the ground sits and how many wall and pillar segments are stacked. Building and
				// tutorial modes use floor×2+1. The campaign scales floor×5 by progress: 3
				// completed buildings on floor 2 give (0.5+1)×2×5+1 = 16. Operations use
				// cLevelIndex%2 as the floor, and other modes pick 1 to 9.
				if (LevelControl.gameType == "building" || LevelControl.gameType == "tutorial") owner.floorHeight = LevelControl.cBuilding.currentFloor * 2 + 1;
				else if (LevelControl.gameType == "campaign") owner.floorHeight = (int)((LevelControl.cCampaign.buildingsCompleted / 6f + 1) * LevelControl.cBuilding.currentFloor * 5 + 1);
				else if (LevelControl.gameType == "operation") owner.floorHeight = (int)((LevelControl.cCampaign.buildingsCompleted / 6f + 1) * (ChallengeControl.selectedOperation.cLevelIndex % 2) * 5 + 1);
				else owner.floorHeight = Random.Range(1, 10);
				// Lets one frame pass before the heavier stages begin.
				yield return null;

				GodControl.levelWidth = LevelControl.cLevel.levelWidth;
				GodControl.levelHeight = LevelControl.cLevel.levelHeight;
				owner.startingGuards = LevelControl.cLevel.spawnEnemies;
				owner.burglaryGoal = LevelControl.cLevel.burglaryGoal;
				owner.objectSpawnChance = LevelControl.cLevel.objectSpawnChance;
				owner.numberOfWalls = LevelControl.cLevel.numberOfWalls;
				// Turns the target gadget count into a per-tile chance. For example, 8 gadgets on
				// a 17×17 floor give 8/289, about 0.028.
				owner.gadgetSpawnChance = LevelControl.cLevel.targetGadgets / (GodControl.levelWidth * GodControl.levelHeight);
				owner.numberOfGadgets = (int)LevelControl.cLevel.targetGadgets;
				owner.numberOfHealthPacks = LevelControl.cLevel.healthPacks;
				owner.numberOfUpgrades = LevelControl.cLevel.upgradeBoxes;
				GodControl.objective = LevelControl.cLevel.objective;
				// Operations scale the wall count by their multiplier. Challenge and single modes
				// replace it outright unless their multiplier is the sentinel -1.
				if (LevelControl.gameType == "operation") owner.numberOfWalls = owner.numberOfWalls * ChallengeControl.selectedOperation.cLevel.wallMultiplier;
				if ((LevelControl.gameType == "challenge" || LevelControl.gameType == "single") && ChallengeControl.selectedChallenge.wallMultiplier != -1) owner.numberOfWalls = ChallengeControl.selectedChallenge.wallMultiplier;
				if (GodControl.objective == "key") GodControl.objective = "none";
				// On an easy campaign, the level after five completed buildings always gets at
				// least one health pack.
				if (LevelControl.gameType == "campaign" && LevelControl.cCampaign.descriptiveDifficulty < 0.5f && LevelControl.cCampaign.buildingsCompleted == 5 && owner.numberOfHealthPacks < 1) owner.numberOfHealthPacks = 1;
				// The tag objective needs one extra gadget box, because the first box placed later
				// is turned into the tagger.
				if (GodControl.objective == "tag") owner.numberOfGadgets = owner.numberOfGadgets + 1;

				// Gadget spots read from a preset map. Each furniture trial consumes them in
				// order.
				List<Vector2> presetGadgets = new List<Vector2>();
				Vector2 keyPos = Vector2.zero;
				owner.sequenceSpawnPositions = new List<Vector2>();
				owner.groundContainer = new GameObject();
				owner.groundContainer.name = "Ground Container";
				owner.groundContainer.layer = 9;
				// The ground is centred under the building and lowered by floorHeight storeys, so
				// the street lies below the current floor.
				Vector3 groundCenter = new Vector3(GodControl.levelWidth / 2f, -owner.floorHeight * owner.buildingWallHeight, GodControl.levelHeight / 2f);
				GameObject ground = (GameObject)Object.Instantiate(owner.groundTiles[0], groundCenter, Quaternion.Euler(-90, Random.Range(0, 4) * 90, 0));
				ground.transform.parent = owner.groundContainer.transform;
				owner.GetComponent<CampusGroundsControl>().SpawnCampus(owner.groundContainer.transform, groundCenter);
				// Places eight skyline buildings in the 3×3 ring around the level, with the centre
				// cell skipped. Each is 20 to 95 units tall in steps of 5, raised by half its
				// height from ground level, randomly turned and scaled, and excluded from shadows.
				for (i = -1; i <= 1; i++) {
					for (j = -1; j <= 1; j++) {
						if (i == 0 && j == 0) continue;
						int buildingHeight = Random.Range(4, 20) * 5;
						Transform distant = ((GameObject)Object.Instantiate(owner.distantBuildingPrefabs[Random.Range(0, owner.distantBuildingPrefabs.Length)], new Vector3(i * owner.buildingSpread + GodControl.levelWidth / 2f, -owner.floorHeight * owner.buildingWallHeight + buildingHeight / 2f, j * owner.buildingSpread + GodControl.levelHeight / 2f), Quaternion.Euler(0, Random.Range(0, 4) * 90, 0))).transform;
						distant.parent = owner.distantBuildingContainer.transform;
						distant.localScale = new Vector3(Random.Range(12, 40), buildingHeight, Random.Range(12, 40));
						distant.gameObject.AddComponent(typeof(NoShadows));
						distant.gameObject.AddComponent(typeof(NoCastShadows));
					}
				}
				yield return null;

				// The third index has two layers per tile: 0 for the object standing on the tile,
				// 1 for an object stacked on top of it.
				GodControl.tileObjects = new GameObject[GodControl.levelWidth, GodControl.levelHeight, 2];
				GodControl.holograms = new List<Transform>();
				GodControl.enemies = new List<Transform>();
				GodControl.untaggedEnemies = new List<Transform>();
				GodControl.taggedEnemies = new List<Transform>();
				GodControl.traps = new List<Transform>();
				TileTrapControl.trapTiles = new List<Vector2>();
				owner.PickObstacles(owner.allObstacles.Length);
				// Builds the item pool. Dig items are dropped when the level has no walls, and
				// quickcharge items are dropped with a single slot. If an item is locked, its name
				// without the last character is tried instead, so "dig+" falls back to "dig" when
				// only "dig" is unlocked.
				for (i = 0; i < owner.unlockedItems.Length; i++) {
					string item = owner.unlockedItems[i];
					bool allowed = true;
					if (owner.numberOfWalls == 0 && (item == "dig" || item == "dig+")) allowed = false;
					if (PlayerControl.inventorySlots == 1 && (item == "quickcharge" || item == "quickcharge+")) allowed = false;
					if (allowed) {
						if (UnlockControl.IsItemUnlocked(item)) owner.currentItems.Add(item);
						else if (UnlockControl.IsItemUnlocked(item.Substring(0, item.Length - 1))) owner.currentItems.Add(item.Substring(0, item.Length - 1));
					}
				}
				// The first tutorial floor offers only sprint.
				if (LevelControl.gameType == "tutorial" && LevelControl.cBuilding.currentFloor == 1) {
					owner.currentItems = new List<string>();
					owner.currentItems.Add("sprint");
				}
				// Building-based modes seed the generator from the building's chunk seed, so the
				// ending choice, mirroring, shape, cutout and corner drawn below repeat for the
				// same building.
				if ((LevelControl.gameType == "building" || LevelControl.gameType == "tutorial" || LevelControl.gameType == "campaign" || LevelControl.gameType == "operation") && GodControl.endingLevel != 1 && GodControl.endingLevel != 3) Random.seed = LevelControl.cBuilding.chunkSeed;
				// In the full campaign, after six completed buildings, the floors become ending
				// levels (floor+1). They are forced to 17×17 with no guards, upgrades or gadgets,
				// and a single wall.
				if (LevelControl.gameType == "campaign" && !AlphaVersionControl.alphaVersion && !AlphaVersionControl.betaVersion && !LevelControl.infiniteCampaign && LevelControl.cCampaign.buildingsCompleted == 6) {
					GodControl.endingLevel = LevelControl.cBuilding.currentFloor + 1;
					LevelControl.cBuilding.levelWidth = GodControl.levelWidth = 17;
					LevelControl.cBuilding.levelHeight = GodControl.levelHeight = 17;
					owner.startingGuards = 0;
					owner.numberOfUpgrades = 0;
					owner.numberOfGadgets = 0;
					owner.numberOfWalls = 1;
				}
				// Operations take their ending level from the level data, and any non-zero ending
				// clears the same spawn counts.
				if (LevelControl.gameType == "operation") {
					GodControl.endingLevel = ChallengeControl.selectedOperation.cLevel.endingLevel;
					if (GodControl.endingLevel != 0) {
						owner.startingGuards = 0;
						owner.numberOfUpgrades = 0;
						owner.numberOfGadgets = 0;
						owner.numberOfWalls = 1;
					}
				}
				// Ending 1: no furniture, four health packs, sequence objective. Ending 2: heavy
				// furniture, no health, no objective. Ending 3: one guard, no walls, no furniture,
				// sequence objective.
				if (GodControl.endingLevel == 1) {
					owner.objectSpawnChance = 0;
					owner.numberOfHealthPacks = 4;
					GodControl.objective = "sequence";
				}
				else if (GodControl.endingLevel == 2) {
					owner.objectSpawnChance = 0.75f;
					owner.numberOfHealthPacks = 0;
					GodControl.objective = "none";
				}
				else if (GodControl.endingLevel == 3) {
					owner.numberOfHealthPacks = 0;
					owner.objectSpawnChance = 0;
					owner.startingGuards = 1;
					owner.numberOfWalls = 0;
					GodControl.objective = "sequence";
				}
				bool mirrored;
				// && binds tighter than ||, so the test reads (roll below 2/3 and not single) or
				// an ending level. Ending levels are never mirrored, single mode always is
				// otherwise, and other modes are mirrored one time in three.
				if (Random.value < 0.6666667f && LevelControl.gameType != "single" || GodControl.endingLevel != 0) mirrored = false;
				else mirrored = true;
				bool vertical;
				// The longer axis decides the orientation. Square levels toss a coin.
				if (GodControl.levelWidth > GodControl.levelHeight) vertical = false;
				else if (GodControl.levelWidth < GodControl.levelHeight) vertical = true;
				else vertical = Random.value < 0.5f;
				// Shapes 1–7 cut parts of the rectangle away in the outline loop below. Shape 0
				// matches no branch there, so it stays a full rectangle, as endings and
				// forced-rectangle operations require.
				int shape = Random.Range(0, 8);
				if (GodControl.endingLevel != 0) shape = 0;
				if (LevelControl.gameType == "operation" && ChallengeControl.selectedOperation.forceRectangularBuilding) shape = 0;
				// Mirrored layouts turn the one-corner and diagonal-corner shapes into the
				// two-corner and four-corner shapes.
				if (mirrored && (shape == 1 || shape == 3)) shape++;
				// The cutout size is drawn per axis and rounded up. For a width of 17, 17/2 is
				// integer division giving 8, so the range is 1 to 5.
				Vector2 cutout = new Vector2(Mathf.Ceil(Random.Range(1f, Mathf.Floor(GodControl.levelWidth / 2) - 3)), Mathf.Ceil(Random.Range(1f, Mathf.Floor(GodControl.levelHeight / 2) - 3)));
				// Shape 5 cuts a centred hole. Matching the cutout's parity to the level's keeps
				// the hole centred: with width 17, a cutout of 4 becomes 5, the band runs from
				// 8.5−2.5 to 8.5+2.5, and it covers columns 6–10.
				if (shape == 5) {
					if (cutout.x % 2 != GodControl.levelWidth % 2) cutout.x = cutout.x + 1;
					if (cutout.y % 2 != GodControl.levelHeight % 2) cutout.y = cutout.y + 1;
				}
				// Shape 6 centres its notches on one axis, so only that axis's cutout is evened
				// up.
				if (shape == 6) {
					if (!vertical) {
						if (cutout.y % 2 != GodControl.levelHeight % 2) cutout.y = cutout.y + 1;
					}
					else if (cutout.x % 2 != GodControl.levelWidth % 2) cutout.x = cutout.x + 1;
				}
				// Shape 7 needs a cutout of at least 3. The parity of its banded axis is matched
				// as for shape 5.
				if (shape == 7) {
					if (cutout.x < 3) cutout.x = 3;
					if (cutout.y < 3) cutout.y = 3;
					if (vertical) {
						if (cutout.y % 2 != GodControl.levelHeight % 2) cutout.y = cutout.y + 1;
					}
					else if (cutout.x % 2 != GodControl.levelWidth % 2) cutout.x = cutout.x + 1;
				}
				GodControl.map = new string[GodControl.levelWidth, GodControl.levelHeight];
				owner.roomMap = new int[GodControl.levelWidth, GodControl.levelHeight];
				// Chooses which corner or side the asymmetric shapes cut.
				int corner = Random.Range(0, 4);
				// Reseeds from the clock, so random choices from here on differ between runs of
				// the same building.
				if ((LevelControl.gameType == "building" || LevelControl.gameType == "campaign" || LevelControl.gameType == "operation") && GodControl.endingLevel != 1 && GodControl.endingLevel != 3) Random.seed = (int)(Mathf.Floor(Time.realtimeSinceStartup * 1000) % 1401233);
				frameStart = Time.realtimeSinceStartup;

				// Single challenges that carry a map string are built from that map instead of
				// generated.
				bool usesPresetMap = LevelControl.gameType == "single" && ChallengeControl.selectedChallenge.map.Length > 0;
				if (LevelControl.gameType == "challenge" || usesPresetMap) {
					// Digs four circular caves into a fresh map string. Cave k has a random x
					// centre, a y centre rising from 4 (k=0) to 25 (k=3), and a radius growing
					// from 2.5 to 5.
					if (ChallengeControl.selectedChallenge.digCaves) {
						float[,] caves = new float[4, 2];
						bool startPlaced = false;
						float caveDistance = 0;
						for (i = 0; i < 4; i++) {
							caves[i, 0] = Random.Range(3f, ChallengeControl.selectedChallenge.levelWidth - 4f);
							caves[i, 1] = Mathf.Lerp(2.5f, 5f, Mathf.Pow(i / 3f, 1.4f));
						}
						// The map text uses '=' for start tiles, '-' for air and '|' for
						// permawall. Rows are separated by newlines.
						ChallengeControl.selectedChallenge.map = "";
						for (j = 0; j < ChallengeControl.selectedChallenge.levelHeight; j++) {
							for (i = 0; i < ChallengeControl.selectedChallenge.levelWidth; i++) {
								bool inCave = false;
								for (k = 0; k < 4; k++) {
									// The break keeps k at the first cave that contains the tile,
									// so the start test below knows which cave matched.
									caveDistance = (new Vector2(caves[k, 0], Mathf.Lerp(4f, 25f, Mathf.Pow(k / 3f, 1.6f))) - new Vector2(i, j)).magnitude;
									if (caveDistance < caves[k, 1]) {
										inCave = true;
										break;
									}
								}
								if (inCave) {
									// Only the first tile within 2 units of cave 0's centre
									// becomes the start marker.
									if (k == 0 && caveDistance < 2 && !startPlaced) {
										startPlaced = true;
										ChallengeControl.selectedChallenge.map += "=";
									}
									else ChallengeControl.selectedChallenge.map += "-";
								}
								else ChallengeControl.selectedChallenge.map += "|";
							}
							// No newline follows the last row, so the parser below never counts an
							// empty extra row.
							if (j < ChallengeControl.selectedChallenge.levelHeight - 1) ChallengeControl.selectedChallenge.map += "\n";
						}
					}
					// First pass: walk the string and collect the column and row of every '='. A
					// newline moves to the next row and resets the column.
					if (ChallengeControl.selectedChallenge.map != "") {
						string presetMap = ChallengeControl.selectedChallenge.map;
						List<Vector2> startTiles = new List<Vector2>();
						i = 0;
						j = 0;
						for (k = 0; k < presetMap.Length; k++) {
							string symbol = presetMap.Substring(k, 1);
							if (symbol == "\n") {
								j++;
								i = 0;
							}
							else {
								if (symbol == "=") startTiles.Add(new Vector2(i, j));
								i++;
							}
						}
						// One start tile is picked at random. The start flag and hero are spawned
						// on its centre, the tile is tagged "player", and the owner's
						// AudioListener is destroyed.
						if (startTiles.Count > 0) {
							k = Random.Range(0, startTiles.Count);
							i = (int)startTiles[k].x;
							j = (int)startTiles[k].y;
							Object.Destroy(owner.GetComponent<AudioListener>());
							owner.startFlag = (GameObject)Object.Instantiate(owner.startPrefab, new Vector3(i + 0.5f, 0, j + 0.5f), Quaternion.identity);
							owner.hero = GodControl.staticHero = (GameObject)Object.Instantiate(owner.heroPrefab, new Vector3(i + 0.5f, 0, j + 0.5f), Quaternion.identity);
							GodControl.map[i, j] = "player";
							GodControl.heroSpawnPosition = new Vector2(i + 0.5f, j + 0.5f);
						}
						i = 0;
						j = 0;
						// Second pass: maps symbols to tags. '-' becomes air, '|' permawall, '+'
						// outside, 'K' spawns the key and '!' records a preset gadget. Any other
						// symbol leaves the tile as it was, so unchosen '=' tiles stay untagged
						// and never join openTiles.
						for (k = 0; k < presetMap.Length; k++) {
							string symbol = presetMap.Substring(k, 1);
							if (symbol == "\n") {
								j++;
								i = 0;
								continue;
							}
							if (symbol == "-") GodControl.map[i, j] = "air";
							else if (symbol == "|") GodControl.map[i, j] = "permawall";
							else if (symbol == "+") GodControl.map[i, j] = "outside";
							else if (symbol == "K") {
								GodControl.key = (GameObject)Object.Instantiate(owner.keyPrefab, new Vector3(i + 0.5f, 0, j + 0.5f), Quaternion.identity);
								keyPos = new Vector2(i, j);
								GodControl.map[i, j] = "key";
							}
							else if (symbol == "!") {
								presetGadgets.Add(new Vector2(i, j));
								GodControl.map[i, j] = "gadget";
							}
							i++;
						}
						yield return null;
					}
				}

				// Generated outlines tag every tile "outside" or "air". The near flags mark tiles
				// within cutout of each edge, and the band flags mark a centred strip cutout wide.
				if (LevelControl.gameType != "challenge" && !usesPresetMap) {
					Vector2 middle = new Vector2(GodControl.levelWidth / 2f, GodControl.levelHeight / 2f);
					for (i = 0; i < GodControl.levelWidth; i++) {
						for (j = 0; j < GodControl.levelHeight; j++) {
							if (Time.realtimeSinceStartup - frameStart > 0.02f) {
								yield return null;
								frameStart = Time.realtimeSinceStartup;
							}
							bool nearLeft = i < cutout.x;
							bool nearRight = i >= GodControl.levelWidth - cutout.x;
							bool nearBottom = j < cutout.y;
							bool nearTop = j >= GodControl.levelHeight - cutout.y;
							bool inBandX = i >= middle.x - cutout.x / 2f && i < middle.x + cutout.x / 2f;
							bool inBandY = j >= middle.y - cutout.y / 2f && j < middle.y + cutout.y / 2f;
							bool outside = false;
							// Shape 1 removes one corner block chosen by corner.
							if (shape == 1) {
								if (corner == 0) outside = nearLeft && nearBottom;
								else if (corner == 1) outside = nearLeft && nearTop;
								else if (corner == 2) outside = nearRight && nearBottom;
								else if (corner == 3) outside = nearRight && nearTop;
							}
							else if (shape == 2) {
								// Shape 2 removes both corners along one side. corner parity picks
								// the side, and vertical picks the axis.
								if (!vertical) outside = corner % 2 == 0 ? nearBottom && (nearLeft || nearRight) : nearTop && (nearLeft || nearRight);
								else outside = corner % 2 == 0 ? nearLeft && (nearBottom || nearTop) : nearRight && (nearBottom || nearTop);
							}
							else if (shape == 3) {
								// Shape 3 removes two diagonally opposite corners.
								outside = corner % 2 == 0 ? nearLeft && nearBottom || nearRight && nearTop : nearRight && nearBottom || nearLeft && nearTop;
							}
							else if (shape == 4) {
								// Shape 4 removes all four corners.
								outside = (nearLeft || nearRight) && (nearBottom || nearTop);
							}
							else if (shape == 5) {
								// Shape 5 removes a centred block, making a courtyard.
								outside = inBandX && inBandY;
							}
							else if (shape == 6) {
								// Shape 6 cuts notches midway along two opposite sides.
								if (!vertical) outside = inBandY && (nearLeft || nearRight);
								else outside = inBandX && (nearBottom || nearTop);
							}
							else if (shape == 7) {
								// Shape 7 removes a centred band except for a strip about twice
								// the cutout wide on one side, leaving a C shape. For example,
								// width 17, cutout 3 and an even corner keep columns 0–6 in the
								// band rows.
								if (vertical) outside = inBandY && (corner % 2 == 0 ? i > cutout.x * 2 : i < GodControl.levelWidth - cutout.x * 2);
								else outside = inBandX && (corner % 2 == 0 ? j > cutout.y * 2 : j < GodControl.levelHeight - cutout.y * 2);
							}
							GodControl.map[i, j] = outside ? "outside" : "air";
						}
					}
				}

				// Collects every air tile, then moves them one at a time at random into openTiles,
				// so openTiles starts as a shuffled list of free tiles.
				owner.unshuffledOpenTiles = new List<Vector2>();
				GodControl.openTiles = new List<Vector2>();
				GodControl.nonRoadTiles = new List<Vector2>();
				for (i = 0; i < GodControl.levelWidth; i++) {
					for (j = 0; j < GodControl.levelHeight; j++) {
						if (GodControl.map[i, j] == "air") owner.unshuffledOpenTiles.Add(new Vector2(i, j));
					}
				}
				while (owner.unshuffledOpenTiles.Count != 0) {
					i = Random.Range(0, owner.unshuffledOpenTiles.Count);
					GodControl.openTiles.Add(owner.unshuffledOpenTiles[i]);
					owner.unshuffledOpenTiles.RemoveAt(i);
				}
				// Walls are added only outside challenge mode. Ending 2 uses boss walls, while
				// generated maps wait for the normal or mirrored wall routine. Preset single-mode
				// maps keep their own walls.
				if (LevelControl.gameType != "challenge") {
					if (GodControl.endingLevel == 2) yield return owner.StartCoroutine(owner.makeBossPermawalls());
					else if (!usesPresetMap) {
						if (!mirrored) yield return owner.StartCoroutine(new WallRoutine((int)owner.numberOfWalls, owner).GetEnumerator());
						else yield return owner.StartCoroutine(new MirroredWallRoutine((int)owner.numberOfWalls, vertical, owner).GetEnumerator());
					}
				}

				// Chooses a mesh for each permawall from its orthogonal wall neighbours, checked
				// in the order right, left, up, down. Neighbours outside the grid do not count.
				Vector2[] wallSides = { new Vector2(1, 0), new Vector2(-1, 0), new Vector2(0, 1), new Vector2(0, -1) };
				for (i = 0; i < GodControl.levelWidth; i++) {
					for (j = 0; j < GodControl.levelHeight; j++) {
						if (Time.realtimeSinceStartup - frameStart > 0.02f) {
							yield return null;
							frameStart = Time.realtimeSinceStartup;
						}
						// Ending 2 spawns no permawall meshes, and its permawall tags are cleared
						// later.
						if (GodControl.endingLevel == 2 || GodControl.map[i, j] != "permawall") continue;
						List<Vector2> neighbours = new List<Vector2>();
						List<Vector2> fills = new List<Vector2>();
						Quaternion rotation = Quaternion.identity;
						GameObject permawallPiece = null;
						foreach (Vector2 side in wallSides) {
							if (i + side.x >= 0 && i + side.x < GodControl.levelWidth && j + side.y >= 0 && j + side.y < GodControl.levelHeight && GodControl.map[(int)(i + side.x), (int)(j + side.y)] == "permawall") neighbours.Add(side);
						}
						for (k = 0; k < neighbours.Count; k++) {
							for (l = k + 1; l < neighbours.Count; l++) {
								// For each perpendicular pair of neighbours, the diagonal tile
								// between them is checked. Both neighbours lie inside the grid and
								// differ on separate axes, so that diagonal index is always in
								// range. A wall there means a solid block corner.
								if (neighbours[k] + neighbours[l] != Vector2.zero && GodControl.map[(int)(i + neighbours[k].x + neighbours[l].x), (int)(j + neighbours[k].y + neighbours[l].y)] == "permawall") fills.Add(neighbours[k] + neighbours[l]);
							}
						}
						// 0 neighbours give a plain block. 1 gives a line end, turned 90° when the
						// neighbour lies along x. 2 give a straight line, a block if filled, or a
						// corner. 3 give a T unless filled. 4 give a cross unless filled.
						if (neighbours.Count == 0) permawallPiece = owner.permawallPrefab;
						else if (neighbours.Count == 1) {
							permawallPiece = owner.permawallLinePrefab;
							if (neighbours[0].x != 0) rotation = Quaternion.Euler(0, 90, 0);
						}
						else if (neighbours.Count == 2) {
							if (neighbours[0] + neighbours[1] == Vector2.zero) {
								permawallPiece = owner.permawallLinePrefab;
								if (neighbours[0].x != 0) rotation = Quaternion.Euler(0, 90, 0);
							}
							else if (fills.Count > 0) permawallPiece = owner.permawallPrefab;
							else {
								permawallPiece = owner.permawallCornerPrefab;
								// The corner faces the sum of its two neighbours. Right plus up
								// gives (1,1), atan2(1,−1) = 135°, and the rotation is 0°. Left
								// plus down gives −45°, and the rotation is −180°.
								angle = Mathf.Atan2(neighbours[0].y + neighbours[1].y, -(neighbours[0].x + neighbours[1].x)) * 180f / Mathf.PI;
								rotation = Quaternion.Euler(0, Mathf.Round(angle - 135), 0);
							}
						}
						else if (neighbours.Count == 3) {
							if (fills.Count > 0) permawallPiece = owner.permawallPrefab;
							else {
								permawallPiece = owner.permawallTPrefab;
								// The three neighbours sum to the direction of the one open side.
								// Right, left and up sum to (0,1), atan2(1,0) = 90°, and the
								// rotation is 270°.
								angle = Mathf.Atan2(neighbours[0].y + neighbours[1].y + neighbours[2].y, -(neighbours[0].x + neighbours[1].x + neighbours[2].x)) * 180f / Mathf.PI;
								rotation = Quaternion.Euler(0, Mathf.Round(angle + 180), 0);
							}
						}
						else if (neighbours.Count == 4) {
							permawallPiece = fills.Count == 0 ? owner.permawallCrossPrefab : owner.permawallPrefab;
						}
						tileObject = (GameObject)Object.Instantiate(permawallPiece, new Vector3(i + 0.5f, 1, j + 0.5f), rotation);
						// Children named "Wall Doodad" are decoration slots. facing is the unit
						// vector from the tile centre to the slot. A slot stays empty if the tile
						// in that direction is a wall, or if the spawn roll fails.
						Transform[] children = tileObject.GetComponentsInChildren<Transform>();
						for (k = 0; k < children.Length; k++) {
							if (children[k].gameObject.name != "Wall Doodad") continue;
							Vector2 facing = (new Vector2(children[k].position.x, children[k].position.z) - new Vector2(tileObject.transform.position.x, tileObject.transform.position.z)).normalized;
							if (owner.checkWallTile(new Vector2(i, j) + facing, GodControl.map) || Random.value >= owner.wallDoodadSpawnChance) continue;
							GameObject doodad = (GameObject)Object.Instantiate(owner.wallDoodads[Random.Range(0, owner.wallDoodads.Length)], children[k].position, Quaternion.identity);
							Vector3 doodadPosition = doodad.transform.position;
							doodadPosition.y = doodadPosition.y + Random.Range(-0.2f, 0.2f);
							doodad.transform.position = doodadPosition;
							doodad.transform.parent = tileObject.transform;
							// Turns the doodad away from the tile centre using its local position,
							// then tilts it by up to 15° on z. The angles are read back between
							// the two writes, so the second write keeps the first.
							angle = Mathf.Atan2(-doodad.transform.localPosition.z, doodad.transform.localPosition.x) * 180f / Mathf.PI;
							Vector3 euler = doodad.transform.localEulerAngles;
							euler.y = angle + 90f;
							doodad.transform.localEulerAngles = euler;
							euler = doodad.transform.localEulerAngles;
							euler.z = Random.Range(-15f, 15f);
							doodad.transform.localEulerAngles = euler;
						}
						// Merges the piece's meshes and records it on layer 0 of its tile.
						tileObject.AddComponent(typeof(CombineChildren));
						tileObject.AddComponent(typeof(NoShadows));
						tileObject.transform.parent = owner.obstacleContainer.transform;
						GodControl.tileObjects[i, j, 0] = tileObject;
					}
				}

				// Finds door gaps: one or two non-wall tiles between walls on opposite sides, with
				// at least one open diagonal beyond the gap. The tag "door" keeps these tiles out
				// of the roomless list below until the fill is done.
				owner.allDoors = new List<Door>();
				for (i = 0; i < GodControl.levelWidth; i++) {
					for (j = 0; j < GodControl.levelHeight; j++) {
						if (Time.realtimeSinceStartup - frameStart > 0.02f) {
							yield return null;
							frameStart = Time.realtimeSinceStartup;
						}
						if (Wall(i, j)) continue;
						if (Wall(i + 1, j) && Wall(i - 1, j) && (!Wall(i + 1, j + 1) || !Wall(i + 1, j - 1) || !Wall(i - 1, j + 1) || !Wall(i - 1, j - 1))) {
							AddDoor(i, j, Vector2.right, 1);
							GodControl.map[i, j] = "door";
						}
						if (Wall(i, j + 1) && Wall(i, j - 1) && (!Wall(i + 1, j + 1) || !Wall(i - 1, j + 1) || !Wall(i + 1, j - 1) || !Wall(i - 1, j - 1))) {
							AddDoor(i, j, Vector2.up, 1);
							GodControl.map[i, j] = "door";
						}
						if (!Wall(i + 1, j) && Wall(i + 2, j) && Wall(i - 1, j) && (!Wall(i + 2, j + 1) || !Wall(i + 2, j - 1) || !Wall(i - 1, j + 1) || !Wall(i - 1, j - 1))) {
							AddDoor(i, j, Vector2.right, 2);
							GodControl.map[i, j] = "door";
							GodControl.map[i + 1, j] = "door";
						}
						if (!Wall(i, j + 1) && Wall(i, j + 2) && Wall(i, j - 1) && (!Wall(i + 1, j + 2) || !Wall(i - 1, j + 2) || !Wall(i + 1, j - 1) || !Wall(i - 1, j - 1))) {
							AddDoor(i, j, Vector2.up, 2);
							GodControl.map[i, j] = "door";
							GodControl.map[i, j + 1] = "door";
						}
					}
				}

				owner.allRooms = new List<Room>();
				// Every plain air tile is renamed "roomless" and queued for room assignment.
				List<Vector2> roomless = new List<Vector2>();
				for (i = 0; i < GodControl.levelWidth; i++) {
					for (j = 0; j < GodControl.levelHeight; j++) {
						if (GodControl.map[i, j] == "air") {
							GodControl.map[i, j] = "roomless";
							roomless.Add(new Vector2(i, j));
						}
					}
				}
				int roomIndex = 0;
				int fillAttempts = 0;
				// Grows at most 50 rooms. Each starts from a random roomless tile, and FloodFill
				// receives the running roomIndex, so allRooms[n] is the room built with index n.
				// Every tile FloodFill returns must still be in roomless, or IndexOf gives −1 and
				// RemoveAt throws.
				while (roomless.Count > 0 && fillAttempts < 50) {
					if (Time.realtimeSinceStartup - frameStart > 0.02f) {
						yield return null;
						frameStart = Time.realtimeSinceStartup;
					}
					fillAttempts++;
					pos = roomless[Random.Range(0, roomless.Count)];
					var filled = owner.FloodFill(pos, roomIndex);
					for (i = 0; i < filled.Count; i++) roomless.RemoveAt(roomless.IndexOf(filled[i]));
					owner.allRooms.Add(new Room(owner.availableObstacles));
					roomIndex++;
				}
				// Door tiles become walkable air again once rooms are fixed.
				for (i = 0; i < GodControl.levelWidth; i++) {
					for (j = 0; j < GodControl.levelHeight; j++) {
						if (GodControl.map[i, j] == "door") GodControl.map[i, j] = "air";
					}
				}

				// When no preset start exists, the hero spawn is chosen here. Endings 1 and 3 use
				// tile (3,8). Ending 2 scans from the top row down and from right to left for the
				// first open tile. Other levels pick a random open tile. j keeps the tile's
				// openTiles index.
				if (owner.startFlag == null) {
					if (GodControl.endingLevel == 1 || GodControl.endingLevel == 3) {
						GodControl.heroSpawnPosition = new Vector2(3, 8);
						j = GodControl.openTiles.IndexOf(GodControl.heroSpawnPosition);
						GodControl.heroSpawnPosition += new Vector2(0.5f, 0.5f);
					}
					else if (GodControl.endingLevel == 2) {
						bool found = false;
						for (k = GodControl.levelHeight - 1; k >= 0 && !found; k--) {
							for (i = GodControl.levelWidth - 1; i >= 0; i--) {
								int spot = GodControl.openTiles.IndexOf(new Vector2(i, k));
								if (spot != -1) {
									j = spot;
									GodControl.heroSpawnPosition = GodControl.openTiles[j] + new Vector2(0.5f, 0.5f);
									found = true;
									break;
								}
							}
						}
					}
					else {
						j = Random.Range(0, GodControl.openTiles.Count);
						GodControl.heroSpawnPosition = GodControl.openTiles[j] + new Vector2(0.5f, 0.5f);
					}
					// Removes the spawn tile from openTiles, so nothing else is placed on it. The
					// "player" tag also skips it when floors are laid.
					GodControl.openTiles.RemoveAt(j);
					owner.startFlag = (GameObject)Object.Instantiate(owner.startPrefab, new Vector3(GodControl.heroSpawnPosition.x, 0, GodControl.heroSpawnPosition.y), Quaternion.identity);
					owner.hero = GodControl.staticHero = (GameObject)Object.Instantiate(owner.heroPrefab, new Vector3(GodControl.heroSpawnPosition.x, 0, GodControl.heroSpawnPosition.y), Quaternion.identity);
					GodControl.map[(int)GodControl.heroSpawnPosition.x, (int)GodControl.heroSpawnPosition.y] = "player";
					Object.Destroy(owner.GetComponent<AudioListener>());
				}

				GodControl.sequenceTargets = new List<Transform>();
				if (GodControl.objective == "sequence") {
					if (LevelControl.gameType == "challenge") {
						// A sequence length of −1 in challenge or operation data means a random
						// length of 3 to 5.
						if (ChallengeControl.selectedChallenge.sequenceLength != -1) GodControl.sequenceLength = ChallengeControl.selectedChallenge.sequenceLength;
						else GodControl.sequenceLength = Random.Range(3, 6);
					}
					else if (LevelControl.gameType == "operation") {
						if (ChallengeControl.selectedOperation.cLevel.sequenceLength != -1) GodControl.sequenceLength = ChallengeControl.selectedOperation.cLevel.sequenceLength;
						else GodControl.sequenceLength = Random.Range(3, 6);
					}
					else GodControl.sequenceLength = Random.Range(3, 6);
					SequenceLayout sequence;
					// Endings use a single fixed pad at (13,8).
					if (GodControl.endingLevel == 1 || GodControl.endingLevel == 3) {
						sequence = new SequenceLayout();
						sequence.myPositions = new List<Vector2>();
						sequence.myPositions.Add(new Vector2(13, 8));
						GodControl.sequenceLength = 1;
					}
					else {
						// Draws 20 candidate pad sets. Each set takes distinct tiles from
						// openTiles and then returns them, so openTiles keeps the same tiles but
						// in a new order.
						List<SequenceLayout> sequenceOptions = new List<SequenceLayout>();
						Vector2 heroTile = new Vector2(Mathf.Floor(GodControl.heroSpawnPosition.x), Mathf.Floor(GodControl.heroSpawnPosition.y));
						for (k = 0; k < 20; k++) {
							if (Time.realtimeSinceStartup - frameStart > 0.02f) {
								yield return null;
								frameStart = Time.realtimeSinceStartup;
							}
							List<Vector2> picked = new List<Vector2>();
							owner.sequenceSpawnPositions = new List<Vector2>();
							for (i = 0; i < GodControl.sequenceLength; i++) {
								if (GodControl.openTiles.Count == 0) continue;
								j = Random.Range(0, GodControl.openTiles.Count);
								owner.sequenceSpawnPositions.Add(GodControl.openTiles[j]);
								picked.Add(GodControl.openTiles[j]);
								GodControl.openTiles.RemoveAt(j);
							}
							GodControl.openTiles.AddRange(picked);
							SequenceLayout option = new SequenceLayout();
							option.fitness = 0;
							if (owner.sequenceSpawnPositions.Count > 0) {
								// Fitness is the average leg of the loop hero → pad 1 → … → pad N
								// → hero, and a zero-length leg counts as 15. For example, a hero
								// at (0,0) with pads (3,4) and (3,0) gives legs 5, 4 and 3, so
								// 12/3 = 4.
								for (i = GodControl.sequenceLength; i >= 0; i--) {
									Vector2 from = i == 0 ? heroTile : owner.sequenceSpawnPositions[i - 1];
									Vector2 to = i == GodControl.sequenceLength ? heroTile : owner.sequenceSpawnPositions[i];
									float stepLength = (to - from).magnitude;
									if (stepLength == 0) stepLength = 15f;
									option.fitness = option.fitness + stepLength;
								}
							}
							option.fitness = option.fitness / (GodControl.sequenceLength + 1);
							option.myPositions = owner.sequenceSpawnPositions;
							sequenceOptions.Add(option);
						}
						sequenceOptions.Sort(delegate(SequenceLayout a, SequenceLayout b) {
							return owner.CompareSequences(a, b);
						});
						// The candidates are sorted with CompareSequences, and the one at position
						// floor(20×0.6) = 12 is taken.
						sequence = sequenceOptions[(int)Mathf.Floor(sequenceOptions.Count * 0.6f)];
					}
					owner.sequenceSpawnPositions = new List<Vector2>();
					// Spawns a pad on each chosen tile, removes the tile from openTiles and tags
					// it "sequence". The last pad is set to red mode and shows the sequence
					// tutorial.
					for (i = 0; i < sequence.myPositions.Count; i++) {
						Vector2 spot = sequence.myPositions[i];
						Transform pad = ((GameObject)Object.Instantiate(owner.sequencePadPrefab, new Vector3(spot.x + 0.5f, 0, spot.y + 0.5f), Quaternion.identity)).transform;
						owner.sequenceSpawnPositions.Add(new Vector2(Mathf.Floor(spot.x), Mathf.Floor(spot.y)));
						j = GodControl.openTiles.IndexOf(spot);
						if (j != -1) GodControl.openTiles.RemoveAt(j);
						GodControl.map[(int)spot.x, (int)spot.y] = "sequence";
						GodControl.sequenceTargets.Add(pad);
						if (i == sequence.myPositions.Count - 1) {
							pad.GetComponent<SequencePadControl>().mode = "red";
							TutorialControl.ShowTutorial("sequence start", pad);
						}
					}
				}
				// Places the key when none exists yet: at (13,8) on endings, otherwise on a random
				// open tile. The tile is tagged "key".
				if (GodControl.objective == "key" && GodControl.key == null) {
					if (GodControl.endingLevel == 1 || GodControl.endingLevel == 3) {
						keyPos = new Vector2(13, 8);
						j = GodControl.openTiles.IndexOf(keyPos);
						keyPos += new Vector2(0.5f, 0.5f);
					}
					else if (GodControl.openTiles.Count > 0) {
						j = Random.Range(0, GodControl.openTiles.Count);
						keyPos = GodControl.openTiles[j] + new Vector2(0.5f, 0.5f);
					}
					GodControl.openTiles.RemoveAt(j);
					GodControl.key = (GameObject)Object.Instantiate(owner.keyPrefab, new Vector3(keyPos.x, 0, keyPos.y), Quaternion.identity);
					GodControl.map[(int)keyPos.x, (int)keyPos.y] = "key";
				}
				// The ending gate stands at the centre of the fixed 17×17 ending floor.
				if (GodControl.endingLevel == 1) {
					Object.Instantiate(owner.endingGatePrefab, new Vector3(8.5f, 0, 8.5f), Quaternion.Euler(-90, 0, 0));
				}
				GodControl.heroScript = owner.hero.GetComponent<PlayerControl>();
				GodControl.heroScript.cameraScript = owner.cameraScript;
				owner.cameraScript.target = owner.hero.transform;

				// traps is the pool of enemy types. Non-challenge, non-operation modes use the
				// unlocked traps.
				List<string> traps = null;
				if (LevelControl.gameType != "challenge" && LevelControl.gameType != "operation") traps = UnlockControl.GetUnlockedTraps();
				if (LevelControl.gameType == "operation") {
					if (ChallengeControl.selectedOperation.cLevel.enemyString != "") {
						string allowedEnemies;
						// An enemy string of "t" keeps unlocked traps whose letters appear in
						// "lwfbo". Any other string filters all traps by its own letters, so "sl"
						// keeps guards and both lasers. Traps with no letter are never removed,
						// and i-- makes sure no entry is skipped after a removal.
						if (ChallengeControl.selectedOperation.cLevel.enemyString == "t") {
							allowedEnemies = "lwfbo";
							traps = UnlockControl.GetUnlockedTraps();
						}
						else {
							traps = UnlockControl.GetAllTraps();
							allowedEnemies = ChallengeControl.selectedOperation.cLevel.enemyString;
						}
						for (i = 0; i < traps.Count; i++) {
							string letter = TrapLetter(traps[i]);
							if (letter != null && allowedEnemies.IndexOf(letter) == -1) {
								traps.RemoveAt(i);
								i--;
							}
						}
					}
					else traps = UnlockControl.GetUnlockedTraps();
				}
				if (LevelControl.gameType == "campaign") {
					// Even building counts make a special campaign level. The guard count is
					// scaled by 0.9–1.2 and rounded up (5×1.1 = 5.5 → 6), and guards leave the
					// trap pool.
					if (GodControl.endingLevel == 0 && LevelControl.cCampaign.buildingsCompleted % 2 == 0) {
						LevelControl.cCampaign.levelsSinceSpecial = 0;
						owner.specialLevel = true;
						LevelControl.cBuilding.specialLevelUsed = true;
						LevelControl.cCampaign.specialLevels = LevelControl.cCampaign.specialLevels + 1;
						owner.startingGuards = (int)Mathf.Ceil(owner.startingGuards * Random.Range(0.9f, 1.2f));
						traps.RemoveAt(traps.IndexOf("guard"));
					}
					if (!owner.specialLevel) LevelControl.cCampaign.levelsSinceSpecial = LevelControl.cCampaign.levelsSinceSpecial + 1;
					// On normal levels, until the guard tutorial has been read, the level has
					// exactly one guard.
					if (!owner.specialLevel && !TutorialControl.HasReadTutorial("guard")) owner.startingGuards = 1;
				}
				SpotlightControl.allSpotlights = new List<SpotlightControl>();

				float tileTraps = 0;
				int guardsPlaced = 0;
				int floorTrapGroups = 0;
				List<EnemyLayout> enemyLayouts = new List<EnemyLayout>();
				// Tries five enemy layouts. Each trial takes tiles from openTiles, records them in
				// taken, and returns them at its end, so every trial starts from the same free
				// tiles.
				for (int layoutTrial = 0; layoutTrial < 5; layoutTrial++) {
					tileTraps = 0;
					guardsPlaced = 0;
					floorTrapGroups = 0;
					List<EnemyPosition> placements = new List<EnemyPosition>();
					List<Vector2> taken = new List<Vector2>();
					List<int> usedColumns = new List<int>();
					List<int> usedRows = new List<int>();
					for (i = 0; i < owner.startingGuards; i++) {
						if (Time.realtimeSinceStartup - frameStart > 0.02f) {
							yield return null;
							frameStart = Time.realtimeSinceStartup;
						}
						float roll;
						// The roll picks a band: below 1/6 a guard, below 1/3 a laser pair, below
						// 1/2 floor traps, below 2/3 a sliding wall, below 5/6 a spotlight,
						// otherwise a thief. Once half the enemies (rounded up) are guards, rolls
						// start above the guard band.
						if (guardsPlaced < Mathf.Ceil(owner.startingGuards / 2f)) roll = Random.value;
						else roll = Random.Range(0.17666666f, 1f);
						string enemyType;
						// Challenge and single modes read the type by index, so their enemy list
						// needs at least startingGuards entries.
						if (LevelControl.gameType == "challenge" || LevelControl.gameType == "single") enemyType = ChallengeControl.selectedChallenge.enemies[i];
						else enemyType = traps[Random.Range(0, traps.Count)];
						if (GodControl.endingLevel == 3) enemyType = "guard";
						// Known types replace the roll with a value inside their band: 0 for a
						// guard, 0.1767 for a laser, 0.3433 for a floor trap, 0.51 for a wall,
						// 0.6767 for a spotlight and 0.99 for a thief. Unknown types keep the
						// random roll.
						if (enemyType == "guard") roll = 0;
						else if (enemyType == "easy laser" || enemyType == "hard laser") roll = 0.17666666f;
						else if (enemyType == "easy wall" || enemyType == "hard wall") roll = 0.51f;
						else if (enemyType == "easy floor" || enemyType == "hard floor") roll = 0.34333333f;
						else if (enemyType == "spotlight") roll = 0.6766667f;
						else if (enemyType == "thief") roll = 0.99f;
						// In generated modes, except special levels and operations without guards,
						// the first third of the enemies are always guards (with 6 enemies, i = 0
						// and 1). Otherwise a guard needs a roll below 1/6, and tutorials never
						// get one this way.
						if (i < Mathf.Ceil(owner.startingGuards / 3f) && LevelControl.gameType != "challenge" && (LevelControl.gameType != "operation" || traps.IndexOf("guard") != -1) && LevelControl.gameType != "single" && !owner.specialLevel || roll < 0.16666667f && LevelControl.gameType != "tutorial") {
							if (GodControl.openTiles.Count > 0) {
								guardsPlaced++;
								if (GodControl.endingLevel == 3) {
									pos = new Vector2(8, 8);
									j = GodControl.openTiles.IndexOf(pos);
									if (j != -1) GodControl.openTiles.RemoveAt(j);
								}
								else pos = TakeRandomOpenTile();
								taken.Add(pos);
								AddEnemyPosition(placements, pos, "guard");
							}
						}
						else if (roll < 0.33333334f) {
							// Laser results always claim two tiles.
							for (k = 0; k < 2; k++) PlaceOnOpenTile(placements, taken, "laser");
						}
						else if (roll < 0.5f) {
							// Floor traps are not placed yet. Each group adds 2 to tileTraps, and
							// the patches are grown after furniture. In the campaign, if every
							// earlier enemy was a floor group, the last one becomes a laser pair
							// instead.
							if (i < owner.startingGuards - 1) {
								floorTrapGroups++;
								tileTraps += 2;
							}
							else if (floorTrapGroups < owner.startingGuards - 1 || LevelControl.gameType != "campaign") tileTraps += 2;
							else {
								for (k = 0; k < 2; k++) PlaceOnOpenTile(placements, taken, "laser");
							}
						}
						else if (roll < 0.6666667f) {
							// A sliding wall retries up to 20 times for a tile whose row and
							// column no other sliding wall in this trial uses, and which is not
							// walled in on both left and right or both up and down. After 20 tries
							// the last pick is used anyway.
							if (GodControl.openTiles.Count > 0) {
								int tries = 0;
								bool conflict;
								do {
									tries++;
									conflict = false;
									j = Random.Range(0, GodControl.openTiles.Count);
									pos = GodControl.openTiles[j];
									if (usedColumns.IndexOf((int)pos.x) != -1) conflict = true;
									else if (usedRows.IndexOf((int)pos.y) != -1) conflict = true;
									if (owner.checkWallTile(pos + Vector2.right, GodControl.map) && owner.checkWallTile(pos - Vector2.right, GodControl.map)) conflict = true;
									if (owner.checkWallTile(pos + Vector2.up, GodControl.map) && owner.checkWallTile(pos - Vector2.up, GodControl.map)) conflict = true;
								} while (conflict && tries < 20);
								usedColumns.Add((int)pos.x);
								usedRows.Add((int)pos.y);
								GodControl.openTiles.RemoveAt(j);
								taken.Add(pos);
								AddEnemyPosition(placements, pos, "wall");
							}
						}
						else if (roll < 0.8333333f) {
							// Spotlights can stand on any grid tile and take none from openTiles.
							AddEnemyPosition(placements, new Vector2(Random.Range(0, GodControl.levelWidth), Random.Range(0, GodControl.levelHeight)), "spotlight");
						}
						else PlaceOnOpenTile(placements, taken, "thief");
					}
					EnemyLayout enemyLayout = new EnemyLayout();
					enemyLayout.myPositions = placements;
					enemyLayout.tileTraps = (int)tileTraps;
					enemyLayout.fitness = 0;
					enemyLayout.elevatorPressure = 0;
					// Scores the trial. elevatorPressure sums guard distances from the hero spawn,
					// and fitness averages the distances between all pairs. Distances are
					// truncated, and 0 counts as 15. For example, placements at (0,0) and (3,4)
					// give fitness 5 over one pair.
					int pairs = 0;
					for (i = 0; i < placements.Count; i++) {
						if (Time.realtimeSinceStartup - frameStart > 0.02f) {
							yield return null;
							frameStart = Time.realtimeSinceStartup;
						}
						if (placements[i].type == "guard") {
							int fromElevator = (int)(placements[i].position - GodControl.heroSpawnPosition).magnitude;
							if (fromElevator != 0) enemyLayout.elevatorPressure = enemyLayout.elevatorPressure + fromElevator;
							else enemyLayout.elevatorPressure = enemyLayout.elevatorPressure + 15f;
						}
						for (j = i + 1; j < placements.Count; j++) {
							int apart = (int)(placements[i].position - placements[j].position).magnitude;
							if (apart != 0) enemyLayout.fitness = enemyLayout.fitness + apart;
							else enemyLayout.fitness = enemyLayout.fitness + 15;
							pairs++;
						}
					}
					if (pairs != 0) enemyLayout.fitness = enemyLayout.fitness / (float)pairs;
					enemyLayouts.Add(enemyLayout);
					GodControl.openTiles.AddRange(taken);
				}
				enemyLayouts.Sort(delegate(EnemyLayout a, EnemyLayout b) {
					return owner.CompareLayouts(a, b);
				});
				List<Vector2> patrolStarts = new List<Vector2>();
				// Layouts are sorted with CompareLayouts, and index floor(5×0.75) = 3 is used.
				EnemyLayout chosenLayout = enemyLayouts[(int)Mathf.Floor(enemyLayouts.Count * 0.75f)];
				// Only the first laser spawned is forced low.
				bool lowLaserSet = false;
				for (i = 0; i < chosenLayout.myPositions.Count; i++) {
					if (Time.realtimeSinceStartup - frameStart > 0.02f) {
						yield return null;
						frameStart = Time.realtimeSinceStartup;
					}
					EnemyPosition placement = chosenLayout.myPositions[i];
					pos = placement.position;
					GameObject spawned;
					if (placement.type == "guard") {
						// Guard and thief tiles become patrol starts, which the furniture trials
						// later score against.
						patrolStarts.Add(pos);
						spawned = (GameObject)Object.Instantiate(owner.guardPrefab, new Vector3(pos.x + 0.5f, 0.9f, pos.y + 0.5f), Quaternion.Euler(0, Random.Range(0, 4) * 90, 0));
						spawned.GetComponent<GuardControl>().hero = owner.hero.transform;
						RegisterEnemy(spawned, pos, true);
					}
					else if (placement.type == "laser") {
						spawned = (GameObject)Object.Instantiate(owner.laserPrefab, new Vector3(pos.x + 0.5f, 0, pos.y + 0.5f), Quaternion.identity);
						if (!lowLaserSet) {
							lowLaserSet = true;
							spawned.GetComponent<LaserControl>().forceLowLaser = true;
						}
						RegisterEnemy(spawned, pos, true);
					}
					else if (placement.type == "wall") {
						spawned = (GameObject)Object.Instantiate(owner.slidingWallPrefab, new Vector3(pos.x + 0.5f, 1, pos.y + 0.5f), Quaternion.identity);
						RegisterEnemy(spawned, pos, true);
					}
					else if (placement.type == "spotlight") {
						spawned = (GameObject)Object.Instantiate(owner.spotlightPrefab, new Vector3(pos.x + 0.5f, 0, pos.y + 0.5f), Quaternion.identity);
						RegisterEnemy(spawned, pos, false);
					}
					else if (placement.type == "thief") {
						patrolStarts.Add(pos);
						spawned = (GameObject)Object.Instantiate(owner.thiefPrefab, new Vector3(pos.x + 0.5f, 0.9f, pos.y + 0.5f), Quaternion.Euler(0, Random.Range(0, 4) * 90, 0));
						spawned.GetComponent<ThiefControl>().hero = owner.hero.transform;
						RegisterEnemy(spawned, pos, true);
					}
				}
				// totalTags counts every spawned enemy, spotlights included. A tag objective with
				// no enemies is dropped.
				GodControl.totalTags = GodControl.untaggedEnemies.Count;
				tileTraps = chosenLayout.tileTraps;
				if (GodControl.objective == "tag" && GodControl.untaggedEnemies.Count == 0) GodControl.objective = "none";

				// Each room gets one floor container and one ceiling container, indexed by the
				// room numbers in roomMap.
				owner.floorContainers = new GameObject[owner.allRooms.Count];
				owner.ceilingContainers = new GameObject[owner.allRooms.Count];
				for (i = 0; i < owner.floorContainers.Length; i++) {
					owner.floorContainers[i] = new GameObject();
					owner.floorContainers[i].name = "Floor Container";
					owner.ceilingContainers[i] = new GameObject();
					owner.ceilingContainers[i].name = "Ceiling Container";
				}
				owner.wallContainer = new GameObject();
				owner.wallContainer.name = "Wall Container";
				GameObject edgeCaps = new GameObject();
				edgeCaps.name = "Edge Cap Container";
				edgeCaps.transform.parent = owner.wallContainer.transform;
				List<BuildingEdge> edges = new List<BuildingEdge>();
				List<GameObject> exteriorWalls = new List<GameObject>();
				List<GameObject> pillarContainers = new List<GameObject>();
				// Diagonal direction for each split-floor panel by index. Panels past the fourth
				// reuse the last direction.
				Vector2[] panelCorners = { new Vector2(-1, 1), new Vector2(1, 1), new Vector2(1, -1), new Vector2(-1, -1) };
				for (i = 0; i < GodControl.levelWidth; i++) {
					for (j = 0; j < GodControl.levelHeight; j++) {
						if (Time.realtimeSinceStartup - frameStart > 0.02f) {
							yield return null;
							frameStart = Time.realtimeSinceStartup;
						}
						// Every third diagonal line of tiles uses the windowless facade.
						GameObject facadePrefab = (i + j) % 3 == 0 ? owner.wallWindowlessPrefab : owner.wallWindowPrefab;
						if (GodControl.map[i, j] == "outside") continue;
						if (GodControl.map[i, j] != "permawall") {
							// Walkable tiles get a floor and a ceiling in their room's containers.
							// The hero's "player" tile gets neither.
							if (GodControl.map[i, j] != "player") {
								Transform floorTile = ((GameObject)Object.Instantiate(owner.floorPrefab, new Vector3(i + 0.5f, 0, j + 0.5f), Quaternion.identity)).transform;
								floorTile.parent = owner.floorContainers[owner.roomMap[i, j]].transform;
								Transform ceilingTile = ((GameObject)Object.Instantiate(owner.ceilingPrefab, new Vector3(i + 0.5f, 3.5f, j + 0.5f), Quaternion.Euler(-90, 0, 0))).transform;
								ceilingTile.parent = owner.ceilingContainers[owner.roomMap[i, j]].transform;
							}
						}
						else {
							// Wall tiles get a ceiling and a split floor. Each panel is moved into
							// the room of the first non-wall tile beside it: on the x side, then
							// the y side, then the diagonal, else room 0. The emptied split-floor
							// object is then destroyed.
							Transform wallCeiling = ((GameObject)Object.Instantiate(owner.ceilingPrefab, new Vector3(i + 0.5f, 3.5f, j + 0.5f), Quaternion.Euler(-90, 0, 0))).transform;
							wallCeiling.parent = owner.ceilingContainers[owner.roomMap[i, j]].transform;
							Transform splitFloor = ((GameObject)Object.Instantiate(owner.splitFloorPrefab, new Vector3(i + 0.5f, 0, j + 0.5f), Quaternion.identity)).transform;
							SplitFloorControl split = splitFloor.GetComponent<SplitFloorControl>();
							Vector2 panelCorner = Vector2.zero;
							for (k = 0; k < split.floorPanels.Length; k++) {
								if (k < panelCorners.Length) panelCorner = panelCorners[k];
								if (!Wall(i + panelCorner.x, j)) split.floorPanels[k].parent = owner.floorContainers[owner.roomMap[(int)(i + panelCorner.x), j]].transform;
								else if (!Wall(i, j + panelCorner.y)) split.floorPanels[k].parent = owner.floorContainers[owner.roomMap[i, (int)(j + panelCorner.y)]].transform;
								else if (!Wall(i + panelCorner.x, j + panelCorner.y)) split.floorPanels[k].parent = owner.floorContainers[owner.roomMap[(int)(i + panelCorner.x), (int)(j + panelCorner.y)]].transform;
								else split.floorPanels[k].parent = owner.floorContainers[0].transform;
							}
							Object.Destroy(splitFloor.gameObject);
						}
						// A facade is added on every side that faces "outside" or the edge of the
						// grid. The position is the midpoint of that side, the yaw turns the
						// facade outward, and line is the grid line the side lies on.
						if (i == 0 || GodControl.map[i - 1, j] == "outside") AddExteriorWall(facadePrefab, new Vector3(i, 0, j + 0.5f), 90, new Vector2(-1, 0), i, "x", edgeCaps.transform, edges, exteriorWalls);
						if (i == GodControl.levelWidth - 1 || GodControl.map[i + 1, j] == "outside") AddExteriorWall(facadePrefab, new Vector3(i + 1, 0, j + 0.5f), 270, new Vector2(1, 0), i + 1, "x", edgeCaps.transform, edges, exteriorWalls);
						if (j == 0 || GodControl.map[i, j - 1] == "outside") AddExteriorWall(facadePrefab, new Vector3(i + 0.5f, 0, j), 0, new Vector2(0, -1), j, "y", edgeCaps.transform, edges, exteriorWalls);
						if (j == GodControl.levelHeight - 1 || GodControl.map[i, j + 1] == "outside") AddExteriorWall(facadePrefab, new Vector3(i + 0.5f, 0, j + 1), 180, new Vector2(0, 1), j + 1, "y", edgeCaps.transform, edges, exteriorWalls);
					}
				}

				// Scans outside cells, including a one-tile margin, for building corners. The
				// bounds tests run before the map lookup, so margin cells never index the map.
				for (i = -1; i <= GodControl.levelWidth; i++) {
					for (j = -1; j <= GodControl.levelHeight; j++) {
						bool exterior = i == -1 || j == -1 || i == GodControl.levelWidth || j == GodControl.levelHeight || GodControl.map[i, j] == "outside";
						if (!exterior) continue;
						int sides = 0;
						int cornerCount = 0;
						Vector2 awayFromBuilding = Vector2.zero;
						for (k = -1; k <= 1; k++) {
							for (l = -1; l <= 1; l++) {
								if (k == 0 && l == 0) continue;
								int nx = i + k;
								int ny = j + l;
								if (nx >= 0 && nx < GodControl.levelWidth && ny >= 0 && ny < GodControl.levelHeight && GodControl.map[nx, ny] != "outside") {
									if (k == 0 || l == 0) sides++;
									else cornerCount++;
									// awayFromBuilding sums half-steps away from each neighbouring
									// building tile. Pillars go where at least two building tiles
									// touch the cell's sides and their pull does not cancel (an
									// inner corner), or where only a diagonal touches it (an outer
									// corner). Straight walls and one-tile gaps between wings get
									// none.
									awayFromBuilding -= new Vector2(k * 0.5f, l * 0.5f);
								}
							}
						}
						if (sides >= 2 && awayFromBuilding.magnitude > 0.1f || sides == 0 && cornerCount >= 1) {
							Transform pillar = ((GameObject)Object.Instantiate(owner.buildingPillarPrefab, new Vector3(i + 0.5f, 0, j + 0.5f), Quaternion.Euler(-90, 0, 0))).transform;
							BuildingPillarControl pillarControl = pillar.gameObject.AddComponent<BuildingPillarControl>();
							// The normal points from the pillar back toward the building.
							pillarControl.myNormal = new Vector3(-awayFromBuilding.x, 0, -awayFromBuilding.y);
							pillarControl.fadeMaterial = owner.buildingWallFadeMaterial;
							pillarControl.solidMaterial = owner.buildingWallSolidMaterial;
							pillar.parent = owner.wallContainer.transform;
							Vector3 scale = pillar.localScale;
							scale.z = 60;
							pillar.localScale = scale;
							GameObject pillarContainer = new GameObject();
							pillarContainers.Add(pillarContainer);
							pillarContainer.transform.parent = owner.bgContainer.transform;
							pillarContainer.name = "Building Pillar Container " + pillarContainers.Count;
							// Stacks one pillar segment per half storey below the floor.
							// floorHeight 3 gives 6 segments, and the first uses the top pillar
							// prefab.
							for (k = 1; k < owner.floorHeight * 2 + 1; k++) {
								Transform lowerPillar = ((GameObject)Object.Instantiate(k == 1 ? owner.buildingPillarPrefab : owner.buildingLowerPillarPrefab, new Vector3(i + 0.5f, -k * owner.buildingWallHeight / 2f, j + 0.5f), Quaternion.Euler(-90, 0, 0))).transform;
								scale = lowerPillar.localScale;
								scale.z = 50.5f;
								lowerPillar.localScale = scale;
								lowerPillar.parent = pillarContainer.transform;
							}
						}
					}
				}
				edgeCaps.AddComponent(typeof(CombineChildren));
				for (i = 0; i < owner.floorContainers.Length; i++) {
					owner.floorContainers[i].AddComponent(typeof(CombineChildren));
					owner.floorContainers[i].AddComponent(typeof(NoCastShadows));
					owner.floorContainers[i].AddComponent(typeof(PickFloorMaterial));
					owner.ceilingContainers[i].AddComponent(typeof(CombineChildren));
					owner.ceilingContainers[i].AddComponent(typeof(NoCastShadows));
					// Ceilings fade as one horizontal edge facing down at height 3.5.
					BuildingEdgeControl ceilingControl = owner.ceilingContainers[i].AddComponent<BuildingEdgeControl>();
					ceilingControl.solidMaterial = owner.buildingWallSolidMaterial;
					ceilingControl.fadeMaterial = owner.buildingWallFadeMaterial;
					ceilingControl.myNormal = -Vector3.up;
					ceilingControl.myPosition = Vector3.up * 3.5f;
				}
				for (i = 0; i < edges.Count; i++) {
					edges[i].gameObject.AddComponent(typeof(CombineChildren));
					BuildingEdgeControl edgeControl = edges[i].gameObject.AddComponent<BuildingEdgeControl>();
					edgeControl.solidMaterial = owner.buildingWallSolidMaterial;
					edgeControl.fadeMaterial = owner.buildingWallFadeMaterial;
					edgeControl.myNormal = edges[i].insideNormal;
					edgeControl.myPosition = (float)edges[i].pos * new Vector3(Mathf.Abs(edges[i].dir.x), 0, Mathf.Abs(edges[i].dir.y));
				}
				owner.wallContainer.AddComponent(typeof(NoCastShadows));
				owner.wallContainer.AddComponent(typeof(NoShadows));
				owner.wallContainer.layer = 9;

				// Scanners mark which gadget boxes are revealed. Challenge item scanning gives an
				// amount no level uses up, and operations set their own count.
				int scannersLeft = PlayerControl.scanners;
				if ((LevelControl.gameType == "challenge" || LevelControl.gameType == "single") && ChallengeControl.selectedChallenge.scanItems) scannersLeft = 1000;
				if (LevelControl.gameType == "operation") scannersLeft = ChallengeControl.selectedOperation.scanners;
				List<GadgetScannerControl> scannedGadgets = new List<GadgetScannerControl>();
				FurnitureLayout bestLayout = null;
				// Furniture placement runs finalTrial dry trials that only record positions. The
				// last trial builds for real and replays the best recorded layout. With no patrol
				// starts, only one trial runs and it builds directly.
				int finalTrial = 15;
				if (patrolStarts.Count == 0) finalTrial = 0;
				int bestShortest = 0;
				float bestAverage = 0;
				// Snapshots taken after enemies are placed. Each later trial restores openTiles,
				// map and the preset gadgets from them, so every trial starts from the same state.
				List<Vector2> savedOpenTiles = new List<Vector2>(GodControl.openTiles);
				string[,] savedMap = (string[,])GodControl.map.Clone();
				List<Vector2> savedPresetGadgets = new List<Vector2>(presetGadgets);
				Vector2[] endingHealthTiles = { new Vector2(15, 12), new Vector2(15, 4), new Vector2(15, 10), new Vector2(15, 6) };
				for (int furnitureTrial = 0; furnitureTrial <= finalTrial; furnitureTrial++) {
					FurnitureLayout layout = new FurnitureLayout();
					GodControl.totalObstacles = 0;
					GodControl.totalFood = 0;
					List<int> instanceCounts = new List<int>();
					for (i = 0; i < owner.availableObstacles.Count; i++) instanceCounts.Add(0);
					if (furnitureTrial != 0) {
						GodControl.openTiles = new List<Vector2>(savedOpenTiles);
						System.Array.Copy(savedMap, GodControl.map, savedMap.Length);
						presetGadgets = new List<Vector2>(savedPresetGadgets);
					}
					bool building = furnitureTrial == finalTrial;
					// The build trial replays only when an earlier trial produced a best layout.
					bool replaying = building && bestLayout != null;

					for (i = 0; i < owner.numberOfGadgets; i++) {
						if (Time.realtimeSinceStartup - frameStart > 0.02f) {
							yield return null;
							frameStart = Time.realtimeSinceStartup;
						}
						if (GodControl.openTiles.Count == 0) continue;
						if (!replaying) {
							if (presetGadgets.Count == 0) pos = TakeRandomOpenTile();
							else {
								// Preset gadget spots are used in order, rounded to whole tiles.
								pos = new Vector2(Mathf.Round(presetGadgets[0].x), Mathf.Round(presetGadgets[0].y));
								RemoveOpenTile(pos);
								presetGadgets.RemoveAt(0);
							}
						}
						else {
							// Replays reuse the recorded spot with the same index.
							pos = bestLayout.gadgetPositions[i];
							RemoveOpenTile(pos);
						}
						GodControl.map[(int)pos.x, (int)pos.y] = "gadget";
						if (building) {
							tileObject = (GameObject)Object.Instantiate(owner.gadgetBoxPrefab, new Vector3(pos.x + 0.5f, 0.5f, pos.y + 0.5f), Quaternion.identity);
							TileTracker gadgetTracker = tileObject.AddComponent<TileTracker>();
							gadgetTracker.tiles = new Vector2[] { pos };
							gadgetTracker.value = 0;
							tileObject.transform.parent = owner.obstacleContainer.transform;
							GadgetBoxControl box = tileObject.GetComponent<GadgetBoxControl>();
							if (LevelControl.gameType == "challenge" || LevelControl.gameType == "single") {
								// Challenge and operation item lists can fix the item in box i.
								// "random" keeps the box's own choice.
								if (ChallengeControl.selectedChallenge.items.Count > i && ChallengeControl.selectedChallenge.items[i] != "random") {
									box.myItem = ChallengeControl.selectedChallenge.items[i];
									box.SetMaterial();
								}
							}
							else if (LevelControl.gameType == "operation" && ChallengeControl.selectedOperation.cLevel.items.Count > i && ChallengeControl.selectedOperation.cLevel.items[i] != "random") {
								box.myItem = ChallengeControl.selectedOperation.cLevel.items[i];
								box.SetMaterial();
							}
							GadgetScannerControl scanner = tileObject.GetComponent<GadgetScannerControl>();
							// With the tag objective, the first box becomes the tagger and is
							// always scanned. Other boxes take scanners in order until none are
							// left.
							if (GodControl.objective == "tag" && i == 0) {
								box.myItem = "tagger";
								box.SetMaterial();
								scanner.activated = true;
								GodControl.tagBox = tileObject.transform;
							}
							else if (scannersLeft > 0) {
								scanner.activated = true;
								scannedGadgets.Add(scanner);
								scannersLeft--;
							}
							GodControl.tileObjects[(int)pos.x, (int)pos.y, 0] = tileObject;
						}
						else layout.gadgetPositions.Add(pos);
					}

					for (i = 0; i < owner.numberOfHealthPacks; i++) {
						if (Time.realtimeSinceStartup - frameStart > 0.02f) {
							yield return null;
							frameStart = Time.realtimeSinceStartup;
						}
						if (GodControl.openTiles.Count == 0) continue;
						if (!replaying) {
							// Ending 1 puts its health packs on four fixed tiles.
							if (GodControl.endingLevel == 1) {
								if (i < endingHealthTiles.Length) pos = endingHealthTiles[i];
								GodControl.openTiles.Remove(pos);
							}
							else pos = TakeRandomOpenTile();
						}
						else {
							pos = bestLayout.healthPositions[i];
							RemoveOpenTile(pos);
						}
						GodControl.map[(int)pos.x, (int)pos.y] = "health";
						if (building) {
							tileObject = (GameObject)Object.Instantiate(owner.healthPackPrefab, new Vector3(pos.x + 0.5f, 0.5f, pos.y + 0.5f), Quaternion.identity);
							tileObject.transform.parent = owner.obstacleContainer.transform;
							TileTracker healthTracker = tileObject.AddComponent<TileTracker>();
							healthTracker.tiles = new Vector2[] { pos };
							healthTracker.value = 0;
							GodControl.tileObjects[(int)pos.x, (int)pos.y, 0] = tileObject;
						}
						else layout.healthPositions.Add(pos);
					}

					for (i = 0; i < owner.numberOfUpgrades; i++) {
						if (Time.realtimeSinceStartup - frameStart > 0.02f) {
							yield return null;
							frameStart = Time.realtimeSinceStartup;
						}
						if (GodControl.openTiles.Count == 0) continue;
						int attempts = 0;
						int openIndex;
						bool nearWall = false;
						if (!replaying) {
							// Draws upgrade tiles until the 3×3 block around one holds no wall.
							// Outside tutorials this stops after 20 tries, and if the last try is
							// still next to a wall, no upgrade is placed for this index.
							do {
								attempts++;
								nearWall = false;
								openIndex = Random.Range(0, GodControl.openTiles.Count);
								pos = GodControl.openTiles[openIndex];
								for (j = (int)(pos.x - 1); j <= pos.x + 1; j++) {
									for (k = (int)(pos.y - 1); k <= pos.y + 1; k++) {
										if (Wall(j, k)) nearWall = true;
									}
								}
							} while (nearWall && (attempts < 20 || LevelControl.gameType == "tutorial"));
						}
						else if (bestLayout.upgradePositions.Count > i) {
							pos = bestLayout.upgradePositions[i];
							openIndex = GodControl.openTiles.IndexOf(pos);
						}
						else break;
						UpgradeBox upgrade;
						if (LevelControl.gameType == "tutorial") upgrade = owner.upgrades[0];
						else upgrade = owner.upgrades[Random.Range(0, owner.upgrades.Length)];
						if (!nearWall || LevelControl.gameType == "tutorial") {
							GodControl.map[(int)pos.x, (int)pos.y] = upgrade.type;
							GodControl.openTiles.RemoveAt(openIndex);
							if (building) {
								// The campaign's upgrade count rises only in the build trial, so
								// dry trials do not inflate it.
								LevelControl.cCampaign.totalUpgrades = LevelControl.cCampaign.totalUpgrades + 1;
								tileObject = (GameObject)Object.Instantiate(upgrade.myPrefab, new Vector3(pos.x + 0.5f, 0.5f, pos.y + 0.5f), Quaternion.identity);
								TileTracker upgradeTracker = tileObject.AddComponent<TileTracker>();
								upgradeTracker.tiles = new Vector2[] { pos };
								upgradeTracker.value = 0;
								tileObject.transform.parent = owner.obstacleContainer.transform;
								GodControl.tileObjects[(int)pos.x, (int)pos.y, 0] = tileObject;
								// While scanners remain, upgrades are revealed too. After that,
								// each upgrade has a 50% chance to take the reveal from the gadget
								// with the same index.
								if (scannersLeft > 0) {
									tileObject.GetComponent<GadgetScannerControl>().activated = true;
									scannersLeft--;
								}
								else if (scannedGadgets.Count > i && Random.value < 0.5f) {
									tileObject.GetComponent<GadgetScannerControl>().activated = true;
									scannedGadgets[i].activated = false;
								}
							}
							else layout.upgradePositions.Add(pos);
						}
					}

					// Furniture fills the level until the filled share of the tiles open at this
					// point reaches objectSpawnChance, in at most 6 passes. With 100 open tiles
					// and a chance of 0.4, filling stops once fewer than 60 remain open.
					float openCount = GodControl.openTiles.Count;
					int passes = 0;
					int replayIndex = 0;
					owner.spawnedStoryPedestal = false;
					while (passes <= 5 && 1f - GodControl.openTiles.Count / openCount < owner.objectSpawnChance) {
						passes++;
						for (int t = 0; t < GodControl.openTiles.Count; t++) {
							PotentialFurniture piece = null;
							if (replaying) {
								if (replayIndex >= bestLayout.furnitureObjects.Count) break;
								// t-- keeps the replay loop running until the recorded pieces run
								// out. They are replayed in reverse, so stacked pieces, recorded
								// after their base, are laid first.
								t--;
								piece = bestLayout.furnitureObjects[bestLayout.furnitureObjects.Count - 1 - replayIndex];
								i = Mathf.FloorToInt(piece.myPosition.x);
								j = Mathf.FloorToInt(piece.myPosition.z);
								replayIndex++;
							}
							else {
								if (!(1f - GodControl.openTiles.Count / openCount < owner.objectSpawnChance)) break;
								i = (int)GodControl.openTiles[t].x;
								j = (int)GodControl.openTiles[t].y;
							}
							if (GodControl.map[i, j] != "air" && !replaying) continue;
							// Acceptance is random value ^ exponent < spawn chance, and the
							// exponent shrinks from 2 to 0.5 as the orientation result rises from
							// 1 to 6. A roll of 0.7 with chance 0.5 passes at exponent 2 (0.49)
							// but fails at exponent 0.5 (0.84).
							float wallBias = (owner.OrientPositionToWalls(new Vector2(i, j), true) - 1) / 5f;
							wallBias = Mathf.Lerp(0.5f, 2f, 1f - wallBias);
							if (Mathf.Pow(Random.value, wallBias) >= owner.objectSpawnChance && !replaying) continue;

							Obstacle obstacle;
							if (!replaying) {
								// Whole quarter turns in radians.
								angle = owner.OrientPositionToWalls(new Vector2(i, j), false) * Mathf.PI / 2f;
								List<Obstacle> candidates = new List<Obstacle>();
								// Candidates come from the tile's room. Each must be under its
								// instance cap (0 means no cap), and every rotated footprint tile
								// must be inside the grid and "air".
								for (k = 0; k < owner.allRooms[owner.roomMap[i, j]].furniturePieces.Count; k++) {
									Obstacle option = owner.allRooms[owner.roomMap[i, j]].furniturePieces[k];
									if (instanceCounts[owner.availableObstacles.IndexOf(option)] >= option.maxInstances && option.maxInstances != 0) continue;
									bool fits = true;
									for (l = 0; l < option.tiles.Length; l++) {
										if (Time.realtimeSinceStartup - frameStart > 0.02f) {
											yield return null;
											frameStart = Time.realtimeSinceStartup;
										}
										Vector2 cell = RotateTile(i, j, angle, option.tiles[l]);
										if (cell.x < 0 || cell.x >= GodControl.levelWidth || cell.y < 0 || cell.y >= GodControl.levelHeight || GodControl.map[(int)cell.x, (int)cell.y] != "air") {
											fits = false;
											break;
										}
									}
									if (fits) candidates.Add(option);
								}
								if (candidates.Count <= 0) continue;
								// On story levels, the first accepted spot gets the story
								// pedestal, which is not counted against any cap.
								if (GodControl.storyLevel && !owner.spawnedStoryPedestal) {
									obstacle = owner.storyPedestal;
									owner.spawnedStoryPedestal = true;
								}
								else {
									obstacle = candidates[Random.Range(0, candidates.Count)];
									k = owner.availableObstacles.IndexOf(obstacle);
									instanceCounts[k] = instanceCounts[k] + 1;
								}
							}
							else {
								obstacle = piece.myFurniture;
								angle = piece.myRotation;
							}
							GodControl.totalObstacles = (int)(GodControl.totalObstacles + obstacle.value);
							GodControl.totalFood = (int)(GodControl.totalFood + obstacle.value);
							// New pieces stand at 0.5. Replays reuse the recorded height: 0.5 for
							// a base, 1.5 for a stacked piece.
							float height = replaying ? piece.myPosition.y : 0.5f;
							TileTracker furnitureTracker = null;
							if (building) {
								tileObject = (GameObject)Object.Instantiate(obstacle.graphic, new Vector3(i + 0.5f, height, j + 0.5f), Quaternion.Euler(0, -angle * 180 / Mathf.PI - 90, 0));
								tileObject.transform.parent = owner.obstacleContainer.transform;
								furnitureTracker = tileObject.AddComponent<TileTracker>();
								if (obstacle == owner.storyPedestal) {
									furnitureTracker.storyPedestal = true;
									TutorialControl.ShowTutorial("story pedestal", tileObject.transform);
								}
								furnitureTracker.tiles = new Vector2[obstacle.tiles.Length];
								furnitureTracker.value = obstacle.value;
							}
							else {
								piece = new PotentialFurniture();
								piece.myFurniture = obstacle;
								piece.myPosition = new Vector3(i + 0.5f, 0.5f, j + 0.5f);
								piece.myRotation = angle;
								layout.furnitureObjects.Add(piece);
							}

							for (l = 0; l < obstacle.tiles.Length; l++) {
								if (Time.realtimeSinceStartup - frameStart > 0.02f) {
									yield return null;
									frameStart = Time.realtimeSinceStartup;
								}
								pos = RotateTile(i, j, angle, obstacle.tiles[l]);
								// Claiming a tile at or before the loop index shifts the list
								// down, so t is moved back to keep the scan on the next unvisited
								// tile.
								k = GodControl.openTiles.IndexOf(pos);
								if (k != -1) {
									if (k <= t) t--;
									GodControl.openTiles.RemoveAt(k);
								}
								if (building) furnitureTracker.tiles[l] = pos;
								int tx = (int)pos.x;
								int ty = (int)pos.y;
								if (replaying) {
									// Replayed bases never overwrite "double wall". Stacked
									// pieces, replayed first, have already marked their tiles.
									if (height == 0.5f) {
										if (obstacle.height == 1) {
											if (GodControl.map[tx, ty] != "double wall") GodControl.map[tx, ty] = "low wall";
										}
										else GodControl.map[tx, ty] = "high wall";
									}
									else GodControl.map[tx, ty] = "double wall";
								}
								else if (obstacle.height == 1) {
									bool stacked = false;
									// Stackable tiles of a low piece may get a non-floored topper
									// at height 1.5. The topper's surface colliders are switched
									// off, and it is stored on layer 1 of the tile.
									if (Random.value < owner.objectSpawnChance && obstacle.stackableTiles[l]) {
										List<Obstacle> toppers = new List<Obstacle>();
										for (k = 0; k < owner.allRooms[owner.roomMap[tx, ty]].furniturePieces.Count; k++) {
											if (Time.realtimeSinceStartup - frameStart > 0.02f) {
												yield return null;
												frameStart = Time.realtimeSinceStartup;
											}
											Obstacle stackOption = owner.allRooms[owner.roomMap[tx, ty]].furniturePieces[k];
											if ((instanceCounts[owner.availableObstacles.IndexOf(stackOption)] < stackOption.maxInstances || stackOption.maxInstances == 0) && !stackOption.floored) toppers.Add(stackOption);
										}
										if (toppers.Count > 0) {
											Obstacle topper = toppers[Random.Range(0, toppers.Count)];
											k = owner.availableObstacles.IndexOf(topper);
											instanceCounts[k] = instanceCounts[k] + 1;
											GodControl.totalObstacles = (int)(GodControl.totalObstacles + topper.value);
											GodControl.totalFood = (int)(GodControl.totalFood + topper.value);
											if (building) {
												GameObject topObject = (GameObject)Object.Instantiate(topper.graphic, new Vector3(pos.x + 0.5f, 1.5f, pos.y + 0.5f), Quaternion.Euler(0, -angle * 180 / Mathf.PI - 90, 0));
												topObject.transform.parent = owner.obstacleContainer.transform;
												DoodadControl[] topSurfaces = topObject.GetComponentsInChildren<DoodadControl>();
												for (int d = 0; d < topSurfaces.Length; d++) topSurfaces[d].gameObject.collider.enabled = false;
												TileTracker topTracker = topObject.AddComponent<TileTracker>();
												topTracker.tiles = new Vector2[] { pos };
												topTracker.value = topper.value;
												GodControl.tileObjects[tx, ty, 1] = topObject;
											}
											else {
												PotentialFurniture stackedPiece = new PotentialFurniture();
												stackedPiece.myFurniture = topper;
												stackedPiece.myPosition = new Vector3(pos.x + 0.5f, 1.5f, pos.y + 0.5f);
												stackedPiece.myRotation = angle;
												layout.furnitureObjects.Add(stackedPiece);
											}
											stacked = true;
										}
									}
									// Low pieces tag their tiles "low wall", or "double wall" when
									// something is stacked on them. Tall pieces tag theirs "high
									// wall".
									GodControl.map[tx, ty] = stacked ? "double wall" : "low wall";
								}
								else if (obstacle.height == 2) GodControl.map[tx, ty] = "high wall";
								if (replaying) {
									// Replays record a base on layer 0 and a stacked piece on
									// layer 1.
									if (height == 0.5f) GodControl.tileObjects[tx, ty, 0] = tileObject;
									else if (height > 1f) GodControl.tileObjects[tx, ty, 1] = tileObject;
								}
								else if (building) GodControl.tileObjects[tx, ty, 0] = tileObject;
							}

							// Surface decoration is spawned only when the furniture is actually
							// built.
							if (!building) continue;
							DoodadControl[] surfaces = tileObject.GetComponentsInChildren<DoodadControl>();
							if (surfaces.Length <= 0) continue;
							for (l = 0; l < surfaces.Length; l++) {
								if (Time.realtimeSinceStartup - frameStart > 0.02f) {
									yield return null;
									frameStart = Time.realtimeSinceStartup;
								}
								bool dress = true;
								// Surfaces that check their tile stay bare at table height when
								// the tile below is "double wall" or lies outside the grid.
								if (surfaces[l].checkTile) {
									Vector3 surfacePosition = surfaces[l].gameObject.transform.position;
									Vector3 cellBelow = new Vector3(Mathf.Floor(surfacePosition.x), Mathf.Floor(surfacePosition.y + 0.1f), Mathf.Floor(surfacePosition.z));
									if (cellBelow.y == 1) {
										if (cellBelow.x >= 0 && cellBelow.x < GodControl.levelWidth && cellBelow.z >= 0 && cellBelow.z < GodControl.levelHeight) {
											if (GodControl.map[(int)cellBelow.x, (int)cellBelow.z] == "double wall") dress = false;
										}
										else dress = false;
									}
								}
								if (dress) {
									Bounds surfaceBounds = surfaces[l].gameObject.collider.bounds;
									List<Bounds> placedBounds = new List<Bounds>();
									// Makes 10 attempts to drop a doodad on the surface, inset by
									// 0.1. A doodad is kept only if its bounds stay within the
									// surface on x and z and overlap no kept doodad. Rejected ones
									// are destroyed at once, so their colliders do not remain in
									// the scene.
									for (int d = 0; d < 10; d++) {
										bool clear = true;
										Vector3 offset = new Vector3(Random.Range(-surfaceBounds.extents.x + 0.1f, surfaceBounds.extents.x - 0.1f), 0, Random.Range(-surfaceBounds.extents.z + 0.1f, surfaceBounds.extents.z - 0.1f));
										GameObject doodadPrefab;
										if (surfaces[l].smallDoodad) doodadPrefab = owner.smallDoodads[Random.Range(0, owner.smallDoodads.Length)];
										else doodadPrefab = owner.doodads[Random.Range(0, owner.doodads.Length)];
										GameObject dressing = (GameObject)Object.Instantiate(doodadPrefab, surfaces[l].gameObject.transform.position + offset, Quaternion.Euler(-90, Random.Range(0f, 360f), 0));
										Bounds dressingBounds = dressing.collider.bounds;
										if (dressingBounds.min.x < surfaceBounds.min.x || dressingBounds.min.z < surfaceBounds.min.z) clear = false;
										if (dressingBounds.max.x > surfaceBounds.max.x || dressingBounds.max.z > surfaceBounds.max.z) clear = false;
										if (clear) {
											for (int e = 0; e < placedBounds.Count; e++) {
												if (dressingBounds.Intersects(placedBounds[e])) clear = false;
											}
										}
										if (clear) {
											placedBounds.Add(dressing.collider.bounds);
											dressing.transform.parent = tileObject.transform;
											dressing.collider.enabled = false;
										}
										else Object.DestroyImmediate(dressing);
									}
								}
								surfaces[l].gameObject.collider.enabled = false;
							}
							tileObject.AddComponent(typeof(CombineChildren));
							tileObject.AddComponent(typeof(NoShadows));
						}
					}

					// Scores the layout by path lengths from each patrol start, or from the hero
					// in mashy-smashy mode, with the pathfinder's furnitureFitness flag raised
					// only during these calls.
					int shortest = 999;
					float average = 0;
					Pathfinding.furnitureFitness = true;
					if (LevelControl.gameType == "operation" && ChallengeControl.selectedOperation.mashySmashyMode) {
						patrolStarts = new List<Vector2>();
						patrolStarts.Add(GodControl.heroSpawnPosition);
					}
					for (i = 0; i < patrolStarts.Count; i++) {
						int pathLength = Pathfinding.FindPath(new Vector2I(patrolStarts[i]), new Vector2I(-10, -10), 25).Count;
						average += pathLength;
						if (pathLength < shortest) shortest = pathLength;
					}
					average /= patrolStarts.Count;
					Pathfinding.furnitureFitness = false;
					// A longer shortest path wins, and ties go to the longer average. For example,
					// 12/14 loses to 12/15.
					if (shortest > bestShortest || shortest == bestShortest && average > bestAverage) {
						bestShortest = shortest;
						bestAverage = average;
						bestLayout = layout;
					}
				}

				// No gadget box means no tagger, so the tag objective is dropped.
				if (GodControl.objective == "tag" && GodControl.tagBox == null) GodControl.objective = "none";
				if (GodControl.endingLevel == 2) {
					// On ending 2, boss permawalls become open floor before the boss spawns.
					for (i = 0; i < GodControl.levelWidth; i++) {
						for (j = 0; j < GodControl.levelHeight; j++) {
							if (GodControl.map[i, j] == "permawall") {
								GodControl.map[i, j] = "air";
								GodControl.openTiles.Add(new Vector2(i, j));
							}
						}
					}
					GodControl.cBoss = (GameObject)Object.Instantiate(owner.bossPrefab, owner.bossSpawnPosition, Quaternion.Euler(0, 90, 0));
					GodControl.cBossScript = GodControl.cBoss.GetComponent<BossControl>();
				}
				owner.allClusteredObstacles = new List<GameObject>();
				owner.clusterTargets = new List<GameObject>();
				owner.allObstacleClusters = new List<GameObject>();
				owner.allWallClusters = new List<GameObject>();
				new GameObject();
				// Enemy tags are cleared before the trap patches grow, so patches can spread
				// across enemy tiles.
				for (i = 0; i < GodControl.levelWidth; i++) {
					for (j = 0; j < GodControl.levelHeight; j++) {
						if (GodControl.map[i, j] == "enemy") GodControl.map[i, j] = "air";
					}
				}
				// Spreads the level's total healing value over the furniture value counted in the
				// final trial.
				GodControl.healingMult = LevelControl.cLevel.totalHealingValue / GodControl.totalObstacles;

				Vector2[] trapSteps = { new Vector2(-1, 0), new Vector2(1, 0), new Vector2(0, -1), new Vector2(0, 1) };
				// Grows one patch per counted floor trap from a random open tile, ring by ring
				// across air tiles. Ringed patches keep only the centre and even rings. The loop
				// expands rings 1 through floor(radius)+1, so radius 2.3 expands 3 rings and keeps
				// ring 2.
				for (i = 0; i < tileTraps; i++) {
					if (GodControl.openTiles.Count <= 0) continue;
					bool ringed;
					// Auto-difficulty levels make ringed patches less likely as difficulty rises.
					// Other levels use an even chance, and ringed is forced while the hard floor
					// is locked.
					if (LevelControl.cLevel.autoDifficulty) ringed = Random.value >= LevelControl.cLevel.difficulty;
					else ringed = Random.value >= 0.5f;
					if (!UnlockControl.IsTrapUnlocked("hard floor")) ringed = true;
					List<Vector2> frontier = new List<Vector2>();
					List<Vector2> nextFrontier = new List<Vector2>();
					List<Vector2> trapCells = new List<Vector2>();
					Vector2 trapCenter = GodControl.openTiles[Random.Range(0, GodControl.openTiles.Count)];
					float trapRadius = Random.Range(owner.trapMinRadius, owner.trapMaxRadius);
					trapCells.Add(trapCenter);
					frontier.Add(trapCenter);
					int ring = 0;
					while (ring <= trapRadius && frontier.Count > 0) {
						if (Time.realtimeSinceStartup - frameStart > 0.02f) {
							yield return null;
							frameStart = Time.realtimeSinceStartup;
						}
						ring++;
						foreach (Vector2 cell in frontier) {
							foreach (Vector2 direction in trapSteps) {
								Vector2 next = cell + direction;
								if (next.x < 0 || next.x >= GodControl.levelWidth || next.y < 0 || next.y >= GodControl.levelHeight) continue;
								if (GodControl.map[(int)next.x, (int)next.y] != "air") continue;
								nextFrontier.Add(next);
								if (ring % 2 == 0 || !ringed) trapCells.Add(next);
							}
						}
						frontier.Clear();
						frontier.AddRange(nextFrontier);
						nextFrontier.Clear();
					}
					foreach (Vector2 trapCell in trapCells) GodControl.map[(int)trapCell.x, (int)trapCell.y] = "trap";
				}
				// Big floor traps cover a checkerboard of air tiles when the setting is 1, and
				// every air tile when it is 2.
				if (LevelControl.gameType == "challenge" && ChallengeControl.selectedChallenge.bigFloorTraps != 0) {
					for (i = 0; i < GodControl.levelWidth; i++) {
						for (j = 0; j < GodControl.levelHeight; j++) {
							if (GodControl.map[i, j] == "air" && ((i + j) % 2 == 0 || ChallengeControl.selectedChallenge.bigFloorTraps == 2)) GodControl.map[i, j] = "trap";
						}
					}
				}
				// Each "trap" tag becomes a trap tile registered with TileTrapControl and reset to
				// air, and sequence tags are cleared too.
				for (i = 0; i < GodControl.levelWidth; i++) {
					for (j = 0; j < GodControl.levelHeight; j++) {
						if (GodControl.map[i, j] == "trap") {
							TileTrapControl.trapTiles.Add(new Vector2(i, j));
							GameObject trapTile = (GameObject)Object.Instantiate(owner.tileTrapPrefab, new Vector3(i + 0.5f, 0.01f, j + 0.5f), Quaternion.Euler(0, 90 * Random.Range(0, 4), 0));
							trapTile.transform.parent = owner.tileTrapContainer.transform;
							GodControl.map[i, j] = "air";
						}
						if (GodControl.map[i, j] == "sequence") GodControl.map[i, j] = "air";
					}
				}
				owner.tileTrapContainer.AddComponent(typeof(CombineChildren));
				owner.tileTrapContainer.AddComponent(typeof(NoCastShadows));
				if (GodControl.objective == "key") GodControl.map[(int)keyPos.x, (int)keyPos.y] = "air";
				if (GodControl.objective == "sequence") {
					for (i = 0; i < owner.sequenceSpawnPositions.Count; i++) GodControl.map[(int)owner.sequenceSpawnPositions[i].x, (int)owner.sequenceSpawnPositions[i].y] = "air";
				}
				// Pillar and exterior wall groups are merged and put on layer 9 only after every
				// segment exists.
				for (i = 0; i < pillarContainers.Count; i++) {
					if (Time.realtimeSinceStartup - frameStart > 0.02f) {
						yield return null;
						frameStart = Time.realtimeSinceStartup;
					}
					pillarContainers[i].AddComponent(typeof(CombineChildren));
					pillarContainers[i].AddComponent(typeof(NoShadows));
					pillarContainers[i].layer = 9;
				}
				for (i = 0; i < exteriorWalls.Count; i++) {
					if (Time.realtimeSinceStartup - frameStart > 0.02f) {
						yield return null;
						frameStart = Time.realtimeSinceStartup;
					}
					exteriorWalls[i].AddComponent(typeof(CombineChildren));
					exteriorWalls[i].AddComponent(typeof(NoShadows));
					exteriorWalls[i].layer = 9;
				}
				// Raises the ambient-occlusion pieces slightly before merging them.
				Vector3 aoPosition = owner.aoContainer.transform.position;
				aoPosition.y = aoPosition.y + 0.25f;
				owner.aoContainer.transform.position = aoPosition;
				owner.aoContainer.AddComponent(typeof(CombineChildren));
				owner.aoContainer.AddComponent(typeof(NoShadows));
				owner.aoContainer.AddComponent(typeof(NoCastShadows));
				owner.aoContainer.layer = 9;
				// Ends initialization and restores normal time. A preload run then goes on to the
				// menu scene.
				GodControl.initializing = false;
				Time.timeScale = 1f;
				if (SplashScreenControl.performingPreload) Application.LoadLevel("menu");
			}

			/// <summary>
			/// Float wrapper around checkWallTile on the current map, so offset arithmetic needs no
			/// casts.
			/// </summary>
			private bool Wall(float x, float y) {
				return owner.checkWallTile(new Vector2(x, y), GodControl.map);
			}

			/// <summary>
			/// Rotates a footprint offset by angle around tile (x, y) and rounds the result to a
			/// whole tile. At a quarter turn, (1,0) maps to (x, y+1) and (0,1) maps to (x−1, y).
			/// </summary>
			private static Vector2 RotateTile(int x, int y, float angle, Vector2 offset) {
				return new Vector2(
					Mathf.Round(x + Mathf.Cos(angle) * offset.x + Mathf.Cos(angle + Mathf.PI / 2f) * offset.y),
					Mathf.Round(y + Mathf.Sin(angle) * offset.x + Mathf.Sin(angle + Mathf.PI / 2f) * offset.y));
			}

			/// <summary>
			/// Removes and returns a random open tile. Callers check that openTiles is not empty,
			/// because index 0 of an empty list throws.
			/// </summary>
			private static Vector2 TakeRandomOpenTile() {
				int index = Random.Range(0, GodControl.openTiles.Count);
				Vector2 tile = GodControl.openTiles[index];
				GodControl.openTiles.RemoveAt(index);
				return tile;
			}

			/// <summary>
			/// Does nothing when the tile is not in the list.
			/// </summary>
			private static void RemoveOpenTile(Vector2 tile) {
				int index = GodControl.openTiles.IndexOf(tile);
				if (index != -1) GodControl.openTiles.RemoveAt(index);
			}

			private void AddDoor(int x, int y, Vector2 direction, int length) {
				Door door = new Door();
				door.position = new Vector2(x, y);
				door.direction = direction;
				door.length = length;
				owner.allDoors.Add(door);
			}

			/// <summary>
			/// Maps trap names to the letters used in operation enemy strings. Unknown names return
			/// null and are kept by the filter.
			/// </summary>
			private static string TrapLetter(string trap) {
				if (trap == "guard") return "s";
				if (trap == "easy laser" || trap == "hard laser") return "l";
				if (trap == "easy wall" || trap == "hard wall") return "w";
				if (trap == "easy floor" || trap == "hard floor") return "f";
				if (trap == "thief") return "b";
				if (trap == "spotlight") return "o";
				return null;
			}

			private static void AddEnemyPosition(List<EnemyPosition> placements, Vector2 position, string type) {
				EnemyPosition placement = new EnemyPosition();
				placement.position = position;
				placement.type = type;
				placements.Add(placement);
			}

			/// <summary>
			/// Skips silently when no tile is free. The tile goes into taken, so the enemy trial
			/// can return it.
			/// </summary>
			private static void PlaceOnOpenTile(List<EnemyPosition> placements, List<Vector2> taken, string type) {
				if (GodControl.openTiles.Count == 0) return;
				Vector2 tile = TakeRandomOpenTile();
				taken.Add(tile);
				AddEnemyPosition(placements, tile, type);
			}

			/// <summary>
			/// Every enemy counts as untagged. Blocking enemies also tag their tile "enemy" and
			/// leave openTiles, while spotlights leave both unchanged.
			/// </summary>
			private static void RegisterEnemy(GameObject enemy, Vector2 tile, bool blocksTile) {
				GodControl.enemies.Add(enemy.transform);
				GodControl.untaggedEnemies.Add(enemy.transform);
				if (!blocksTile) return;
				GodControl.map[(int)tile.x, (int)tile.y] = "enemy";
				RemoveOpenTile(tile);
			}

			/// <summary>
			/// Adds a facade and edge cap for one exposed side and groups it by outward direction
			/// and grid line. edges and exteriorWalls grow together, so edgeIndex finds the
			/// matching exterior wall group. Then adds one wall segment per storey below and an
			/// ambient-occlusion strip at ground level.
			/// </summary>
			private void AddExteriorWall(GameObject facadePrefab, Vector3 position, float yaw, Vector2 direction, int line, string axis, Transform capParent, List<BuildingEdge> edges, List<GameObject> exteriorWalls) {
				Quaternion rotation = Quaternion.Euler(0, yaw, 0);
				Transform facade = ((GameObject)Object.Instantiate(facadePrefab, position, rotation)).transform;
				Transform cap = ((GameObject)Object.Instantiate(owner.buildingEdgeCapPrefab, position, rotation)).transform;
				cap.parent = capParent;
				BuildingEdge edge = null;
				int edgeIndex = 0;
				for (int e = 0; e < edges.Count; e++) {
					if (edges[e].dir == direction && edges[e].pos == line) {
						edge = edges[e];
						edgeIndex = e;
						break;
					}
				}
				if (edge == null) {
					edge = new BuildingEdge();
					edge.dir = direction;
					edge.pos = line;
					// The inside normal points back into the building, opposite the side's outward
					// direction.
					edge.insideNormal = new Vector3(-direction.x, 0, -direction.y);
					edge.gameObject = new GameObject();
					edge.gameObject.layer = 9;
					edge.gameObject.transform.parent = owner.wallContainer.transform;
					edge.gameObject.name = "Building Edge " + axis + line;
					edges.Add(edge);
					GameObject exterior = new GameObject();
					exteriorWalls.Add(exterior);
					edgeIndex = exteriorWalls.Count - 1;
					exterior.name = "Exterior Wall " + axis + line;
				}
				facade.parent = edge.gameObject.transform;
				for (int floor = 0; floor < owner.floorHeight; floor++) {
					Transform storey = ((GameObject)Object.Instantiate(owner.buildingWallPrefab, new Vector3(position.x, -floor * owner.buildingWallHeight, position.z), rotation)).transform;
					storey.parent = exteriorWalls[edgeIndex].transform;
				}
				Transform ambientOcclusion = ((GameObject)Object.Instantiate(owner.buildingAOPrefab, new Vector3(position.x, -owner.floorHeight * owner.buildingWallHeight + 0.01f, position.z), rotation)).transform;
				ambientOcclusion.parent = owner.aoContainer.transform;
			}
		}
	}
}
