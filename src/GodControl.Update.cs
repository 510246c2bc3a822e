/*
 * Places blocks and gadget boxes on the level's tile grid and runs the per-frame game loop for a
 * `GodControl`. `PlaceBlock` checks the requested tile against the `map` grid, physics linecasts,
 * the hero spawn, the boss and "Laser" enemies, and may move the placement to a nearby tile.
 * `Update` works in a fixed order: pause and time scale first, then trap hits on guards and
 * thieves, then objective progress, then the escape to victory at the start flag, and finally the
 * level-to-level transition three seconds after victory or defeat. Most of its state is shared
 * through static fields on `PlayerControl`, `LevelControl`, `TransitionControl`,
 * `ChallengeControl` and `BossControl`, and through the `enemies`, `traps` and sequence lists.
 * Save-and-quit runs after the rest and is not gated by `initializing`.
 */
using UnityEngine;
using System;
using UnityScript.Lang;
using UnityScript;
using System.Collections.Generic;
public partial class GodControl : MonoBehaviour
{
	/// <summary>
	/// Returns true and spawns an object only when a placement tile is accepted; an empty `gadget`
	/// spawns a plain block, any other value spawns a gadget box carrying that item.
	/// </summary>
	public virtual bool PlaceBlock(UnityEngine.Vector2 tile, string gadget)
	{
		int index;
		Transform newObject= default(Transform);
		UnityEngine.GameObject block= default(GameObject);
		GadgetBoxControl gbc= default(GadgetBoxControl);
		TileTracker tt= default(TileTracker);
		BlockControl bc= default(BlockControl);
		// Stays false when the tile is blocked and no nearby tile qualifies, or when a laser sits
		// on the chosen tile.
		bool placeBlock = false;
		
		/////////////////////////////
		//DONT COLLIDE WITH PLAYERS//
		/////////////////////////////
		
		if (endingLevel == 2)
		{
			// On the boss level, a tile within 2.5 units of the boss on the x/z plane is refused
			// outright, with no search for a nearby tile.
			if ((tile - new UnityEngine.Vector2(cBoss.transform.position.x, cBoss.transform.position.z)).magnitude < 2.5)
			{
				placeBlock = false;
				return placeBlock;
			}
		}
		// The requested tile is unusable if its centre is the hero spawn, its `map` entry is not
		// "air", or a linecast from height 0.5 to 5 over its centre hits layer mask 8192; in that
		// case neighbours are tried instead.
		if (((tile + (UnityEngine.Vector2.one * 0.5f) - heroSpawnPosition).magnitude < 0.1f || map[(int)tile.x, (int)tile.y] != "air" || Physics.Linecast(new UnityEngine.Vector3(tile.x + 0.5f, 0.5f, tile.y + 0.5f), new UnityEngine.Vector3(tile.x + 0.5f, 5, tile.y + 0.5f), 8192)))
		{
			// Offsets are tried in order: the four orthogonal neighbours at distance 1, then at
			// distance 2, then the four diagonals, and the first one that passes wins.
			Vector2[] nearbyTiles = new UnityEngine.Vector2[]{new UnityEngine.Vector2(1, 0), new UnityEngine.Vector2(-1, 0), new UnityEngine.Vector2(0, 1), new UnityEngine.Vector2(0, -1), new UnityEngine.Vector2(2, 0), new UnityEngine.Vector2(-2, 0), new UnityEngine.Vector2(0, 2), new UnityEngine.Vector2(0, -2), new UnityEngine.Vector2(1, 1),  new UnityEngine.Vector2(-1, 1), new UnityEngine.Vector2(1, -1), new UnityEngine.Vector2(-1, -1)};
			for (index = 0; index < Extensions.get_length(nearbyTiles); index++)
			{
				// A neighbour qualifies only if the line from it to the hero is clear of mask 256,
				// the line from the original tile to above it is clear of mask 8192, it is not the
				// spawn, it lies inside `levelWidth` by `levelHeight`, and it is "air". The bounds
				// tests come before the `map` lookup, so `&&` short-circuiting keeps the index in
				// range.
				if (!(Physics.Linecast(new UnityEngine.Vector3(tile.x + 0.5f + nearbyTiles[index].x, 0.5f, tile.y + 0.5f + nearbyTiles[index].y), new UnityEngine.Vector3(myScript.hero.transform.position.x, 0.5f, myScript.hero.transform.position.z), 256)) && !(Physics.Linecast(new UnityEngine.Vector3(tile.x + 0.5f, 0.5f, tile.y + 0.5f), new UnityEngine.Vector3(tile.x + 0.5f + nearbyTiles[index].x, 5, tile.y + 0.5f + nearbyTiles[index].y), 8192)) && !((tile + nearbyTiles[index] + (UnityEngine.Vector2.one * 0.5f) - heroSpawnPosition).magnitude <= 0.1f) && !(Mathf.Floor(tile.x + nearbyTiles[index].x) < 0) && !(Mathf.Floor(tile.x + nearbyTiles[index].x) >= levelWidth) && !(Mathf.Floor(tile.y + nearbyTiles[index].y) < 0) && !(Mathf.Floor(tile.y + nearbyTiles[index].y) >= levelHeight) && map[(int)(tile.x + nearbyTiles[index].x), (int)(tile.y + nearbyTiles[index].y)] == "air")
				{
					// From here on `tile` is the shifted position, so the laser check, `lastBlock`
					// and the spawn position all use the neighbour.
					tile = tile + nearbyTiles[index];
					placeBlock = true;
					break;
				}
			}
		}
		else
		{
			placeBlock = true;
		}
		
		// The laser scan runs only on an "air" tile; if no neighbour was found and the original
		// tile is not air, `placeBlock` is already false.
		if (map[(int)tile.x, (int)tile.y] == "air")
		{
			for (index = 0; index < enemies.Count; index++)
			{
				newObject = enemies[index];
				if (newObject.tag == "Laser")
				{
					// Laser positions are floored to a tile, e.g. a laser at x 3.7, z 5.2 becomes
					// (3, 5) and blocks a placement on tile (3, 5).
					if (new UnityEngine.Vector2(Mathf.Floor(newObject.position.x), Mathf.Floor(newObject.position.z)) == tile)
					{
						placeBlock = false;
					}
				}
			}
		}
		
		/////////////
		//FOR REAL//
		/////////////
		
		if (placeBlock)
		{
			// Records the tile that was actually used, which may differ from the one passed in.
			lastBlock = tile;
			if (gadget == string.Empty)
			{
				// Plain blocks are spawned at ground height through `ParticleGod`, centred on the
				// tile by the 0.5 offsets.
				block = ParticleGod.Instantiate(blockPrefab, new UnityEngine.Vector3(tile.x + 0.5f, (float)0, tile.y + 0.5f), Quaternion.identity);
			}
			else
			{
				block = (GameObject)GameObject.Instantiate(gadgetBoxPrefab, new UnityEngine.Vector3(tile.x + 0.5f, 0.5f, tile.y + 0.5f), Quaternion.identity);
				gbc = (GadgetBoxControl)block.GetComponent(typeof(GadgetBoxControl));
				gbc.myItem = gadget;
				// The charge is read from the currently selected inventory slot, so
				// `PlayerControl.selectedGadget` must point at the gadget being placed.
				gbc.charge = PlayerControl.inventory[PlayerControl.selectedGadget].charge;
				gbc.SetMaterial();
				UnityEngine.Vector3 graphicPosition = gbc.myGraphic.localPosition;
				// The box's graphic starts at local height 4 above the box.
				graphicPosition.y = 4;
				gbc.myGraphic.localPosition = graphicPosition;
				
				// A `BlockControl` is added at runtime and wired to the box's graphic, audio
				// source and child light.
				bc = (BlockControl)block.AddComponent(typeof(BlockControl));
				bc.placementSmooth = 10;
				bc.myGraphic = gbc.myGraphic;
				bc.fallSound = (AudioSource)block.GetComponent(typeof(AudioSource));
				bc.myLight = (Light)block.GetComponentInChildren(typeof(Light));
				((GadgetScannerControl)block.GetComponent(typeof(GadgetScannerControl))).activated = true;
				// A "tagger" box is remembered in `tagBox`; every other gadget box is registered
				// as mandatory with `InterfaceControl`.
				if (gadget == "tagger")
				{
					tagBox = gbc.myGraphic.transform;
				}
				else
				{
					InterfaceControl.mandatoryBoxes.Add(gbc.myGraphic);
					gbc.mandatory = true;
				}
				// The tracker covers just this one tile, with a value of 0.
				tt = (TileTracker)block.AddComponent(typeof(TileTracker));
				tt.tiles = new UnityEngine.Vector2[]{tile};
				tt.value = 0;
			}
			((BlockControl)block.GetComponent(typeof(BlockControl))).hero = hero.transform;
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Nearly all game logic is skipped while `initializing` is set; only the save-and-quit
	/// handling at the end runs every frame.
	/// </summary>
	public virtual void Update()
	{
		bool boolean= true;
		if (!(initializing))
		{
			if (paused)
			{
				// `unpauseTicker` counts frames since unpausing, capped at 10, and is reset to 0
				// for as long as the game is paused.
				unpauseTicker = 0;
				Screen.lockCursor = false;
			}
			else
			{
				unpauseTicker += 1;
				if (unpauseTicker > 10)
				{
					unpauseTicker = 10;
				}
				Screen.lockCursor = true;
			}
			// Counts down in scaled time and wraps back to 1 each time it reaches zero.
			unusedAssetTimer -= Time.deltaTime;
			if (unusedAssetTimer <= 0)
			{
				unusedAssetTimer = 1;
			}
			
			// Advances once per frame, not per second, so its rate depends on the frame rate.
			blockTeleportTimer += 1;
			
			int index;
			int i;
			int y;
			Transform enemy= default(Transform);
			UnityEngine.Vector2 truePosition = default(Vector2);
			UnityEngine.Vector2 distance = default(Vector2);
			GuardControl gc;
			
			//happens regardless of pause or pregame
			realDeltaTime = Time.realtimeSinceStartup - lastFrameTime;
			// `realDeltaTime` uses the unscaled real-time clock, so it stays nonzero while
			// `Time.timeScale` is 0; the time-scale and scanline lerps below depend on that.
			lastFrameTime = Time.realtimeSinceStartup;
			// The challenge clock runs only while the hero is spawned and alive, the elevator
			// platform is at position 0 and the level is still "playing".
			if (PlayerControl.spawned && ElevatorControl.platformPosition == 0 && PlayerControl.health > 0 && levelStatus == "playing")
			{
				challengeTimer += Time.deltaTime;
			}
			
			//setup combine children
			CombineInstance[] combine;
			GameObject go;
			MeshFilter[] meshFilters;
			MeshFilter meshFilter;
			// The flag makes cluster setup run once; each obstacle and wall cluster gets
			// `CombineChildren` and `NoShadows` components.
			if (!setupClusters)
			{
				setupClusters = true;
				combine = null;
				go = null;
				meshFilters = null;
				meshFilter = null;
				
				if (!(allObstacleClusters == null))
				{
					for (index = 0; index < allObstacleClusters.Count; index++)
					{
						go = allObstacleClusters[index];
						meshFilters = go.GetComponentsInChildren<MeshFilter>();
						combine = new CombineInstance[Extensions.get_length(meshFilters)];
						i = 0;
						go.AddComponent(typeof(CombineChildren));
						go.AddComponent(typeof(NoShadows));
					}
				}
				
				if (!(allWallClusters == null))
				{
					for (index = 0; index < allWallClusters.Count; index++)
					{
						go = allWallClusters[index];
						go.AddComponent(typeof(CombineChildren));
						go.AddComponent(typeof(NoShadows));
					}
				}
			}
			
			//end setup
			
			//round display
			if (!(roundDisplayTimer >= 10))
			{
				// `roundDisplayTimer` stops advancing at 10 seconds, which also freezes the fades
				// below.
				roundDisplayTimer += Time.deltaTime;
				// In "building" mode the floor caption fades in at 0.5 per second between 2 and 7
				// seconds, reaching full alpha after 2 seconds (at 4 s), then fades out at the
				// same rate after 7 seconds.
				if (LevelControl.gameType == "building")
				{
					if (!(roundDisplayTimer <= 7))
					{
						floorDisplayAlpha -= Time.deltaTime * 0.5f;
						if (floorDisplayAlpha < 0)
						{
							floorDisplayAlpha = (float)0;
						}
					}
					else if (!(roundDisplayTimer <= 2))
					{
						floorDisplayAlpha += Time.deltaTime * 0.5f;
						if (floorDisplayAlpha > 1)
						{
							floorDisplayAlpha = 1;
						}
					}
				}
				// In "campaign" mode the building caption fades in from 1 second and out after 6,
				// and the floor caption fades in from 2 seconds and out after 7. Fade-outs run at
				// 0.75 per second, so going from full alpha to 0 takes about 1.33 seconds.
				if (LevelControl.gameType == "campaign")
				{
					if (!(roundDisplayTimer <= 6))
					{
						buildingDisplayAlpha -= Time.deltaTime * 0.75f;
						if (buildingDisplayAlpha < 0)
						{
							buildingDisplayAlpha = (float)0;
						}
					}
					else if (!(roundDisplayTimer <= 1))
					{
						buildingDisplayAlpha += Time.deltaTime * 0.5f;
						if (buildingDisplayAlpha > 1)
						{
							buildingDisplayAlpha = 1;
						}
					}
					if (!(roundDisplayTimer <= 7))
					{
						floorDisplayAlpha -= Time.deltaTime * 0.75f;
						if (floorDisplayAlpha < 0)
						{
							floorDisplayAlpha = (float)0;
						}
					}
					else if (!(roundDisplayTimer <= 2))
					{
						floorDisplayAlpha += Time.deltaTime * 0.5f;
						if (floorDisplayAlpha > 1)
						{
							floorDisplayAlpha = 1;
						}
					}
				}
			}
			// Counts down to zero and is clamped there.
			if (upgradeTextTimer > 0)
			{
				upgradeTextTimer -= Time.deltaTime;
				if (upgradeTextTimer < 0)
				{
					upgradeTextTimer = 0;
				}
			}
			
			//pause screen
			if (cInput.GetButtonDown("Pause") || Input.GetKeyDown(KeyCode.Escape))
			{
				// The pause toggle is ignored while `konamiCodeIndex` is 8 or more. Unpausing is
				// always allowed, but pausing needs no active transition and `endingLevel` other
				// than 3.
				if (MenuControllerControl.konamiCodeIndex < 8)
				{
					if (paused)
					{
						paused = false;
					}
					else if (TransitionControl.transitionAction == string.Empty)
					{
						if (!(endingLevel == 3))
						{
							paused = true;
						}
					}
				}
			}
			if (paused)
			{
				// The target scale stays at its current value while a transition is running, even
				// when paused.
				if (gTimeScale != 0 && TransitionControl.transitionAction == string.Empty)
				{
					gTimeScale = 0;
				}
			}
			else
			{
				gTimeScale = 1;
			}
			// Slowing down, or being within 0.05 of the target, snaps at once; speeding up eases
			// in by 6 × `realDeltaTime` per frame. For example, from 0 at 60 fps the first frame
			// gives 0.1, and the scale snaps to 1 once it passes 0.95.
			if (Mathf.Abs(Time.timeScale - gTimeScale) < 0.05 || Time.timeScale > gTimeScale)
			{
				Time.timeScale = gTimeScale;
			}
			else
			{
				Time.timeScale = Mathf.Lerp(Time.timeScale, gTimeScale, 6 * realDeltaTime);
			}
			// Scanlines fade toward full alpha only while time is fully stopped, using real time
			// so they still animate.
			if (Time.timeScale == 0)
			{
				scanlineAlpha = Mathf.Lerp(scanlineAlpha, 1, 4 * realDeltaTime);
			}
			else
			{
				scanlineAlpha = Mathf.Lerp(scanlineAlpha, 0, 4 * realDeltaTime);
			}
			//end pause screen
			
			//dynamic ssao
			if (VideoOptionsControl.SSAO)
			{
				// `boolean` still holds its initial true here, so the else branch turns SSAO off
				// only when it is currently on.
				if (!(ssao.enabled))
				{
					ssao.enabled = true;
				}
			}
			else if (ssao.enabled == boolean)
			{
				ssao.enabled = false;
			}
			
			//PRE-GAME//
			
			//boss behavior
			Transform newTrap = default(Transform);
			Transform nearbyEnemy = default(Transform);
			// On the boss level, outside stages 2 and 5, traps within 1.5 units of the boss or
			// with `killTimer` above 7 explode and are removed.
			if (endingLevel == 2 && cBoss != null && BossControl.currentStage != 2 && BossControl.currentStage != 5)
			{
				for (index = 0; index < traps.Count; index++)
				{
					newTrap = traps[index];
					if (new UnityEngine.Vector2(cBoss.transform.position.x - newTrap.position.x, cBoss.transform.position.z - newTrap.position.z).magnitude < 1.5 || ((TrapControl)newTrap.GetComponent(typeof(TrapControl))).killTimer > 7)
					{
						// Decrementing after `RemoveAt` keeps the element that shifted into this
						// slot from being skipped.
						traps.RemoveAt(index);
						ParticleGod.Instantiate(TrapControl.explodeEffect, newTrap.position, Quaternion.identity);
						// The trap goes back to `ParticleGod` together with the prefab recorded in
						// its `PooledParticleControl`.
						ParticleGod.Destroy(newTrap.gameObject, ((PooledParticleControl)newTrap.gameObject.GetComponent(typeof(PooledParticleControl))).myPrefab);
						index--;
					}
				}
			}
			UnityEngine.Vector2 DistanceBetweenThiefAndTrap = default(Vector2);
			bool superMode = default(bool);
			int trapTriggered = default(int);
			ThiefControl tc = default(ThiefControl);
			for (index = 0; index < enemies.Count; index++)
			{
				enemy = enemies[index];
				// Destroyed or inactive enemies are pruned here, with index-- for the same reason;
				// entries later in the list may not be pruned yet when the inner loops read them.
				if (enemy == null || !(enemy.gameObject.activeSelf))
				{
					enemies.RemoveAt(index);
					index--;
				}
				else
				{
					// A guard or thief within 1 unit of a trap sets it off; every guard or thief
					// within 2.5 units of that trap is then affected.
					if (enemy.tag == "Guard" || enemy.tag == "Thief")
					{
						for (i = 0; i < traps.Count; i++)
						{
							newTrap = traps[i];
							if (new UnityEngine.Vector2(enemy.position.x - newTrap.position.x, enemy.position.z - newTrap.position.z).magnitude < 1)
							{
								superMode = false;
								trapTriggered = 0;
								for (y = 0; y < enemies.Count; y++)
								{
									nearbyEnemy = enemies[y];
									if (nearbyEnemy != null && (nearbyEnemy.tag == "Guard" || nearbyEnemy.tag == "Thief"))
									{
										DistanceBetweenThiefAndTrap = new UnityEngine.Vector2(nearbyEnemy.position.x - newTrap.position.x, nearbyEnemy.position.z - newTrap.position.z);
										if (DistanceBetweenThiefAndTrap.magnitude < 2.5)
										{
											if (nearbyEnemy.tag == "Guard")
											{
												gc = (GuardControl)nearbyEnemy.gameObject.GetComponent(typeof(GuardControl));
												// Guards are stunned with a timer of 10 and the
												// timer is registered with `InterfaceControl`.
												gc.stunTimer = 10;
												InterfaceControl.AddTimer(nearbyEnemy, gc);
											}
											else
											{
												// During boss stage 2, a caught thief within 2.75
												// units of the boss, or a trap exploding within 2
												// units of it, advances the boss to stage 3.
												if (endingLevel == 2 && BossControl.currentStage == 2)
												{
													if (!((nearbyEnemy.position - cBoss.transform.position).magnitude >= 2.75))
													{
														BossControl.currentStage = 3;
													}
												}
												// Only thieves are counted, so the stun unlock below
												// needs two or more thieves caught by the same trap.
												trapTriggered += 1;
												tc = (ThiefControl)nearbyEnemy.gameObject.GetComponent(typeof(ThiefControl));
												tc.hitTrap = true;
												if (tc.superMode)
												{
													superMode = true;
												}
													
											}
										}
									}
								}
								if (trapTriggered >= 2)
								{
									UnlockControl.UnlockOperation("MANDATORY: Stun");
								}
								// The trap is removed with `i--` for the same reason as above,
								// before its effects are resolved.
								traps.RemoveAt(i);
								i--;
								ParticleGod.Instantiate(TrapControl.explodeEffect, newTrap.position, Quaternion.identity);
								if (endingLevel == 2 && BossControl.currentStage == 2)
								{
									if (!((newTrap.position - cBoss.transform.position).magnitude >= 2))
									{
										BossControl.currentStage = 3;
									}
								}
								
								// A trap standing on a tile listed in `TileTrapControl.trapTiles`
								// switches floor traps into super mode, unless `alphaVersion` is
								// set; `whiteSuper` is also set if any caught thief was in super
								// mode.
								if (TileTrapControl.trapTiles.IndexOf(new UnityEngine.Vector2(Mathf.Floor(newTrap.transform.position.x), Mathf.Floor(newTrap.transform.position.z))) != -1)
								{
									if (!(AlphaVersionControl.alphaVersion))
									{
										UnlockControl.UnlockOperation("SQUAD: Floor Trap + Sensor Bomb");
										TileTrapControl.superMode = true;
										if (superMode)
										{
											TileTrapControl.whiteSuper = true;
										}
									}
								}
								
								// These traps are removed with `Object.Destroy`, not returned to
								// `ParticleGod` as in the boss loop.
								UnityEngine.Object.Destroy(newTrap.gameObject);
							}
						}
					}
				}
			}
			//end boss behavior
			
			//food collection
			if (!(stolenObstacles < totalObstacles * burglaryGoal))
			{
				// For example, with 20 `totalObstacles` and a `burglaryGoal` of 0.5,
				// `foodComplete` becomes true at 10 stolen. The flag is only ever set here, never
				// cleared.
				foodComplete = true;
			}
			
			boolean = false;
			// `boolean` is reused to mark mashy-smashy operations, which count as having an
			// objective even when `objective` is "none".
			if (LevelControl.gameType == "operation" && ChallengeControl.selectedOperation.mashySmashyMode)
			{
				boolean = true;
			}
			
			//objective //taking tasks
			if (!(objectiveComplete) && (!(objective == "none") || boolean))
			{
				if (objective == "key")
				{
					distance = new UnityEngine.Vector2(hero.transform.position.x - key.transform.position.x, hero.transform.position.z - key.transform.position.z);
					// `grabbingKey` is cleared near the end of every frame, so the grab only
					// counts on the frame it was set.
					if (!(distance.magnitude >= 1) && !(PlayerControl.teleporting) && PlayerControl.spawned && PlayerControl.grabbingKey)
					{
						UnityEngine.Object.Destroy(key);
						objectiveComplete = true;
						PlayerControl.lightMode = "steal";
					}
				}
				else if (objective == "sequence")
				{
					if (sequenceSpawnPositions.Count > 0 && PlayerControl.spawned && !(PlayerControl.teleporting))
					{
						truePosition = new UnityEngine.Vector2(Mathf.Floor(hero.transform.position.x), Mathf.Floor(hero.transform.position.z));
						// The two sequence lists are consumed from the end in step. The current
						// target is the last entry, and stepping on its floored tile turns that
						// pad off, pops both lists and lights the next pad red.
						if (truePosition == sequenceSpawnPositions[sequenceSpawnPositions.Count - 1])
						{
							TutorialControl.CloseTutorial("sequence start");
							((SequencePadControl)sequenceTargets[sequenceTargets.Count - 1].GetComponent(typeof(SequencePadControl))).mode = "off";
							sequenceTargets.RemoveAt(sequenceTargets.Count - 1);
							sequenceSpawnPositions.RemoveAt(sequenceSpawnPositions.Count - 1);
							if (sequenceSpawnPositions.Count == 0)
							{
								objectiveComplete = true;
							}
							else
							{
								((SequencePadControl)sequenceTargets[sequenceTargets.Count - 1].GetComponent(typeof(SequencePadControl))).mode = "red";
							}
						}
					}
					else if (sequenceSpawnPositions.Count == 0)
					{
						objectiveComplete = true;
					}
				}
				else if (objective == "tag")
				{
					if (untaggedEnemies.Count == 0)
					{
						objectiveComplete = true;
					}
				}
				// In mashy-smashy operations, completion also requires every enemy to be tagged,
				// whatever `objective` says.
				if (LevelControl.gameType == "operation" && ChallengeControl.selectedOperation.mashySmashyMode)
				{
					if (untaggedEnemies.Count == 0)
					{
						objectiveComplete = true;
					}
				}
			}
			else
			{
				bool bossDefeated = false;
				if (endingLevel == 2 && BossControl.currentStage == 5)
				{
					bossDefeated = true;
				}
				// The escape opens when the food goal is met on a non-boss level, or when the boss
				// has reached stage 5.
				if ((!(stolenObstacles < totalObstacles * burglaryGoal) && endingLevel != 2) || bossDefeated)
				{
					distance = new UnityEngine.Vector2(hero.transform.position.x - startFlag.transform.position.x, hero.transform.position.z - startFlag.transform.position.z);
					if (!(distance.magnitude >= 0.7f))
					{
						if (levelStatus == "playing")
						{
							// Victory needs the hero within 0.7 units of the start flag, spawned,
							// visible, not teleporting and carrying no dropped mandatories, plus a
							// "Steal" press; it is never granted when `endingLevel` is 3.
							if (PlayerControl.spawned && PlayerControl.invisibility == 0 && !(PlayerControl.teleporting) && PlayerControl.droppedMandatories == 0)
							{
								if (cInput.GetButtonDown("Steal"))
								{
									if (!(endingLevel == 3))
									{
										levelStatus = "victory";
										
										// Campaign unlocks are checked only when `currentFloor` is
										// 1, keyed on `buildingsCompleted` of 2 or 4, otherwise on
										// the boss level.
										if (LevelControl.gameType == "campaign" && LevelControl.cBuilding.currentFloor == 1)
										{
											if (LevelControl.cCampaign.buildingsCompleted == 2)
											{
												UnlockControl.UnlockOperation("CLASSIC: Normal");
											}
											else if (LevelControl.cCampaign.buildingsCompleted == 4)
											{
												UnlockControl.UnlockOperation("CLASSIC: Hard");
											}
											else if (endingLevel == 2)
											{
												UnlockControl.UnlockOperation("CLASSIC: Boss Run");
												if (LevelControl.cCampaign.startingDifficulty >= 0.56f)
												{
													UnlockControl.UnlockOperation("ELITE: FPS");
												}
											}
										}
										
										boolean = false;
										if (LevelControl.gameType == "campaign" || LevelControl.gameType == "operation")
										{
											// A no-damage clear adds 0.25 to the campaign bonuses,
											// and `boolean` records that it happened for the
											// counter below.
											if (PlayerControl.noDamageClear)
											{
												LevelControl.cCampaign.bonuses += 0.25f;
												InterfaceControl.MakeBonus("BONUS:  no damage");
												boolean = true;
											}
										}
										if ((LevelControl.gameType == "campaign" || LevelControl.gameType == "operation"))
										{
											// The counter only grows on clears that are both
											// max-food and no-damage and is reset by any other
											// clear, so four such clears in a row give the unlock.
											if (maxFood && boolean != false)
											{
												LevelControl.cCampaign.maxFoodNoDamageCounter += 1;
												if (LevelControl.cCampaign.maxFoodNoDamageCounter >= 4)
												{
													UnlockControl.UnlockOperation("ELITE: Fragility");
												}
											}
											else
											{
												LevelControl.cCampaign.maxFoodNoDamageCounter = 0;
											}
										}
										if (LevelControl.gameType == "challenge")
										{
											// Best times are stored per challenge title, and a new
											// time replaces the stored one only when it is lower.
											if (JSONPlayerPrefs.HasKey("challenge_" + ChallengeControl.selectedChallenge.title))
											{
												if (!(challengeTimer >= JSONPlayerPrefs.GetFloat("challenge_" + ChallengeControl.selectedChallenge.title)))
												{
													JSONPlayerPrefs.SetFloat("challenge_" + ChallengeControl.selectedChallenge.title, challengeTimer);
													ChallengeControl.selectedChallenge.fastestTime = challengeTimer;
													InterfaceControl.newBestTime = true;
												}
											}
											else
											{
												JSONPlayerPrefs.SetFloat("challenge_" + ChallengeControl.selectedChallenge.title, challengeTimer);
												ChallengeControl.selectedChallenge.fastestTime = challengeTimer;
												// On the first clear of any of the three listed
												// titles, the unlock is granted once all three have
												// stored times.
												if (new System.Collections.Generic.List<string>(new string[]{"Catherine", "Zeta", "Jones"}).IndexOf(ChallengeControl.selectedChallenge.title) != -1)
												{
													if (JSONPlayerPrefs.HasKey("challenge_Catherine") && JSONPlayerPrefs.HasKey("challenge_Zeta") && JSONPlayerPrefs.HasKey("challenge_Jones"))
													{
														UnlockControl.UnlockOperation("SQUAD: Laser + Sliding Wall");
													}
												}
											}
										}
										float score= default(float);
										if (LevelControl.gameType == "operation" && ChallengeControl.selectedOperation.cLevelIndex == ChallengeControl.selectedOperation.levels.Count - 1)
										{
											// The score is computed on the final operation level
											// only; for example, `cLevelIndex` 5 with bonuses 0.5
											// and `multiplier` 2 gives (3 + 0.5) × 2 = 7, and it
											// is stored only if it beats the saved high score.
											score = (((ChallengeControl.selectedOperation.cLevelIndex + 1) / 2) + LevelControl.cCampaign.bonuses) * ChallengeControl.selectedOperation.multiplier;
											if (JSONPlayerPrefs.HasKey("operation_score_" + ChallengeControl.selectedOperation.title))
											{
												if (!(score <= JSONPlayerPrefs.GetFloat("operation_score_" + ChallengeControl.selectedOperation.title)))
												{
													JSONPlayerPrefs.SetFloat("operation_score_" + ChallengeControl.selectedOperation.title, score);
													ChallengeControl.selectedOperation.highScore = score;
												}
											}
											else
											{
												JSONPlayerPrefs.SetFloat("operation_score_" + ChallengeControl.selectedOperation.title, score);
												ChallengeControl.selectedOperation.highScore = score;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			
			//reset stuff
			if (PlayerControl.grabbingKey)
			{
				PlayerControl.grabbingKey = false;
			}
			
			// The outcome is held for 3 seconds before a transition starts; most branches check
			// for an empty `transitionAction` so they act only once.
			if (levelStatus == "defeat" || levelStatus == "victory")
			{
				resetTimer += Time.deltaTime;
				if (resetTimer > 3)
				{
					if (LevelControl.gameType == "single")
					{
						if (TransitionControl.transitionAction == string.Empty)
						{
							// In "single" mode, a defeat reshuffles into a new game (regenerating
							// the difficulty first when `autoDifficulty` is set), while a victory
							// returns to the menu.
							if (LevelControl.cLevel.autoDifficulty)
							{
								levelScript.MakeLevelDifficulty(LevelControl.cLevel.levelWidth, LevelControl.cLevel.levelHeight, LevelControl.cLevel.difficulty);
							}
							if (levelStatus == "defeat")
							{
								TransitionControl.loadingText = "shuffling";
								TransitionControl.transitionAction = "game";
							}
							else
							{
								TransitionControl.transitionAction = "menu";
							}
						}
					}
					else if (LevelControl.gameType == "building")
					{
						if (levelStatus == "defeat")
						{
							if (TransitionControl.transitionAction == string.Empty)
							{
								TransitionControl.transitionAction = "menu";
							}
						}
						else
						{
							if (TransitionControl.transitionAction == string.Empty)
							{
								// A building victory moves to the next floor and returns to the
								// menu once `currentFloor` reaches the floor count.
								LevelControl.cBuilding.currentFloor += 1;
								if (LevelControl.cBuilding.currentFloor == LevelControl.cBuilding.floors)
								{
									TransitionControl.transitionAction = "menu";
								}
								else
								{
									levelScript.MakeBuildingLevel();
									TransitionControl.loadingText = "shuffling";
									TransitionControl.transitionAction = "game";
								}
							}
						}
					}
					else if (LevelControl.gameType == "campaign")
					{
						if (levelStatus == "defeat")
						{
							if (TransitionControl.transitionAction == string.Empty)
							{
								TransitionControl.transitionAction = "stats";
							}
						}
						else
						{
							if (TransitionControl.transitionAction == string.Empty)
							{
								// When the last floor is cleared, the campaign finishes the
								// building, raises difficulty by 0.15, builds the next one and
								// shows an intermission; `currentBuildingNumber` then indexes the
								// building just made.
								LevelControl.cBuilding.currentFloor += 1;
								LevelControl.cCampaign.floorsCompleted += 1;
								if (LevelControl.cBuilding.currentFloor == LevelControl.cBuilding.floors)
								{
									LevelControl.cCampaign.buildingsCompleted += 1;
									LevelControl.cCampaign.currentDifficulty += 0.15f;
									levelScript.MakeCampaignBuilding();
									currentBuildingNumber = LevelControl.cCampaign.buildingsCompleted - 1;
									newBuilding = true;
									TransitionControl.transitionAction = "intermission";
									// Captions are set only for building counts 1, 3 and 4; any
									// other count keeps the previous `buildingCaption`.
									if (LevelControl.cCampaign.buildingsCompleted == 1)
									{
										TransitionControl.buildingCaption = 0;
									}
									else if (LevelControl.cCampaign.buildingsCompleted == 3)
									{
										TransitionControl.buildingCaption = 2;
									}
									else if (LevelControl.cCampaign.buildingsCompleted == 4)
									{
										TransitionControl.buildingCaption = 3;
									}
								}
								else
								{
									// On an ordinary floor advance, the floor number is
									// zero-based, e.g. `currentFloor` 3 gives `currentFloorNumber`
									// 2.
									currentBuildingNumber = LevelControl.cCampaign.buildingsCompleted;
									currentFloorNumber = LevelControl.cBuilding.currentFloor - 1;
									newBuilding = false;
									levelScript.MakeBuildingLevel();
									TransitionControl.transitionAction = "game";
									TransitionControl.loadingText = "loading";
								}
							}
						}
					}
					else if (LevelControl.gameType == "operation")
					{
						if (levelStatus == "defeat")
						{
							if (TransitionControl.transitionAction == string.Empty)
							{
								// An operation defeat resets the campaign multiplier and scores
								// without the operation's multiplier, saving the score only if it
								// is higher than the stored one.
								LevelControl.cCampaign.multiplier = 1;
								TransitionControl.transitionAction = "stats";
								float score = ((ChallengeControl.selectedOperation.cLevelIndex + 1) / 2) + LevelControl.cCampaign.bonuses;
								if (JSONPlayerPrefs.HasKey("operation_score_" + ChallengeControl.selectedOperation.title))
								{
									if (!(score <= JSONPlayerPrefs.GetFloat("operation_score_" + ChallengeControl.selectedOperation.title)))
									{
										JSONPlayerPrefs.SetFloat("operation_score_" + ChallengeControl.selectedOperation.title, score);
										ChallengeControl.selectedOperation.highScore = score;
									}
								}
								else
								{
									JSONPlayerPrefs.SetFloat("operation_score_" + ChallengeControl.selectedOperation.title, score);
									ChallengeControl.selectedOperation.highScore = score;
								}
							}
						}
						else
						{
							if (TransitionControl.transitionAction == string.Empty)
							{
								// Operation levels come in pairs per building. For example, with 6
								// levels, clearing index 1 makes the index 2, which is even, so a
								// new building and an intermission follow; reaching index 6 ends
								// the operation on the stats screen.
								ChallengeControl.selectedOperation.cLevelIndex = ChallengeControl.selectedOperation.cLevelIndex + 1;
								if (ChallengeControl.selectedOperation.cLevelIndex % 2 == 0)
								{
									LevelControl.cCampaign.buildingsCompleted = LevelControl.cCampaign.buildingsCompleted + 1;
								}
								if (ChallengeControl.selectedOperation.cLevelIndex == ChallengeControl.selectedOperation.levels.Count)
								{
									TransitionControl.transitionAction = "stats";
								}
								else
								{
									ChallengeControl.selectedOperation.SetLevel();
									if (ChallengeControl.selectedOperation.cLevelIndex % 2 == 0)
									{
										levelScript.MakeOperationBuilding();
										currentBuildingNumber = LevelControl.cCampaign.buildingsCompleted - 1;
										newBuilding = true;
										TransitionControl.transitionAction = "intermission";
									}
									else
									{
										levelScript.MakeBuildingLevel();
										TransitionControl.transitionAction = "game";
									}
								}
							}
						}
					}
					else if (LevelControl.gameType == "challenge")
					{
						if (levelStatus == "defeat")
						{
							if (TransitionControl.transitionAction == string.Empty)
							{
								// A challenge defeat regenerates a level of the same width and
								// height and starts again.
								levelScript.MakeLevel(LevelControl.cLevel.levelWidth, LevelControl.cLevel.levelHeight);
								TransitionControl.loadingText = "shuffling";
								TransitionControl.transitionAction = "game";
							}
						}
						else
						{
							TransitionControl.transitionAction = "menu";
						}
					}
					else if (LevelControl.gameType == "tutorial")
					{
						if (TransitionControl.transitionAction == string.Empty)
						{
							// The tutorial replays its level after a defeat and advances floor by
							// floor after each victory until the last floor is done.
							if (levelStatus != "victory")
							{
								levelScript.MakeTutorialLevel();
								TransitionControl.transitionAction = "game";
							}
							else
							{
								LevelControl.cBuilding.currentFloor += 1;
								if (LevelControl.cBuilding.currentFloor == LevelControl.cBuilding.floors)
								{
									TransitionControl.transitionAction = "menu";
								}
								else
								{
									levelScript.MakeTutorialLevel();
									TransitionControl.transitionAction = "game";
								}
							}
						}
					}
				}
			}
		}
		// `allowSaveAndQuit` is cleared at the end of this block, so other code has to set it
		// again every frame for save-and-quit to stay available.
		if (allowSaveAndQuit)
		{
			if (cInput.GetKey("Crouch"))
			{
				if (!(saveAndQuitTimer >= 1))
				{
					// Holding "Crouch" fills the timer at 1 / `saveAndQuitTime` per second, e.g. a
					// full hold of 2 seconds when `saveAndQuitTime` is 2; reaching 1 saves the
					// campaign and goes to the menu.
					saveAndQuitTimer += Time.deltaTime / saveAndQuitTime;
					if (!(saveAndQuitTimer < 1))
					{
						LevelControl.SaveCampaign();
						TransitionControl.transitionAction = "menu";
						didSaveAndQuit = true;
					}
				}
			}
			else if (!(didSaveAndQuit))
			{
				// Releasing drains the timer at the same rate, but not after the save has already
				// happened.
				saveAndQuitTimer -= Time.deltaTime / saveAndQuitTime;
				if (saveAndQuitTimer < 0)
				{
					saveAndQuitTimer = 0;
				}
			}
			allowSaveAndQuit = false;
		}
		else if (!(didSaveAndQuit))
		{
			// Without permission the timer drops straight to 0, unless the save has already
			// happened.
			saveAndQuitTimer = 0;
		}
	}
	public virtual void Main()
	{
	}
	[Serializable]
	internal sealed partial class LevelBuildRoutine : Boo.Lang.GenericGenerator<Coroutine>
	{
		/// <summary>
		/// The `GodControl` whose state each enumerator created by this routine works on.
		/// </summary>
		internal GodControl owner;
		
		public LevelBuildRoutine(GodControl self_)
		{
			this.owner = self_;
		}
		
		/// <summary>
		/// Each call returns a new enumerator bound to `owner`, so every enumeration starts from
		/// the beginning.
		/// </summary>
		public override System.Collections.Generic.IEnumerator<Coroutine> GetEnumerator()
		{
			return new GodControl.LevelBuildRoutine.LevelBuildEnumerator(owner);
		}
	}
}
