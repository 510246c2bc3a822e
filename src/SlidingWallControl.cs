/*
 * Drives a trap made of two beam walls on a grid level: the parent transform slides back and forth
 * along one axis while each wall is stretched by raycast to the nearest obstacle on its side.
 * Start picks easy or hard mode, the travel axis and a random direction. Each Update then sets
 * colours, checks for super mode from tile traps, measures both gaps, scales and scrolls the
 * walls, moves the trap, tests the hero against the beams and applies damage. It also positions
 * the sounds. FixedUpdate reads the hitting flag left by Update and, in easy mode, pushes the hero
 * sideways away from the beam.
 */
using UnityEngine;

[System.Serializable]
public class SlidingWallControl : MonoBehaviour
{
    /// <summary>
    /// Beam stretched toward +direction; its local x scale is set to the measured gap every frame.
    /// </summary>
    public Transform wall1;
    /// <summary>
    /// Beam stretched toward -direction, mirroring wall1.
    /// </summary>
    public Transform wall2;
    public Renderer wall1Renderer;
    public Renderer wall2Renderer;
    public float moveSpeed;
    public float damagePerSecond;
    /// <summary>
    /// Seconds until a forced reversal; Start and every reversal overwrite it with a random value
    /// from 0.4 to 10, so an Inspector value is not kept.
    /// </summary>
    public float changeDirectionTimer;
    public Collider[] wallColliders;
    public Collider[] barColliders;
    public Renderer[] barRenderers;
    public Renderer[] wallsMain;
    public Light[] deferredLights;
    public Light[] coloredLights;
    public Renderer[] teleportRenderers;
    public Color easyColor;
    public Color hardColor;
    /// <summary>
    /// Indexed by superLevel (0 to 2), so it needs at least three entries.
    /// </summary>
    public Color[] superColors;
    /// <summary>
    /// Entries 0 and 1 are the easy and hard light colours; entry 2 + superLevel is used in super
    /// mode, so up to five entries are read.
    /// </summary>
    public Color[] lightColors;
    public Material superBarMaterial;
    /// <summary>
    /// Hero distance below which no speed bonus is added.
    /// </summary>
    public float slowestDistance;
    public float distanceSpeedFactor;
    public AudioSource beamHumSound;
    public AudioSource damageLoopSound;
    public AudioSource damageZapSound;
    public bool superMode;
    public int superLevel;

    [HideInInspector]
    public float easyResetTimer;
    [HideInInspector]
    public bool easyMode;
    Color flashColor;
    bool doFlash;

    /// <summary>
    /// Travel axis: 0 means along world +x, 1 means along world -z after the 90 degree turn in
    /// Start.
    /// </summary>
    int dir;
    bool hitting; //If player is hit by the wall it will hurt
    /// <summary>
    /// +1 moves toward wall1's obstacle (wall1 shrinks, wall2 grows), -1 the opposite way.
    /// </summary>
    int moveDir;
    Collider heroCollider;

    float scrollTimer;

    float damageEffectTimer;

    [System.NonSerialized]
    public static GameObject playerDamageEffect;
    [System.NonSerialized]
    public static GameObject superFlashEffect;
    /// <summary>
    /// Last superLevel above zero; while it is 0 the bar material has not yet been swapped.
    /// </summary>
    int oldSuperLevel;

    /// <summary>
    /// True when both gaps are under 0.1, meaning the trap is pinched between obstacles.
    /// </summary>
    bool constrained;

    /// <summary>
    /// Beam end points from the previous change; a jump of more than 0.1 from these triggers a
    /// flash.
    /// </summary>
    Vector3 oldWallHit1;
    Vector3 oldWallHit2;

