/*
 * Handles what happens when a grid tile's contents are stolen, smashed or teleported, and spawns
 * and removes ground holograms. Every method shares the static grid. map holds each tile's type
 * string. tileObjects holds a base object in layer 0 and an object stacked on it in layer 1.
 * openTiles lists free floor tiles. Stealing and smashing take a layer-1 object first if there is
 * one; otherwise they apply the base's pickup effects, clear every tile its TileTracker covers,
 * and hand the GameObject to an ObstacleSteal or ObstacleSmash component with its colliders
 * disabled. StealTile feeds score and charge through stolenObstacles, BreakTile counts
 * smashedFood, and MoveObstacle moves an object and whatever is stacked on it to a random open
 * tile.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class GodControl : MonoBehaviour
{
    /// <summary>
    /// Removes what stands on a tile and scores wall types. A layer-1 object is taken alone and
    /// leaves the base tile as "low wall". Otherwise the base is taken only if canTake survives the
    /// pickup checks. The scoring tail runs on every call, including out-of-range ones where points
    /// stays 0, so those add nothing. Objects stacked on covered tiles are stolen by nested calls,
    /// so each nested call scores its own object and applies its own doubling check.
    /// </summary>
    public static void StealTile(Vector2 tile)
    {
        ObstacleSteal stealEffect = null;
        TileTracker tileTracker = null;
        FurnitureShineControl furnitureShineControl = null;
        int index = default(int);
        Collider[] colliders = null;
        float points = default(float);
        // Tiles that are out of range, empty in layer 0 or typed "permawall" skip straight to the
        // scoring tail with points at 0.
        if (!(tile.x < 0) && !(tile.x >= levelWidth) && !(tile.y < 0) && !(tile.y >= levelHeight) && tileObjects[(int)tile.x, (int)tile.y, 0] != null && map[(int)tile.x, (int)tile.y] != "permawall")
        {
            // A stacked layer-1 object is stolen first; the base under it stays until a later call
            // reaches this tile with layer 1 empty.
            if (tileObjects[(int)tile.x, (int)tile.y, 1] != null)
            {
                tileTracker = (TileTracker)tileObjects[(int)tile.x, (int)tile.y, 1].GetComponent(typeof(TileTracker));
                if (tileTracker != null)
                {
                    // Only wall-type tiles count toward stolenObstacles and points, using the
                    // tracker's value; a tracker value of 3 adds 3 to both. A stacked object
                    // without a tracker is still removed but scores nothing.
                    if (map[(int)tile.x, (int)tile.y] == "low wall" || map[(int)tile.x, (int)tile.y] == "high wall" || map[(int)tile.x, (int)tile.y] == "double wall")
                    {
                        stolenObstacles = (int)(stolenObstacles + tileTracker.value);
                        points += tileTracker.value;
                    }
                }
                BreakCluster(tileObjects[(int)tile.x, (int)tile.y, 1]);
                // ObstacleSteal takes over the visual removal, using the particle effect and hero
                // transform set here; the grid slot is cleared right after, so later lookups no
                // longer see this object.
                stealEffect = (ObstacleSteal)tileObjects[(int)tile.x, (int)tile.y, 1].AddComponent(typeof(ObstacleSteal));
                stealEffect.particleEffect = myScript.obstacleStealParticleEffect;
                // Colliders on the object and all its children are disabled so the departing
                // object stops colliding while its effect plays.
                colliders = tileObjects[(int)tile.x, (int)tile.y, 1].GetComponentsInChildren<Collider>();
                for (int colliderIndex = 0; colliderIndex < colliders.Length; colliderIndex++)
                {
                    colliders[colliderIndex].enabled = false;
                }
                if (tileObjects[(int)tile.x, (int)tile.y, 1].GetComponent<Collider>() != null)
                {
                    tileObjects[(int)tile.x, (int)tile.y, 1].GetComponent<Collider>().enabled = false;
                }
                stealEffect.hero = staticHero.transform;
                tileObjects[(int)tile.x, (int)tile.y, 1] = null;
                // The base object is still there, so the tile is recorded as "low wall" rather
                // than "air" and is not added to openTiles.
                map[(int)tile.x, (int)tile.y] = "low wall";
            }
            else
            {
                // canTake starts true and is cleared by any pickup that cannot be claimed, which
                // leaves the object where it is.
                bool canTake = true;
                GadgetBoxControl gadgetBox = default(GadgetBoxControl);
                // A gadget box goes into the inventory when a slot is free. The code then treats
                // the last inventory entry as the new gadget and copies the box's mandatory flag
                // onto it.
                if (map[(int)tile.x, (int)tile.y] == "gadget")
                {
                    gadgetBox = (GadgetBoxControl)tileObjects[(int)tile.x, (int)tile.y, 0].GetComponent(typeof(GadgetBoxControl));
                    if (PlayerControl.inventory.Count < PlayerControl.inventorySlots)
                    {
                        myScript.gadgetBoxSound.Play();
                        heroScript.pickupGadget(gadgetBox.myItem);
                        PlayerControl.inventory[PlayerControl.inventory.Count - 1].mandatory = gadgetBox.mandatory;
                        // A mandatory gadget also carries over its stored charge, lowers the
                        // dropped-mandatory count and removes its marker from mandatoryBoxes. The
                        // marker must be listed there, because RemoveAt(-1) throws.
                        if (gadgetBox.mandatory)
                        {
                            PlayerControl.inventory[PlayerControl.inventory.Count - 1].charge = gadgetBox.charge;
                            PlayerControl.droppedMandatories--;
                            InterfaceControl.mandatoryBoxes.RemoveAt(InterfaceControl.mandatoryBoxes.IndexOf(gadgetBox.myGraphic.transform));
                        }
                    }
                    else
                    {
                        // With a full inventory the box stays: its shine control, if present, gets
                        // failTimer 1, and the inventory-full flag is raised.
                        furnitureShineControl = (FurnitureShineControl)gadgetBox.gameObject.GetComponent(typeof(FurnitureShineControl));
                        if (furnitureShineControl != null)
                        {
                            furnitureShineControl.failTimer = 1f;
                        }
                        PlayerControl.inventoryFull = true;
                        canTake = false;
                    }
                }
                // Health is always taken. The 0.25 "gluttony" bonus is granted only if health was
                // already at maxHealth before the pack is added, and only in campaign or operation
                // games.
                if (map[(int)tile.x, (int)tile.y] == "health")
                {
                    myScript.healthBoxSound.Play();
                    if (PlayerControl.health >= heroScript.maxHealth && (LevelControl.gameType == "campaign" || LevelControl.gameType == "operation"))
                    {
                        LevelControl.cCampaign.bonuses += 0.25f;
                        InterfaceControl.MakeBonus("BONUS:  gluttony");
                    }
                    PlayerControl.health += myScript.healthPackValue;
                }
                // Upgrade boxes stay locked until the objective is complete (or there is none) and
                // stolenObstacles has reached burglaryGoal of totalObstacles. For example, 80
                // obstacles with a goal of 0.5 need 40 or more stolen. A locked box flashes its
                // shine control and stays in place.
                if (map[(int)tile.x, (int)tile.y] == "inventory")
                {
                    if ((!objectiveComplete && objective != "none") || !(stolenObstacles >= totalObstacles * myScript.burglaryGoal))
                    {
                        canTake = false;
                        furnitureShineControl = (FurnitureShineControl)tileObjects[(int)tile.x, (int)tile.y, 0].GetComponent(typeof(FurnitureShineControl));
                        if (furnitureShineControl != null)
                        {
                            furnitureShineControl.failTimer = 1f;
                        }
                    }
                    else
                    {
                        myScript.upgradeBoxSound.Play();
                        // The slot cap is 3, raised to 5 from level 11 on. Once the cap is
                        // reached, further inventory boxes give +0.5 multiplier instead.
                        int maxSlots = 3;
                        if (UnlockControl.currentLevel >= 11)
                        {
                            maxSlots += 2;
                        }
                        if (PlayerControl.inventorySlots < maxSlots)
                        {
                            PlayerControl.inventorySlots++;
                            // The message depends on whether this increment reaches the cap; on
                            // level 11, going from 4 to 5 slots shows "max inventory".
                            if (PlayerControl.inventorySlots == maxSlots)
                            {
                                InterfaceControl.MakeBonus("max inventory");
                            }
                            else
                            {
                                InterfaceControl.MakeBonus("+1 inventory");
                            }
                            TutorialControl.ShowTutorial("inventory", PlayerControl.headLocation);
                        }
                        else
                        {
                            LevelControl.cCampaign.multiplier += 0.5f;
                            InterfaceControl.MakeBonus("+0.5 multiplier");
                            TutorialControl.ShowTutorial("multiplier", PlayerControl.headLocation);
                        }
                    }
                }
                // Same lock as the inventory box; an unlocked scanner box adds one to
                // PlayerControl.scanners.
                if (map[(int)tile.x, (int)tile.y] == "scanner")
                {
                    if ((!objectiveComplete && objective != "none") || !(stolenObstacles >= totalObstacles * myScript.burglaryGoal))
                    {
                        canTake = false;
                        furnitureShineControl = (FurnitureShineControl)tileObjects[(int)tile.x, (int)tile.y, 0].GetComponent(typeof(FurnitureShineControl));
                        if (furnitureShineControl != null)
                        {
                            furnitureShineControl.failTimer = 1f;
                        }
                    }
                    else
                    {
                        myScript.upgradeBoxSound.Play();
                        PlayerControl.scanners++;
                        InterfaceControl.MakeBonus("+1 scanner");
                        TutorialControl.ShowTutorial("scanner", PlayerControl.headLocation);
                    }
                }
                // Same lock again; an unlocked multiplier box adds 0.5 to the campaign multiplier.
                if (map[(int)tile.x, (int)tile.y] == "multiplier")
                {
                    if ((!objectiveComplete && objective != "none") || !(stolenObstacles >= totalObstacles * myScript.burglaryGoal))
                    {
                        canTake = false;
                        furnitureShineControl = (FurnitureShineControl)tileObjects[(int)tile.x, (int)tile.y, 0].GetComponent(typeof(FurnitureShineControl));
                        if (furnitureShineControl != null)
                        {
                            furnitureShineControl.failTimer = 1f;
                        }
                    }
                    else
                    {
                        myScript.upgradeBoxSound.Play();
                        LevelControl.cCampaign.multiplier += 0.5f;
                        InterfaceControl.MakeBonus("+0.5 multiplier");
                        TutorialControl.ShowTutorial("multiplier", PlayerControl.headLocation);
                    }
                }
                // Objects tagged "Permawall" are never taken here, even when canTake holds.
                if (canTake && tileObjects[(int)tile.x, (int)tile.y, 0].tag != "Permawall")
                {
                    tileTracker = (TileTracker)tileObjects[(int)tile.x, (int)tile.y, 0].GetComponent(typeof(TileTracker));
                    if (tileTracker != null)
                    {
                        // A story pedestal raises the stories-found count and saves it to
                        // preferences at once, then adds the newest story entry and voices it.
                        if (tileTracker.storyPedestal)
                        {
                            UnlockControl.storiesFound++;
                            JSONPlayerPrefs.SetInt("Stories Found", UnlockControl.storiesFound);
                            InterfaceControl.MakeBonusText("New Data Found");
                            myScript.storyWindow.AddStory();
                            VoiceoverControl.PlayEntry(StoryWindowControl.lastStory, StoryWindowControl.lastEntry);
                            JSONPlayerPrefs.Save();
                        }
                        // The base scores the same way as a stacked object. Pickup tiles such as
                        // "health" or "gadget" are not wall types and add no points.
                        if (map[(int)tile.x, (int)tile.y] == "low wall" || map[(int)tile.x, (int)tile.y] == "high wall" || map[(int)tile.x, (int)tile.y] == "double wall")
                        {
                            stolenObstacles = (int)(stolenObstacles + tileTracker.value);
                            points += tileTracker.value;
                        }
                        // Every tile the object covers is freed. An object stacked on a covered
                        // tile is stolen first by a nested call, which still finds this base in
                        // layer 0 and so takes the layer-1 branch. The covered tile then becomes
                        // air and joins openTiles.
                        for (index = 0; index < tileTracker.tiles.Length; index++)
                        {
                            if (tileObjects[(int)tileTracker.tiles[index].x, (int)tileTracker.tiles[index].y, 1] != null)
                            {
                                StealTile(new Vector2(tileTracker.tiles[index].x, tileTracker.tiles[index].y));
                            }
                            if (map[(int)tileTracker.tiles[index].x, (int)tileTracker.tiles[index].y] != "air")
                            {
                                map[(int)tileTracker.tiles[index].x, (int)tileTracker.tiles[index].y] = "air";
                                // The IndexOf check keeps openTiles free of duplicates when
                                // covered tiles are revisited.
                                if (openTiles.IndexOf(tileTracker.tiles[index]) == -1)
                                {
                                    openTiles.Add(tileTracker.tiles[index]);
                                }
                            }
                        }
                    }
                    BreakCluster(tileObjects[(int)tile.x, (int)tile.y, 0]);
                    stealEffect = (ObstacleSteal)tileObjects[(int)tile.x, (int)tile.y, 0].AddComponent(typeof(ObstacleSteal));
                    stealEffect.particleEffect = myScript.obstacleStealParticleEffect;
                    colliders = tileObjects[(int)tile.x, (int)tile.y, 0].GetComponentsInChildren<Collider>();
                    for (int colliderIndex = 0; colliderIndex < colliders.Length; colliderIndex++)
                    {
                        colliders[colliderIndex].enabled = false;
                    }
                    if (tileObjects[(int)tile.x, (int)tile.y, 0].GetComponent<Collider>() != null)
                    {
                        tileObjects[(int)tile.x, (int)tile.y, 0].GetComponent<Collider>().enabled = false;
                    }
                    stealEffect.hero = staticHero.transform;
                    // Only the origin slot of layer 0 is cleared here; the covered tiles' types
                    // were already set to air in the loop above.
                    tileObjects[(int)tile.x, (int)tile.y, 0] = null;
                    map[(int)tile.x, (int)tile.y] = "air";
                }
            }
        }
        // Points double once stolenObstacles exceeds the goal threshold, counting this theft. With
        // 100 obstacles and a goal of 0.5, stolenObstacles rising from 48 to 52 on a value of 4
        // yields 8 points.
        if (stolenObstacles > totalObstacles * myScript.burglaryGoal)
        {
            points *= 2f;
        }
        // Score accrues only in campaign and operation games, but the charge below accrues in
        // every game type.
        if (LevelControl.gameType == "campaign" || LevelControl.gameType == "operation")
        {
            LevelControl.cCampaign.score += points;
        }
        // The food bonus fires once, when stolenObstacles lands exactly on totalFood with a
        // scoring theft; gotFoodBonus blocks repeats. maxFood is set in every game type, while the
        // 0.25 bonus and its message are given only in campaign or operation.
        if (stolenObstacles == totalFood && points > 0 && !gotFoodBonus)
        {
            gotFoodBonus = true;
            if (LevelControl.gameType == "campaign" || LevelControl.gameType == "operation")
            {
                LevelControl.cCampaign.bonuses += 0.25f;
                InterfaceControl.MakeBonus("BONUS:  max food");
            }
            maxFood = true;
        }
        // Charge receives the points after any doubling, so 4 stolen past the goal adds 8.
        PlayerControl.newCharge += points;
        // A scoring steal on lastBlock resets it to (-1,-1), which fails every bounds check in
        // this class.
        if (points > 0 && tile == lastBlock)
        {
            lastBlock = new Vector2(-1f, -1f);
        }
    }

    /// <summary>
    /// Removes a permawall tile, which StealTile and BreakTile both refuse. Returns 1 when one was
    /// removed and 0 otherwise, so callers can add up the results. It gives no points, ignores
    /// layer 1 and does not add the tile to openTiles.
    /// </summary>
    public static int StealPermawall(Vector2 tile)
    {
        ObstacleSteal stealEffect = null;
        Collider[] colliders = null;
        int index = default(int);
        if (!(tile.x < 0) && !(tile.x >= levelWidth) && !(tile.y < 0) && !(tile.y >= levelHeight) && map[(int)tile.x, (int)tile.y] == "permawall" && tileObjects[(int)tile.x, (int)tile.y, 0] != null)
        {
            // The steal component and disabled colliders follow the StealTile pattern, but here
            // BreakCluster runs after them, just before the slot is cleared.
            stealEffect = (ObstacleSteal)tileObjects[(int)tile.x, (int)tile.y, 0].AddComponent(typeof(ObstacleSteal));
            stealEffect.particleEffect = myScript.obstacleStealParticleEffect;
            colliders = tileObjects[(int)tile.x, (int)tile.y, 0].GetComponentsInChildren<Collider>();
            for (index = 0; index < colliders.Length; index++)
            {
                colliders[index].enabled = false;
            }
            if (tileObjects[(int)tile.x, (int)tile.y, 0].GetComponent<Collider>() != null)
            {
                tileObjects[(int)tile.x, (int)tile.y, 0].GetComponent<Collider>().enabled = false;
            }
            stealEffect.hero = staticHero.transform;
            BreakCluster(tileObjects[(int)tile.x, (int)tile.y, 0]);
            tileObjects[(int)tile.x, (int)tile.y, 0] = null;
            // The tile becomes air, though openTiles is left as it was.
            map[(int)tile.x, (int)tile.y] = "air";
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Smashes a tile's contents. Unlike StealTile, it gives no score or charge but counts food in
    /// smashedFood. Pickups are applied without a canTake check, so a gadget box smashed with a
    /// full inventory is still removed from the tile. Returns false only for a placed block in the
    /// boss level (endingLevel 2), which is left intact; every other call, including out-of-range
    /// ones, returns true.
    /// </summary>
    public static bool BreakTile(Vector2 tile)
    {
        ObstacleSmash smashEffect = null;
        TileTracker tileTracker = null;
        int index = default(int);
        Collider[] colliders = null;
        if (!(tile.x < 0) && !(tile.x >= levelWidth) && !(tile.y < 0) && !(tile.y >= levelHeight) && tileObjects[(int)tile.x, (int)tile.y, 0] != null && map[(int)tile.x, (int)tile.y] != "permawall")
        {
            // A stacked object is smashed alone, and its tracker value is added to smashedFood
            // without the wall-type check that StealTile applies.
            if (tileObjects[(int)tile.x, (int)tile.y, 1] != null)
            {
                tileTracker = (TileTracker)tileObjects[(int)tile.x, (int)tile.y, 1].GetComponent(typeof(TileTracker));
                smashedFood = (int)(smashedFood + tileTracker.value);
                // The "mashy smashy" bonus fires when smashedFood equals totalFood exactly,
                // outside the boss level, in every game type.
                if (smashedFood == totalFood && endingLevel != 2)
                {
                    gotFoodBonus = true;
                    LevelControl.cCampaign.bonuses += 0.25f;
                    InterfaceControl.MakeBonus("BONUS:  mashy smashy");
                    maxFood = true;
                }
                BreakCluster(tileObjects[(int)tile.x, (int)tile.y, 1]);
                colliders = tileObjects[(int)tile.x, (int)tile.y, 1].GetComponentsInChildren<Collider>();
                for (int colliderIndex = 0; colliderIndex < colliders.Length; colliderIndex++)
                {
                    colliders[colliderIndex].enabled = false;
                }
                if (tileObjects[(int)tile.x, (int)tile.y, 1].GetComponent<Collider>() != null)
                {
                    tileObjects[(int)tile.x, (int)tile.y, 1].GetComponent<Collider>().enabled = false;
                }
                smashEffect = (ObstacleSmash)tileObjects[(int)tile.x, (int)tile.y, 1].AddComponent(typeof(ObstacleSmash));
                smashEffect.particleEffect = myScript.obstacleSmashParticleEffect;
                // In the boss level, debris faces along the boss's yaw minus 90 degrees; elsewhere
                // it gets a uniformly random rotation.
                if (endingLevel == 2)
                {
                    smashEffect.rotation = Quaternion.Euler(0f, cBoss.transform.eulerAngles.y - 90f, 0f);
                }
                else
                {
                    smashEffect.rotation = UnityEngine.Random.rotationUniform;
                }
                tileObjects[(int)tile.x, (int)tile.y, 1] = null;
                // The base remains, so the tile is marked "low wall" and stays out of openTiles.
                map[(int)tile.x, (int)tile.y] = "low wall";
            }
            else
            {
                // In the boss level pickups have no effect; smashing a gadget tile only clears
                // BossControl.spawnedBlock.
                if (endingLevel == 2)
                {
                    if (map[(int)tile.x, (int)tile.y] == "gadget")
                    {
                        BossControl.spawnedBlock = false;
                    }
                }
                else
                {
                    // Gadget and health handling mirror StealTile, except there is no shine
                    // feedback and nothing blocks the smash.
                    if (map[(int)tile.x, (int)tile.y] == "gadget")
                    {
                        GadgetBoxControl gadgetBox = (GadgetBoxControl)tileObjects[(int)tile.x, (int)tile.y, 0].GetComponent(typeof(GadgetBoxControl));
                        if (PlayerControl.inventory.Count < PlayerControl.inventorySlots)
                        {
                            myScript.gadgetBoxSound.Play();
                            heroScript.pickupGadget(gadgetBox.myItem);
                            PlayerControl.inventory[PlayerControl.inventory.Count - 1].mandatory = gadgetBox.mandatory;
                            if (gadgetBox.mandatory)
                            {
                                PlayerControl.inventory[PlayerControl.inventory.Count - 1].charge = gadgetBox.charge;
                                PlayerControl.droppedMandatories--;
                                InterfaceControl.mandatoryBoxes.RemoveAt(InterfaceControl.mandatoryBoxes.IndexOf(gadgetBox.myGraphic.transform));
                            }
                        }
                        else
                        {
                            PlayerControl.inventoryFull = true;
                        }
                    }
                    if (map[(int)tile.x, (int)tile.y] == "health")
                    {
                        if (PlayerControl.health >= heroScript.maxHealth && (LevelControl.gameType == "campaign" || LevelControl.gameType == "operation"))
                        {
                            LevelControl.cCampaign.bonuses += 0.25f;
                            InterfaceControl.MakeBonus("BONUS:  gluttony");
                        }
                        myScript.healthBoxSound.Play();
                        PlayerControl.health += myScript.healthPackValue;
                    }
                }
                // A placed block survives the boss level; returning false tells the caller that
                // nothing was smashed.
                if (tileObjects[(int)tile.x, (int)tile.y, 0].tag == "PlacedBlock" && endingLevel == 2)
                {
                    return false;
                }
                tileTracker = (TileTracker)tileObjects[(int)tile.x, (int)tile.y, 0].GetComponent(typeof(TileTracker));
                // A placed block is a wall tile with no tracker, so it adds no food.
                if (tileTracker != null && (map[(int)tile.x, (int)tile.y] == "low wall" || map[(int)tile.x, (int)tile.y] == "high wall" || map[(int)tile.x, (int)tile.y] == "double wall"))
                {
                    // Base food counts only for wall types with a tracker, and uses the same
                    // exact-match bonus check as stacked objects.
                    smashedFood = (int)(smashedFood + tileTracker.value);
                    if (smashedFood == totalFood)
                    {
                        gotFoodBonus = true;
                        LevelControl.cCampaign.bonuses += 0.25f;
                        InterfaceControl.MakeBonus("BONUS:  mashy smashy");
                        maxFood = true;
                    }
                }
                BreakCluster(tileObjects[(int)tile.x, (int)tile.y, 0]);
                smashEffect = (ObstacleSmash)tileObjects[(int)tile.x, (int)tile.y, 0].AddComponent(typeof(ObstacleSmash));
                smashEffect.particleEffect = myScript.obstacleSmashParticleEffect;
                if (endingLevel == 2)
                {
                    smashEffect.rotation = Quaternion.Euler(0f, cBoss.transform.eulerAngles.y - 90f, 0f);
                    // Random.Range with int bounds excludes the upper bound, so one of
                    // mowerSmashFurnitureSounds[0] to [3] plays.
                    BossControl.myScript.mowerSmashFurnitureSounds[UnityEngine.Random.Range(0, 4)].Play();
                }
                else
                {
                    smashEffect.rotation = UnityEngine.Random.rotationUniform;
                }
                colliders = tileObjects[(int)tile.x, (int)tile.y, 0].GetComponentsInChildren<Collider>();
                for (int colliderIndex = 0; colliderIndex < colliders.Length; colliderIndex++)
                {
                    colliders[colliderIndex].enabled = false;
                }
                if (tileObjects[(int)tile.x, (int)tile.y, 0].GetComponent<Collider>() != null)
                {
                    tileObjects[(int)tile.x, (int)tile.y, 0].GetComponent<Collider>().enabled = false;
                }
                map[(int)tile.x, (int)tile.y] = "air";
                tileObjects[(int)tile.x, (int)tile.y, 0] = null;
                // Covered tiles are walked as in StealTile: stacked objects are smashed by nested
                // calls, and each covered tile becomes air and joins openTiles once.
                if (tileTracker != null)
                {
                    for (index = 0; index < tileTracker.tiles.Length; index++)
                    {
                        if (tileObjects[(int)tileTracker.tiles[index].x, (int)tileTracker.tiles[index].y, 1] != null)
                        {
                            BreakTile(new Vector2(tileTracker.tiles[index].x, tileTracker.tiles[index].y));
                        }
                        if (map[(int)tileTracker.tiles[index].x, (int)tileTracker.tiles[index].y] != "air")
                        {
                            map[(int)tileTracker.tiles[index].x, (int)tileTracker.tiles[index].y] = "air";
                            if (openTiles.IndexOf(tileTracker.tiles[index]) == -1)
                            {
                                openTiles.Add(tileTracker.tiles[index]);
                            }
                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Teleports an obstacle, together with anything stacked on its covered tiles, to a randomly
    /// chosen open tile, and returns true on success. It refuses while blockTeleportTimer is 5 or
    /// less. It returns false without changing the grid when the random destination does not fit,
    /// so a later call may pick a different one.
    /// </summary>
    public static bool MoveObstacle(Vector2 tile)
    {
        if (blockTeleportTimer <= 5)
        {
            return false;
        }
        List<GameObject> movingObjects = new List<GameObject>();
        TileTracker tileTracker = null;
        int index = default(int);
        int index2 = default(int);
        Vector2 origin = default(Vector2);
        Vector2 destination = default(Vector2);
        Vector2 offset = default(Vector2);
        Vector2[] tiles = null;
        string[] tileTypes = null;
        Vector2 distance = default(Vector2);
        Mesh mesh = null;
        MeshFilter[] meshFilters = null;
        GameObject teleportBlock = null;
        bool combined = default(bool);
        bool canMove = default(bool);
        if (!(tile.x < 0) && !(tile.y < 0) && !(tile.x >= levelWidth) && !(tile.y >= levelHeight) && map[(int)tile.x, (int)tile.y] != "outside" && map[(int)tile.x, (int)tile.y] != "permawall")
        {
            // If the tile holds a stacked object, only that object moves, using its tracker's
            // tiles as the footprint.
            if (tileObjects[(int)tile.x, (int)tile.y, 1] != null)
            {
                movingObjects.Add(tileObjects[(int)tile.x, (int)tile.y, 1]);
                tileTracker = (TileTracker)movingObjects[0].GetComponent(typeof(TileTracker));
                tiles = tileTracker.tiles;
            }
            else if (tileObjects[(int)tile.x, (int)tile.y, 0] != null && tileObjects[(int)tile.x, (int)tile.y, 0].tag != "PlacedBlock" && tileObjects[(int)tile.x, (int)tile.y, 0].tag != "Permawall")
            {
                // Otherwise the base moves, unless it is a placed block or a permawall, together
                // with every object stacked on its covered tiles. movingObjects[0] is the main
                // object in either case.
                movingObjects.Add(tileObjects[(int)tile.x, (int)tile.y, 0]);
                tileTracker = (TileTracker)movingObjects[0].GetComponent(typeof(TileTracker));
                if (tileTracker != null)
                {
                    tiles = tileTracker.tiles;
                    for (index = 0; index < tiles.Length; index++)
                    {
                        if (tileObjects[(int)tiles[index].x, (int)tiles[index].y, 1] != null)
                        {
                            movingObjects.Add(tileObjects[(int)tiles[index].x, (int)tiles[index].y, 1]);
                        }
                    }
                }
                else
                {
                    // Without a tracker, the object covers one tile, found by flooring its world x
                    // and z; a position of (4.5, 0.5, 2.5) gives tile (4,2).
                    origin = new Vector2(Mathf.Floor(movingObjects[0].transform.position.x), Mathf.Floor(movingObjects[0].transform.position.z));
                    tiles = new Vector2[1]
                    {
                        origin
                    };
                }
            }
            // Nothing moves when no object was found or there is no open tile to pick from.
            if (movingObjects.Count > 0 && openTiles.Count > 0)
            {
                // The offset maps every covered tile to its destination. An origin of (3,7) and a
                // chosen destination of (10,2) give an offset of (7,-5), so covered tile (4,7)
                // would land on (11,2).
                origin = new Vector2(Mathf.Floor(movingObjects[0].transform.position.x), Mathf.Floor(movingObjects[0].transform.position.z));
                destination = openTiles[UnityEngine.Random.Range(0, openTiles.Count)];
                offset = destination - origin;
                canMove = true;
                // Upgrade boxes also need the whole 3x3 block around the destination to lie inside
                // the level, with no permawall or outside tiles. Once canMove turns false it stays
                // false.
                if (map[(int)tile.x, (int)tile.y] == "inventory" || map[(int)tile.x, (int)tile.y] == "scanner" || map[(int)tile.x, (int)tile.y] == "multiplier")
                {
                    for (index = (int)(destination.x - 1); index <= destination.x + 1; index++)
                    {
                        for (index2 = (int)(destination.y - 1); index2 <= destination.y + 1; index2++)
                        {
                            if (index < 0 || index >= levelWidth || index2 < 0 || index2 >= levelHeight)
                            {
                                canMove = false;
                                break;
                            }
                            if (map[index, index2] == "permawall" || map[index, index2] == "outside")
                            {
                                canMove = false;
                                break;
                            }
                        }
                    }
                }
                // Every destination tile must be open, currently air and not a trap tile, and its
                // center must lie at least 1.5 units from every enemy and from the hero. The first
                // tile that fails ends the check.
                if (canMove)
                {
                    for (index = 0; index < tiles.Length; index++)
                    {
                        if (openTiles.IndexOf(tiles[index] + offset) == -1)
                        {
                            canMove = false;
                            break;
                        }
                        if (map[(int)(tiles[index].x + offset.x), (int)(tiles[index].y + offset.y)] != "air")
                        {
                            canMove = false;
                            break;
                        }
                        if (TileTrapControl.trapTiles.IndexOf(tiles[index] + offset) != -1)
                        {
                            canMove = false;
                            break;
                        }
                        for (index2 = 0; index2 < enemies.Count; index2++)
                        {
                            Vector3 enemyPosition = enemies[index2].position;
                            // Distances are measured in the x–z plane to the tile center (+0.5).
                            // An enemy at x 5.2, z 3.0 against a center of (5.5, 3.5) is about
                            // 0.58 away, which is too close.
                            distance = new Vector2(enemyPosition.x - (tiles[index].x + 0.5f + offset.x), enemyPosition.z - (tiles[index].y + 0.5f + offset.y));
                            if (!(distance.magnitude >= 1.5f))
                            {
                                canMove = false;
                                break;
                            }
                        }
                        if (!canMove)
                        {
                            break;
                        }
                        float heroOffsetX = myScript.hero.transform.position.x - (tiles[index].x + 0.5f + offset.x);
                        Vector3 heroPosition = myScript.hero.transform.position;
                        distance = new Vector2(heroOffsetX, heroPosition.z - (tiles[index].y + 0.5f + offset.y));
                        if (!(distance.magnitude >= 1.5f))
                        {
                            canMove = false;
                            break;
                        }
                    }
                }
                if (canMove)
                {
                    // The source tile types are saved so the second loop can copy them onto the
                    // destination tiles.
                    tileTypes = new string[tiles.Length];
                    for (index = 0; index < tiles.Length; index++)
                    {
                        // Departure effects face along the move: Atan2(offset.y, -offset.x) in
                        // degrees, minus 90; the arrival effect below uses +90.
                        UnityEngine.Object.Instantiate(myScript.teleportFromEffect, new Vector3(tiles[index].x + 0.5f, 1f, tiles[index].y + 0.5f), Quaternion.Euler(0f, Mathf.Atan2(offset.y, 0f - offset.x) * 180f / Mathf.PI - 90f, 0f));
                        tileTypes[index] = map[(int)tiles[index].x, (int)tiles[index].y];
                        if (tileObjects[(int)tiles[index].x, (int)tiles[index].y, 1] != null)
                        {
                            tileObjects[(int)tiles[index].x, (int)tiles[index].y, 1] = null;
                        }
                        // Only a ground-level main object (y below 1) frees its source tiles and
                        // returns them to openTiles. A raised object leaves the tile beneath it
                        // occupied and keeps its type.
                        if (!(movingObjects[0].transform.position.y >= 1f))
                        {
                            openTiles.Add(tiles[index]);
                            map[(int)tiles[index].x, (int)tiles[index].y] = "air";
                            if (tileObjects[(int)tiles[index].x, (int)tiles[index].y, 0] != null)
                            {
                                tileObjects[(int)tiles[index].x, (int)tiles[index].y, 0] = null;
                            }
                        }
                    }
                    // Destination tiles take the saved types in the same order, so the type of
                    // tile i lands on tile i plus offset.
                    for (index = 0; index < tiles.Length; index++)
                    {
                        map[(int)(tiles[index].x + offset.x), (int)(tiles[index].y + offset.y)] = tileTypes[index];
                        UnityEngine.Object.Instantiate(myScript.teleportToEffect, new Vector3(tiles[index].x + offset.x + 0.5f, 1f, tiles[index].y + offset.y + 0.5f), Quaternion.Euler(0f, Mathf.Atan2(offset.y, 0f - offset.x) * 180f / Mathf.PI + 90f, 0f));
                    }
                    // Each moving object gets a ghost at its old place, using the object's mesh
                    // and scale. A mesh whose name contains "Combined" keeps the object's
                    // rotation; any other mesh is tilted -90 degrees around x.
                    for (index = 0; index < movingObjects.Count; index++)
                    {
                        TeleportBlockControl teleportBlockControl;
                        teleportBlock = (GameObject)UnityEngine.Object.Instantiate(myScript.teleportBlockPrefab, new Vector3(movingObjects[index].transform.position.x, movingObjects[index].transform.position.y, movingObjects[index].transform.position.z), movingObjects[index].transform.rotation);
                        MeshFilter meshFilter = (MeshFilter)movingObjects[index].GetComponentInChildren(typeof(MeshFilter));
                        if (meshFilter.mesh.name.Contains("Combined"))
                        {
                            combined = true;
                        }
                        else
                        {
                            combined = false;
                        }
                        mesh = meshFilter.mesh;
                        if (!combined)
                        {
                            Vector3 localEulerAngles = teleportBlock.transform.localEulerAngles;
                            localEulerAngles.x = teleportBlock.transform.localEulerAngles.x - 90f;
                            teleportBlock.transform.localEulerAngles = localEulerAngles;
                        }
                        meshFilters = teleportBlock.GetComponentsInChildren<MeshFilter>();
                        for (index2 = 0; index2 < meshFilters.Length; index2++)
                        {
                            meshFilters[index2].mesh = mesh;
                            meshFilters[index2].gameObject.transform.localScale = meshFilter.transform.localScale;
                        }
                        ((TeleportBlockControl)teleportBlock.GetComponent(typeof(TeleportBlockControl))).targetOffset = new Vector3(offset.x, 0f, offset.y);
                        // The ghost's targetOffset is the move in world x–z, and the object itself
                        // jumps there at once; BreakCluster runs after the move.
                        movingObjects[index].transform.position += new Vector3(offset.x, 0f, offset.y);
                        BreakCluster(movingObjects[index]);
                        // The main object takes layer 0 of every destination tile, and those tiles
                        // leave openTiles. When a tracker exists, tiles is the same array as
                        // tileTracker.tiles, so advancing an entry at the end of an iteration also
                        // updates the tracker. Each entry is read before it is advanced.
                        if (index == 0)
                        {
                            for (index2 = 0; index2 < tiles.Length; index2++)
                            {
                                if (openTiles.IndexOf(new Vector2(Mathf.Round(tiles[index2].x + offset.x), Mathf.Round(tiles[index2].y + offset.y))) != -1)
                                {
                                    openTiles.RemoveAt(openTiles.IndexOf(new Vector2(Mathf.Round(tiles[index2].x + offset.x), Mathf.Round(tiles[index2].y + offset.y))));
                                }
                                // A raised main object is lowered to y 0.5 on the first pass only,
                                // since it then sits at 0.5. At that point tiles[0] still holds
                                // the old tile, so the source is marked "low wall", and the
                                // ghost's target drops by one unit to match.
                                if (!(movingObjects[0].transform.position.y <= 1f))
                                {
                                    movingObjects[0].transform.position = new Vector3(movingObjects[0].transform.position.x, 0.5f, movingObjects[0].transform.position.z);
                                    map[(int)tiles[0].x, (int)tiles[0].y] = "low wall";
                                    teleportBlockControl = (TeleportBlockControl)teleportBlock.GetComponent(typeof(TeleportBlockControl));
                                    teleportBlockControl.targetOffset.y = teleportBlockControl.targetOffset.y - 1f;
                                }
                                tileObjects[(int)(tiles[index2].x + offset.x), (int)(tiles[index2].y + offset.y), 0] = movingObjects[index];
                                if (tileTracker != null)
                                {
                                    tileTracker.tiles[index2] = tiles[index2] + offset;
                                }
                            }
                        }
                        else
                        {
                            // A stacked object shifts its single tracked tile and registers in
                            // layer 1 at its floored new position.
                            TileTracker childTracker = (TileTracker)movingObjects[index].GetComponent(typeof(TileTracker));
                            childTracker.tiles[0] = childTracker.tiles[0] + offset;
                            tileObjects[(int)Mathf.Floor(movingObjects[index].transform.position.x), (int)Mathf.Floor(movingObjects[index].transform.position.z), 1] = movingObjects[index];
                        }
                        // A second ghost is spawned at the arrival position, with the same mesh,
                        // scale and tilt rule as the departure ghost.
                        teleportBlock = (GameObject)UnityEngine.Object.Instantiate(myScript.teleportBlockPrefab, new Vector3(movingObjects[index].transform.position.x, movingObjects[index].transform.position.y, movingObjects[index].transform.position.z), movingObjects[index].transform.rotation);
                        if (!combined)
                        {
                            Vector3 localEulerAngles = teleportBlock.transform.localEulerAngles;
                            localEulerAngles.x = teleportBlock.transform.localEulerAngles.x - 90f;
                            teleportBlock.transform.localEulerAngles = localEulerAngles;
                        }
                        meshFilters = teleportBlock.GetComponentsInChildren<MeshFilter>();
                        for (index2 = 0; index2 < meshFilters.Length; index2++)
                        {
                            meshFilters[index2].mesh = mesh;
                            meshFilters[index2].gameObject.transform.localScale = meshFilter.transform.localScale;
                        }
                    }
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Spawns a hologram at the tile's corner, just above the floor at y 0.01, and records its
    /// transform in holograms so DestroyHologram can find it.
    /// </summary>
    public virtual void MakeHologram(Vector2 tile)
    {
        GameObject hologram = (GameObject)UnityEngine.Object.Instantiate(hologramPrefab, new Vector3(tile.x, 0.01f, tile.y), Quaternion.identity);
        holograms.Add(hologram.transform);
    }

    /// <summary>
    /// The transform must be listed in holograms, because RemoveAt(-1) throws. Unity's Destroy
    /// takes effect at the end of the frame, so the reference is still valid for the IndexOf
    /// lookup.
    /// </summary>
    public static void DestroyHologram(Transform tar)
    {
        UnityEngine.Object.Destroy(tar.gameObject);
        holograms.RemoveAt(holograms.IndexOf(tar));
    }
}
