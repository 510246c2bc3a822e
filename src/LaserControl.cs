/*
 * Drives a spinning laser trap with one or two beams. Update waits until GodControl.initializing
 * clears, then calls LateStart once. LateStart finds the player, picks easy or hard mode, and
 * spawns one beam (easy) or two stacked beams (hard) as children of the trap. FixedUpdate builds
 * angular speed in spin, and Update turns that speed into yaw each frame. Each frame Update also
 * raycasts every active beam to set its length, places sparks, a flare and a light at the hit, and
 * drains player health on contact. When GodControl.endingLevel is 2, the trap first rises from
 * below ground before any of this runs.
 */
using UnityEngine;

[System.Serializable]
public class LaserControl : MonoBehaviour
{
    /// <summary>
    /// Set in LateStart from the object tagged Player. Used to aim the trap when its rise ends and
    /// to place the hum sounds.
    /// </summary>
    public Transform hero;
    /// <summary>
    /// Added to spin on each physics step while superMode is off; superSpinAccel replaces it while
    /// superMode is on.
    /// </summary>
    public float spinAccel;
    public float hardSpinAccel;
    public float superSpinAccel;
    /// <summary>
    /// In super mode the spin direction flips on a physics step when Random.value is below 1.2
    /// times this value.
    /// </summary>
    public float changeDirChance;
    /// <summary>
    /// Multiplies spin after each acceleration step. Below 1, spin settles at accel*damp/(1-damp);
    /// for example, accel 1 and damp 0.9 settle at 9 degrees per second.
    /// </summary>
    public float spinDamp;
    /// <summary>
    /// Raycast reach, the length a beam takes when it hits nothing, and the divisor for beam
    /// texture scale and music intensity.
    /// </summary>
    public float maxDist;
    /// <summary>
    /// Health removed per second of contact; super mode doubles it.
    /// </summary>
    public float damagePerSecond;
    /// <summary>
    /// LateStart rolls this again, so the inspector value is replaced once the trap starts. Easy
    /// mode keeps only the beam indexed by easyBeam.
    /// </summary>
    public bool easyMode;
    /// <summary>
    /// Hard mode puts hardLaserTexture on both beams. An easy trap uses easyLaserLowTexture for
    /// beam 0 and easyLaserTexture for beam 1. While superMode is on, superLaserTexture replaces
    /// both.
    /// </summary>
    public Texture hardLaserTexture;
    public Texture easyLaserTexture;
    public Texture easyLaserLowTexture;
    public Texture superLaserTexture;
    /// <summary>
    /// These arrays are indexed by beam number, 0 for the low beam and 1 for the high one. Update
    /// writes to index 0 and 1 of damageSounds on every active frame, and to the other arrays for
    /// each active beam.
    /// </summary>
    public ParticleSystem[] sparks;
    public LensFlare[] flares;
    public AudioSource[] damageSounds;
    public AudioSource[] humSounds;
    public Light[] deferredLights;
    /// <summary>
    /// Tint of the light at the hit point: blue for easy beam 0, green for easy beam 1 and red for
    /// hard mode; super mode uses white instead.
    /// </summary>
    public Color greenLightColor;
    public Color blueLightColor;
    public Color redLightColor;
    /// <summary>
    /// Raises acceleration, lets the spin reverse at random, doubles damage and swaps textures.
    /// Update forces it off on any frame where AlphaVersionControl.alphaVersion is set.
    /// </summary>
    public bool superMode;
    [HideInInspector]
    public float stunTimer;
    [HideInInspector]
    public bool forceLowLaser;

    /// <summary>
    /// Two slots, index 0 for the low beam and 1 for the high beam. In easy mode only slot easyBeam
    /// is filled, and the other stays null.
    /// </summary>
    private Transform[] beams;
    private Renderer[] renderers;
    private float goalRot;
    /// <summary>
    /// Either 1 or -1; it sets the sign of the acceleration added to spin.
    /// </summary>
    private int dir;
    /// <summary>
    /// Yaw speed in degrees per second, applied in Update scaled by Time.deltaTime.
    /// </summary>
    private float spin;
    /// <summary>
    /// Limits the hit particle to one spawn per 0.1 seconds; damage itself still applies every
    /// frame.
    /// </summary>
    private float damageEffectTimer;
    private bool hasSuperFlashed;
    /// <summary>
    /// 0 or 1: the only beam an easy-mode trap keeps.
    /// </summary>
    private int easyBeam;
    private bool setStartRotation;
    /// <summary>
    /// Rise progress from 0 to 1. Below 1 the trap rises and neither spins nor fires; at 1 or more
    /// the beams run.
    /// </summary>
    private float bossSpawnTimer;
    /// <summary>
    /// Flipped on each unpaused active frame so the beam texture mirrors on every other frame.
    /// </summary>
    private bool superOscillator = true;
    private bool didLateStart;