    public void Start()
    {
        // Only playerDamageEffect is tested, but both prefabs are loaded together, so they are set
        // as a pair.
        if (playerDamageEffect == null)
        {
            playerDamageEffect = Resources.Load("Player Damage Sparks") as GameObject;
            superFlashEffect = Resources.Load("Sliding Wall Super Flash") as GameObject;
        }
        // Without auto difficulty the mode is a coin toss; with it, a difficulty of 0.8 gives hard
        // mode 80% of the time.
        if (!LevelControl.cLevel.autoDifficulty)
        {
            if (Random.value < 0.5f) easyMode = false;
            else easyMode = true;
        }
        else
        {
            if (Random.value < LevelControl.cLevel.difficulty) easyMode = false;
            else easyMode = true;
        }
        // A locked hard wall forces easy mode regardless of the roll above.
        if (!UnlockControl.IsTrapUnlocked("hard wall")) easyMode = true;

        oldWallHit1 = Vector3.zero;
        oldWallHit2 = Vector3.zero;
        // Takes the first collider found under the Player-tagged object; it is used for all hit,
        // distance and push checks.
        heroCollider = GameObject.FindWithTag("Player").GetComponentsInChildren<Collider>()[0];

        if (easyMode)
        {
            // Trigger colliders let the hero pass through easy walls instead of being blocked.
            for (int i = 0; i < wallColliders.Length; i++)
                wallColliders[i].isTrigger = true;
        }
        else
        {
            for (int i = 0; i < wallsMain.Length; i++)
                wallsMain[i].material.color = hardColor;
        }

        if (Random.value < 0.5f) moveDir = 1; else moveDir = -1;
        if (Random.value < 0.5f) dir = 1; else dir = 0;
        // Overwrites any Inspector value so each trap starts with its own random reversal time.
        changeDirectionTimer = Random.Range(0.4f, 10f);

        //Start the wall at a space without hero
        bool open = true;
        // Map cells are whole units, so the floored x and z give the trap's grid cell.
        Vector2 cellPosition = new Vector2(Mathf.Floor(transform.position.x), Mathf.Floor(transform.position.z));

        //Forward
        while (open)
        {
            if (dir == 0) cellPosition.x++;
            else cellPosition.y++;

            // Stops at the level edge, an outside cell or a player cell; a player cell toggles the
            // axis.
            if (cellPosition.x >= GodControl.levelWidth) open = false;
            else if (cellPosition.y >= GodControl.levelHeight) open = false;
            else if (GodControl.map[(int)cellPosition.x, (int)cellPosition.y] == "outside") open = false;
            else if (GodControl.map[(int)cellPosition.x, (int)cellPosition.y] == "player")
            {
                open = false;
                if (dir == 1) dir = 0;
                else dir = 1;
            }
        }

        // The backward scan uses dir as left by the forward scan, so after a toggle it walks the
        // other axis, and a second player cell toggles it back.
        open = true;
        cellPosition = new Vector2(Mathf.Floor(transform.position.x), Mathf.Floor(transform.position.z));

        //Backwards
        while (open)
        {
            if (dir == 0) cellPosition.x--;
            else cellPosition.y--;

            if (cellPosition.x < 0) open = false;
            else if (cellPosition.y < 0) open = false;
            else if (GodControl.map[(int)cellPosition.x, (int)cellPosition.y] == "outside") open = false;
            else if (GodControl.map[(int)cellPosition.x, (int)cellPosition.y] == "player")
            {
                open = false;
                if (dir == 1) dir = 0;
                else dir = 1;
            }
        }


        // Turning 90 degrees about y maps local +x to world -z, matching the direction vector used
        // for dir 1 in Update.
        if (dir == 1)
        {
            int angle;
            Vector3 eulerAngles;
            eulerAngles = transform.eulerAngles;
            angle = 90;
            eulerAngles.y = angle;
            transform.eulerAngles = eulerAngles;
        }
    }

