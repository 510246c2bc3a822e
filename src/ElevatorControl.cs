/*
 * Moves an elevator's platform and sliding sheath through the level's arrival, playing and victory
 * phases, which are chosen by the string GodControl.levelStatus. FixedUpdate treats the shared
 * field rise as a velocity and applies damped spring forces, or a jittered exit push, to it.
 * LateUpdate integrates rise into platformPosition or sheathPosition and writes the result as
 * world Y onto the graphics. It also switches the status from "elevator arrive" to "playing" once
 * the platform settles. LateUpdate defers setup until GodControl.initializing is false and then
 * runs LateStart once; after that it also drives the ready lights, blinker, tutorials, sounds and
 * glass shader.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class ElevatorControl : MonoBehaviour
{
    public Transform platformGraphic;
    public Transform[] sheathGraphics;
    public GameObject[] lights;
    public Material lightMaterial;
    public Material playerLightMaterial;
    public Material glassMaterial;
    /// <summary>
    /// Index 1 is used under deferred lighting and index 0 under any other rendering path, so at
    /// least two entries are needed.
    /// </summary>
    public Shader[] glassShaders;
    /// <summary>
    /// Per-step spring strength and velocity damping for the platform. springDamp also damps the
    /// exit push in victory. Both are applied once per FixedUpdate, so their effect depends on the
    /// fixed timestep.
    /// </summary>
    public float springForce;
    public float springDamp;
    /// <summary>
    /// Base per-step push while the platform leaves in victory; its direction is chosen in
    /// FixedUpdate.
    /// </summary>
    public float exitSpringForce;
    public float sheathSpringForce;
    public float sheathSpringDamp;
    public Light blinkerLight;
    public AudioSource sheathCloseSound;
    public AudioSource sheathOpenSound;
    public AudioSource elevatorMovingSound;
    public AudioSource elevatorStartSound;
    public AudioSource elevatorStopSound;
    [HideInInspector]
    public GodControl godScript;
    [NonSerialized]
    public static float platformPosition;
    [HideInInspector]
    public float rise;
    /// <summary>
    /// World Y written onto every sheath graphic: 0 is closed and 2 is open.
    /// </summary>
    private float sheathPosition;
    private float patternTime;
    /// <summary>
    /// Seconds the elevator must stay ready before the "elevator ready" tutorial appears; it counts
    /// down in LateUpdate only while the exit conditions hold.
    /// </summary>
    private float elevatorReadyTimer = 15.0F;
    /// <summary>
    /// Seconds since the sheath closed in victory; it drives the exit jitter ramp in FixedUpdate.
    /// </summary>
    private float elevatorRiseTimer;
    /// <summary>
    /// Selects the exit direction in campaign and operation games: 0 sends the platform up,
    /// anything else sends it down. In operations it is cLevelIndex % 2, so alternate levels leave
    /// in opposite directions.
    /// </summary>
    private int buildingFloor;
    private bool playedOpenSound;
    private bool playedCloseSound;
    private bool playedPlatformStartSound;
    private bool playedPlatformStopSound;
    private bool playedDing;
    /// <summary>
    /// Set by LateUpdate once LateStart has run; FixedUpdate does nothing until then.
    /// </summary>
    private bool didLateStart;
    
    /// <summary>
    /// One-time setup, run from LateUpdate after GodControl finishes initializing. It hides every
    /// light, caches the GodControl on the object tagged "God", and drops the platform to Y -5 so
    /// the arrival spring can lift it. For game types other than campaign and operation,
    /// buildingFloor keeps its default of 0.
    /// </summary>
    public virtual void LateStart()
    {
        if (LevelControl.gameType == "campaign")
            buildingFloor = LevelControl.cBuilding.currentFloor;
        else
            if (LevelControl.gameType == "operation")
            buildingFloor = ChallengeControl.selectedOperation.cLevelIndex % 2;
        int _i_ = 0;
        for (; _i_ < Extensions.get_length(lights); _i_++)
        {
            lights[_i_].renderer.enabled = false;
        }
        godScript = (GodControl) GameObject.FindWithTag("God").GetComponent(typeof(GodControl));
        platformPosition = -5;
        float _ = platformPosition;
        Vector3 position3d = platformGraphic.position;
        float position3d_ = default(float);
        position3d.y = position3d_ = _;
        Vector3 position3dt;
        platformGraphic.position = position3dt = position3d;
        patternTime = 0;
        TutorialControl.ShowTutorial("elevator start", transform);
    }
    
    public virtual void FixedUpdate()
    {
        if (didLateStart)
        {
            float _t_ = 0;
            // Arrival springs platformPosition toward 0, but only once the player has spawned.
            // Example with springForce 0.1 and springDamp 0.9: at -5 the first step gives rise =
            // (5 × 0.1) × 0.9 = 0.45.
            if (GodControl.levelStatus == "elevator arrive")
            {
                if (PlayerControl.spawned)
                {
                    TutorialControl.CloseTutorial("elevator start");
                    rise += -platformPosition * springForce;
                    rise *= springDamp;
                    // Moving-sound loudness follows speed, capped at 1.
                    elevatorMovingSound.volume = Mathf.Clamp01(Mathf.Abs(rise));
                }
            }
            else
            {
                float highFactor;
                float lowFactor;
                if (GodControl.levelStatus == "playing")
                {
                    elevatorMovingSound.volume = 0.0F;
                    // Opens the sheath by springing sheathPosition toward 2 until the first sheath
                    // graphic reaches Y 2.
                    if (!(sheathGraphics[0].position.y >= 2))
                    {
                        rise += (2 - sheathPosition) * sheathSpringForce;
                        rise *= sheathSpringDamp;
                    }
                }
                else
                    if (GodControl.levelStatus == "victory")
                {
                    if (!(elevatorReadyTimer <= 0))
                        TutorialControl.ShowTutorial("elevator ready", transform);
                    TutorialControl.CloseTutorial("elevator ready");
                    // The sheath closes first, springing toward 0; the platform starts to move
                    // only after it has reached Y 0.
                    if (!(sheathGraphics[0].position.y <= 0))
                    {
                        rise += -sheathPosition * sheathSpringForce;
                        rise *= sheathSpringDamp;
                    }
                    else
                    {
                        elevatorRiseTimer += Time.deltaTime;
                        // t falls from 1 to 0 over 1.5 s of rising, eased by the 2.5 power. At 0 s
                        // the push factor range is 1..1, and after 1.5 s it widens to 0.1..1.5. At
                        // 0.75 s, t = 0.5^2.5 ≈ 0.177, which gives a range of about 0.26..1.41.
                        _t_ = 1.0F - Mathf.Clamp01(elevatorRiseTimer / 1.5F);
                        _t_ = Mathf.Pow(_t_, 2.5F);
                        lowFactor = Mathf.Lerp(0.1F, 1.0F, _t_);
                        highFactor = Mathf.Lerp(1.5F, 1.0F, _t_);
                        // In campaign and operation games the platform goes up on floor 0 or when
                        // GodControl.endingLevel is 2, and down otherwise. Every other game type
                        // goes up.
                        if (LevelControl.gameType == "campaign" || LevelControl.gameType == "operation")
                            if (buildingFloor == 0 || GodControl.endingLevel == 2)
                                rise += exitSpringForce * UnityEngine.Random.Range(lowFactor, highFactor);
                            else
                                rise -= exitSpringForce * UnityEngine.Random.Range(lowFactor, highFactor);
                        else
                            rise += exitSpringForce * UnityEngine.Random.Range(lowFactor, highFactor);
                        rise *= springDamp;
                        // The push is cut to a tenth with probability t/1.5: about 2/3 on the
                        // first frame and none after 1.5 s. This gives a halting start that
                        // smooths out.
                        if (!(UnityEngine.Random.value * 1.5F >= _t_))
                            rise *= 0.1F;
                        elevatorMovingSound.volume = Mathf.Clamp01(Mathf.Abs(rise));
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Before setup, this waits for GodControl.initializing to clear and then runs LateStart once.
    /// After that, each frame picks the glass shader, updates the ready lights and tutorial, and
    /// integrates rise into the platform or the sheath according to the level status.
    /// </summary>
    public virtual void LateUpdate()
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
            // Deferred lighting gets glassShaders[1] and any other path gets glassShaders[0]. The
            // shader is assigned only when it differs. With no main camera the shader is left as
            // it is.
            if (Camera.main != null)
                    if (Camera.main.renderingPath == RenderingPath.DeferredLighting)
            {
                if (glassMaterial.shader != glassShaders[1])
                    glassMaterial.shader = glassShaders[1];
            }
            else
                        if (glassMaterial.shader != glassShaders[0])
                glassMaterial.shader = glassShaders[0];
            int _i_ = default(int);
            float _ = default(float);
            bool finalBossStage = false;
            // In the final boss stage (endingLevel 2 with BossControl.currentStage 5), the
            // elevator counts as ready whatever the other conditions are.
            if (GodControl.endingLevel == 2)
                if (BossControl.currentStage == 5)
                finalBossStage = true;
            blinkerLight.enabled = false;
            bool mashySmashymode = false;
            if (LevelControl.gameType == "operation")
                if (ChallengeControl.selectedOperation.mashySmashyMode)
                mashySmashymode = true;
            // Ready when all of these hold: no mandatory items were dropped; the objective is
            // complete, or there is none and mashySmashymode is off; the burglary goal is met
            // (stolen >= total × burglaryGoal, a goal of 0, or no obstacles); and endingLevel is
            // not 2. Because && binds tighter than ||, finalBossStage alone is also enough.
            // Example: 10 obstacles with a goal of 0.6 need 6 stolen.
            if (PlayerControl.droppedMandatories == 0 && (GodControl.objectiveComplete || GodControl.objective == "none" && !mashySmashymode) && (GodControl.stolenObstacles >= GodControl.totalObstacles * godScript.burglaryGoal || godScript.burglaryGoal == 0 || GodControl.totalObstacles == 0) && GodControl.endingLevel != 2 || finalBossStage)
            {
                if (!playedDing)
                {
                    GodControl.myScript.elevatorDingSound.Play();
                    playedDing = true;
                }
                elevatorReadyTimer -= Time.deltaTime;
                if (!(elevatorReadyTimer > 0))
                    TutorialControl.ShowTutorial("elevator ready", transform);
                // Chase pattern: the phase advances 4 radians per second, and light i of n is
                // offset by (1 - i/n)·π. A light is on while |sin(phase)| > 0.5, which is two
                // thirds of each cycle, and only while PlayerControl.evaluatedLightCurve exceeds
                // 1. With 4 lights the offsets are π, 0.75π, 0.5π and 0.25π.
                patternTime += Time.deltaTime * 4.0F;
                _i_ = 0;
                for (; _i_ < Extensions.get_length(lights); _i_++)
                {
                    _ = patternTime + (1 - (_i_ + 0.0F) / Extensions.get_length(lights)) * Mathf.PI;
                    if (!(Mathf.Abs(Mathf.Sin(_)) <= 0.5F) && !(PlayerControl.evaluatedLightCurve <= 1.0F))
                        lights[_i_].renderer.enabled = true;
                    else
                        lights[_i_].renderer.enabled = false;
                }
                if (!(PlayerControl.evaluatedLightCurve <= 1.0F))
                    blinkerLight.enabled = true;
            }
            float _0;
            Vector3 position3d;
            float _1;
            Vector3 position3dt;
            float _2;
            Vector3 position3dtt;
            float _3;
            Vector3 position3dttt;
            // Arrival integrates rise. Once the platform is within 0.035 of rest it snaps to 0 and
            // the status becomes "playing", which hands FixedUpdate over to the sheath spring.
            if (GodControl.levelStatus == "elevator arrive")
            {
                platformPosition += rise * Time.deltaTime;
                if (!(platformPosition <= -0.035F))
                {
                    platformPosition = 0;
                    GodControl.levelStatus = "playing";
                }
                _0 = platformPosition;
                position3d = platformGraphic.position;
                float position3d_ = default(float);
                position3d.y = position3d_ = _0;
                Vector3 position3dt_;
                platformGraphic.position = position3dt_ = position3d;
            }
            else
                if (GodControl.levelStatus == "playing")
            {
                if (!playedOpenSound)
                {
                    playedOpenSound = true;
                    sheathOpenSound.Play();
                }
                // Opening stops once the first sheath reaches Y 2; any value above 1.99 snaps to
                // exactly 2.
                if (!(sheathGraphics[0].position.y >= 2))
                {
                    sheathPosition += rise * Time.deltaTime;
                    if (!(sheathPosition <= 1.99F))
                        sheathPosition = 2;
                    _i_ = 0;
                    for (; _i_ < Extensions.get_length(sheathGraphics); _i_++)
                    {
                        _1 = sheathPosition;
                        position3dt = sheathGraphics[_i_].position;
                        float position3dt_ = default(float);
                        position3dt.y = position3dt_ = _1;
                        Vector3 position3dtt_;
                        sheathGraphics[_i_].position = position3dtt_ = position3dt;
                    }
                }
            }
            else
                        if (GodControl.levelStatus == "victory")
            {
                // In victory the sheath closes while it is above Y 0, and the platform leaves
                // after that.
                if (!(sheathGraphics[0].position.y <= 0))
                {
                    if (!playedCloseSound)
                    {
                        playedCloseSound = true;
                        sheathCloseSound.Play();
                    }
                    sheathPosition += rise * Time.deltaTime;
                    // Below 0.5, the map cell under the elevator (floored X and Z of this
                    // transform) is marked "player" on each frame until the sheath shuts.
                    if (!(sheathPosition >= 0.5F))
                        GodControl.map[Mathf.FloorToInt(transform.position.x), Mathf.FloorToInt(transform.position.z)] = "player";
                    // Below 0.01 the sheath snaps shut and rise is zeroed, so the exit push starts
                    // from rest.
                    if (!(sheathPosition >= 0.01F))
                    {
                        sheathPosition = 0;
                        rise = 0;
                    }
                    _i_ = 0;
                    for (; _i_ < Extensions.get_length(sheathGraphics); _i_++)
                    {
                        _2 = sheathPosition;
                        position3dtt = sheathGraphics[_i_].position;
                        float position3dtt_ = default(float);
                        position3dtt.y = position3dtt_ = _2;
                        Vector3 position3dttt_;
                        sheathGraphics[_i_].position = position3dttt_ = position3dtt;
                    }
                }
                else
                {
                    // Exit: the start sound plays once, and platformPosition is integrated without
                    // a bound, carrying the platform off in whichever direction FixedUpdate
                    // pushes.
                    if (!playedPlatformStartSound)
                    {
                        playedPlatformStartSound = true;
                        elevatorStartSound.Play();
                    }
                    platformPosition += rise * Time.deltaTime;
                    _3 = platformPosition;
                    position3dttt = platformGraphic.position;
                    float position3dttt_ = default(float);
                    position3dttt.y = position3dttt_ = _3;
                    Vector3 position3dttttt_;
                    platformGraphic.position = position3dttttt_ = position3dttt;
                }
            }
        }
    }
    
    public ElevatorControl()
    {
        elevatorReadyTimer = 15.0F;
    }
}