    [System.NonSerialized]
    public static GameObject beamPrefab;
    [System.NonSerialized]
    public static GameObject playerDamageEffect;
    [System.NonSerialized]
    public static GameObject superEffect;

    public virtual void LateStart()
    {
        int i;
        
        // Needs an object tagged Player to exist when setup runs.
        hero = GameObject.FindWithTag("Player").transform;
        if (forceLowLaser)
            easyBeam = 0;
        else
            easyBeam = Random.Range(0, 2);
        if (beamPrefab == null)
        {
            beamPrefab = Resources.Load("Laser Beam") as GameObject;
            playerDamageEffect = Resources.Load("Bullet Hit Player Effect") as GameObject;
            superEffect = Resources.Load("Super Sphere") as GameObject;
        }
        // With auto difficulty, the chance of a hard trap equals the difficulty; for example, 0.3
        // gives two beams about 30 percent of the time. Otherwise the split is even.
        if (LevelControl.cLevel.autoDifficulty)
        {
            if (Random.value < LevelControl.cLevel.difficulty)
                easyMode = false;
            else
                easyMode = true;
        }
        else
        {
            if (Random.value < 0.5f)
                easyMode = false;
            else
                easyMode = true;
        }

        // Applied after both rolls: until "hard laser" is unlocked, every trap is easy.
        if (!UnlockControl.IsTrapUnlocked("hard laser"))
            easyMode = true;

        spin = 0;
        beams = new Transform[2];
        renderers = new Renderer[2];
        if (Random.value < 0.5f)
            dir = 1;
        else
            dir = -1;
        // Sparks start silent. Update sets their rate to 30 once a beam hits within 90 percent of
        // maxDist.
        sparks[0].emissionRate = 0;
        sparks[1].emissionRate = 0;

        GameObject beam = null;
        if (easyMode)
        {
            // The easy beam starts 0.5 up for beam 0 or 1.5 up for beam 1. It is stretched to 10
            // along local x, the firing axis that Update reads as beams[j].right.
            beam = (GameObject)GameObject.Instantiate(beamPrefab, this.transform.position + new Vector3(0, 0.5f + 1 * easyBeam, 0), Quaternion.identity);
            // Parenting makes the beams turn with the trap's yaw.
            beam.transform.parent = transform;
            Vector3 beamAngles = beam.transform.localEulerAngles;
            beamAngles.y = 0;
            beam.transform.localEulerAngles = beamAngles;
            Vector3 beamScale = beam.transform.localScale;
            beamScale.x = 10;
            beam.transform.localScale = beamScale;
            beams[easyBeam] = beam.transform;
            // Texture and width changes go to this child renderer, while the length scale goes to
            // the beam root.
            renderers[easyBeam] = (Renderer)beam.GetComponentInChildren(typeof(Renderer));
            if (easyBeam == 0)
                renderers[easyBeam].material.mainTexture = easyLaserLowTexture;
            else
                renderers[easyBeam].material.mainTexture = easyLaserTexture;
        }
        if (!easyMode)
        {
            // Hard mode fills both slots, the upper beam first and then the lower one, and ends
            // with hardLaserTexture on both.
            beam = (GameObject)GameObject.Instantiate(beamPrefab, this.transform.position + new Vector3(0, 1.5f, 0), Quaternion.identity);
            beam.transform.parent = transform;
            Vector3 upperAngles = beam.transform.localEulerAngles;
            upperAngles.y = 0;
            beam.transform.localEulerAngles = upperAngles;
            Vector3 upperScale = beam.transform.localScale;
            upperScale.x = 10;
            beam.transform.localScale = upperScale;
            beams[1] = beam.transform;
            renderers[1] = (Renderer)beam.GetComponentInChildren(typeof(Renderer));
            renderers[1].material.mainTexture = easyLaserTexture;
            beam = (GameObject)GameObject.Instantiate(beamPrefab, this.transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity);
            beam.transform.parent = transform;
            Vector3 lowerAngles = beam.transform.localEulerAngles;
            lowerAngles.y = 0;
            beam.transform.localEulerAngles = lowerAngles;
            Vector3 lowerScale = beam.transform.localScale;
            lowerScale.x = 10;
            beam.transform.localScale = lowerScale;
            beams[0] = beam.transform;
            renderers[0] = (Renderer)beam.GetComponentInChildren(typeof(Renderer));
            renderers[0].material.mainTexture = hardLaserTexture;
            renderers[1].material.mainTexture = hardLaserTexture;
        }
        // On endingLevel 2 the trap starts at rise progress 0 with its beams hidden, so Update
        // runs the rise first. Otherwise progress starts at 1 and the trap is active at once.
        if (GodControl.endingLevel == 2)
        {
            bossSpawnTimer = 0;
            if (beams[0] != null)
                renderers[0].enabled = false;
            if (beams[1] != null)
                renderers[1].enabled = false;
        }
        else
            bossSpawnTimer = 1.0f;

        // Lights, flares and damage sounds start off. Update turns them on for a beam only while
        // it is hitting something.
        for (i = 0; i < deferredLights.Length; i++)
            deferredLights[i].enabled = false;
        for (i = 0; i < flares.Length; i++)
            flares[i].enabled = false;
        for (i = 0; i < damageSounds.Length; i++)
            damageSounds[i].volume = (float)0;
    }