    public void Update()
    {
        // Nothing runs while the level is still being built.
        if (!GodControl.initializing)
        {
            float distance1;
            float distance2;
            float distance1B;
            float distance2B;
            RaycastHit hit;
            bool movedDirection;
            bool damaging = false;
            float speedFactor;
            for (int i = 0; i < deferredLights.Length; i++)
                deferredLights[i].enabled = VideoOptionsControl.maxLighting;
            for (int i = 0; i < teleportRenderers.Length; i++)
                teleportRenderers[i].enabled = PlayerControl.teleporting;

            movedDirection = false;

            //Determine color
            Color c;
            // Light colour: easy uses lightColors[0], hard [1], super level 2 uses [4].
            if (!superMode)
            {
                if (easyMode) c = lightColors[0];
                else c = lightColors[1];
            }
            else
            {
                c = lightColors[2 + superLevel];
            }
            for (int i = 0; i < coloredLights.Length; i++)
                coloredLights[i].color = c;

            if (AlphaVersionControl.alphaVersion) superMode = false;

            // The shield makes walls passable even in hard mode; the next block restores solidity
            // when neither applies.
            if (easyMode || PlayerControl.invisibility == (int)PlayerControl.invisMode.shield)
            {
                for (int i = 0; i < wallColliders.Length; i++)
                    wallColliders[i].isTrigger = true;
            }
            else
            {
                for (int i = 0; i < wallColliders.Length; i++)
                    wallColliders[i].isTrigger = false;
            }
            if (superMode)
            {
                // Super mode overrides easy mode permanently: once set, easyMode never becomes
                // true again in this code.
                if (easyMode)
                {
                    easyMode = false;
                    for (int i = 0; i < wallColliders.Length; i++)
                        wallColliders[i].isTrigger = false;
                }
                if (superLevel > 0)
                {
                    for (int i = 0; i < barColliders.Length; i++)
                    {
                        barColliders[i].isTrigger = true;
                        // The super material is assigned only on the first frame with a level
                        // above zero; later frames only recolour it.
                        if (oldSuperLevel == 0) barRenderers[i].material = superBarMaterial;
                        barRenderers[i].material.color = superColors[superLevel];
                    }
                    oldSuperLevel = superLevel;
                }
                for (int i = 0; i < wallsMain.Length; i++)
                    wallsMain[i].material.color = superColors[superLevel];
            }

            //Do speed factor
            if (PlayerControl.spawned) speedFactor = (transform.position - heroCollider.transform.position).magnitude - slowestDistance;
            else speedFactor = (new Vector2(transform.position.x, transform.position.z) - GodControl.heroSpawnPosition).magnitude - slowestDistance;
            // Example: hero 10 units away, slowestDistance 4, distanceSpeedFactor 0.1 gives 1 + 6
            // × 0.1 = 1.6.
            if (speedFactor < 0) speedFactor = 0;
            speedFactor = 1 + speedFactor * distanceSpeedFactor;

            //Make faster in super mode
            if (superMode) speedFactor += 0.6f + superLevel * 0.2f;

            // Throttle for spark spawning while damage is applied.
            if (damageEffectTimer > 0) damageEffectTimer -= Time.deltaTime;

            Vector3 midPoint;
            Vector3 wallHit1 = Vector3.zero;
            Vector3 wallHit2 = Vector3.zero;
            if (!PlayerControl.teleporting)
            {
                //Activate trap when on a tile trap
                Vector2 thisPositionB = new Vector2(Mathf.Floor(transform.position.x), Mathf.Floor(transform.position.z));
                // The trap enters super mode when its own cell is a trap tile and traps are
                // active.
                if (TileTrapControl.trapTiles.IndexOf(thisPositionB) != -1 && TileTrapControl.trapsActivated && !AlphaVersionControl.alphaVersion)
                {
                    if (!superMode) //Flash
                    {
                        flashColor = superColors[0];
                        superMode = true;
                        doFlash = true;
                    }
                    if (TileTrapControl.whiteSuper)
                    {
                        // White super sets level 2; otherwise a super tile sets level 1. Each
                        // change requests a flash only when the level actually changes.
                        if (superLevel != 2) //Flash
                        {
                            flashColor = superColors[2];
                            superLevel = 2;
                            doFlash = true;
                        }
                    }
                    else if (TileTrapControl.superMode && superLevel != 1) //Flash
                    {
                        flashColor = superColors[1];
                        superLevel = 1;
                        doFlash = true;
                    }
                }
                // Spawns two flash effects, one per wall, offset from each wall's position by half
                // its length along its right axis, sized to that length and told to follow it in
                // opposite directions. Flashes requested later in this frame by the hit checks
                // spawn on the next Update.
                if (doFlash)
                {
                    Transform w = null;
                    Transform t = null;
                    SuperFlashControl flash = null;
                    Quaternion r = new Quaternion();
                    Vector3 flashScale;

                    w = wall1;
                    if (dir == 0) r = Quaternion.Euler(0, 0, 0);
                    else r = Quaternion.Euler(0, 90, 0);
                    t = ParticleGod.Instantiate(superFlashEffect, w.TransformPoint(Vector3.zero) + w.right * w.localScale.x / 2, r).transform;
                    // Wall1's flash is tinted 1.6 times brighter than wall2's.
                    t.renderer.material.color = flashColor * 1.6f;
                    flashScale = t.localScale;
                    flashScale.x = w.localScale.x;
                    t.localScale = flashScale;
                    flash = (SuperFlashControl)t.GetComponent(typeof(SuperFlashControl));
                    flash.myTarget = w;
                    flash.myDirection = 1;

                    w = wall2;
                    if (dir == 0) r = Quaternion.Euler(0, 0, 0);
                    else r = Quaternion.Euler(0, 90, 0);
                    t = ParticleGod.Instantiate(superFlashEffect, w.TransformPoint(Vector3.zero) - w.right * w.localScale.x / 2, r).transform;
                    t.renderer.material.color = flashColor;
                    flashScale = t.localScale;
                    flashScale.x = w.localScale.x;
                    t.localScale = flashScale;
                    flash = (SuperFlashControl)t.GetComponent(typeof(SuperFlashControl));
                    flash.myTarget = w;
                    flash.myDirection = -1;

                    doFlash = false;
                }

                // direction equals the trap's local +x for both axes; dirMult is 1 in both
                // branches.
                Vector3 direction;
                int dirMult;
                if (dir == 0)
                {
                    direction = new Vector3(1, 0, 0);
                    dirMult = 1;
                }
                else
                {
                    direction = new Vector3(0, 0, -1);
                    dirMult = 1;
                }

                Vector3 wallScale;
                // Two rays, 0.5 below and 0.5 above the wall origin, restricted by layer mask 256;
                // the shorter hit wins, so an obstacle at either height stops the beam.
                Physics.Raycast(wall1.transform.position + new Vector3(0, -0.5f, 0), direction, out hit, Mathf.Infinity, 256);
                distance1 = hit.distance;
                // Only the lower ray can switch a hit laser into super mode.
                if (hit.transform.tag == "Laser" && !AlphaVersionControl.alphaVersion) ((LaserControl)hit.transform.GetComponent(typeof(LaserControl))).superMode = true;
                Physics.Raycast(wall1.transform.position + new Vector3(0, 0.5f, 0), direction, out hit, Mathf.Infinity, 256);
                distance1B = hit.distance;
                distance1 = Mathf.Min(distance1, distance1B);
                wallScale = wall1.transform.localScale;
                // The wall is pre-adjusted for this frame's move. Example: gap 3, moveSpeed 2,
                // speedFactor 1.5, deltaTime 0.02 gives a step of 0.06, so moving toward wall1
                // (moveDir 1) sets the scale to 2.94.
                wallScale.x = distance1 - moveDir * moveSpeed * speedFactor * Time.deltaTime;
                wall1.transform.localScale = wallScale;
                // End point of the beam in world space, also used for sound and music bounds.
                wallHit1 = wall1.transform.position + distance1 * direction;
                // A jump over 0.1 means the obstacle changed, so a flash is queued in the current
                // mode's colour. On the first frame the old point is zero, so a flash nearly
                // always fires.
                if ((oldWallHit1 - wallHit1).magnitude > 0.1f)
                {
                    oldWallHit1 = wallHit1;
                    doFlash = true;
                    if (!superMode)
                    {
                        if (easyMode) flashColor = easyColor;
                        else flashColor = hardColor;
                    }
                    else flashColor = superColors[superLevel];
                }

                // Only the wall on the leading side is checked for a collision reversal.
                if (moveDir == dirMult)
                {
                    // The direction reverses when the next step would overshoot the obstacle, or
                    // when the timer is not above zero.
                    if (distance1 < moveSpeed * speedFactor * Time.deltaTime || !(changeDirectionTimer > 0))
                    {
                        changeDirectionTimer = Random.Range(0.4f, 10f);
                        moveDir = -moveDir;
                        movedDirection = true;
                    }
                }

                Physics.Raycast(wall2.transform.position + new Vector3(0, -0.5f, 0), -direction, out hit, Mathf.Infinity, 256);
                distance2 = hit.distance;
                if (hit.transform.tag == "Laser" && !AlphaVersionControl.alphaVersion) ((LaserControl)hit.transform.GetComponent(typeof(LaserControl))).superMode = true;
                Physics.Raycast(wall2.transform.position + new Vector3(0, 0.5f, 0), -direction, out hit, Mathf.Infinity, 256);
                distance2B = hit.distance;
                distance2 = Mathf.Min(distance2, distance2B);
                wallScale = wall2.transform.localScale;
                // Mirror of wall1: moving with moveDir 1 grows this wall by the step.
                wallScale.x = distance2 + moveDir * moveSpeed * speedFactor * Time.deltaTime;
                wall2.transform.localScale = wallScale;
                wallHit2 = wall2.transform.position - distance2 * direction;
                if ((oldWallHit2 - wallHit2).magnitude > 0.1f)
                {
                    oldWallHit2 = wallHit2;
                    doFlash = true;
                    if (!superMode)
                    {
                        if (easyMode) flashColor = easyColor;
                        else flashColor = hardColor;
                    }
                    else flashColor = superColors[superLevel];
                }

                // Leading-side check for travel toward wall2's obstacle.
                if (moveDir == -dirMult)
                {
                    if (distance2 < moveSpeed * speedFactor * Time.deltaTime || !(changeDirectionTimer > 0))
                    {
                        changeDirectionTimer = Random.Range(0.4f, 10f);
                        moveDir = -moveDir;
                        movedDirection = true;
                    }
                }

                // On a reversal the trap does not move this frame, so both walls are reset to
                // their exact gaps instead of the pre-adjusted lengths.
                if (movedDirection)
                {
                    wallScale = wall1.transform.localScale;
                    wallScale.x = distance1;
                    wall1.transform.localScale = wallScale;
                    wallScale = wall2.transform.localScale;
                    wallScale.x = distance2;
                    wall2.transform.localScale = wallScale;
                }

                if (distance1 < 0.1f && distance2 < 0.1f) constrained = true; //Wall has reached the other wall
                else constrained = false;

                //Texture Scrolling
                Vector2 textureScale = wall1Renderer.material.mainTextureScale;
                // Setting the texture tiling to the wall length keeps one texture repeat per world
                // unit at any length.
                textureScale.x = wall1.transform.localScale.x;
                wall1Renderer.material.mainTextureScale = textureScale;
                textureScale = wall2Renderer.material.mainTextureScale;
                textureScale.x = wall2.transform.localScale.x;
                wall2Renderer.material.mainTextureScale = textureScale;
                // scrollTimer accumulates speed-scaled time but is not read elsewhere in this
                // file.
                scrollTimer += Time.deltaTime * speedFactor;
                Vector2 textureOffset = wall1Renderer.material.mainTextureOffset;
                // Both beams scroll at 4 units per second in opposite directions.
                textureOffset.x = wall1Renderer.material.mainTextureOffset.x + 4f * Time.deltaTime;
                wall1Renderer.material.mainTextureOffset = textureOffset;
                textureOffset = wall2Renderer.material.mainTextureOffset;
                textureOffset.x = wall2Renderer.material.mainTextureOffset.x - 4f * Time.deltaTime;
                wall2Renderer.material.mainTextureOffset = textureOffset;


                //Wall moving
                if (!movedDirection)
                {
                    // The move, the timer countdown and wall2's compensating offset happen only on
                    // frames without a reversal, so the timer pauses for that frame.
                    transform.position += direction * moveDir * moveSpeed * speedFactor * Time.deltaTime;
                    changeDirectionTimer -= Time.deltaTime;
                    textureOffset = wall2Renderer.material.mainTextureOffset;
                    // Shifts wall2's texture by the same step the trap moves, offsetting the
                    // motion of its texture along the beam.
                    textureOffset.x = wall2Renderer.material.mainTextureOffset.x - moveDir * moveSpeed * speedFactor * Time.deltaTime;
                    wall2Renderer.material.mainTextureOffset = textureOffset;
                }

                hitting = false;
                //If z is within trap bounds
                if (heroCollider.Raycast(new Ray(wall1.transform.position + new Vector3(0, -0.5f, 0), direction), out hit, distance1))
                    hitting = true;
                else if (heroCollider.Raycast(new Ray(wall2.transform.position + new Vector3(0, -0.5f, 0), -direction), out hit, distance2))
                    hitting = true;
                // At super levels above zero the bar colliders also hurt; only the first two
                // entries of barColliders are tested.
                if (superMode && superLevel > 0)
                {
                    if (heroCollider.bounds.Intersects(barColliders[0].bounds))
                        hitting = true;
                    else if (heroCollider.bounds.Intersects(barColliders[1].bounds))
                        hitting = true;
                }

                //Easy Mode Wiggle
                if (easyResetTimer > 0)
                {
                    easyResetTimer -= Time.deltaTime;
                    if (easyResetTimer < 0) easyResetTimer = 0;
                    if (!GodControl.paused)
                    {
                        for (int i = 0; i < wallsMain.Length; i++)
                        {
                            // Each renderer is hidden with probability timer squared, e.g. 25% per
                            // frame at 0.5, and its colour fades from white to easyColor as the
                            // timer falls.
                            if (Random.value < Mathf.Pow(easyResetTimer, 2))
                            {
                                wallsMain[i].enabled = false;
                                wallsMain[i].material.color = Color.Lerp(easyColor, Color.white, easyResetTimer);
                            }
                            else
                            {
                                wallsMain[i].enabled = true;
                                wallsMain[i].material.color = Color.Lerp(easyColor, Color.white, easyResetTimer);
                            }
                        }
                    }
                }

                // Damage needs a hit, no invisibility and a living hero.
                if (hitting && PlayerControl.invisibility == (int)PlayerControl.invisMode.none && PlayerControl.health > 0)
                {
                    if (!easyMode) //Damaging
                    {
                        damaging = true;
                        if (!superMode)
                        {
                            PlayerControl.health -= damagePerSecond * Time.deltaTime;
                            CameraControl.shake += damagePerSecond * 20 * Time.deltaTime;
                        }
                        else
                        {
                            // Super scales damage by 2 + 0.5 × superLevel, e.g. 3 times at level
                            // 2.
                            PlayerControl.health -= damagePerSecond * (2 + 0.5f * superLevel) * Time.deltaTime;
                            CameraControl.shake += damagePerSecond * (30 + 0.5f * superLevel) * Time.deltaTime;
                        }

                        // Sparks spawn at most once every 0.1 seconds while damage continues.
                        if (damageEffectTimer <= 0)
                        {
                            damageEffectTimer = 0.1f;
                            ParticleGod.Instantiate(playerDamageEffect, heroCollider.transform.position + new Vector3(0, 1, 0), Quaternion.identity);
                        }
                    }
                    else //Annoying Mode
                    {
                        // Easy mode deals a single zap of 0.15 to 0.25 health, then waits for
                        // easyResetTimer, reset to 1, to run out before zapping again.
                        if (!(easyResetTimer > 0))
                        {
                            damageZapSound.Play();
                            easyResetTimer = 1;
                            PlayerControl.health -= 0.2f + Random.Range(-0.05f, 0.05f);
                            CameraControl.shake += 5;
                            ParticleGod.Instantiate(playerDamageEffect, heroCollider.transform.position + new Vector3(0, 1, 0), Quaternion.identity);
                        }
                    }
                }
                //Put the sound in a valid spot
                midPoint = new Vector3();
                // Music intensity is reported only when the hero stands within 2 units of the trap
                // on the cross axis, between the two beam ends, and no obstacle on the layer mask
                // lies between the beam line and the hero.
                if (PlayerControl.spawned)
                {
                    if (dir == 0)
                    {
                        if (heroCollider.transform.position.z > transform.position.z - 2)
                            if (heroCollider.transform.position.z < transform.position.z + 2)
                                if (heroCollider.transform.position.x < wallHit1.x)
                                    if (heroCollider.transform.position.x > wallHit2.x)
                                    {
                                        midPoint = new Vector3(heroCollider.transform.position.x, 0.5f, transform.position.z);
                                        if (!Physics.Linecast(midPoint, new Vector3(heroCollider.transform.position.x, 0.5f, heroCollider.transform.position.z), 256))
                                            MusicControl.ReportIntensity(0.15f * Time.deltaTime, 0.4f);
                                    }
                    }
                    else
                    {
                        if (heroCollider.transform.position.x > transform.position.x - 2)
                            if (heroCollider.transform.position.x < transform.position.x + 2)
                                if (heroCollider.transform.position.z > wallHit1.z)
                                    if (heroCollider.transform.position.z < wallHit2.z)
                                    {
                                        midPoint = new Vector3(transform.position.x, 0.5f, heroCollider.transform.position.z);
                                        if (!Physics.Linecast(midPoint, new Vector3(heroCollider.transform.position.x, 0.5f, heroCollider.transform.position.z), 256))
                                            MusicControl.ReportIntensity(0.15f * Time.deltaTime, 0.4f);
                                    }
                    }
                }
            }

            //Sound positioning
            Vector2 wallLine = new Vector2(wallHit2.x - wallHit1.x, wallHit2.z - wallHit1.z);
            // Projects the hero onto the segment from wallHit1 to wallHit2: the offset length
            // times the cosine of the angle between them is the distance along the segment.
            Vector2 heroOffset = new Vector2(heroCollider.transform.position.x - wallHit1.x, heroCollider.transform.position.z - wallHit1.z);
            float angle = Mathf.Atan2(wallLine.y, wallLine.x) - Mathf.Atan2(heroOffset.y, heroOffset.x);

            // Example: segment (-6, 0) and hero offset (-2, 1) give an angle of about 0.46 radians
            // and a projection of 2, so the sounds sit 2 units from wallHit1. Values are clamped
            // to the segment.
            float magnitude = heroOffset.magnitude * Mathf.Cos(angle);
            if (magnitude < 0) magnitude = 0;
            if (magnitude > wallLine.magnitude) magnitude = wallLine.magnitude;
            Vector2 newPosition = wallLine.normalized * magnitude;
            midPoint = new Vector3(newPosition.x, 0, newPosition.y);
            
            // All three sounds share this point on the beam line nearest the hero.
            damageLoopSound.transform.position = wallHit1 + midPoint;
            beamHumSound.transform.position = wallHit1 + midPoint;
            damageZapSound.transform.position = wallHit1 + midPoint;
            Debug.DrawRay(wallHit1 + midPoint, Vector3.up, Color.white);
            
            // Lerping by 7 × deltaTime eases the volume: at 0.02 seconds per frame, 14% of the
            // remaining gap is closed each frame.
            if (damaging)
                damageLoopSound.volume = Mathf.Lerp(damageLoopSound.volume, 1, 7 * Time.deltaTime);
            else
                damageLoopSound.volume = Mathf.Lerp(damageLoopSound.volume, 0, 7 * Time.deltaTime);
        }
    }
    public void FixedUpdate()
    {
        // Uses the hitting flag from the last Update, so the push runs at the physics rate on the
        // most recent hit result.
        if (easyMode && !PlayerControl.teleporting) //Damaging
        {
            if (hitting)
            {
                if (PlayerControl.invisibility == 0 && PlayerControl.health > 0)
                {
                    Vector3 velocity = heroCollider.transform.parent.rigidbody.velocity;
                    // The push is perpendicular to the beam: beams along z (dir 1) push in x,
                    // beams along x push in z, away from the trap's centre line.
                    if (dir == 1)
                    {
                        if (heroCollider.transform.position.x > transform.position.x)
                        {
                            //pushed in positive x direction
                            velocity.x += 0.4f;
                        }
                        else
                        {
                            //pushed in negative x direction
                            velocity.x -= 0.4f;
                        }
                    }
                    else
                    {
                        if (heroCollider.transform.position.z > transform.position.z)
                        {
                            //pushed in positive z direction
                            velocity.z += 0.4f;
                        }
                        else
                        {
                            //pushed in negative z direction
                            velocity.z -= 0.4f;
                        }
                    }
                    // Adds 0.4 to the velocity on each fixed step while hitting, so a longer
                    // contact gives a stronger push.
                    heroCollider.transform.parent.rigidbody.velocity = velocity;
                }
            }
        }
    }
}
