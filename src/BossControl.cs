/*
 * Runs a boss that fights on a tile grid in numbered stages kept in the static currentStage: 0
 * swings a vacuum tube at the hero, 1 wanders and makes mower charges, 2 spins an oven that fires
 * attacks, and 3 to 5 open, shut and finally remove it. Update reads input state, paths, spawns
 * traps and gadgets and moves the transform. FixedUpdate copies that pose into the rigidbody and
 * simulates the tube as a chain of sprung points. LateUpdate adds jitter and, from stage 2 on,
 * swaps skinned meshes for static ones under the oven pivot. Static fields expose state to other
 * classes, and myScript lets static BreakOvenSurroundings reach the last started instance, so
 * Start must run first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

[Serializable]
public class BossControl : MonoBehaviour
{
    /// <summary>
    /// Path-following speed in world units per second; one frame's worth of it is also the snap
    /// distance at which a waypoint counts as reached.
    /// </summary>
    public float moveSpeed;
    public VacuumControl vacuumTubeRenderer;
    /// <summary>
    /// Number of points in the tube chain; Start sizes both lists and the tube renderer to it, and
    /// the nozzle step reads two points back, so it needs at least three.
    /// </summary>
    public int vacuumSegments;
    /// <summary>
    /// Multiplier on startingVacuumSegmentLength that gives the rest length of each link in the
    /// FixedUpdate constraint and spring passes.
    /// </summary>
    public float vacuumSegmentLength;
    /// <summary>
    /// Spring gain applied to link stretch or compression when FixedUpdate adjusts the velocities
    /// of neighbouring points.
    /// </summary>
    public float vacuumElasticForce;
    /// <summary>
    /// Upward velocity added per fixed step to inner points; in stage 0 it is scaled by
    /// vacuumGravityCurve, later it applies in full and doubles on the nozzle.
    /// </summary>
    public float vacuumAntigravForce;
    /// <summary>
    /// Factor every moving point's velocity is multiplied by each fixed step before it is added to
    /// the position.
    /// </summary>
    public float vacuumDamping;
    /// <summary>
    /// Gain pulling the nozzle point toward vacuumTarget, only in stage 0.
    /// </summary>
    public float vacuumTargetElasticForce;
    /// <summary>
    /// Largest distance from the tube base at which the target stays on the hero and suction counts
    /// as active.
    /// </summary>
    public float vacuumReach;
    /// <summary>
    /// Per-second rate at which FindPositions eases vacuumTarget toward its new goal.
    /// </summary>
    public float vacuumTargetSmooth;
    /// <summary>
    /// Scales the boss movement direction added to tube points, strongest near the base and fading
    /// to zero at the nozzle.
    /// </summary>
    public float vacuumForceDiffusion;
    public float vacuumBrownianForce;
    /// <summary>
    /// Sampled with 0 at the base and 1 at the nozzle to shape the antigravity along the tube in
    /// stage 0.
    /// </summary>
    public AnimationCurve vacuumGravityCurve;
    public ParticleSystem vacuumEffect;
    public float vacuumEffectEmission;
    public ParticleSystem vacuumSmokeEffect;
    public ParticleSystem vacuumSparkEffect;
    public float vacuumSmokeEmission;
    /// <summary>
    /// Smoke rate set outright while the mower charges in stage 1, instead of being eased like the
    /// other smoke rates.
    /// </summary>
    public float vacuumSmokeMowerEmission;
    /// <summary>
    /// Size of the swirling sideways push the tube gets once currentStage is 1 or more.
    /// </summary>
    public float vacuumDeathSpinForce;
    public ParticleSystem mowerSmokeEffect;
    public float mowerSmokeEmission;
    public Transform oven;
    public float ovenRotateSpeed;
    public Light ovenLight;
    public GameObject spotlightPrefab;
    public GameObject laserPrefab;
    public GameObject thiefPrefab;
    public GameObject laserSpawnEffect;
    public GameObject laserBreakEffect;
    public GameObject thiefSpawnEffect;
    public GameObject ovenExplosionEffect;
    public GameObject finalExplosionEffect;
    public Transform ovenPivotContainer;
    public Transform ovenDoorPivotContainer;
    public Renderer[] mowerBladeBlurs;
    public Renderer ovenHeat;
    public Transform ovenDoor;
    /// <summary>
    /// Index 0 is the idle heat color and index 1 the full-heat color; the stage 2 wind-up and
    /// stage 4 blend between them, so two entries are needed.
    /// </summary>
    public Color[] ovenHeatColors;
    public Transform mowerBlade;
    public GameObject armature;
    public GameObject[] bones;
    public Transform ovenWindow;
    public Transform[] ovenChildren;
    public Transform[] tires;
    public Renderer ovenFire;
    public Renderer[] partsDestroyedWithOven;
    public Collider normalCollider;
    /// <summary>
    /// Switched on together, with normalCollider switched off, the first time Update runs in stage
    /// 3.
    /// </summary>
    public Collider[] ovenColliders;
    public Collider ovenClosedCollider;
    /// <summary>
    /// Maps seconds since the stage 4 shut began to a door openness from 0 to 1; Update also uses
    /// it to fade the heat glow.
    /// </summary>
    public AnimationCurve ovenDoorShutCurve;
    public AudioSource idleSound;
    public AudioSource movementSound;
    public AudioSource vacuumTauntSound;
    public AudioSource vacuumSuckSound;
    public AudioSource vacuumEatStunSound;
    public AudioSource vacuumPowerdownSound;
    public AudioSource vacuumBreakSound;
    public AudioSource mowerPowerupSound;
    public AudioSource mowerPowerdownSound;
    public AudioSource ovenPowerupSound;
    public AudioSource[] mowerSmashFurnitureSounds;
    /// <summary>
    /// One entry is set to full volume at each oven shot and all fade out over time; stage 3 stops
    /// entries 0 and 1, so at least two are required.
    /// </summary>
    public AudioSource[] laserSounds;
    public AudioSource[] smallExplosionSounds;
    public AudioSource mediumExplosionSound;
    public AudioSource sparkLoopSound;
    public AudioSource explosionRumbleSound;
    public AudioSource ovenDoorShutSound;
    public AudioSource hugeExplosionSound;
    [NonSerialized]
    public static bool playerInsideOven;
    [NonSerialized]
    public static Vector3 vacuumNozzlePosition;
    /// <summary>
    /// Raised outside this class; while it is true in stage 0, Update plays the eat sound and
    /// advances to stage 1.
    /// </summary>
    [NonSerialized]
    public static bool eatingStun;
    /// <summary>
    /// Set by FindPositions each frame: true when the hero is within vacuumReach of the tube base;
    /// suction, shake and trap pickup depend on it.
    /// </summary>
    [NonSerialized]
    public static bool usingVacuum;
    /// <summary>
    /// Drives every branch in this class; Start resets it to 0, Update moves it to 1 when the stun
    /// is eaten and to 2 when the mower breaks, and the branches for 3, 4 and 5 run whenever it
    /// holds those values.
    /// </summary>
    [NonSerialized]
    public static int currentStage;
    /// <summary>
    /// Loaded from Resources once, on the first Start, and then shared by every instance because
    /// the null check skips later loads.
    /// </summary>
    [NonSerialized]
    public static GameObject vacuumBreakEffect;
    [NonSerialized]
    public static GameObject mowerBreakEffect;
    [NonSerialized]
    public static GameObject ovenAttackPrefab;
    /// <summary>
    /// Trap quotas chosen in Start from campaign difficulty; the matching current counts rise in
    /// SpawnTrap and, for lasers, fall when a charge smashes one.
    /// </summary>
    [NonSerialized]
    public static int targetSpotlights;
    [NonSerialized]
    public static int currentSpotlights;
    [NonSerialized]
    public static int targetLasers;
    [NonSerialized]
    public static int currentLasers;
    [NonSerialized]
    public static int targetThieves;
    [NonSerialized]
    public static int currentThieves;
    [NonSerialized]
    public static bool spawnedBlock;
    /// <summary>
    /// When true, the stun, block, spotlight, oven pause and oven spin-up timers advance four times
    /// faster.
    /// </summary>
    [NonSerialized]
    public static bool fastForward;
    [NonSerialized]
    public static BossControl myScript;
    /// <summary>
    /// Mower state in stage 1: 0 wanders, 1 aims at the hero for three seconds, 2 charges in a
    /// straight line.
    /// </summary>
    int mowerStatus;
    /// <summary>
    /// While aiming it holds the hero's clamped tile; once the charge starts it is replaced by the
    /// last in-bounds tile along the charge line.
    /// </summary>
    Vector2 attackTile;
    Vector2 attackStartTile;
    /// <summary>
    /// In mower state 1 it counts from 0 to 1 over three seconds; in state 2 it holds seconds
    /// elapsed in the charge.
    /// </summary>
    float mowerTimer;
    /// <summary>
    /// Charge duration in seconds, the line length divided by 10, so the charge covers ten tiles
    /// per second.
    /// </summary>
    float mowerAttackTime;
    bool mowerBroken;
    float mowerBreakTimer;
    /// <summary>
    /// Counts wander trips in a row; once it reaches 2 the next choice must be a charge unless
    /// startupWanders forces another wander.
    /// </summary>
    int consecutiveWanders;
    /// <summary>
    /// Sum of wander path lengths plus one per trip; below 30 the boss must keep wandering, and a
    /// blocked charge resets it to 20.
    /// </summary>
    int startupWanders;
    /// <summary>
    /// Reaches 1 four seconds after stage 1 begins, at which point the tube is broken for good.
    /// </summary>
    float vacuumBreakTimer;
    /// <summary>
    /// Seconds of suction in stage 0; past 2.5 the player's vacuum death is triggered. It shrinks
    /// by 8% each frame without suction.
    /// </summary>
    float vacuumDeathTimer;
    float spawnStunTimer;
    bool spawnedStun;
    float spawnBlockTimer;
    bool vacuumBroken;
    /// <summary>
    /// Rest length of one link, the start straight-line distance divided by vacuumSegments;
    /// FixedUpdate multiplies it by vacuumSegmentLength.
    /// </summary>
    float startingVacuumSegmentLength;
    [NonSerialized]
    public static Vector3 vacuumTarget;
    /// <summary>
    /// Points from the nozzle back to the point two links behind it; written each fixed step while
    /// the tube is intact.
    /// </summary>
    [NonSerialized]
    public static Vector3 vacuumEndVector;
    /// <summary>
    /// Tube renderer's local position; TransformPoint turns it into the world anchor of the first
    /// tube point.
    /// </summary>
    Vector3 vacuumBase;
    /// <summary>
    /// Grid cell of the boss: rounded world x and z minus 1. The boss spans this cell and the next
    /// one in x and y, and world position = cell + 1 at its centre.
    /// </summary>
    Vector2 myPosition;
    Vector2 targetPosition;
    Vector2 heroPosition;
    float pathingTimer;
    /// <summary>
    /// Remaining waypoints; index 0 is always the next one to drive to and is removed once reached.
    /// </summary>
    List<Vector2I> cPath;
    Transform hero;
    /// <summary>
    /// True once the last waypoint was reached or the path is empty; new paths are only requested
    /// while it is true so a step is never abandoned halfway.
    /// </summary>
    bool hitTarget = true;
    Rigidbody myRigidbody;
    float goalRot;
    float startRot;
    float endRot;
    /// <summary>
    /// -1 means no turn is in progress; otherwise it is progress from 0 to 1 through a 0.4 second
    /// turn in place.
    /// </summary>
    float turnTimer = -1;
    /// <summary>
    /// vacuumPoints and vacuumVelocities are parallel lists indexed from base (0) to nozzle
    /// (vacuumSegments - 1).
    /// </summary>
    List<Vector3> vacuumPoints;
    List<Vector3> vacuumVelocities;
    /// <summary>
    /// Horizontal unit direction of this frame's movement, or zero; FixedUpdate uses it to drag the
    /// tube along.
    /// </summary>
    Vector3 moveDelta;
    float ovenAngle;
    /// <summary>
    /// In stage 2 it counts from 0 to 1 over seven seconds; only after it exceeds 1 does the oven
    /// begin to spin and fire.
    /// </summary>
    float ovenPause;
    /// <summary>
    /// Oven spin-up from 0 to 1; it scales rotation speed and idle volume and drops back to 0 after
    /// each shot.
    /// </summary>
    float ovenStartTimer;
    /// <summary>
    /// Countdown to the next oven shot; its final 1.5 seconds are the wind-up. Starting at 1.5
    /// means the first wind-up begins as soon as demoedOven turns true.
    /// </summary>
    float ovenAttackTimer = 1.5f;
    /// <summary>
    /// Becomes true once the hero is first seen within 60 degrees of the oven pivot's right axis;
    /// the shot cycle only runs after that.
    /// </summary>
    bool demoedOven;
    float spotlightTimer;
    bool madeOvenExplosion;
    bool madeFinalExplosion;
    /// <summary>
    /// Frames left after a charge ends during which collisions with the player still hurt; set to 3
    /// and counted down in mower state 0.
    /// </summary>
    int finishingMowerAttack;
    /// <summary>
    /// LateUpdate frame count since the mesh conversion started; the conversion itself only runs on
    /// the frame it becomes 1.
    /// </summary>
    int deletedAnimator;
    /// <summary>
    /// Blade spin amount from 0 to 1; the blade speed uses its 2.5th power and the blur alpha its
    /// 5th.
    /// </summary>
    float mowerBladeSpin;
    /// <summary>
    /// Small damped random offset, capped at 0.05 units, that LateUpdate adds to the armature or
    /// oven pivot to make it shake.
    /// </summary>
    Vector3 brownianPosition;
    Vector3 brownianVelocity;
    Vector3 brownianOrigin;
    Vector3 ovenPivotOrigin;
    /// <summary>
    /// Oven door openness from 0 (shut) to 1, mapped to 0 to 123 degrees about the door pivot's
    /// local z.
    /// </summary>
    float ovenDoorAngle;
    float ovenDoorSpin;
    SkinnedMeshRenderer[] skinnedMeshes;
    GameObject[] skinnedMeshObjects;
    Material[] myMaterials;
    Mesh[] myMeshes;
    Vector3[] oldOvenPositions;
    Quaternion[] oldOvenRotations;
    /// <summary>
    /// Set to 1 when the oven fires and decays to a floor of 0.03; it sets how hard the door is
    /// kicked open each fixed step.
    /// </summary>
    float ovenOpenTimer;
    float vacuumDeathSpinner;
    /// <summary>
    /// After the first shot, the oven spins up four times faster.
    /// </summary>
    bool hasFiredOven;
    float ovenDoorShutTimer;
    Vector3 renderPosition;
    bool didTaunt;
    float destroyTimer;
    /// <summary>
    /// Refreshes myPosition, heroPosition and the smoothed vacuumTarget and decides usingVacuum;
    /// Update calls it before any pathing or stage logic, and the broken-mower step calls it again
    /// after moving the boss.
    /// </summary>
    public virtual void FindPositions()
    {
        // Example: a world position of (5.2, y, 7.6) rounds to (5, 8) and becomes cell (4, 7).
        myPosition = new Vector2(Mathf.Round(transform.position.x) - 1, Mathf.Round(transform.position.z) - 1);
        // Unlike myPosition, the hero is not rounded, so heroPosition keeps fractional values
        // until Vector2I turns it into a tile.
        heroPosition = new Vector2(hero.position.x - 1, hero.position.z - 1);
        Vector3 oldVacuumTarget = vacuumTarget;
        // During the intro the target sways across the arena instead of following the hero, and
        // the taunt plays once after 20% of the intro.
        if (CameraControl.bossIntroTimer < 1)
        {
            if (CameraControl.bossIntroTimer > 0.2f && !didTaunt)
            {
                didTaunt = true;
                vacuumTauntSound.Play();
            }
            // Example: at an intro timer of 0.25 the sine is 1, giving a goal of (14, 0, 8); at
            // 0.75 it is (2, 0, 8).
            vacuumTarget = new Vector3(8, 0, 8) + Vector3.right * Mathf.Sin(CameraControl.bossIntroTimer * Mathf.PI * 2) * 6;
        }
        else vacuumTarget = hero.position;
        
        // Out of reach, the goal is pulled back to 70% of vacuumReach along the same direction and
        // suction is off. Example: reach 10 and a hero 15 units away gives a goal 7 units from the
        // base.
        if ((vacuumTarget - transform.TransformPoint(vacuumBase)).magnitude > vacuumReach)
        {
            vacuumTarget = transform.TransformPoint(vacuumBase) + (vacuumTarget - transform.TransformPoint(vacuumBase)).normalized * vacuumReach * 0.7f;
            usingVacuum = false;
        }
        else usingVacuum = true;
        // The goal height is replaced after the reach test, so only horizontal direction and
        // distance are checked.
        if (CameraControl.bossIntroTimer < 1)
            vacuumTarget.y = 2.5f;
        else vacuumTarget.y = 1.8f;
        // Eases from last frame's target; with vacuumTargetSmooth 5 and a 0.02 second frame it
        // moves 10% of the remaining gap.
        vacuumTarget = Vector3.Lerp(oldVacuumTarget, vacuumTarget, vacuumTargetSmooth * Time.deltaTime);
    }
    /// <summary>
    /// Writes "oven" into the map for the 2×2 cells the boss covers; for myPosition (4, 6) that is
    /// (4, 6), (5, 6), (4, 7) and (5, 7).
    /// </summary>
    public virtual void BlockOvenTiles()
    {
        int cX;
        int cY;
        for (cX = (int)myPosition.x; cX <= myPosition.x + 1; cX += 1)
        {
            for (cY = (int)myPosition.y; cY <= myPosition.y + 1; cY += 1)
            {
                GodControl.map[cX, cY] = "oven";
            }
        }
    }
    /// <summary>
    /// Static entry point that reaches the instance through myScript and calls BreakTile on the 4×4
    /// block around the boss. For myPosition (4, 6) it covers x 3 to 6 and y 5 to 8, sixteen cells
    /// including the boss's own.
    /// </summary>
    public static void BreakOvenSurroundings()
    {
        int cX;
        int cY;
        for (cX = (int)(myScript.myPosition.x - 1); cX <= myScript.myPosition.x + 2; cX += 1)
        {
            for (cY = (int)(myScript.myPosition.y - 1); cY <= myScript.myPosition.y + 2; cY += 1)
            {
                GodControl.BreakTile(new Vector2(cX, cY));
            }
        }
    }
    /// <summary>
    /// Tries to add one trap for the given stage; the stage 1 and 2 cases can decline to spawn, and
    /// Update calls again on later frames while the count stays below its target.
    /// </summary>
    public virtual void SpawnTrap(int stage)
    {
        int i;
        Vector2 tilePosition = new Vector2();
        GameObject spawned = null;
        if (stage == 0)
        {
            // Integer Random.Range excludes its upper bound, so spotlights land on cells 5 to 11
            // in each axis; this case never declines.
            tilePosition = new Vector2(Random.Range(5, 12), Random.Range(5, 12));
            Instantiate(spotlightPrefab, new Vector3(tilePosition.x + 0.5f, 0, tilePosition.y + 0.5f), Quaternion.identity);
            currentSpotlights += 1;
        }
        else if (stage == 1)
        {
            // A random non-road cell is used only if the map holds "air" there and it is more than
            // 3 units from the hero; a used cell is removed from the list so it is never picked
            // again.
            if (GodControl.nonRoadTiles.Count > 0)
            {
                i = Random.Range(0, GodControl.nonRoadTiles.Count);
                tilePosition = GodControl.nonRoadTiles[i];
                if (GodControl.map[(int)tilePosition.x, (int)tilePosition.y] == "air")
                {
                    if (!((new Vector3(tilePosition.x + 0.5f, 0.9f, tilePosition.y + 0.5f) - hero.position).magnitude <= 3))
                    {
                        GodControl.nonRoadTiles.RemoveAt(i);
                        // Cell coordinates plus 0.5 place the laser at the cell's centre with a
                        // random yaw.
                        spawned = ((GameObject)Instantiate(laserPrefab, new Vector3(tilePosition.x + 0.5f, 0, tilePosition.y + 0.5f), Quaternion.Euler(0, Random.Range(0, 360f), 0)));
                        ParticleGod.Instantiate(laserSpawnEffect, spawned.transform.position, Quaternion.Euler(-90, 0, 0));
                        // Marks the cell so other map users see it as taken by an enemy.
                        GodControl.map[(int)tilePosition.x, (int)tilePosition.y] = "enemy";
                        GodControl.enemies.Add(spawned.transform);
                        currentLasers += 1;
                    }
                }
            }
        }
        else if (stage == 2)
        {
            // Thieves need more than 5 units from the hero and get a yaw that is a multiple of 90
            // degrees; open cells are not removed, so one can be reused.
            i = Random.Range(0, GodControl.openTiles.Count);
            tilePosition = GodControl.openTiles[i];
            if (!((new Vector3(tilePosition.x + 0.5f, 0.9f, tilePosition.y + 0.5f) - hero.position).magnitude <= 5))
            {
                spawned = ((GameObject)Instantiate(thiefPrefab, new Vector3(tilePosition.x + 0.5f, 0.9f, tilePosition.y + 0.5f), Quaternion.Euler(0, Random.Range(0, 4) * 90, 0)));
                ((ThiefControl)spawned.GetComponent(typeof(ThiefControl))).hero = hero;
                ParticleGod.Instantiate(thiefSpawnEffect, spawned.transform.position, Quaternion.identity);
                GodControl.enemies.Add(spawned.transform);
                currentThieves += 1;
            }
        }
    }
    public virtual void Start()
    {
        // Loaded once for all instances; every later Start finds vacuumBreakEffect already set.
        if (vacuumBreakEffect == null)
        {
            vacuumBreakEffect = Resources.Load("Vacuum Break") as GameObject;
            mowerBreakEffect = Resources.Load("Mower Shredding Effect") as GameObject;
            ovenAttackPrefab = Resources.Load("Oven Attack") as GameObject;
        }
        // Static BreakOvenSurroundings and other classes reach this instance through myScript.
        myScript = this;
        int i;
        // The fixed height the boss is held at; Update reuses the same constant whenever it places
        // the boss, and LateUpdate reapplies it every frame.
        float offset = -0.103596f;
        Vector3 positionTemp = transform.position;
        positionTemp.y = offset;
        transform.position = positionTemp;
        renderPosition = transform.position;
        // Starts the fire fully cut off; Update eases the value back toward 1 each frame, and only
        // the oven wind-up pushes it lower.
        ovenFire.material.SetFloat("_Cutoff", 1);
        deletedAnimator = 0;
        currentStage = 0;
        moveDelta = Vector3.zero;
        usingVacuum = false;
        vacuumBroken = false;
        eatingStun = false;
        spawnedBlock = false;
        playerInsideOven = false;
        brownianPosition = Vector3.zero;
        brownianVelocity = Vector3.zero;
        // Rest positions saved so LateUpdate can add the brownian offset to them instead of
        // letting it build up.
        brownianOrigin = armature.transform.localPosition;
        ovenPivotOrigin = ovenPivotContainer.localPosition;
        vacuumSmokeEffect.emissionRate = 0;
        vacuumSparkEffect.enableEmission = false;
        mowerSmokeEffect.emissionRate = 0;

        // Example: a starting difficulty of 0.5 fails the first test and passes the second, so
        // four of each trap are targeted.
        if (LevelControl.cCampaign.startingDifficulty < 0.33f)
        {
            targetSpotlights = 3;
            targetLasers = 3;
            targetThieves = 3;
        }
        else if (LevelControl.cCampaign.startingDifficulty < 0.66f)
        {
            targetSpotlights = 4;
            targetLasers = 4;
            targetThieves = 4;
        }
        else
        {
            targetSpotlights = 5;
            targetLasers = 5;
            targetThieves = 5;
        }
        
        currentSpotlights = 0;
        currentLasers = 0;
        currentThieves = 0;
        vacuumBase = vacuumTubeRenderer.transform.localPosition;
        // The first target is 2 units along the boss's local x and 1.8 up, giving the tube a
        // straight starting pose.
        vacuumTarget = transform.TransformPoint(new Vector3(2, 1.8f, 0));
        vacuumPoints = new List<Vector3>();
        vacuumVelocities = new List<Vector3>();
        vacuumTubeRenderer.numberOfSegments = vacuumSegments;
        Vector3 tempVector3 = new Vector3();
        // Points are spread evenly on the straight line; the divisor vacuumSegments - 1 puts point
        // 0 on the base and the last point exactly on the target. With 10 segments, point 9 gets
        // factor 1.
        for (i = 0; i < vacuumSegments; i += 1)
        {
            tempVector3 = Vector3.Lerp(transform.TransformPoint(vacuumBase), vacuumTarget, i / (vacuumSegments - 1f));
            vacuumPoints.Add(tempVector3);
            vacuumVelocities.Add(Vector3.zero);
            vacuumTubeRenderer.myPoints[i] = tempVector3;
        }
        // Example: a 5 unit straight tube with 10 segments gives a 0.5 rest length before
        // vacuumSegmentLength scales it.
        startingVacuumSegmentLength = (vacuumTarget - transform.TransformPoint(vacuumBase)).magnitude / vacuumSegments;
        cPath = new List<Vector2I>();
        myRigidbody = (Rigidbody)GetComponent(typeof(Rigidbody));
        hero = GameObject.FindWithTag("Player").transform;
    }
    public virtual void Update()
    {
        // Update runs the stage logic in order: suction, then stage-specific spawning and
        // movement, then path following, sound, the mower arm animation and the blade.
        int i;
        int iX;
        int iY;
        int i2;
        // Suction is active only in stage 0 while the hero is in reach and alive; it shakes the
        // camera, eases the suck sound up and builds vacuumDeathTimer.
        if (usingVacuum && currentStage < 1 && !PlayerControl.dead)
        {
            CameraControl.shake += 5 * Time.deltaTime;
            vacuumDeathTimer += Time.deltaTime;
            vacuumSuckSound.volume = Mathf.Lerp(vacuumSuckSound.volume, 1, 3 * Time.deltaTime);
            vacuumSuckSound.pitch = Mathf.Lerp(vacuumSuckSound.pitch, 1, 3 * Time.deltaTime);
            // The death flag is raised once, after 2.5 seconds of suction, with a one-time extra
            // shake of 5.
            if (vacuumDeathTimer > 2.5f)
                if (!PlayerControl.vacuumDeath)
                {
                    CameraControl.shake += 5;
                    PlayerControl.vacuumDeath = true;
                }
            vacuumEffect.emissionRate = Mathf.Lerp(vacuumEffect.emissionRate, vacuumEffectEmission, 2 * Time.deltaTime);
        }
        else
        {
            vacuumSuckSound.volume = Mathf.Lerp(vacuumSuckSound.volume, 0, 3 * Time.deltaTime);
            vacuumSuckSound.pitch = Mathf.Lerp(vacuumSuckSound.pitch, 0.7f, 3 * Time.deltaTime);
            // Example: a timer of 2.0 becomes 1.84 after one frame without suction, so short
            // breaks do not reset it at once.
            vacuumDeathTimer *= 0.92f;
            vacuumEffect.emissionRate = Mathf.Lerp(vacuumEffect.emissionRate, 0, 5 * Time.deltaTime);
        }
        Vector3 oldPosition = new Vector3();
        float absAngle;
        float newAngle;
        float distance;
        // Must come before the stage logic so the pathing and aiming below use this frame's cells.
        FindPositions();
        Vector3 vectorValue = new Vector3();
        Vector2 vectorTemp = new Vector2();
        float floatTemp;
        Vector2 attackDirection;
        Vector2 extendPosition;
        bool brokeTile;
        Vector2 tilePosition;
        Color colorTemp;
        Color heatColor;
        GameObject newExplosion;
        float newAlpha;
        GameObject newFinalExplosion;
        Vector3 moveTarget;
        bool isInMotion = false;
        // Nothing in this block runs until the player has spawned; path following below still
        // runs.
        if (PlayerControl.spawned)
        {
            if (currentStage < 1)
            {
                if (!(CameraControl.bossIntroTimer < 1))
                {
                    // After 8 seconds (2 with fastForward) the timer stops and one spotlight is
                    // spawned per frame until the target count is met.
                    if (!(spotlightTimer > 8))
                    {
                        if (fastForward) spotlightTimer += Time.deltaTime * 4;
                        else spotlightTimer += Time.deltaTime;
                    }
                    else if (currentSpotlights < targetSpotlights) SpawnTrap(0);
                    if (!spawnedStun && PlayerControl.spawned)
                    {
                        if (fastForward)
                        {
                            spawnStunTimer += Time.deltaTime * 4f;
                        }
                        else
                        {
                            spawnStunTimer += Time.deltaTime;
                        }
                        if (spawnStunTimer > 15)
                        {
                            // Drops the timer to just under 15, so a failed gadget spawn is
                            // retried about a second later. Example: 15.3 becomes 14.3.
                            while (spawnStunTimer > 15)
                            {
                                spawnStunTimer -= 1;
                            }
                            if (GodControl.SpawnBossGadget("stun"))
                            {
                                spawnedStun = true;
                            }
                        }
                    }
                    pathingTimer += Time.deltaTime;
                    oldPosition = transform.position;
                    // Re-paths every 5 seconds or when the path runs out, but only once the
                    // current waypoint has been reached; the first entry of the new path is
                    // dropped before following it.
                    if ((pathingTimer > 5 || cPath.Count == 0))
                    {
                        if (hitTarget)
                        {
                            pathingTimer = 0;
                            hitTarget = false;
                            cPath = Pathfinding.BossPath(new Vector2I(myPosition), new Vector2I(heroPosition)).tiles;
                            if (cPath.Count > 0) cPath.RemoveAt(0);
                        }
                    }

                    // Eating the stun ends the vacuum stage; spawnedStun is cleared so a stun can
                    // spawn again in the oven stage.
                    if (eatingStun)
                    {
                        vacuumEatStunSound.Play();
                        currentStage = 1;
                        spawnedStun = false;
                    }
                }
            }
            else if (!(vacuumBreakTimer >= 1))
            {
                vacuumBreakTimer += Time.deltaTime / 4;
                if (vacuumBreakTimer > 1)
                {
                    for (i = 0; i < vacuumSegments; i += 4)
                    {
                        ParticleGod.Instantiate(vacuumBreakEffect, vacuumPoints[i], Quaternion.Euler(-90, 0, 0));
                    }
                    vacuumTubeRenderer.enabled = false;
                    vacuumTubeRenderer.renderer.enabled = false;
                    vacuumBroken = true;
                    vacuumBreakSound.Play();
                }
            }
            if (vacuumBroken)
            {
                vacuumSparkEffect.enableEmission = true;
                // Charging in stage 1 sets smoke at once; otherwise it eases to the full rate in
                // stage 1 or half the rate after that.
                if (mowerStatus == 2 && currentStage == 1)
                    vacuumSmokeEffect.emissionRate = vacuumSmokeMowerEmission;
                else if (currentStage == 1) vacuumSmokeEffect.emissionRate = Mathf.Lerp(vacuumSmokeEffect.emissionRate, vacuumSmokeEmission, 4 * Time.deltaTime);
                else vacuumSmokeEffect.emissionRate = Mathf.Lerp(vacuumSmokeEffect.emissionRate, vacuumSmokeEmission * 0.5f, 4 * Time.deltaTime);
            }
            if (currentStage == 1)
            {
                // Up to one laser attempt per frame until the quota is met.
                if (currentLasers < targetLasers) SpawnTrap(1);
                if (vacuumBroken)
                {
                    // After 15 seconds the block gadget is tried every frame; the timer resets
                    // only when a spawn succeeds, and it happens once.
                    if (!spawnedBlock)
                    {
                        if (fastForward)
                        {
                            spawnBlockTimer += Time.deltaTime * 4;
                        }
                        else
                        {
                            spawnBlockTimer += Time.deltaTime;
                        }
                        if (spawnBlockTimer > 15)
                        {
                            if (GodControl.SpawnBossGadget("blocks"))
                            {
                                spawnBlockTimer = 0;
                                spawnedBlock = true;
                            }
                        }
                    }
                    // Mower state 0: when the path is used up, either start a wander trip to a
                    // random cell or begin aiming a charge.
                    if (mowerStatus == 0)
                    {
                        if (finishingMowerAttack > 0) finishingMowerAttack -= 1;
                        pathingTimer += Time.deltaTime;
                        oldPosition = transform.position;
                        if ((cPath.Count == 0 && hitTarget))
                        {
                            pathingTimer = 0;
                            hitTarget = false;
                            // Wander on a coin flip while fewer than two trips ran in a row, or
                            // always while startupWanders is below 30. Example: three trips of 9
                            // tiles each add 10 apiece and reach 30.
                            if ((Random.value < 0.5f && consecutiveWanders < 2) || startupWanders < 30)
                            {
                                consecutiveWanders += 1;
                                cPath = Pathfinding.BossPath(new Vector2I(myPosition), new Vector2I(Random.Range(0, GodControl.levelWidth - 1), Random.Range(0, GodControl.levelHeight - 1))).tiles;
                                if (cPath.Count > 0) cPath.RemoveAt(0);
                                startupWanders += cPath.Count + 1;
                            }
                            else
                            {
                                consecutiveWanders = 0;
                                mowerStatus = 1;
                                mowerTimer = 0;
                                mowerPowerupSound.Play();
                            }
                        }
                    }
                    else if (mowerStatus == 1)
                    {
                        // Shake grows as the hero nears, clamped between 0.1 and 1; a hero 10
                        // units away gives 0.5.
                        distance = 1 - (hero.position - transform.position).magnitude / 20f;
                        if (distance > 1) distance = 1;
                        if (distance < 0.1f) distance = 0.1f;
                        CameraControl.shake += 7 * Time.deltaTime * distance;
                        // Clamped to 0 through size - 2 so the 2×2 body fits at the aim cell.
                        attackTile = new Vector2(Mathf.Round(hero.position.x - 1), Mathf.Round(hero.position.z - 1));
                        if (attackTile.x < 0) attackTile.x = 0;
                        if (attackTile.x > GodControl.levelWidth - 2) attackTile.x = GodControl.levelWidth - 2;
                        if (attackTile.y < 0) attackTile.y = 0;
                        if (attackTile.y > GodControl.levelHeight - 2) attackTile.y = GodControl.levelHeight - 2;
                        vectorTemp = new Vector2();
                        // Yaw toward the aim cell uses negated x in this file's convention; the
                        // loops move it within 180 degrees of the current yaw so the lerp takes
                        // the short way. Example: yaw 350 and target 10 give 370, a 20 degree
                        // turn.
                        newAngle = Mathf.Atan2(attackTile.y - myPosition.y, myPosition.x - attackTile.x) * 180 / Mathf.PI;
                        while (newAngle - transform.eulerAngles.y > 180) newAngle -= 360;
                        while (newAngle - transform.eulerAngles.y < -180) newAngle += 360;
                        vectorValue = transform.eulerAngles;
                        vectorValue.y = Mathf.Lerp(transform.eulerAngles.y, newAngle, 2.5f * Time.deltaTime);
                        transform.eulerAngles = vectorValue;
                        // Aiming lasts three seconds before the charge is committed.
                        mowerTimer += Time.deltaTime / 3;
                        if (mowerTimer > 1)
                        {
                            mowerStatus = 2;
                            mowerTimer = 0;
                            // The charge line is found by marching from the boss in half-cell
                            // steps until the rounded point leaves 0 through size - 2, checking a
                            // 5×5 fan of cells on the forward side for placed blocks.
                            attackStartTile = myPosition;
                            attackDirection = (attackTile - myPosition).normalized;
                            // When the hero shares the boss's cell the direction is zero, so it is
                            // rebuilt from the current yaw using the inverse of the yaw formula.
                            if (attackDirection == Vector2.zero) attackDirection = new Vector2(-Mathf.Cos(transform.eulerAngles.y * Mathf.Deg2Rad), Mathf.Sin(transform.eulerAngles.y * Mathf.Deg2Rad));
                            extendPosition = myPosition;
                            brokeTile = false;
                            for (; ; )
                            {
                                extendPosition += attackDirection * 0.5f;
                                for (iX = -2; iX <= 2; iX += 1)
                                {
                                    for (iY = -2; iY <= 2; iY += 1)
                                    {
                                        // Offsets with a non-negative dot product lie on the
                                        // forward half; the zero offset has dot 0 and is included.
                                        if (Vector2.Dot(new Vector2(iX, iY).normalized, attackDirection) >= 0)
                                        {
                                            tilePosition = new Vector2(Mathf.Floor(extendPosition.x + 1 + iX * 0.8f), Mathf.Floor(extendPosition.y + 1 + iY * 0.8f));
                                            if (tilePosition.x >= 0 && tilePosition.x < GodControl.levelWidth && tilePosition.y >= 0 && tilePosition.y < GodControl.levelHeight && GodControl.tileObjects[(int)tilePosition.x, (int)tilePosition.y, 0] != null && GodControl.tileObjects[(int)tilePosition.x, (int)tilePosition.y, 0].tag == "PlacedBlock") brokeTile = true;
                                        }
                                    }
                                }
                                // The empty branch keeps marching while the point is in bounds;
                                // any other case leaves the loop.
                                if (Mathf.Round(extendPosition.x) >= 0 && Mathf.Round(extendPosition.x) <= (GodControl.levelWidth - 2) && Mathf.Round(extendPosition.y) >= 0 && Mathf.Round(extendPosition.y) <= (GodControl.levelHeight - 2))
                                { }
                                else break;
                            }
                            // Steps back once so the charge ends on the last in-bounds point.
                            // Example: 8 cells of travel give an attack time of 0.8 seconds.
                            extendPosition -= attackDirection * 0.5f;
                            attackTile = new Vector2(Mathf.Round(extendPosition.x), Mathf.Round(extendPosition.y));
                            mowerAttackTime = (attackTile - myPosition).magnitude / 10f;
                            // A placed block anywhere on the line cancels the charge and sets
                            // startupWanders to 20, which forces more wandering before the next
                            // attempt. A charge with no length is dropped the same way.
                            if (brokeTile || mowerAttackTime == 0)
                            {
                                mowerStatus = 0;
                                startupWanders = 20;
                                mowerPowerupSound.Stop();
                                mowerPowerdownSound.Play();
                            }
                        }
                    }
                    else if (mowerStatus == 2)
                    {
                        // Mower state 2: the boss is placed along the charge line by elapsed time,
                        // cells on its forward side are broken, and lasers in its way are smashed.
                        distance = 1 - (hero.position - transform.position).magnitude / 20f;
                        if (distance > 1) distance = 1;
                        if (distance < 0) distance = 0;
                        CameraControl.shake += 15 * Time.deltaTime * distance;
                        movementSound.volume = Mathf.Lerp(movementSound.volume, 1.5f, 10 * Time.deltaTime);
                        movementSound.pitch = Mathf.Lerp(movementSound.pitch, 1.5f, 10 * Time.deltaTime);
                        mowerTimer += Time.deltaTime;
                        // mowerTimer divided by mowerAttackTime is the fraction of the line
                        // covered; 0.4 seconds into a 0.8 second charge puts it halfway.
                        extendPosition = Vector2.Lerp(attackStartTile, attackTile, mowerTimer / mowerAttackTime);
                        for (iX = -2; iX <= 2; iX += 1)
                        {
                            for (iY = -2; iY <= 2; iY += 1)
                            {
                                if (!mowerBroken)
                                {
                                    if (Vector2.Dot(new Vector2(iX, iY).normalized, (attackTile - attackStartTile).normalized) >= 0)
                                    {
                                        // Unlike the planning fan, these cells are taken around
                                        // the current world position at 0.6 spacing.
                                        tilePosition = new Vector2(Mathf.Floor(transform.position.x + iX * 0.6f), Mathf.Floor(transform.position.z + iY * 0.6f));
                                        // A cell that cannot be broken wrecks the mower: time
                                        // backs up one frame, the boss snaps to that earlier
                                        // point, its cells are blocked as "oven" and the fight
                                        // moves to stage 2.
                                        if (GodControl.BreakTile(tilePosition) == false)
                                        {
                                            mowerTimer -= Time.deltaTime;
                                            mowerBroken = true;
                                            mowerPowerdownSound.Play();
                                            vacuumBreakSound.Play();
                                            ParticleGod.Instantiate(mowerBreakEffect, transform.position - transform.right + Vector3.up, Quaternion.Euler(0, transform.eulerAngles.y + 90, 0));
                                            extendPosition = Vector2.Lerp(attackStartTile, attackTile, mowerTimer / mowerAttackTime);
                                            transform.position = new Vector3(extendPosition.x + 1, -0.103596f, extendPosition.y + 1);
                                            FindPositions();
                                            BlockOvenTiles();
                                            currentStage = 2;
                                        }
                                    }
                                }
                            }
                        }
                        // Any laser within 1.5 units is removed and its count lowered; i2 is
                        // stepped back so the element that shifts into this slot is not skipped.
                        for (i2 = 0; i2 < GodControl.enemies.Count; i2 += 1)
                        {
                            if (GodControl.enemies[i2].tag == "Laser")
                            {
                                if (!((GodControl.enemies[i2].position - transform.position).magnitude >= 1.5f))
                                {
                                    distance = 1 - (hero.position - transform.position).magnitude / 20f;
                                    if (distance > 1) distance = 1;
                                    if (distance < 0.2f) distance = 0.2f;
                                    CameraControl.shake += 5 * distance;
                                    ParticleGod.Instantiate(laserBreakEffect, GodControl.enemies[i2].position + Vector3.up, Quaternion.Euler(-90, 0, 0));
                                    currentLasers -= 1;
                                    GodControl.enemies[i2].gameObject.SetActive(false);
                                    GodControl.enemies.RemoveAt(i2);
                                    i2 -= 1;
                                }
                            }
                        }
                        transform.position = new Vector3(extendPosition.x + 1, -0.103596f, extendPosition.y + 1);
                        // At the end the boss snaps to the end cell, returns to wandering and
                        // keeps contact damage for three more frames.
                        if (mowerTimer >= mowerAttackTime)
                        {
                            transform.position = new Vector3(attackTile.x + 1, -0.103596f, attackTile.y + 1);
                            mowerStatus = 0;
                            finishingMowerAttack = 3;
                            mowerPowerdownSound.Play();
                            mowerPowerupSound.Stop();
                        }
                    }
                }
            }
            // After the mower breaks the shake fades linearly over two seconds. Example: at one
            // second the factor is 30 × 0.5 before scaling by distance.
            if (mowerBroken)
            {
                mowerPowerupSound.Stop();
                if (!(mowerBreakTimer >= 2))
                {
                    mowerBreakTimer += Time.deltaTime;
                    distance = 1 - (hero.position - transform.position).magnitude / 20f;
                    if (distance > 1) distance = 1;
                    if (distance < 0.2f) distance = 0.2f;
                    CameraControl.shake += 30 * (1 - mowerBreakTimer / 2) * distance * Time.deltaTime;
                }
            }
            // Eases the fire back toward fully cut off every frame; the wind-up below runs later
            // in the same frame and overrides it.
            ovenFire.material.SetFloat("_Cutoff", Mathf.Lerp(ovenFire.material.GetFloat("_Cutoff"), 1, 3 * Time.deltaTime));
            // Heat glow target: 0.4 in stage 2, fading with the shut curve in stage 4, otherwise
            // 0.
            newAlpha = 0;
            colorTemp = ovenHeatColors[0];
            if (currentStage == 2)
            {
                newAlpha = 0.4f;
            }
            else if (currentStage == 4)
            {
                newAlpha = 1 - ovenDoorShutCurve.Evaluate(ovenDoorShutTimer);
                colorTemp = ovenHeatColors[1];
            }
            else newAlpha = 0;
            heatColor = ovenHeat.material.color;
            heatColor.a = Mathf.Lerp(ovenHeat.material.color.a, newAlpha, 3 * Time.deltaTime);
            ovenHeat.material.color = heatColor;
            ovenHeat.material.SetColor("_Emission", Color.Lerp(ovenHeat.material.GetColor("_Emission"), colorTemp, 3 * Time.deltaTime));
            // Stage 2: smoke rises and the boss glides to the centre of its cell.
            if (currentStage == 2)
            {
                mowerSmokeEffect.emissionRate = Mathf.Lerp(mowerSmokeEffect.emissionRate, mowerSmokeEmission, 4 * Time.deltaTime);
                transform.position = Vector3.Lerp(transform.position, new Vector3(myPosition.x + 1, -0.103596f, myPosition.y + 1), 2 * Time.deltaTime);
                // The oven waits until ovenPause passes 1 (seven seconds, or 1.75 with
                // fastForward); until then the else branch keeps the idle sound silent and holds
                // the stun timer at 0.
                if (ovenPause > 1)
                {
                    if (!spawnedStun)
                    {
                        if (fastForward)
                        {
                            spawnStunTimer += Time.deltaTime * 4f;
                        }
                        else
                        {
                            spawnStunTimer += Time.deltaTime;
                        }
                        // With no subtraction here, a failed gadget spawn is retried on every
                        // frame once the 15 seconds are up.
                        if (spawnStunTimer > 15)
                        {
                            if (GodControl.SpawnBossGadget("stun"))
                            {
                                spawnedStun = true;
                            }
                        }
                    }

                    // Spin-up takes seven seconds, four times faster after the first shot, and is
                    // capped at 1.
                    if (fastForward || hasFiredOven) ovenStartTimer += Time.deltaTime * 4f / 7;
                    else ovenStartTimer += Time.deltaTime / 7;
                    if (ovenStartTimer > 1) ovenStartTimer = 1;
                    idleSound.volume = ovenStartTimer;
                    ovenAngle += ovenStartTimer * ovenRotateSpeed * Time.deltaTime;
                    if (ovenAngle >= 360) ovenAngle -= 360;
                    vectorValue = ovenPivotContainer.localEulerAngles;
                    vectorValue.y = ovenAngle;
                    ovenPivotContainer.localEulerAngles = vectorValue;
                    ovenLight.intensity = 0;
                    vectorTemp = ovenFire.material.mainTextureOffset;
                    vectorTemp.y = ovenFire.material.mainTextureOffset.y - Time.deltaTime * 1;
                    ovenFire.material.mainTextureOffset = vectorTemp;
                    // Laser sounds lose 0.4 volume per second, so one set to 1 by a shot is silent
                    // after 2.5 seconds.
                    for (i = 0; i < laserSounds.Length; i += 1)
                    {
                        laserSounds[i].volume = laserSounds[i].volume - Time.deltaTime * 0.4f;
                        if (laserSounds[i].volume < 0) laserSounds[i].volume = 0;
                    }
                    if (demoedOven)
                    {
                        ovenAttackTimer -= Time.deltaTime;
                        if (ovenAttackTimer < 1.5f)
                        {
                            // True only on the frame the timer first drops below 1.5, which starts
                            // a thief attempt and the power-up sound once per wind-up.
                            if (ovenAttackTimer + Time.deltaTime >= 1.5f)
                            {
                                if (currentThieves < targetThieves) SpawnTrap(2);
                                ovenPowerupSound.Play();
                            }
                            // Wind-up progress p = (1.5 - timer) / 1.5 drives light 0 to 3, alpha
                            // 0.4 to 1, emission color 0 to 1 and the fire cutoff. Example: timer
                            // 0.75 gives p 0.5, light 1.5, alpha 0.7, cutoff about 0.55.
                            ovenLight.intensity = (1.5f - ovenAttackTimer) / 1.5f * 3;
                            heatColor = ovenHeat.material.color;
                            heatColor.a = (1.5f - ovenAttackTimer) / 1.5f * 0.6f + 0.4f;
                            ovenHeat.material.color = heatColor;
                            ovenHeat.material.SetColor("_Emission", Color.Lerp(ovenHeatColors[0], ovenHeatColors[1], (1.5f - ovenAttackTimer) / 1.5f));
                            ovenFire.material.SetFloat("_Cutoff", 1 - Mathf.Pow((1.5f - ovenAttackTimer) / 1.5f, 0.3f) * 0.55f);
                            distance = 1 - (hero.position - transform.position).magnitude / 20f;
                            if (distance > 1) distance = 1;
                            if (distance < 0) distance = 0;
                            CameraControl.shake += (1.5f - ovenAttackTimer) / 1.5f * 15 * distance * Time.deltaTime;
                        }
                        // Firing resets the countdown to 2 to 5.5 seconds, spawns the attack 0.75
                        // units along the pivot's negative right axis, kicks the door open and
                        // restarts the spin-up from 0.
                        if (ovenAttackTimer < 0)
                        {
                            distance = 1 - (hero.position - transform.position).magnitude / 20f;
                            if (distance > 1) distance = 1;
                            if (distance < 0) distance = 0;
                            CameraControl.shake += 4 + 15 * distance;
                            ovenAttackTimer = Random.Range(2f, 5.5f);
                            ovenLight.intensity = 0;
                            newExplosion = ParticleGod.Instantiate(ovenAttackPrefab, ovenPivotContainer.position - ovenPivotContainer.right * 0.75f, Quaternion.Euler(0 ,ovenPivotContainer.eulerAngles.y - 90, 0));
                            ovenOpenTimer = 1;
                            ovenStartTimer = 0;
                            hasFiredOven = true;
                            ovenPowerupSound.Stop();
                            laserSounds[Random.Range(0, laserSounds.Length)].volume = 1;
                        }
                    }
                    else if (Vector3.Dot(-ovenPivotContainer.right, (hero.position - new Vector3(transform.position.x, 0, transform.position.z)).normalized) < -0.5f)
                    {
                        demoedOven = true;
                    }
                }
                else
                {
                    if (fastForward) ovenPause += Time.deltaTime * 4 / 7;
                    else ovenPause += Time.deltaTime / 7;
                    idleSound.volume = 0;
                    movementSound.Stop();
                    spawnStunTimer = 0;
                }
            }
            // Stage 3: loops and oven sounds stop, sparks play, the stun can still spawn, and the
            // oven pivot turns toward the level centre.
            if (currentStage == 3)
            {
                laserSounds[0].Stop();
                laserSounds[1].Stop();
                ovenPowerupSound.Stop();
                idleSound.Stop();
                if (!sparkLoopSound.isPlaying)
                    sparkLoopSound.Play();
                if (!spawnedStun)
                {
                    if (fastForward)
                    {
                        spawnStunTimer += Time.deltaTime * 4f;
                    }
                    else
                    {
                        spawnStunTimer += Time.deltaTime;
                    }
                    if (spawnStunTimer > 15)
                    {
                        if (GodControl.SpawnBossGadget("stun"))
                        {
                            spawnedStun = true;
                        }
                    }
                }
                // World angle from the boss to the level centre, converted to the pivot's local
                // frame by subtracting the boss yaw and adding 180, then moved within 180 degrees
                // of the current value.
                newAngle = Mathf.Atan2(transform.position.z - GodControl.levelHeight / 2f, GodControl.levelWidth / 2f - transform.position.x) * 180 / Mathf.PI - transform.localEulerAngles.y + 180;
                while (newAngle - ovenPivotContainer.localEulerAngles.y > 180) newAngle -= 360;
                while (newAngle - ovenPivotContainer.localEulerAngles.y < -180) newAngle += 360;
                vectorValue = ovenPivotContainer.localEulerAngles;
                vectorValue.y = Mathf.Lerp(ovenPivotContainer.localEulerAngles.y, newAngle, 1 * Time.deltaTime);
                ovenPivotContainer.localEulerAngles = vectorValue;
                // Runs once: the explosion object receives this script, and the collision shape
                // switches from the normal collider to the oven colliders.
                if (!madeOvenExplosion)
                {
                    newExplosion = ParticleGod.Instantiate(ovenExplosionEffect, transform.position + Vector3.up * 0.75f, Quaternion.identity);
                    ((OvenExplosionControl)newExplosion.GetComponent(typeof(OvenExplosionControl))).bossScript = this;
                    madeOvenExplosion = true;
                    normalCollider.enabled = false;
                    for (i = 0; i < ovenColliders.Length; i += 1)
                    {
                        ovenColliders[i].enabled = true;
                    }
                }
                // Every laser left is removed each frame in this stage; currentLasers is not
                // changed here.
                for (i2 = 0; i2 < GodControl.enemies.Count; i2 += 1)
                {
                    if (GodControl.enemies[i2].tag == "Laser")
                    {
                        ParticleGod.Instantiate(laserBreakEffect, GodControl.enemies[i2].position + Vector3.up, Quaternion.identity);
                        GodControl.enemies[i2].gameObject.SetActive(false);
                        GodControl.enemies.RemoveAt(i2);
                        i2 -= 1;
                    }
                }
            }
            // Five seconds into stage 4 the final explosion is spawned once and the music
            // sidechain target is set to 0.
            if (currentStage == 4 && ovenDoorShutTimer >= 5)
            {
                if (!madeFinalExplosion)
                {
                    newFinalExplosion = ParticleGod.Instantiate(finalExplosionEffect, transform.position + Vector3.up * 0.75f, Quaternion.identity);
                    madeFinalExplosion = true;
                    MusicControl.sidechainTarget = 0;
                }
            }
        }
        isInMotion = false;
        // Path following runs in every stage whenever waypoints remain.
        if (cPath.Count > 0)
        {
            // If the boss would not fit on the next waypoint, the path is dropped; the empty path
            // then sets hitTarget so a new one can be requested.
            if (!Pathfinding.BossFits(cPath[0]))
            {
                cPath = new List<Vector2I>();
            }
            else{
                // Adding 1 to the cell gives the world point at the centre of the 2×2 footprint.
                moveTarget = new Vector3(cPath[0].x + 1, 0, cPath[0].y + 1);
                distance = (moveTarget - (new Vector3(transform.position.x, 0, transform.position.z))).magnitude;
                // Within one frame of travel the boss snaps onto the waypoint instead of
                // overshooting. Example: moveSpeed 4 and a 0.02 second frame give 0.08 units.
                if (distance < moveSpeed * Time.deltaTime)
                {
                    hitTarget = true;
                    transform.position = new Vector3(moveTarget.x, -0.103596f, moveTarget.z);
                    cPath.RemoveAt(0);
                }
                else
                {
                    hitTarget = false;
                    newAngle = Mathf.Atan2(moveTarget.z - transform.position.z, transform.position.x - moveTarget.x) * 180 / Mathf.PI;
                    absAngle = newAngle - transform.eulerAngles.y;
                    while (absAngle > 180) absAngle -= 360;
                    while (absAngle < -180) absAngle += 360;
                    // More than 1 degree off starts a turn in place, and a turn once started runs
                    // to its end even if the error later drops.
                    if (Mathf.Abs(absAngle) > 1 || turnTimer != -1)
                    {
                        if (turnTimer == -1)
                        {
                            // The first frame only records start and end yaw, moved within 180
                            // degrees of each other; rotation begins next frame.
                            turnTimer = 0;
                            endRot = newAngle;
                            startRot = transform.eulerAngles.y;
                            while (endRot - startRot > 180) endRot -= 360;
                            while (endRot - startRot < -180) endRot += 360;
                        }
                        else
                        {
                            isInMotion = true;
                            floatTemp = turnTimer;
                            // A turn lasts 0.4 seconds and is eased by smoothstep 3t² - 2t³; t =
                            // 0.25 gives 0.156 and t = 0.5 gives 0.5.
                            turnTimer += Time.deltaTime / 0.4f;
                            distance = turnTimer;
                            distance = 3 * distance * distance - 2 * distance * distance * distance;
                            vectorValue = transform.eulerAngles;
                            vectorValue.y = Mathf.Lerp(startRot, endRot, distance);
                            transform.eulerAngles = vectorValue;
                            // On finishing, the yaw is set exactly to the target angle so rounding
                            // from the lerp does not leave the boss slightly off.
                            if (turnTimer > 1)
                            {
                                turnTimer = -1;
                                vectorValue = transform.eulerAngles;
                                vectorValue.y = newAngle;
                                transform.eulerAngles = vectorValue;
                            }
                            // Tire speed follows 6t - 6t², peaking at 1.5 halfway; odd tires spin
                            // the other way and the sign follows the turn direction, so the tires
                            // counter-rotate.
                            for (i = 0; i < tires.Length; i += 1)
                            {
                                distance = turnTimer;
                                if (distance > 1) distance = 1;
                                if (distance < 0) distance = 0;
                                distance = 6 * distance - 6 * distance * distance;
                                if (i % 2 != 0) distance = -distance;
                                distance *= Mathf.Sign(endRot - startRot);
                                tires[i].RotateAround(tires[i].position, transform.forward, 500f * distance * Time.deltaTime);
                            }
                        }
                    }
                    else
                    {
                        // Once aligned, all tires roll at 800 degrees per second and the boss
                        // moves straight along the horizontal direction to the waypoint.
                        for (i = 0; i < tires.Length; i += 1)
                        {
                            tires[i].RotateAround(tires[i].position, transform.forward, 800 * Time.deltaTime);
                        }
                        transform.position = transform.position + ((moveTarget - (new Vector3(transform.position.x, 0, transform.position.z))).normalized) * moveSpeed * Time.deltaTime;
                        isInMotion = true;
                    }
                }
            }
        }
        else hitTarget = true;

        // Movement direction counts only after the intro; its vertical part is removed and it is
        // normalized again so it stays a unit vector.
        if (transform.position != oldPosition && CameraControl.bossIntroTimer >= 1)
        {
            moveDelta = (transform.position - oldPosition).normalized;
            moveDelta.y = 0;
            moveDelta = moveDelta.normalized;
        }
        else moveDelta = Vector3.zero;
        // Movement sound eases toward volume 0.6 and pitch 1.3 while moving or turning, and toward
        // silence and pitch 0.7 otherwise.
        if (isInMotion)
        {
            movementSound.volume = Mathf.Lerp(movementSound.volume, 0.6f, 4 * Time.deltaTime);
            movementSound.pitch = Mathf.Lerp(movementSound.pitch, 1.3f, 2 * Time.deltaTime);
        }
        else
        {
            movementSound.volume = Mathf.Lerp(movementSound.volume, 0, 4 * Time.deltaTime);
            movementSound.pitch = Mathf.Lerp(movementSound.pitch, 0.7f, 2 * Time.deltaTime);
        }

        // The arm animation plays backward and the blade slows unless the mower is aiming or
        // charging in stage 1 and intact; clamping normalizedTime keeps a reversal from first
        // running through overshoot.
        if ((mowerStatus != 1 && mowerStatus != 2) || currentStage != 1 || mowerBroken)
        {
            if (!animation.isPlaying)
            {
                animation.Play("ArmatureAction");
            }
            animation["ArmatureAction"].speed = -1;
            if (animation["ArmatureAction"].normalizedTime < 0) animation["ArmatureAction"].normalizedTime = 0;
            // The blade runs down in one second and spins up in two.
            mowerBladeSpin -= Time.deltaTime * 1;
            if (mowerBladeSpin < 0) mowerBladeSpin = 0;
        }
        else
        {
            if (!animation.isPlaying)
            {
                animation.Play("ArmatureAction");
            }
            animation["ArmatureAction"].speed = 1;
            if (animation["ArmatureAction"].normalizedTime > 1) animation["ArmatureAction"].normalizedTime = 1;
            mowerBladeSpin += Time.deltaTime * 0.5f;
            if (mowerBladeSpin > 1) mowerBladeSpin = 1;
        }
        // Blade speed is spin^2.5 times 10000 degrees per second with ±25% jitter; at spin 1 that
        // is 7500 to 12500.
        distance = mowerBladeSpin;
        distance = Mathf.Pow(distance, 2.5f);
        vectorValue = mowerBlade.localEulerAngles;
        vectorValue.y = mowerBlade.localEulerAngles.y + distance * Time.deltaTime * 10000 * Random.Range(0.75f, 1.25f);
        mowerBlade.localEulerAngles = vectorValue;
        // Blur alpha is half of spin^5, so it only shows near full speed; at spin 0.5 it is about
        // 0.016.
        distance = mowerBladeSpin;
        distance = Mathf.Pow(distance, 5);
        for (i = 0; i < mowerBladeBlurs.Length; i += 1)
        {
            colorTemp = mowerBladeBlurs[i].material.color;
            colorTemp.a = distance * 0.5f;
            mowerBladeBlurs[i].material.color = colorTemp;
        }
    }
    /// <summary>
    /// Copies Update's pose into the rigidbody, then, while the tube is intact, runs three passes
    /// over it: forces and integration, a length constraint, and spring velocities.
    /// </summary>
    public virtual void FixedUpdate()
    {
        int i;
        int i2;
        myRigidbody.MovePosition(transform.position);
        myRigidbody.MoveRotation(transform.rotation);
        Vector3 thisVacuumPoint = new Vector3();
        Vector3 thisVacuumVelocity = new Vector3();
        Vector3 lastVacuumPoint = new Vector3();
        Vector3 lastVacuumVelocity = new Vector3();
        float springDifference;
        Vector3 vacuumDifference;
        float forwardPercent;
        float newAngle;
        Vector3 newRotation;
        float shutOvenAngle;
        Vector3 shutOvenDoorRotation;
        // Phase of the tube swirl in stage 1 and later; it advances 2 radians per second and wraps
        // at 2π.
        vacuumDeathSpinner += Time.deltaTime * 2;
        if (vacuumDeathSpinner > Mathf.PI * 2) vacuumDeathSpinner -= Mathf.PI * 2;
        if (!vacuumBroken)
        {
            for (i = 0; i < vacuumSegments; i += 1)
            {
                thisVacuumPoint = vacuumPoints[i];
                thisVacuumVelocity = vacuumVelocities[i];
                // Point 0 is pinned to the base, led slightly by moveDelta; its stored velocity is
                // never used.
                if (i != 0)
                {
                    // In stage 0 inner points get curve-shaped lift, and all moving points get
                    // random jitter, stronger (1.25 vs 0.75) while sucking and the hero is alive.
                    if (currentStage < 1)
                    {
                        if (i != vacuumSegments - 1)
                        {
                            forwardPercent = vacuumGravityCurve.Evaluate(i / (vacuumSegments - 1f));
                            thisVacuumVelocity.y += vacuumAntigravForce * forwardPercent;
                        }
                        if (usingVacuum && !PlayerControl.vacuumDeath)
                        {
                            thisVacuumVelocity += Random.insideUnitSphere * vacuumBrownianForce * 1.25f;
                        }
                        else thisVacuumVelocity += Random.insideUnitSphere * vacuumBrownianForce * 0.75f;
                    }
                    else
                    {
                        // The i / 9 × π phase offset makes points nine links apart push in
                        // opposite directions, so the tube writhes in a wave.
                        thisVacuumVelocity.x -= Mathf.Sin(vacuumDeathSpinner + i / 9f * Mathf.PI) * vacuumDeathSpinForce;
                        thisVacuumVelocity.z -= Mathf.Cos(vacuumDeathSpinner + i / 9f * Mathf.PI) * vacuumDeathSpinForce;
                        if (i != vacuumSegments - 1)
                        {
                            thisVacuumVelocity.y += vacuumAntigravForce;
                            thisVacuumVelocity += Random.insideUnitSphere * vacuumBrownianForce;
                        }
                        else thisVacuumVelocity.y += vacuumAntigravForce * 2;
                    }
                    // Velocities are per fixed step, not per second, and are added straight to
                    // positions after damping.
                    thisVacuumVelocity *= vacuumDamping;
                    thisVacuumPoint += thisVacuumVelocity;
                    // Points are held at or below 3.2 height, with upward speed removed at the
                    // ceiling.
                    if (thisVacuumPoint.y > 3.2f)
                    {
                        thisVacuumPoint.y = 3.2f;
                        thisVacuumVelocity.y = 0;
                    }
                    vacuumVelocities[i] = thisVacuumVelocity;
                }
                else
                {
                    thisVacuumPoint = transform.TransformPoint(vacuumBase) + moveDelta * 1.5f * Time.deltaTime;
                }
                vacuumPoints[i] = thisVacuumPoint;
                vacuumTubeRenderer.myPoints[i] = thisVacuumPoint;
                // Exposes the nozzle position and direction and places the suction effect one unit
                // beyond the nozzle, facing out along the last link.
                if (i == vacuumSegments - 1)
                {
                    vacuumEndVector = vacuumPoints[i - 2] - vacuumPoints[i];
                    vacuumNozzlePosition = thisVacuumPoint;
                    vacuumEffect.transform.position = thisVacuumPoint + (thisVacuumPoint - vacuumPoints[i - 1]).normalized;
                    vacuumEffect.transform.rotation = Quaternion.LookRotation(thisVacuumPoint - vacuumPoints[i - 1]);
                }
            }
            // Links shorter than the rest length are pushed apart at once. Example: rest 0.5 and
            // gap 0.3 move the point 0.2 away from the previous one. Longer links are left for the
            // spring pass.
            for (i = 1; i < vacuumSegments; i += 1)
            {
                thisVacuumPoint = vacuumPoints[i];
                thisVacuumVelocity = vacuumVelocities[i];
                lastVacuumPoint = vacuumPoints[i - 1];
                lastVacuumVelocity = vacuumVelocities[i - 1];
                vacuumDifference = lastVacuumPoint - thisVacuumPoint;
                springDifference = startingVacuumSegmentLength * vacuumSegmentLength - vacuumDifference.magnitude;
                if (!(springDifference <= 0))
                {
                    thisVacuumPoint -= vacuumDifference.normalized * springDifference;
                    vacuumPoints[i] = thisVacuumPoint;
                }
            }
            // Equal and opposite velocity changes on both ends of each link; stage 1 and later
            // shorten the rest length to 60% so the broken tube curls up. Example: rest 0.5, gap
            // 0.7 gives -0.2, pulling the point toward its neighbour.
            for (i = 1; i < vacuumSegments; i += 1)
            {
                thisVacuumPoint = vacuumPoints[i];
                thisVacuumVelocity = vacuumVelocities[i];
                lastVacuumPoint = vacuumPoints[i - 1];
                lastVacuumVelocity = vacuumVelocities[i - 1];
                vacuumDifference = lastVacuumPoint - thisVacuumPoint;
                if (currentStage < 1)
                    springDifference = startingVacuumSegmentLength * vacuumSegmentLength - vacuumDifference.magnitude;
                else springDifference = startingVacuumSegmentLength * 0.6f * vacuumSegmentLength - vacuumDifference.magnitude;
                thisVacuumVelocity -= vacuumDifference.normalized * springDifference * vacuumElasticForce;
                lastVacuumVelocity += vacuumDifference.normalized * springDifference * vacuumElasticForce;
                vacuumVelocities[i - 1] = lastVacuumVelocity;
                // In stage 0 the nozzle is sprung toward vacuumTarget.
                if (i == vacuumSegments - 1 && currentStage < 1)
                {
                    thisVacuumVelocity += (vacuumTarget - thisVacuumPoint) * vacuumTargetElasticForce;

                    if (usingVacuum)
                    {
                        for (i2 = 0; i2 < GodControl.traps.Count; i2 += 1)
                        {

                            // Traps are caught by distance to vacuumTarget, not to the nozzle;
                            // each is enabled for pickup, removed, and i2 stepped back so no entry
                            // is skipped.
                            if (((GodControl.traps[i2].transform.position - vacuumTarget).magnitude < 1.2f))
                            {
                                ((VacuumedStunControl)((GodControl.traps[i2]).gameObject.GetComponent(typeof(VacuumedStunControl)))).enabled = true;
                                GodControl.traps.RemoveAt(i2);
                                i2 -= 1;
                            }
                        }
                    }
                }
                // Drag from movement is sqrt(1 - i/(n - 1)): 1 at the base, 0 at the nozzle, about
                // 0.71 halfway.
                forwardPercent = 1 - (i / ((float)vacuumSegments - 1));
                forwardPercent = Mathf.Pow(forwardPercent, 0.5f);
                if (currentStage < 1) thisVacuumVelocity += moveDelta * vacuumForceDiffusion * forwardPercent;
                vacuumVelocities[i] = thisVacuumVelocity;
            }
        }
        // Jitter strength per stage: 0.04 in 3, 0.1 in 4, none in stage 2 during the pause,
        // otherwise 0.075.
        if (currentStage == 3)
            brownianVelocity += Random.insideUnitSphere * 0.04f;
        else if (currentStage == 4)
            brownianVelocity += Random.insideUnitSphere * 0.1f;
        else if (currentStage != 2 || !(ovenPause < 1))
            brownianVelocity += Random.insideUnitSphere * 0.075f;
        // A spring back to rest plus 20% damping keeps the offset small; it is kept non-negative
        // in y and capped at 0.05 units.
        brownianVelocity -= brownianPosition * 1;
        brownianVelocity *= 0.8f;
        brownianPosition += brownianVelocity;
        if (brownianPosition.y < 0) brownianPosition.y = 0;
        if (!(brownianPosition.magnitude <= 0.05f)) brownianPosition = brownianPosition.normalized * 0.05f;
        // The door is kicked in proportion to ovenOpenTimer, with a random factor between
        // ovenOpenTimer^0.3 and 1, then sprung shut and damped. Right after a shot both bounds are
        // 1, giving 40 × deltaTime.
        if (currentStage == 2)
        {
            ovenDoorSpin += ovenOpenTimer * 40 * Time.deltaTime * Random.Range(Mathf.Pow(ovenOpenTimer, 0.3f) * 1, 1f);
            ovenOpenTimer -= Time.deltaTime * 0.75f;
            // The floor of 0.03 keeps a faint rattle going between shots.
            if (ovenOpenTimer < 0.03f) ovenOpenTimer = 0.03f;
            ovenDoorSpin -= ovenDoorAngle * 0.6f;
            ovenDoorSpin *= 0.9f;
            ovenDoorAngle += ovenDoorSpin;
            // At either stop the door is clamped and its spin cleared so it does not bounce past
            // the limits.
            if (ovenDoorAngle > 1)
            {
                ovenDoorAngle = 1;
                ovenDoorSpin = 0;
            }
            if (ovenDoorAngle < 0)
            {
                ovenDoorAngle = 0;
                ovenDoorSpin = 0;
            }
            newAngle = Mathf.Lerp(0, 123, ovenDoorAngle);
            newRotation = ovenDoorPivotContainer.localEulerAngles;
            newRotation.z = newAngle;
            ovenDoorPivotContainer.localEulerAngles = newRotation;
        }
        // Stage 3 eases the door to fully open.
        if (currentStage == 3)
        {
            ovenDoorAngle = Mathf.Lerp(ovenDoorAngle, 1, 1.5f * Time.deltaTime);
            newAngle = Mathf.Lerp(0, 123, ovenDoorAngle);
            newRotation = ovenDoorPivotContainer.localEulerAngles;
            newRotation.z = newAngle;
            ovenDoorPivotContainer.localEulerAngles = newRotation;
        }
        // The first step of stage 4 (timer exactly 0) starts the rumble and the shut sound 0.285
        // seconds later; the door then follows the curve and the closed collider is switched on.
        if (currentStage == 4)
        {
            if (ovenDoorShutTimer == 0)
            {
                explosionRumbleSound.Play();
                ovenDoorShutSound.PlayDelayed(0.285f);
            }
            explosionRumbleSound.volume = Mathf.Lerp(explosionRumbleSound.volume, 1, 1 * Time.deltaTime);
            ovenDoorShutTimer += Time.deltaTime;
            ovenDoorAngle = ovenDoorShutCurve.Evaluate(ovenDoorShutTimer);
            shutOvenAngle = Mathf.Lerp(0, 123, ovenDoorAngle);
            shutOvenDoorRotation = ovenDoorPivotContainer.localEulerAngles;
            shutOvenDoorRotation.z = shutOvenAngle;
            ovenDoorPivotContainer.localEulerAngles = shutOvenDoorRotation;
            ovenClosedCollider.enabled = true;
            CameraControl.shake += 8 * Time.deltaTime;
        }
        // On entering stage 5 the player is flagged as damaged by the boss and health is cut to 1%
        // to 20% of its value, rounded up to hundredths; two seconds later the boss is destroyed.
        // Example: health 1 × 0.123 becomes 0.13.
        if (currentStage == 5)
        {
            if (destroyTimer == 0)
            {
                PlayerControl.bossDamage = true;
                PlayerControl.health = Mathf.Ceil(PlayerControl.health * Random.Range(0.01f, 0.2f) * 100) / 100;
            }
            destroyTimer += Time.deltaTime;
            if (destroyTimer > 2)
                Destroy(gameObject);
        }
    }
    public virtual void LateUpdate()
    {
        int i;

        // Jitter moves the armature while it exists; after the conversion below destroys it, the
        // oven pivot takes the jitter instead.
        if (armature != null) armature.transform.localPosition = brownianOrigin + brownianPosition * 0.75f;
        else ovenPivotContainer.transform.localPosition = ovenPivotOrigin + brownianPosition * 0.5f;
        // From stage 2 on, once the arm animation has wound back to its start, the skinned parts
        // are converted to static meshes; deletedAnimator keeps counting so the conversion runs
        // only once.
        if (currentStage >= 2)
        {
            if (animation["ArmatureAction"].normalizedTime <= 0 || deletedAnimator > 0)
            {
                deletedAnimator += 1;
                if (deletedAnimator == 1)
                {
                    SkinnedMeshRenderer skinnedMesh = null;
                    GameObject skinnedMeshObject = null;
                    // Root bone pose, material and mesh are saved before each skinned renderer is
                    // removed immediately, so the MeshRenderer added below goes onto an object
                    // without its old renderer.
                    skinnedMeshes = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
                    oldOvenPositions = new Vector3[skinnedMeshes.Length];
                    oldOvenRotations = new Quaternion[skinnedMeshes.Length];
                    myMaterials = new Material[skinnedMeshes.Length];
                    myMeshes = new Mesh[skinnedMeshes.Length];
                    skinnedMeshObjects = new GameObject[skinnedMeshes.Length];
                    for (i = 0; i < skinnedMeshes.Length; i += 1)
                    {
                        oldOvenPositions[i] = skinnedMeshes[i].rootBone.position;
                        oldOvenRotations[i] = skinnedMeshes[i].rootBone.rotation;
                        skinnedMesh = skinnedMeshes[i];
                        skinnedMeshObject = skinnedMeshes[i].gameObject;
                        myMaterials[i] = skinnedMesh.material;
                        myMeshes[i] = skinnedMesh.sharedMesh;
                        skinnedMeshObjects[i] = skinnedMeshObject;
                        DestroyImmediate(skinnedMeshes[i]);
                    }
                    // Oven parts and every armature transform move under the oven pivot, so
                    // turning the pivot turns them all.
                    oven.parent = ovenPivotContainer;
                    for (i = 0; i < ovenChildren.Length; i += 1)
                    {
                        ovenChildren[i].parent = ovenPivotContainer;
                    }
                    Transform[] childTransforms = armature.GetComponentsInChildren<Transform>();
                    for (i = 0; i < childTransforms.Length; i += 1)
                    {
                        childTransforms[i].parent = ovenPivotContainer;
                    }
                    // Door and window move under the door pivot so the door angle drives them; the
                    // window gets a fixed local pose.
                    ovenDoor.parent = ovenDoorPivotContainer;
                    ovenWindow.parent = ovenDoorPivotContainer;
                    ovenWindow.localPosition = new Vector3(-0.01722831f, 0.5571488f, -0.005253715f);
                    ovenWindow.localEulerAngles = new Vector3(0, -90, 0);

                    for (i = 0; i < bones.Length; i += 1)
                    {
                        Destroy(bones[i]);
                    }
                    Destroy(armature);
                    // Each saved object is rebuilt with a MeshRenderer and MeshFilter using the
                    // saved mesh and material; objects under the pivot go back to their old root
                    // bone position, others to the parent's origin, all with the same fixed
                    // rotation and scale.
                    for (i = 0; i < skinnedMeshObjects.Length; i += 1)
                    {
                        if (skinnedMeshObjects[i] != null)
                        {
                            skinnedMeshObjects[i].AddComponent(typeof(MeshRenderer));
                            skinnedMeshObjects[i].AddComponent(typeof(MeshFilter));
                            if (skinnedMeshObjects[i].transform.parent == ovenPivotContainer)
                                skinnedMeshObjects[i].transform.position = oldOvenPositions[i];
                            else skinnedMeshObjects[i].transform.localPosition = Vector3.zero;
                            skinnedMeshObjects[i].transform.localEulerAngles = new Vector3(-90, 0, 0);
                            skinnedMeshObjects[i].transform.localScale = new Vector3(100, 100, 100);
                            skinnedMeshObjects[i].renderer.material = myMaterials[i];
                            ((MeshFilter)skinnedMeshObjects[i].GetComponent(typeof(MeshFilter))).mesh = myMeshes[i];
                        }
                    }
                }
            }
        }
        // Runs after all movement each frame so the boss stays at its fixed height.
        float offset = -0.103596f;
        Vector3 positionTemp = transform.position;
        positionTemp.y = offset;
        transform.position = positionTemp;
    }
    /// <summary>
    /// Contact kills only during a charge or its three trailing frames in stage 1, and only when
    /// the hero is on the forward side of the charge direction.
    /// </summary>
    public virtual void OnCollisionEnter(Collision hit)
    {
        Vector2 directAddition;
        Vector2 direction;
        if (mowerStatus == 2 || finishingMowerAttack > 0)
        {
            if (currentStage == 1)
            {
                if (hit.gameObject.tag == "Player")
                {
                    directAddition = (attackTile - myPosition).normalized;
                    direction = (heroPosition - myPosition).normalized;
                    if (Vector2.Dot(directAddition, direction) > 0)
                    {
                        CameraControl.shake += 5;
                        PlayerControl.health -= 666;
                    }
                }
            }
        }

    }
    /// <summary>
    /// Same test as OnCollisionEnter but stricter: the hero must be within about 75.5 degrees of
    /// the charge direction (dot above 0.25).
    /// </summary>
    public virtual void OnCollisionStay(Collision hit)
    {
        Vector2 directAddition;
        Vector2 direction;
        if (mowerStatus == 2 || finishingMowerAttack > 0)
        {
            if (currentStage == 1)
            {
                if (hit.gameObject.tag == "Player")
                {
                    directAddition = (attackTile - myPosition).normalized;
                    direction = (heroPosition - myPosition).normalized;
                    if (Vector2.Dot(directAddition, direction) > 0.25f)
                    {
                        CameraControl.shake += 5;
                        PlayerControl.health -= 666;
                    }
                }
            }
        }

    }
}
