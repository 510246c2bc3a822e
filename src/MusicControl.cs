/*
 * Drives adaptive layered music. After each level load it builds three layers of randomly chosen
 * loop stems, tagged sneak, caution and engage. Every frame it derives an intensity from game
 * state and crossfades between the two layers that the intensity falls between. Each wanted stem
 * plays on an audio source instantiated from a prefab; new sources start at the shared loop
 * position, and sources whose stems are no longer wanted are destroyed. One persistent instance
 * survives scene changes, and static fields expose intensity, the sidechain target and extra
 * intensity to other scripts. Update mixes only after the setup chain started from Awake has
 * cleared initializing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;

/// <summary>
/// One loop. Its clip is loaded from Resources by name, its tags decide which layers may use it,
/// and its blacklist names stems it must not share a layer with, checked in both directions in
/// PickStems.
/// </summary>
[Serializable]
public class MusicStem
{
    public string name;
    public AudioClip audioClip;
    public List<string> blacklist;
    public List<string> tags;
}

/// <summary>
/// Per-stem mixing state, always kept at the same index as its stem in a parallel list; Update
/// applies targetVolume to the source, and volume is copied from targetVolume while the stem stays
/// wanted.
/// </summary>
[Serializable]
public class StemInfo
{
    public float volume;
    public float targetVolume;
    public bool exiting;
    /// <summary>
    /// When set, the stem's object is removed with DestroyImmediate instead of Destroy once the
    /// stem is no longer wanted.
    /// </summary>
    public bool replaced;
    public AudioSource audioSource;

    public StemInfo()
    {
        volume = 0;
        targetVolume = 1.0f;
        exiting = false;
    }
}

/// <summary>
/// One intensity layer's stems, with their infos at matching indices.
/// </summary>
[Serializable]
public class MusicLayer
{
    public List<MusicStem> myStems;
    public List<StemInfo> myStemInfo;
}

[Serializable]
public class MusicControl : MonoBehaviour
{
    public List<MusicStem> stems;
    /// <summary>
    /// The boss level (endingLevel 2) uses entries 0, 1 and 2 for its sneak, caution and engage
    /// layers, so this list needs at least three stems.
    /// </summary>
    public List<MusicStem> bossStems;
    public GameObject trackPrefab;
    public float statusBuffer;
    [NonSerialized]
    public static MusicControl instance;
    [NonSerialized]
    public static List<MusicStem> staticStems;
    [NonSerialized]
    public static List<MusicStem> staticBossStems;
    [NonSerialized]
    public static int activeLayer;
    [NonSerialized]
    public static bool hasSpawned;
    [NonSerialized]
    public static bool initializing;
    /// <summary>
    /// Refreshed from the music option each frame, then stepped by the comma and period keys and
    /// clamped to 0..1.
    /// </summary>
    [NonSerialized]
    public static float globalVolume = 1.0f;
    /// <summary>
    /// Smoothed mix position in 0..1 that SetActiveLayer maps onto layers; primeIntensity is the
    /// target it eases toward.
    /// </summary>
    [NonSerialized]
    public static float intensity;
    [NonSerialized]
    public static float primeIntensity;
    [NonSerialized]
    public static float intensityFalloff;
    /// <summary>
    /// Lowered by 0.2 per second in Update; its smoothed value serves as a lerp factor, and
    /// Mathf.Lerp clamps factors to 0..1, so values below zero act as zero.
    /// </summary>
    [NonSerialized]
    public static float extraIntensity;
    private float smoothedExtraIntensity;
    [NonSerialized]
    public static float sidechainTarget = 1.0f;
    private float sidechainValue = 1.0f;
    private float fadeSpeed = 10;
    private float engageFadeSpeed = 10;
    /// <summary>
    /// Rate of the per-frame lerp of intensity toward primeIntensity.
    /// </summary>
    private float primeIntensitySmoothing = 1.5f;
    /// <summary>
    /// Caps the stems SetActiveLayer may want at once; maximumStems caps the stems picked per
    /// layer.
    /// </summary>
    private int hardMaximumStems = 5;
    private int maximumStems = 4;
    /// <summary>
    /// activeStems and activeStemInfo are the playing stems and their sources, kept index-aligned;
    /// targetStems and targetStemInfo hold what SetActiveLayer wants this frame.
    /// </summary>
    private List<MusicStem> activeStems;
    private List<StemInfo> activeStemInfo;
    private List<MusicLayer> musicLayers;
    private List<MusicStem> targetStems;
    private List<StemInfo> targetStemInfo;
    private int stemsExiting;
    private int startupStall;
    /// <summary>
    /// Sample position of the first active stem, which every other stem is synced to.
    /// </summary>
    private int loopPosition;
    /// <summary>
    /// Splits one loop into 64 measures for measure counting.
    /// </summary>
    private float measuresPerLoop = 64;
    /// <summary>
    /// -1 means no measure has been seen yet.
    /// </summary>
    private int currentMeasure = -1;
    /// <summary>
    /// Stops OnLevelWasLoaded from starting a second setup pass while the first one from Initialize
    /// is still running.
    /// </summary>
    private bool ignoringLevelLoad;
    /// <summary>
    /// Makes the first Update after setup snap intensity to its target instead of easing toward it.
    /// </summary>
    private bool forceIntensity;

    /// <summary>
    /// Fills the layer with up to k distinct stems drawn at random from a pool. In the boss level
    /// the pool is the single boss stem for the first required tag. Otherwise it holds each stem
    /// that carries every required tag and clashes with no stem already pooled. Each pick loads its
    /// clip, gets a random target volume from 0.5 to 0.75 and leaves the pool, so a small pool
    /// gives the layer fewer stems, possibly none.
    /// </summary>
    public virtual IEnumerator PickStems(MusicLayer layer, int k, List<string> requiredTags)
    {
        layer.myStems = new List<MusicStem>();
        layer.myStemInfo = new List<StemInfo>();
        int i = default(int);
        int j = default(int);
        bool go = default(bool);
        StemInfo cInfo = null;
        MusicStem cStem = null;
        List<MusicStem> stemPool = new List<MusicStem>();
        List<string> blacklistPool = new List<string>();

        // Only requiredTags[0] is read here, so the caller must pass at least one tag; a tag other
        // than the three leaves the pool empty.
        if (GodControl.endingLevel == 2)
        {
            if (requiredTags[0] == "sneak")
            {
                stemPool.Add(staticBossStems[0]);
            }
            else
            {
                if (requiredTags[0] == "caution")
                {
                    stemPool.Add(staticBossStems[1]);
                }
                else
                {
                    if (requiredTags[0] == "engage")
                    {
                        stemPool.Add(staticBossStems[2]);
                    }
                }
            }
        }
        else
        {
            for (i = 0; i < staticStems.Count; i++)
            {
                cStem = staticStems[i] as MusicStem;
                go = true;

                // A stem qualifies only if its tags contain every required tag.
                for (j = 0; j < requiredTags.Count; j++)
                {
                    if (cStem.tags.IndexOf(requiredTags[j]) == -1)
                    {
                        go = false;
                        break;
                    }
                }

                // Blacklists are checked both ways against stems already pooled, so in a clash the
                // stem earlier in the list wins; with A before B and A blacklisting B, A is pooled
                // and B is skipped.
                for (j = 0; j < stemPool.Count; j++)
                {
                    if ((stemPool[j] as MusicStem).blacklist.IndexOf(cStem.name) != -1)
                    {
                        go = false;
                        break;
                    }

                    if (cStem.blacklist.IndexOf((stemPool[j] as MusicStem).name) != -1)
                    {
                        go = false;
                        break;
                    }
                }

                if (go)
                {
                    stemPool.Add(cStem);
                }
            }
        }

        // Draws without replacement: a pool of 3 with k = 4 yields three stems.
        for (i = 0; i < k; i++)
        {
            if (stemPool.Count > 0)
            {
                j = UnityEngine.Random.Range(0, stemPool.Count);
                // LoadTrack assigns the clip during the call; yielding its null result only waits
                // one frame before the next pick.
                yield return LoadTrack(stemPool[j] as MusicStem);
                layer.myStems.Add(stemPool[j]);
                cInfo = new StemInfo();
                cInfo.targetVolume = UnityEngine.Random.Range(0.5f, 0.75f);
                layer.myStemInfo.Add(cInfo);
                stemPool.RemoveAt(j);
            }
        }
    }

    /// <summary>
    /// Loads Loops/&lt;name&gt; from Resources into the stem, replacing any earlier clip; if
    /// nothing is found there, audioClip becomes null.
    /// </summary>
    public virtual IEnumerable LoadTrack(MusicStem stem)
    {
        stem.audioClip = Resources.Load(RuntimeServices.op_Addition("Loops/", stem.name)) as AudioClip;
        return null;
    }

    public static void ReportIntensity(float amplitude, float threshold)
    {
    }

    /// <summary>
    /// Rebuilds musicLayers as three layers tagged sneak, caution and engage, in that order, each
    /// with 1 to maximumStems stems, because Random.Range's integer upper bound is exclusive.
    /// initializing stays true until all three layers exist and one more frame has passed, which
    /// keeps Update from mixing half-built layers.
    /// </summary>
    public virtual IEnumerator PickLayers()
    {
        initializing = true;
        MusicLayer cLayer = null;
        int i = default(int);
        int j = default(int);
        List<string> cTags = null;
        startupStall = 0;

        if (!RuntimeServices.EqualityOperator(musicLayers, null))
        {
            for (i = 0; i < stems.Count; i++)
            {
            }
        }

        musicLayers = new List<MusicLayer>();

        for (i = 0; i < 3; i++)
        {
            cTags = new List<string>();

            if (i == 0)
            {
                cTags.Add("sneak");
            }
            else
            {
                if (i == 1)
                {
                    cTags.Add("caution");
                }
                else
                {
                    if (i == 2)
                    {
                        cTags.Add("engage");
                    }
                }
            }

            cLayer = new MusicLayer();
            // Runs PickStems as a nested coroutine so this loop waits through its per-pick frame
            // waits before adding the layer.
            yield return StartCoroutine(PickStems(cLayer, UnityEngine.Random.Range(1, maximumStems + 1), cTags));
            musicLayers.Add(cLayer);
        }

        yield return null;
        initializing = false;
    }

    /// <summary>
    /// Turns intensity into a blend of two adjacent layers and writes the wanted stems and volumes
    /// into targetStems and targetStemInfo. Scaling by 1.99 rather than 2 keeps the lower index at
    /// 0 or 1 for intensity up to 1, so the upper index never passes 2. Intensity 0.7 gives 1.393,
    /// so layers 1 and 2 are blended with layerAlpha 0.393.
    /// </summary>
    public virtual void SetActiveLayer()
    {
        int i = default(int);
        StemInfo cInfo = null;
        MusicLayer layer1 = musicLayers[(int)Mathf.Floor(intensity * 1.99f)];
        MusicLayer layer2 = musicLayers[(int)(Mathf.Floor(intensity * 1.99f) + 1)];
        float layerAlpha = intensity * 1.99f - Mathf.Floor(intensity * 1.99f);
        // Each layer's volume budget is its weight times its stem count; weight 0.607 with 3 stems
        // gives 1.821. Stems then take up to 1.0 each from it until it is spent.
        float[] volumeAvailable = new float[] { (1 - layerAlpha) * layer1.myStems.Count, layerAlpha * layer2.myStems.Count };
        targetStems = new List<MusicStem>();
        targetStemInfo = new List<StemInfo>();
        int cLayer = 0;
        MusicLayer layer = null;
        string status = RuntimeServices.op_Addition(RuntimeServices.op_Addition("layer ", Mathf.Floor(intensity * 1.99f)), ":");
        string status2 = RuntimeServices.op_Addition(RuntimeServices.op_Addition("layer ", Mathf.Floor(intensity * 1.99f) + 1), ":");
        int targetIndex = 0;

        // Alternates between the layers, taking stem 0 of each, then stem 1 of each, and so on,
        // and stops at hardMaximumStems targets. A budget of 1.821 gives stem 0 1.0 and stem 1
        // about 0.821, which leaves essentially nothing for stem 2.
        for (i = 0; i < layer1.myStems.Count + layer2.myStems.Count; i++)
        {
            if (targetStems.Count < hardMaximumStems)
            {
                if (cLayer == 0)
                {
                    layer = layer1;
                }
                else
                {
                    layer = layer2;
                }

                // A stem is added only while its layer still has budget left, so at layerAlpha 0
                // the upper layer contributes nothing.
                if (layer.myStems.Count > targetIndex && !(volumeAvailable[cLayer] <= 0))
                {
                    targetStems.Add(layer.myStems[targetIndex]);
                    cInfo = new StemInfo();
                    cInfo.targetVolume = Mathf.Min(volumeAvailable[cLayer], 1);
                    volumeAvailable[cLayer] -= cInfo.targetVolume;
                    targetStemInfo.Add(cInfo);

                    if (RuntimeServices.EqualityOperator(layer, layer1))
                    {
                        status = RuntimeServices.op_Addition(status, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(" stem ", targetIndex), "-"), cInfo.targetVolume));
                    }
                    else
                    {
                        status2 = RuntimeServices.op_Addition(status2, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(" stem ", targetIndex), "-"), cInfo.targetVolume));
                    }
                }

                // targetIndex advances only after both layers have had their turn at it.
                if (cLayer == 0)
                {
                    cLayer = 1;
                }
                else
                {
                    cLayer = 0;
                    targetIndex++;
                }
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Keeps one persistent instance across scenes. The first copy registers itself and survives
    /// loads; any later copy is destroyed at once and skips initialization, so it never touches the
    /// shared static state.
    /// </summary>
    public virtual void Awake()
    {
        int i = default(int);
        int j = default(int);
        bool kill = false;

        if (!hasSpawned)
        {
            hasSpawned = true;
            instance = this;
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
        }
        else
        {
            kill = true;
            UnityEngine.Object.DestroyImmediate(gameObject);
        }

        if (!kill)
        {
            Initialize();
        }
    }

    /// <summary>
    /// Publishes the inspector pools to the statics and starts the first setup pass. Raising
    /// initializing stops Update from mixing before the layers exist.
    /// </summary>
    public virtual void Initialize()
    {
        int i = default(int);
        GameObject objMusicGUI = null;
        activeLayer = 0;
        staticStems = stems;
        staticBossStems = bossStems;
        activeStems = new List<MusicStem>();
        activeStemInfo = new List<StemInfo>();
        ignoringLevelLoad = true;
        initializing = true;
        StartCoroutine(OnLevelWasLoadedManual());
    }

    /// <summary>
    /// Starts a new setup pass after each scene load once the first pass has finished; raising
    /// initializing here stops Update mixing at once.
    /// </summary>
    public virtual void OnLevelWasLoaded()
    {
        if (!ignoringLevelLoad)
        {
            initializing = true;
            StartCoroutine(OnLevelWasLoadedManual());
        }
    }

    /// <summary>
    /// Setup pass. It waits a frame, then clears every stem's clip so that only stems picked again
    /// get a clip loaded. It waits until GodControl.initializing clears, then picks layers and
    /// computes the first target set. Finally it resets intensity to zero and sets forceIntensity,
    /// so mixing starts from the sneak layer.
    /// </summary>
    public virtual IEnumerator OnLevelWasLoadedManual()
    {
        yield return null;
        int i = default(int);

        for (i = 0; i < stems.Count; i++)
        {
            if (stems[i].audioClip != null)
            {
                stems[i].audioClip = null;
            }
        }

        for (i = 0; i < bossStems.Count; i++)
        {
            if (bossStems[i].audioClip != null)
            {
                bossStems[i].audioClip = null;
            }
        }

        activeLayer = 0;
        staticStems = stems;
        staticBossStems = bossStems;

        while (GodControl.initializing)
        {
            yield return null;
        }

        yield return StartCoroutine(PickLayers());
        SetActiveLayer();
        sidechainTarget = 1.0f;
        ignoringLevelLoad = false;
        forceIntensity = true;
        primeIntensity = 0;
        intensity = 0;
    }

    /// <summary>
    /// Per-frame mixing, skipped while this or GodControl is initializing.
    /// </summary>
    public virtual void Update()
    {
        int i = default(int);
        StemInfo cInfo = null;
        float tempoDetect;

        if (!initializing && !GodControl.initializing)
        {
            globalVolume = AudioOptionsControl.musicVolume;

            if (Application.loadedLevelName == "ending")
            {
                sidechainTarget = 0;
            }

            // sidechainValue steps toward sidechainTarget at one unit per second and stops exactly
            // on it; the game scene uses GodControl.realDeltaTime, while other scenes use
            // Time.deltaTime.
            if (sidechainValue > sidechainTarget)
            {
                if (Application.loadedLevelName == "game")
                {
                    sidechainValue -= GodControl.realDeltaTime;
                }
                else
                {
                    sidechainValue -= Time.deltaTime;
                }

                if (sidechainValue <= sidechainTarget)
                {
                    sidechainValue = sidechainTarget;
                }
            }

            if (sidechainValue < sidechainTarget)
            {
                if (Application.loadedLevelName == "game")
                {
                    sidechainValue += GodControl.realDeltaTime;
                }
                else
                {
                    sidechainValue += Time.deltaTime;
                }

                if (sidechainValue >= sidechainTarget)
                {
                    sidechainValue = sidechainTarget;
                }
            }

            if (Input.GetKeyDown(KeyCode.Comma))
            {
                globalVolume -= 0.1f;
            }

            if (Input.GetKeyDown(KeyCode.Period))
            {
                globalVolume += 0.1f;
            }

            if (globalVolume < 0)
            {
                globalVolume = 0;
            }

            if (globalVolume > 1)
            {
                globalVolume = 1;
            }

            // In the game scene, when endingLevel is not 2 or 3, the code below replaces this
            // zero; in the boss level it is where the easing starts.
            if (Application.loadedLevelName == "game")
            {
                if (GodControl.levelStatus == "playing")
                {
                }
                else
                {
                    primeIntensity = 0;
                }
            }
            else
            {
                primeIntensity = 0;
            }

            bool newMeasure = true;
            bool newPhraseMeasure = true;

            if (Application.loadedLevelName == "game")
            {
                smoothedExtraIntensity = Mathf.Lerp(smoothedExtraIntensity, extraIntensity, 3.0f * GodControl.realDeltaTime);

                if (GodControl.endingLevel != 2 && GodControl.endingLevel != 3)
                {
                    // Normal levels: intensity rises as health falls, so health 0.6 gives 0.4.
                    // Smoothed extra intensity then pulls it toward 0.85 (0.4 plus 75% of the
                    // remaining 0.6) in proportion to its value.
                    primeIntensity = 1.0f - Mathf.Clamp01(PlayerControl.health);
                    primeIntensity = Mathf.Lerp(primeIntensity, primeIntensity + (1 - primeIntensity) * 0.75f, smoothedExtraIntensity);
                }
                else if (GodControl.endingLevel == 2)
                {
                    // Boss level: once the intro timer reaches 1, intensity eases toward stage/2
                    // (stage 0 gives 0, 1 gives 0.5, 2 gives 1) and toward 0 from stage 3 on;
                    // before that it eases toward 0.
                    if (CameraControl.bossIntroTimer >= 1)
                    {
                        if (BossControl.currentStage < 3)
                        {
                            primeIntensity = Mathf.Lerp(primeIntensity, Mathf.Lerp(0, 1, BossControl.currentStage / 2f), Time.deltaTime);
                        }
                        else
                        {
                            primeIntensity = Mathf.Lerp(primeIntensity, 0, Time.deltaTime);
                        }
                    }
                    else
                    {
                        primeIntensity = Mathf.Lerp(primeIntensity, 0, Time.deltaTime);
                    }
                }
                else if (GodControl.endingLevel == 3)
                {
                    primeIntensity = 0;
                }
            }
            else
            {
                primeIntensity = Mathf.Lerp(primeIntensity, 0, 2.0f * Time.deltaTime);
            }

            primeIntensity = Mathf.Clamp01(primeIntensity);
            // Intensity eases toward the clamped target at 1.5 times deltaTime per frame, so layer
            // changes are heard gradually; forceIntensity skips the easing once after setup.
            intensity = Mathf.Lerp(intensity, primeIntensity, primeIntensitySmoothing * Time.deltaTime);

            if (forceIntensity)
            {
                intensity = primeIntensity;
                forceIntensity = false;
            }

            extraIntensity -= Time.deltaTime / 5.0f;
            SetActiveLayer();

            // The first active stem sets the timing. The measure is its sample position divided by
            // one sixty-fourth of the clip's samples; 1,000,000 samples give 15,625 per measure,
            // so position 40,000 is measure 2.
            if (activeStems.Count > 0 && activeStemInfo[0].audioSource.clip != null)
            {
                loopPosition = activeStemInfo[0].audioSource.timeSamples;
                if (Mathf.Floor(loopPosition / (activeStemInfo[0].audioSource.clip.samples / measuresPerLoop)) != currentMeasure)
                {
                    currentMeasure = (int)Mathf.Floor(loopPosition / (activeStemInfo[0].audioSource.clip.samples / measuresPerLoop));
                    if (currentMeasure % 4 == 0)
                    {
                        newPhraseMeasure = true;
                    }

                    newMeasure = true;
                }

                if (activeLayer == 2)
                {
                    tempoDetect = 2.0f / (activeStemInfo[0].audioSource.clip.length / measuresPerLoop);
                }
                else
                {
                    tempoDetect = 1.0f / (activeStemInfo[0].audioSource.clip.length / measuresPerLoop);
                }

                tempoDetect = 100;
            }
            else
            {
                // With no active stem, position and measure reset, so new stems start at sample 0.
                loopPosition = 0;
                currentMeasure = -1;
                newMeasure = true;
                newPhraseMeasure = true;
            }

            // Removing an entry and stepping i back keeps both lists aligned and still visits the
            // next stem; the i < Count check covers the shrinking list.
            for (i = 0; i < Mathf.Max(activeStems.Count, hardMaximumStems); i++)
            {
                if (i < activeStems.Count)
                {
                    float fadeValue = 1 - TransitionControl.transitionAlpha;
                    // The source volume is target level times global volume, scene fade and
                    // sidechain; 0.7 × 0.8 × 1 × 0.5 gives 0.28.
                    activeStemInfo[i].audioSource.volume = activeStemInfo[i].targetVolume * globalVolume * fadeValue * sidechainValue;

                    // Snaps back any stem more than 220 samples from the first stem's position;
                    // the first stem matches by construction.
                    if (Mathf.Abs(activeStemInfo[i].audioSource.timeSamples - loopPosition) > 220)
                    {
                        activeStemInfo[i].audioSource.timeSamples = loopPosition;
                    }

                    // A stem no longer wanted loses its object and is dropped from both lists.
                    if (targetStems.IndexOf(activeStems[i]) == -1)
                    {
                        if (activeStemInfo[i].replaced)
                        {
                            UnityEngine.Object.DestroyImmediate((activeStemInfo[i] as StemInfo).audioSource.gameObject);
                        }
                        else
                        {
                            UnityEngine.Object.Destroy((activeStemInfo[i] as StemInfo).audioSource.gameObject);
                        }

                        activeStems.RemoveAt(i);
                        activeStemInfo.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        activeStemInfo[i].volume = activeStemInfo[i].targetVolume;
                    }
                }
            }

            // Each newly wanted stem gets a fresh prefab instance parented here, starting at
            // loopPosition so it joins in sync. Its source ignores the global listener volume and
            // pause, so the listener volume set elsewhere does not scale music.
            for (i = 0; i < targetStems.Count; i++)
            {
                if (activeStems.IndexOf(targetStems[i]) == -1)
                {
                    activeStems.Add(targetStems[i] as MusicStem);
                    cInfo = new StemInfo();
                    cInfo.targetVolume = (targetStemInfo[i] as StemInfo).targetVolume;
                    // The prefab must carry an AudioSource, or the lines that follow fail on a
                    // null source.
                    cInfo.audioSource = ((GameObject)Instantiate(trackPrefab, Vector3.zero, Quaternion.identity)).GetComponent(typeof(AudioSource)) as AudioSource;
                    cInfo.audioSource.clip = (targetStems[i] as MusicStem).audioClip as AudioClip;
                    cInfo.audioSource.ignoreListenerVolume = true;
                    cInfo.audioSource.ignoreListenerPause = true;
                    cInfo.audioSource.transform.parent = this.transform;
                    cInfo.audioSource.Play();
                    cInfo.audioSource.timeSamples = loopPosition;
                    (activeStemInfo as List<StemInfo>).Add(cInfo);
                }
                else
                {
                    // A stem that is already playing only takes the new target volume.
                    activeStemInfo[activeStems.IndexOf(targetStems[i] as MusicStem)].targetVolume = (targetStemInfo[i] as StemInfo).targetVolume;
                }
            }

            string status = "stems: ";

            for (i = 0; i < activeStems.Count; i++)
            {
                status = RuntimeServices.op_Addition(status, (activeStems[i] as MusicStem).name);
                status = RuntimeServices.op_Addition(status, RuntimeServices.op_Addition(RuntimeServices.op_Addition(" (", Mathf.Floor(activeStemInfo[i].volume * 100)), ")"));

                if (i < activeStems.Count - 1)
                {
                    status = RuntimeServices.op_Addition(status, ", ");
                }
            }
        }
    }

    public virtual void Main()
    {
    }
}