    /// <summary>
    /// Acceleration runs at the physics rate, so spin builds at the same pace whatever the frame
    /// rate. Before LateStart bossSpawnTimer is still 0, so nothing builds up early. During a rise,
    /// a teleport or a stun, spin is neither accelerated nor damped.
    /// </summary>
    public virtual void FixedUpdate()
    {
        if (bossSpawnTimer >= 1.0f)
        {
            if (!PlayerControl.teleporting)
            {
                if (stunTimer == 0)
                {
                    if (superMode)
                    {
                        spin += dir * superSpinAccel;
                        // A reversal only flips the acceleration; damping then carries spin
                        // through zero over several steps.
                        if (Random.value < (changeDirChance * 1.2f))
                            dir = -dir;
                    }
                    else
                        spin += dir * spinAccel;
                    spin *= spinDamp;
                }
            }
        }
    }
    /// <summary>
    /// The one-time setup waits until GodControl.initializing is false, and the frame that runs
    /// LateStart does nothing else.
    /// </summary>
    public virtual void Update()
    {
        if (!didLateStart)
        {
            if (!GodControl.initializing)
            {
                didLateStart = true;
                LateStart();
            }
        }
        else
        {
            int j;
            RaycastHit whatHit = default(RaycastHit);

            bool damagedPlayer;
            bool heroInView;
            Vector3 endPoint;
            Vector3 strikePoint;
            float humDist;
            Vector2 humOffset;
            Vector2 beamDir;
            float rad;
            Vector2 toHero;

            // On the first active frame the beams' local yaw is zeroed again, and the trap gets a
            // random world yaw so traps start facing different ways.
            if (!setStartRotation)
            {
                setStartRotation = true;
                if (beams[0] != null)
                {
                    Vector3 angles0 = beams[0].localEulerAngles;
                    angles0.y = 0;
                    beams[0].localEulerAngles = angles0;
                }
                if (beams[1] != null)
                {
                    Vector3 angles1 = beams[1].localEulerAngles;
                    angles1.y = 0;
                    beams[1].localEulerAngles = angles1;
                }
                float startYaw = Random.Range((float)0, 360f);
                Vector3 startAngles = this.transform.eulerAngles;
                startAngles.y = startYaw;
                this.transform.eulerAngles = startAngles;
            }
            if (AlphaVersionControl.alphaVersion)
                superMode = false;
            // A trap that never rises starts at exactly 1 and runs here at once; a rising trap
            // reaches 1 at the end of its rise, so its beams start a frame later.
            if (bossSpawnTimer >= 1.0f)
            {
                if (superMode)
                {
                    // The super sphere effect is spawned once per trap, on the first active frame
                    // in super mode.
                    if (!hasSuperFlashed)
                    {
                        hasSuperFlashed = true;
                        ParticleGod.Instantiate(superEffect, this.transform.position + Vector3.up, Quaternion.identity);
                    }
                    if (renderers[0] != null)
                        renderers[0].material.mainTexture = superLaserTexture;
                    if (renderers[1] != null)
                        renderers[1].material.mainTexture = superLaserTexture;
                }
                if (!(damageEffectTimer <= 0))
                    damageEffectTimer -= Time.deltaTime;
                if (!PlayerControl.teleporting)
                {
                    if (stunTimer == 0)
                    {
                        // Yaw advances by spin degrees per second; the spin value comes from
                        // FixedUpdate.
                        float newYaw = transform.eulerAngles.y + spin * Time.deltaTime;
                        Vector3 spinAngles = transform.eulerAngles;
                        spinAngles.y = newYaw;
                        transform.eulerAngles = spinAngles;
                        whatHit = default(RaycastHit);
                        damagedPlayer = false;
                        heroInView = false;
                        // Because the flip is skipped while paused, the mirrored texture holds
                        // still during a pause.
                        if (!GodControl.paused)
                        {
                            if (superOscillator)
                                superOscillator = false;
                            else
                                superOscillator = true;
                        }
                        // In easy mode only easyBeam passes the test inside this loop, so the null
                        // slot's beam is never touched.
                        for (j = 0; j < beams.Length; j += 1)
                        {
                            // Silenced for both beams every frame and set back to 1 only while a
                            // beam damages the player, so the sound stops the frame contact ends.
                            damageSounds[j].volume = (float)0;
                            if ((j == easyBeam) || (easyMode == false))
                            {
                                // heroInView notes that at least one beam has a clear line to
                                // the player's head within maxDist and points toward it (dot above
                                // 0.15); it only feeds the music intensity, scaled by how close
                                // the head is.
                                if (!heroInView && PlayerControl.spawned)
                                {
                                    endPoint = new Vector3(PlayerControl.headLocation.position.x, beams[j].position.y, PlayerControl.headLocation.position.z);
                                    if ((beams[j].position - endPoint).magnitude < maxDist)
                                    {
                                        if (Vector3.Dot(beams[j].right, (endPoint - beams[j].position).normalized) > 0.15f)
                                        {
                                            if (!Physics.Linecast(beams[j].position, endPoint, 256))
                                            {
                                                heroInView = true;
                                                // The rate scales with closeness: a head a quarter
                                                // of maxDist away reports 0.4*0.75 = 0.3 per second.
                                                MusicControl.ReportIntensity(0.4f * (1f - (beams[j].position - endPoint).magnitude / maxDist) * Time.deltaTime, 0.4f);
                                            }
                                        }
                                    }
                                }
                                whatHit = default(RaycastHit);
                                // Because whatHit is reset first, a miss leaves distance 0, and
                                // the test below sends that to the no-hit branch along with hits
                                // at maxDist.
                                Physics.Raycast(beams[j].position, beams[j].right, out whatHit, maxDist);
                                if (whatHit.distance < maxDist && whatHit.distance != 0)
                                {
                                    // The beam's length becomes the hit distance; for example, a
                                    // wall 4 units away gives local x scale 4.
                                    strikePoint = whatHit.point - beams[j].position;
                                    Vector3 hitScale = beams[j].localScale;
                                    hitScale.x = whatHit.distance;
                                    beams[j].localScale = hitScale;
                                    sparks[j].transform.position = whatHit.point;
                                    sparks[j].transform.eulerAngles = new Vector3(0, this.transform.eulerAngles.y - 90, 0);
                                    flares[j].enabled = true;
                                    // The flare and light sit 0.05 units back from the hit point,
                                    // toward the beam's origin.
                                    flares[j].transform.position = beams[j].position + strikePoint.normalized * (strikePoint.magnitude - 0.05f);
                                    if (VideoOptionsControl.maxLighting)
                                    {
                                        deferredLights[j].transform.position = beams[j].position + strikePoint.normalized * (strikePoint.magnitude - 0.05f);
                                        deferredLights[j].enabled = true;
                                        if (!GodControl.paused)
                                        {
                                            if (!PlayerControl.teleporting)
                                            {
                                                // Random intensity and a small position jitter make
                                                // the light flicker; both stop while paused or
                                                // teleporting.
                                                deferredLights[j].intensity = Random.Range((float)0, 3.5f);
                                                deferredLights[j].transform.position = deferredLights[j].transform.position + Random.insideUnitSphere * 0.05f;
                                            }
                                        }
                                        if (superMode)
                                            deferredLights[j].color = new Color(1, 1, 1, 1);
                                        else if (easyMode)
                                        {
                                            if (easyBeam == 0)
                                                deferredLights[j].color = blueLightColor;
                                            else
                                                deferredLights[j].color = greenLightColor;
                                        }
                                        else
                                            deferredLights[j].color = redLightColor;
                                    }
                                    else
                                        deferredLights[j].enabled = false;
                                    // Sparks and damage apply only when the hit is closer than 90
                                    // percent of maxDist. With maxDist 20, a hit at 18.5 still
                                    // shortens the beam and shows the flare but does no damage and
                                    // makes no sparks.
                                    if (!(whatHit.distance >= (maxDist * 0.9f)))
                                    {
                                        sparks[j].emissionRate = (float)30;
                                        if ((whatHit.transform != null))
                                        {
                                            // A beam striking an object tagged Thief switches that
                                            // ThiefControl into super mode, except when
                                            // alphaVersion is set.
                                            if (whatHit.transform.tag == "Thief")
                                            {
                                                if (!AlphaVersionControl.alphaVersion)
                                                    ((ThiefControl)whatHit.transform.GetComponent(typeof(ThiefControl))).superMode = true;
                                            }
                                            if (whatHit.transform.tag == "Player")
                                            {
                                                if (PlayerControl.spawned)
                                                {
                                                    if (PlayerControl.invisibility == 0)
                                                    {
                                                        if (GodControl.levelStatus == "playing")
                                                        {
                                                            // The high beam (j 1) passes over a crouching
                                                            // player, while the low beam hits either way.
                                                            if (((j == 1 && !PlayerControl.crouching) || j == 0))
                                                            {
                                                                if (!PlayerControl.dead)
                                                                {
                                                                    if (!(damageEffectTimer > 0))
                                                                    {
                                                                        ParticleGod.Instantiate(playerDamageEffect, whatHit.point, Quaternion.LookRotation(-beams[j].right));
                                                                        damagedPlayer = true;
                                                                    }
                                                                    if (!superMode)
                                                                    {
                                                                        // Damage scales with frame time: one second of
                                                                        // contact at damagePerSecond 10 removes 10 health,
                                                                        // or 20 in super mode. Camera shake grows at 20 or
                                                                        // 30 times damagePerSecond.
                                                                        PlayerControl.health -= damagePerSecond * Time.deltaTime;
                                                                        CameraControl.shake += damagePerSecond * 20 * Time.deltaTime;
                                                                        damageSounds[j].volume = (float)1;
                                                                    }
                                                                    else
                                                                    {
                                                                        PlayerControl.health -= damagePerSecond * 2 * Time.deltaTime;
                                                                        CameraControl.shake += damagePerSecond * 30 * Time.deltaTime;
                                                                        damageSounds[j].volume = (float)1;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // On a miss the beam draws at full reach and its sparks, flare
                                    // and light turn off.
                                    Vector3 fullScale = beams[j].localScale;
                                    fullScale.x = maxDist;
                                    beams[j].localScale = fullScale;
                                    sparks[j].emissionRate = (float)0;
                                    flares[j].enabled = false;
                                    deferredLights[j].enabled = false;
                                }
                                // The texture follows beam length. Scale y is length/maxDist and
                                // offset y is 1 minus that, so a half-length beam shows the upper
                                // half of the texture (scale 0.5, offset 0.5). On superOscillator
                                // frames, x scale -1 with offset 1 mirrors it.
                                float mirrorScale = (float)1;
                                int mirrorOffset = 0;
                                if (superOscillator)
                                {
                                    mirrorScale = -1;
                                    mirrorOffset = 1;
                                }
                                renderers[j].material.mainTextureScale = new Vector2(mirrorScale, beams[j].localScale.x / maxDist);
                                renderers[j].material.mainTextureOffset = new Vector2(mirrorOffset, 1 - beams[j].localScale.x / maxDist);
                                // Height and width jitter are skipped while Time.timeScale is 0,
                                // so a stopped beam holds still.
                                if (Time.timeScale != (float)0)
                                {
                                    // Beam j is held at world height 0.5 + j with up to 0.02 of
                                    // jitter, which puts the low beam near 0.5 and the high beam
                                    // near 1.5.
                                    float beamHeight = 0.5f + j + Random.Range(-0.02f, 0.02f);
                                    Vector3 position = beams[j].position;
                                    position.y = beamHeight;
                                    beams[j].position = position;
                                    if (!superMode)
                                    {
                                        // Width ranges from 0.005 to 0.02, with the 1.5 power
                                        // favouring thin values; super mode moves the range to
                                        // 0.011 to 0.026.
                                        float beamWidth = 0.005f + 0.015f * Mathf.Pow(Random.value, 1.5f);
                                        Vector3 localScale = renderers[j].transform.localScale;
                                        localScale.x = beamWidth;
                                        renderers[j].transform.localScale = localScale;
                                    }
                                    else
                                    {
                                        float superWidth = 0.011f + 0.015f * Mathf.Pow(Random.value, 1.5f);
                                        Vector3 superScale = renderers[j].transform.localScale;
                                        superScale.x = superWidth;
                                        renderers[j].transform.localScale = superScale;
                                    }
                                }
                            }
                        }
                        // The timer is set after the loop, so a hit from either beam in this frame
                        // can still spawn its effect before spawns pause for 0.1 seconds.
                        if (damagedPlayer)
                            damageEffectTimer = 0.1f;

                    }
                    else
                    {
                        // While stunned, both beams collapse to zero length and the trap does not
                        // turn.
                        if (beams[0] != null)
                        {
                            Vector3 stunScale0 = beams[0].localScale;
                            stunScale0.x = 0;
                            beams[0].localScale = stunScale0;
                        }
                        if (beams[1] != null)
                        {
                            Vector3 stunScale1 = beams[1].localScale;
                            stunScale1.x = 0;
                            beams[1].localScale = stunScale1;
                        }
                        stunTimer -= Time.deltaTime;
                        if (!(stunTimer > 0))
                            stunTimer = 0;
                    }
                }
            }
            else
            {
                // rise runs from 1 down to 0 as bossSpawnTimer goes from 0 to 1, and 3r^2 - 2r^3
                // eases it. The trap sits at y = -2 times the eased value; halfway through, rise
                // 0.5 eases to 0.5, giving y = -1.
                float rise = 1f - bossSpawnTimer;
                rise = 3f * rise * rise - (float)2 * rise * rise * rise;
                Vector3 spawnPosition = transform.position;
                spawnPosition.y = -2 * rise;
                transform.position = spawnPosition;
                // Dividing deltaTime by 7 makes the rise take seven seconds.
                bossSpawnTimer += Time.deltaTime / 7.0f;
                // When the rise ends, the beams appear, the trap snaps to ground level, turns
                // relative to the player and starts from rest.
                if (bossSpawnTimer >= 1.0f)
                {
                    if (beams[0] != null)
                        renderers[0].enabled = true;
                    if (beams[1] != null)
                        renderers[1].enabled = true;
                    Vector3 groundPosition = transform.position;
                    groundPosition.y = 0;
                    transform.position = groundPosition;
                    // Atan2(-dz, dx) is the yaw at which the trap's local x axis faces the player;
                    // adding pi turns that axis directly away.
                    float delY = transform.position.z - hero.position.z;
                    float delX = hero.position.x - transform.position.x;
                    float angleRad = Mathf.Atan2(delY, delX) + Mathf.PI;
                    float angleDeg = angleRad * 180f / Mathf.PI;
                    Vector3 facingAngles = transform.eulerAngles;
                    facingAngles.y = angleDeg;
                    transform.eulerAngles = facingAngles;
                    spin = 0;
                }
            }
            // Each hum sound goes to the point along its beam nearest the player's projection.
            // That distance is the player's distance times the cosine of the angle off the beam,
            // clamped to 0 and to whatHit.distance and maxDist; a player 10 away at 60 degrees
            // gives 5.
            for (j = 0; j < beams.Length; j += 1)
            {
                if ((j == easyBeam) || (easyMode == false))
                {
                    beamDir = new Vector2(beams[j].right.x, beams[j].right.z);
                    toHero = new Vector2(hero.position.x - transform.position.x, hero.position.z - transform.position.z);
                    rad = Mathf.Atan2(beamDir.y, beamDir.x) - Mathf.Atan2(toHero.y, toHero.x);
                    humDist = toHero.magnitude * Mathf.Cos(rad);
                    if (humDist < 0)
                        humDist = 0;
                    if (humDist > whatHit.distance)
                        humDist = whatHit.distance;
                    if (humDist > maxDist)
                        humDist = maxDist;
                    humOffset = new Vector2(beams[j].right.x, beams[j].right.z) * humDist;
                    Vector3 playPosition = new Vector3(humOffset.x, 0, humOffset.y);
                    humSounds[j].transform.position = transform.position + playPosition;
                    Debug.DrawRay(transform.position + playPosition, Vector3.up, Color.white);
                }
            }
        }
    }
}
