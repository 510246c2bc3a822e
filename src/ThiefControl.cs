/*
 * Drives one guard on the level's tile grid: it wanders along random paths, chases the hero once
 * close, hurts the hero on contact, and switches itself off after contact, after hitting a trap,
 * or at a boss-stage ending. FixedUpdate holds the simulation. It kicks a damped random spring,
 * steers movementVelocity toward cPath[0], and tests the hero's distance for contact and chase.
 * Update applies that state each frame: it moves the transform by movementVelocity, places
 * bodyGraphic at the spring offset plus jitter, asks Pathfinding for a new wander path when cPath
 * is empty, and fades the bar and light. cPath, pathSearching and hitTrap are public, and this
 * instance is handed to Pathfinding.FastPath.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ThiefControl : MonoBehaviour
{

    /// <summary>
    /// Counts down in Update by Time.deltaTime and is clamped at zero; Start resets it to zero.
    /// </summary>
    [HideInInspector] public float questionMarkTimer;

    public Transform bodyGraphic;

    /// <summary>
    /// Displacement of bodyGraphic from this transform. Update integrates it from brownianVelocity
    /// each frame.
    /// </summary>
    private Vector3 brownianOffset;
    /// <summary>
    /// A damped spring. Each fixed step adds a random kick, subtracts brownianOffset /
    /// brownianElasticDivisor as the pull back to centre, then scales by brownianDamping, so the
    /// divisor must be non-zero.
    /// </summary>
    private Vector3 brownianVelocity;
    private Vector2 iconPosition;
    private Transform[] mySightLines;
    /// <summary>
    /// Yaw rate in degrees per second, applied to this transform in Update.
    /// </summary>
    private float spin;

    public float brownianForce;
    public float brownianElasticDivisor;
    public float brownianDamping;
    public float brownianLookSmooth;
    /// <summary>
    /// Acceleration toward the next waypoint in units per second squared. Normal mode blends
    /// movementAccel toward aggroMovementAccel as theft progresses, overdrive uses
    /// aggroMovementAccel alone, and super mode uses superMovementAccel.
    /// </summary>
    public float movementAccel;
    public float aggroMovementAccel;
    public float superMovementAccel;
    /// <summary>
    /// A multiplier applied once per fixed step, and only on steps that steer toward a waypoint.
    /// </summary>
    public float movementDamping;
    public float rotationSmooth;
    /// <summary>
    /// Contact radius in world units. It is compared squared, and FixedUpdate replaces it with 0.8
    /// or 0.4 in special cases.
    /// </summary>
    public float touchDist;
    public Color barNormalColor;
    public Color barOverdriveColor;
    public Color barSuperColor;
    public Renderer barRenderer;
    public float colorSmooth;
    public float questionMarkTime;
    /// <summary>
    /// Start forces this on in a teleport-festival operation, and both update methods force it off
    /// in the alpha version.
    /// </summary>
    public bool superMode;
    public GameObject despawnEffect;

    /// <summary>
    /// Tile under this transform, floor of world x and z. It is recomputed every Update and before
    /// each trap-tile lookup.
    /// </summary>
    [HideInInspector] public Vector2I cTile;
    /// <summary>
    /// Compared with null, so it starts unset. Update moves the guard only once this has been taken
    /// from a first waypoint, and nothing in this class clears it again.
    /// </summary>
    [HideInInspector] public Vector2I goalTile;
    /// <summary>
    /// Waypoints in grid coordinates. Index 0 is the current target and is removed when reached.
    /// Update refills the list with a random wander path and the chase logic with FastPath.
    /// </summary>
    [HideInInspector] public List<Vector2I> cPath;
    /// <summary>
    /// Planar velocity: x is world x and y is world z.
    /// </summary>
    [HideInInspector] public Vector2 movementVelocity;
    /// <summary>
    /// Read every unpaused fixed step, so it must be assigned before GodControl.initializing turns
    /// false.
    /// </summary>
    [HideInInspector] public Transform hero;
    [HideInInspector] public bool hitTrap;
    /// <summary>
    /// While true, an empty path does not start another FastPath search.
    /// </summary>
    [HideInInspector] public bool pathSearching;

    /// <summary>
    /// Last waypoint reached. Start seeds it with the spawn tile.
    /// </summary>
    private Vector2I lastTile;
    /// <summary>
    /// True while the hero is within four units and targetable. It drives the lock-on sound, the
    /// jitter, the bar colour and the light.
    /// </summary>
    private bool nearPlayer;
    private GodControl godScript;
    private int crushed;

    public Light deferredLight;
    private bool hasSuperFlashed;
    private float deferredLightIntensity;

    /// <summary>
    /// Effect prefabs shared by every guard and loaded by the first Start that finds attackEffect
    /// null.
    /// </summary>
    [System.NonSerialized] public static GameObject attackEffect;
    [System.NonSerialized] public static GameObject explodeEffect;
    [System.NonSerialized] public static GameObject elevatorEffect;
    [System.NonSerialized] public static GameObject playerDamageEffect;
    [System.NonSerialized] public static GameObject superEffect;
    public GameObject tagLinePrefab;

    public AudioSource lockOnSound;
    public AudioSource humLoopSound;

    /// <summary>
    /// Gives cPath an empty list so the Count checks in both update methods have a list to read.
    /// </summary>
    public ThiefControl()
    {
        cPath = new List<Vector2I>();
        movementVelocity = Vector2.zero;
        brownianOffset = Vector3.zero;
        brownianVelocity = Vector3.zero;
    }

    /// <summary>
    /// Called when the guard dies at the hero's spawn tile after victory. It does nothing here and
    /// is virtual so a subclass can react.
    /// </summary>
    public virtual void ElevatorExplode()
    {
    }

    public virtual void Start()
    {

        // Only attackEffect is checked, so all five loads happen together on the first call.
        if (attackEffect == null)
        {
            attackEffect = Resources.Load("Thief Attack") as GameObject;
            elevatorEffect = Resources.Load("Thief Attack (Elevator)") as GameObject;
            explodeEffect = Resources.Load("Enemy Explode") as GameObject;
            playerDamageEffect = Resources.Load("Player Damage Sparks") as GameObject;
            superEffect = Resources.Load("Super Sphere") as GameObject;
        }
        TutorialControl.ShowTutorial("guard", this.transform);
        // Needs an object tagged "God" with a GodControl in the scene.
        godScript = (GodControl)GameObject.FindWithTag("God").GetComponent(typeof(GodControl));
        // Flooring maps a position to its tile, e.g. (3.7, 0, 5.2) gives tile (3, 5).
        lastTile = new Vector2I((int)Mathf.Floor(this.transform.position.x), (int)Mathf.Floor(this.transform.position.z));
        questionMarkTimer = 0;
        pathSearching = false;

        if (LevelControl.gameType == "operation" && ChallengeControl.selectedOperation.teleportFestival)
            superMode = true;
    }


    public virtual void FixedUpdate()
    {

        // Nothing moves or interacts while the level is still being set up.
        if (!GodControl.initializing)
        {
            if (superMode)
            {
                if (AlphaVersionControl.alphaVersion)
                    superMode = false;
                else
                {
                    // The super sphere effect plays once per guard, on the first unpaused fixed
                    // step in super mode.
                    if (!hasSuperFlashed)
                    {
                        hasSuperFlashed = true;
                        ParticleGod.Instantiate(superEffect, this.transform.position, Quaternion.identity);
                    }
                }
            }

            float tempSpeed;
            tempSpeed = 0;
            ParticleSystem tempParticle = null;

            // While the hero teleports, all steering, contact, chase and trap handling pauses, and
            // nearPlayer is cleared.
            if (!PlayerControl.teleporting && crushed == 0)
            {
                float tempAngle;
                float xDist;
                float yDist;
                float sqrDist;

                // Each axis gets an independent kick in the range plus or minus brownianForce. For
                // example, an x offset of 0.2 with a divisor of 10 removes 0.02 from x velocity
                // before damping.
                brownianVelocity.x += Random.Range(-brownianForce, brownianForce);
                brownianVelocity.y += Random.Range(-brownianForce, brownianForce);
                brownianVelocity.z += Random.Range(-brownianForce, brownianForce);
                brownianVelocity -= brownianOffset / brownianElasticDivisor;
                brownianVelocity *= brownianDamping;

                if (cPath.Count > 0)
                {
                    // A first step outside the grid is swapped for a one-tile path on the
                    // nearest edge tile. The four checks run in sequence, so a corner overflow
                    // is clamped on both axes before the map is read.
                    if (cPath[0].x < 0)
                        cPath = new List<Vector2I>(new Vector2I[] { new Vector2I(0, cPath[0].y) });
                    if (cPath[0].x >= GodControl.levelWidth)
                        cPath = new List<Vector2I>(new Vector2I[] { new Vector2I(GodControl.levelWidth - 1, cPath[0].y) });
                    if (cPath[0].y < 0)
                        cPath = new List<Vector2I>(new Vector2I[] { new Vector2I(cPath[0].x, 0) });
                    if (cPath[0].y >= GodControl.levelHeight)
                        cPath = new List<Vector2I>(new Vector2I[] { new Vector2I(cPath[0].x, GodControl.levelHeight - 1) });
                    // A target tile that is no longer "air" throws away the
                    // whole path, so the guard stops steering until a new one is found, rather
                    // than walking into a blocked tile.
                    if (GodControl.map[cPath[0].x, cPath[0].y] != "air")
                        cPath = new List<Vector2I>();
                    else
                    {
                        // Targets the tile centre at index + 0.5. Grid y runs along world z.
                        xDist = (float)cPath[0].x + 0.5f - this.transform.position.x;
                        yDist = (float)cPath[0].y + 0.5f - this.transform.position.z;

                        // A waypoint counts as reached within 0.3 of the tile centre, compared
                        // squared to avoid a square root. The reached tile becomes lastTile.
                        if (xDist * xDist + yDist * yDist < 0.30f * 0.30f)
                        {
                            lastTile = cPath[0];
                            cPath.RemoveAt(0);


                        }
                        else
                        {
                            // Heading from the guard to the waypoint centre, in radians.
                            tempAngle = Mathf.Atan2(yDist, xDist);
                            if (!superMode)
                            {
                                if (!GodControl.overdrive)
                                {
                                    // Theft progress as stolen / (total × goal). With 20
                                    // obstacles, a goal of 0.5 and 5 stolen, 5 / 10 gives 0.5, so
                                    // acceleration sits halfway between movementAccel and
                                    // aggroMovementAccel. Mathf.Lerp clamps t, so stealing past
                                    // the goal stays at the aggro rate, and a zero product uses
                                    // the aggro rate outright.
                                    if (godScript.burglaryGoal * GodControl.totalObstacles != 0)
                                        tempSpeed = ((float)GodControl.stolenObstacles / ((float)GodControl.totalObstacles * godScript.burglaryGoal));
                                    else
                                        tempSpeed = 1;
                                    movementVelocity.x += Mathf.Cos(tempAngle) * Mathf.Lerp((float)movementAccel, (float)aggroMovementAccel, (float)(tempSpeed)) * Time.deltaTime;
                                    movementVelocity.y += Mathf.Sin(tempAngle) * Mathf.Lerp((float)movementAccel, (float)aggroMovementAccel, (float)(tempSpeed)) * Time.deltaTime;
                                } else
                                {
                                    movementVelocity.x += Mathf.Cos(tempAngle) * (float)(aggroMovementAccel) * Time.deltaTime;
                                    movementVelocity.y += Mathf.Sin(tempAngle) * (float)(aggroMovementAccel) * Time.deltaTime;
                                }
                                
                            }
                            else
                            {
                                movementVelocity.x += Mathf.Cos(tempAngle) * (float)(superMovementAccel) * Time.deltaTime;
                                movementVelocity.y += Mathf.Sin(tempAngle) * (float)(superMovementAccel) * Time.deltaTime;
                            }
                            // Damping comes after the push, so top speed settles where each step's
                            // added acceleration balances the fraction lost to damping.
                            movementVelocity *= (float)movementDamping;
                        }
                    }
                }

                float touchDistance;

                // A hero below -0.5 skips contact and chase entirely, and nearPlayer keeps its
                // last value.
                if (hero.position.y > -0.5f)
                {
                    xDist = hero.position.x - this.transform.position.x;
                    yDist = hero.position.z - this.transform.position.z;
                    sqrDist = xDist * xDist + yDist * yDist;

                    // An unspawned or invisible hero cannot be touched, though the chase test
                    // below still checks invisibility on its own.
                    if (PlayerControl.spawned && PlayerControl.invisibility == 0)
                    {
                        touchDistance = touchDist;
                        // The hero's floored position indexes the map. A hero on a non-air tile is
                        // only touched within 0.8.
                        if (GodControl.map[(int)Mathf.Floor(hero.position.x), (int)Mathf.Floor(hero.position.z)] != "air")
                            touchDistance = 0.8f;
                        // Checked after the 0.8 case, so within 0.6 of the spawn point the radius
                        // 0.4 wins.
                        if ((GodControl.heroSpawnPosition - new Vector2(hero.position.x, hero.position.z)).magnitude < 0.6f)
                            touchDistance = 0.4f;

                        // Contact costs the hero 0.5 health and shakes the camera, then the guard
                        // deactivates below.
                        if (sqrDist < touchDistance * touchDistance)
                        {
                            PlayerControl.health -= 0.5f;
                            CameraControl.shake += 8;
                            // The normal attack effect plays unless both conditions hold: the
                            // guard stands on the hero's spawn tile and the level is in victory.
                            // That case takes the elevator branch instead.
                            if (new Vector2I((int)Mathf.Floor(GodControl.heroSpawnPosition.x), (int)Mathf.Floor(GodControl.heroSpawnPosition.y))
                                != new Vector2I((int)Mathf.Floor(bodyGraphic.position.x), (int)Mathf.Floor(bodyGraphic.position.z)) ||
                                GodControl.levelStatus != "victory")
                            {
                                tempParticle = ParticleGod.Instantiate(attackEffect, bodyGraphic.position, Quaternion.identity).particleSystem;
                                if (superMode)
                                    tempParticle.startColor = Color.white;
                                cTile = new Vector2I((int)Mathf.Floor(this.transform.position.x), (int)Mathf.Floor(this.transform.position.z));
                                // Touching the hero while standing on a trap tile unlocks that
                                // operation and switches the tile traps to super mode, white if
                                // this guard is super.
                                if (TileTrapControl.trapTiles.IndexOf(new Vector2((float)cTile.x, (float)cTile.y)) != -1 && !AlphaVersionControl.alphaVersion)
                                {
                                    UnlockControl.UnlockOperation("SQUAD: Floor Trap + Sensor Bomb");
                                    TileTrapControl.superMode = true;
                                    if (superMode)
                                        TileTrapControl.whiteSuper = true;
                                }
                            }
                            else
                            {
                                ElevatorExplode();
                                tempParticle = ParticleGod.Instantiate(elevatorEffect, new Vector3(Mathf.Floor(bodyGraphic.position.x) + 0.5f, 0.3f, Mathf.Floor(bodyGraphic.position.z) + 0.5f), Quaternion.Euler(-90, 0, 0)).particleSystem;
                                if (superMode)
                                    tempParticle.startColor = Color.white;
                            }

                            ParticleGod.Instantiate(playerDamageEffect, hero.position + new Vector3(0, 1, 0), Quaternion.identity);
                            // During a boss fight, the boss's live guard count drops by one when
                            // the guard is removed.
                            if (GodControl.cBoss != null)
                                BossControl.currentThieves = BossControl.currentThieves - 1;
                            this.gameObject.SetActive(false);
                        }
                    }
                    // Chase range is 4 units, compared squared as 16.
                    if (sqrDist < 4*4 && PlayerControl.invisibility == 0 && !PlayerControl.teleporting && PlayerControl.spawned)
                    {



                        // With no path, a FastPath search starts unless one is pending. With a
                        // path, a new search starts only when its last tile is more than 1.5 tiles
                        // from the hero's tile. An end at (5,5) with the hero at (6,6) gives 1.41
                        // and keeps the path; the hero at (7,5) gives 2 and triggers a search.
                        if (!PlayerControl.dead && GodControl.levelStatus == "playing" && PlayerControl.spawned)
                            if (cPath.Count == 0)
                            {
                                if (!pathSearching)
                                    Pathfinding.FastPath(cTile, new Vector2I((int)hero.position.x, (int)hero.position.z), this);
                            }
                            else if ((cPath[cPath.Count - 1] - new Vector2I((int)Mathf.Floor(hero.position.x), (int)Mathf.Floor(hero.position.z))).magnitude > 1.5f)
                                Pathfinding.FastPath(cTile, new Vector2I((int)hero.position.x, (int)hero.position.z), this);

                        // Plays only on the step where the guard first comes into range.
                        if (!nearPlayer)
                            lockOnSound.Play();

                        nearPlayer = true;
                    }
                    else
                    {
                        nearPlayer = false;

                    }
                            
                }

                if (superMode)
                {
                    // Chance per second of tagging a neighbouring tile. Multiplied by the fixed
                    // step, 0.3 at a 0.02 step gives 0.006 per step; a festival raises the rate to
                    // 1.
                    float tagChance = 0.3f;
                    if (LevelControl.gameType == "operation" && ChallengeControl.selectedOperation.teleportFestival)
                        tagChance = 1f;

                    if (!PlayerControl.teleporting && Random.value < tagChance * Time.deltaTime)
                    {
                        bool success = true;
                        // The four neighbours are tried in random order without repeats. The loop
                        // continues while success is true, which the code sets when MoveObstacle
                        // fails, so it stops after the first move or after all four fail.
                        List<Vector2I> dirs = new List<Vector2I>();

                        dirs.Add(new Vector2I(1, 0));
                        dirs.Add(new Vector2I(-1, 0));
                        dirs.Add(new Vector2I(0, 1));
                        dirs.Add(new Vector2I(0, -1));

                        while (success && dirs.Count > 0)
                        {
                            Vector2I tileToTag = new Vector2I((int)Mathf.Floor(this.transform.position.x), (int)Mathf.Floor(this.transform.position.z));

                            int rand = Random.Range(0, dirs.Count);
                            tileToTag = tileToTag + dirs[rand];
                            dirs.RemoveAt(rand);

                            if (GodControl.MoveObstacle(new Vector2((float)tileToTag.x, (float)tileToTag.y)))
                            {
                                LineConnectorControl line = (LineConnectorControl)ParticleGod.Instantiate(tagLinePrefab, this.transform.position, Quaternion.identity).GetComponent(typeof(LineConnectorControl));
                                // Aims the line at the tagged tile's centre at world height 1,
                                // relative to the guard.
                                line.targetOffset = new Vector3(tileToTag.x + 0.5f, 1, tileToTag.y + 0.5f) - this.transform.position;
                                line.targetOffset.y = -this.transform.position.y + 1;
                                line.transform1 = this.transform;
                                success = false;
                            }
                            else
                                success = true;

                        }
                    }
                }

                if (crushed > 0)
                {
                    if (crushed == 2)
                    {
                        if (!superMode)
                        {
                            PlayerControl.health -= 0.5f;
                            CameraControl.shake += 8;
                        } else
                        {
                            PlayerControl.health -= 0.9f;
                            CameraControl.shake += 15;
                        }
                            

                        ElevatorExplode();
                        ParticleGod.Instantiate(elevatorEffect, new Vector3(Mathf.Floor(bodyGraphic.position.x) + 0.5f, 0.3f, Mathf.Floor(bodyGraphic.position.z) + 0.5f), Quaternion.Euler(-90, 0, 0));
                        this.gameObject.SetActive(false);

                    }
                    crushed++;


                }
                else if (hitTrap)
                {
                    // Hitting a trap adds a quarter bonus in campaign and operation games before
                    // the guard explodes.
                    if (LevelControl.gameType == "campaign" || LevelControl.gameType == "operation")
                    {
                        LevelControl.cCampaign.bonuses += 0.25f;
                        InterfaceControl.MakeBonus("BONUS:  bomb squad");
                    }
                    

                    ParticleGod.Instantiate(explodeEffect, bodyGraphic.position, Quaternion.Euler(-90, 0, 0));
                    // Recomputed here because cTile was last set in Update and the guard may have
                    // moved since.
                    cTile = new Vector2I((int)Mathf.Floor(this.transform.position.x), (int)Mathf.Floor(this.transform.position.z));
                    if (TileTrapControl.trapTiles.IndexOf(new Vector2((float)cTile.x, (float)cTile.y)) != -1 && !AlphaVersionControl.alphaVersion)
                    {
                        TileTrapControl.superMode = true;
                        if (superMode)
                            TileTrapControl.whiteSuper = true;
                    }
                    if (GodControl.cBoss != null)
                        BossControl.currentThieves = BossControl.currentThieves - 1;
                    this.gameObject.SetActive(false);
                }
            }
            else
                nearPlayer = false;

        }
    }


    public virtual void Update()
    {

        if (!GodControl.initializing)
        {
            // Repeats the alpha check so rendering never shows super colours in that version.
            if (superMode && AlphaVersionControl.alphaVersion)
                superMode = false;

            // A zero time scale freezes the body, path and movement, but the light code below
            // still runs.
            if (!PlayerControl.teleporting && crushed == 0 && Time.timeScale > 0)
            {
                int q;
                q = 0;

                // The offset moves by the spring velocity every frame, while the velocity itself
                // changes only in FixedUpdate.
                brownianOffset += brownianVelocity * Time.deltaTime;
                bodyGraphic.localPosition = brownianOffset;

        
                // Jitter radius: 0.05 near the hero in normal mode; 0.1 near and 0.03 away in
                // super mode.
                if (!superMode)
                {
                    if (nearPlayer)
                        bodyGraphic.localPosition += Random.insideUnitSphere * 0.05f;
                } else
                {
                    if (nearPlayer)
                        bodyGraphic.localPosition += Random.insideUnitSphere * 0.1f;
                    else
                        bodyGraphic.localPosition += Random.insideUnitSphere * 0.03f;
                }

                // Adding (1,0,0) keeps the body facing roughly along +x while the offset stays
                // small, so it wobbles rather than spins.
                bodyGraphic.localRotation = Quaternion.Slerp(bodyGraphic.localRotation, Quaternion.LookRotation(brownianOffset + new Vector3(1, 0, 0)), brownianLookSmooth * Time.deltaTime);

                this.transform.Rotate(new Vector3(0, spin * Time.deltaTime, 0));

                // Updated every frame because FastPath in FixedUpdate starts from this tile.
                cTile = new Vector2I((int)Mathf.Floor(this.transform.position.x), (int)Mathf.Floor(this.transform.position.z));

                if (cPath.Count > 0)
                {
                    if (goalTile == null)
                        goalTile = cPath[0];
                }
                else
                {
                    // Random.Range with integers excludes the maximum, so q is 4 to 7. It is
                    // passed to FindPath together with the (-10,-10) target.
                    q = UnityEngine.Random.Range(4, 8);
                    cPath = Pathfinding.FindPath(cTile, new Vector2I(-10, -10), q);
                }

                if (goalTile != null)
                {
                    // Position changes only by velocity times frame time. The two axes are applied
                    // one after the other, and y is left untouched.
                    this.transform.position = new Vector3(this.transform.position.x + movementVelocity.x * Time.deltaTime, this.transform.position.y, this.transform.position.z);
                    this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z + movementVelocity.y * Time.deltaTime);
                }

                // The bar eases toward its target colour at colorSmooth per second. In super mode,
                // nearness dims the colour to 80 percent rather than switching to the overdrive
                // colour.
                if (!superMode)
                {
                    if (nearPlayer)
                        barRenderer.material.color = Color.Lerp(barRenderer.material.color, barOverdriveColor, colorSmooth * Time.deltaTime);
                    else
                        barRenderer.material.color = Color.Lerp(barRenderer.material.color, barNormalColor, colorSmooth * Time.deltaTime);
                }
                else
                {
                    if (nearPlayer)
                        barRenderer.material.color = Color.Lerp(barRenderer.material.color, barSuperColor * 0.8f, colorSmooth * Time.deltaTime);
                    else
                        barRenderer.material.color = Color.Lerp(barRenderer.material.color, barSuperColor, colorSmooth * Time.deltaTime);
                }

                if (questionMarkTimer > 0)
                {
                    questionMarkTimer -= Time.deltaTime;
                    // Clamped so the timer never reads negative.
                    if (questionMarkTimer < 0)
                        questionMarkTimer = 0;
                }

            }

            // The light takes the bar's colour. Its intensity eases toward 1, or 2 near the hero,
            // at rate 3 per second, then flickers between 50 and 100 percent of that value each
            // frame.
            if (!VideoOptionsControl.maxLighting)
                deferredLight.enabled = false;
            else
            {
                deferredLight.enabled = true;
                deferredLight.color = barRenderer.material.color;
                if (!GodControl.paused && !PlayerControl.teleporting)
                {
                    if (!nearPlayer)
                        deferredLightIntensity = Mathf.Lerp(deferredLightIntensity, 1f, 3f * Time.deltaTime);
                    else
                        deferredLightIntensity = Mathf.Lerp(deferredLightIntensity, 2f, 3f * Time.deltaTime);
                    deferredLight.intensity = deferredLightIntensity * Random.Range(0.5f, 1f);
                }
            }

            // At boss stage 3 with the level ending, every guard that has not hit a trap despawns
            // with an effect.
            if (!hitTrap && GodControl.endingLevel == 2 && BossControl.currentStage == 3)
            {
                ParticleGod.Instantiate(despawnEffect, this.transform.position, Quaternion.identity);
                this.gameObject.SetActive(false);

            }

        }

    }


}
