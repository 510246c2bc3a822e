/*
 * Plays the between-levels screen: a scaled building with its shadow and title, an arrow marking
 * the floor, a "LEVEL n" label and a completion banner. Start reads the building and floor from
 * GodControl when a campaign is loaded, and sizes the display. Update runs one timeline on
 * startTimer. It starts either a slide to the next building or an arrow move up one floor, as
 * newBuilding selects, and animates the banner for new buildings. Pressing Steal or UseGadget sets
 * the static hurryUp, which quadruples the speed of every timer. At the end of the timeline it
 * asks TransitionControl to load the game.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class IntermissionControl : MonoBehaviour
{
    public blindGUITexturedContainer buildingDisplay;
    public blindGUITexturedContainer buildingShadow;
    public blindGUILayer buildingLayer;
    public blindGUIText buildingTitle;
    public blindGUIText buildingComplete;
    public blindGUITexturedContainer arrow;
    public blindGUIText floorDisplay;
    public AudioSource buildingCompleteChargeSound;
    public AudioSource buildingCompleteSound;
    public Color buildingColor;
    public Color flashColor;
    /// <summary>
    /// Length of the building slide in timer units. Timers advance 1.5 per second (6 when hurried),
    /// so a travelTime of 3 lasts 2 s.
    /// </summary>
    public float travelTime;
    /// <summary>
    /// Length of the one-floor arrow move, in the same timer units as travelTime.
    /// </summary>
    public float floorTime;
    public bool newBuilding;
    /// <summary>
    /// Zero-based building and floor indices; the display shows them plus one.
    /// </summary>
    private int currentBuilding = 1;
    private int currentFloor = 1;
    private string[] numberWords;
    /// <summary>
    /// Master clock. It starts at -1 and advances 1.5 per second, or 6 when hurried. From 1 to 1.67
    /// the banner enters, at 2.5 the travel or floor move starts, from 4 to 6 the banner leaves,
    /// and at 7 or 10 the load is triggered.
    /// </summary>
    private float startTimer = -1.0F;
    /// <summary>
    /// Ensures only one travel or floor animation starts per screen.
    /// </summary>
    private bool hasAnimated;
    [NonSerialized]
    public static bool hurryUp;
    private float travelTimer;
    private bool travelling;
    private float floorTimer;
    private bool flooring;
    /// <summary>
    /// Flips on every Update, so shakes apply on alternate frames.
    /// </summary>
    private bool shakeOscillator;
    /// <summary>
    /// Both shakes decay from 1 to 0 at one unit per second.
    /// </summary>
    private float floorShake;
    private float completeShake;
    private bool hasCompleteShaken;
    private bool playedChargeSound;
    
    /// <summary>
    /// Lays out the building for a height in units of 100 pixels and updates the title and floor
    /// label. Mathf.Lerp clamps its factor, so heights above 35 act as 35. With height 6 the factor
    /// is 6/35 ≈ 0.171: the display is 100×600, the shadow about 920×234 with a Y offset of about
    /// 367, and the layer scale 700/600 ≈ 1.17, so the building always fills 700 units of height.
    /// </summary>
    public virtual void SetBuildingSize(float height)
    {
        buildingDisplay.m_size = new Vector2(100.0F, height * 100.0F);
        buildingShadow.m_size.x = Mathf.Lerp(800.0F, 1500.0F, height / 35.0F);
        buildingShadow.m_size.y = Mathf.Lerp(200.0F, 400.0F, height / 35.0F);
        buildingShadow.m_offset.y = -50.0F + buildingShadow.m_size.y * 0.5F + buildingDisplay.m_size.y * 0.5F;
        buildingLayer.m_scale = 700.0F / buildingDisplay.m_size.y;
        // In operations the final building is index levels.Count/2 - 1 using integer division; for
        // example, 10 levels make index 4 final. Otherwise the title uses the word for
        // currentBuilding + 1 from numberWords, or the plain number past the twentieth building.
        if (LevelControl.gameType == "operation")
        {
            if (currentBuilding == (ChallengeControl.selectedOperation.levels.Count / 2) - 1)
                buildingTitle.m_text = "FINAL\nBUILDING";
            else
                if (currentBuilding < Extensions.get_length(numberWords))
                buildingTitle.m_text = RuntimeServices.op_Addition("BUILDING\n", numberWords[currentBuilding].ToUpper());
            else
                buildingTitle.m_text = RuntimeServices.op_Addition("BUILDING\n", currentBuilding + 1);
        }
        else
            if (currentBuilding < Extensions.get_length(numberWords))
            buildingTitle.m_text = RuntimeServices.op_Addition("BUILDING\n", numberWords[currentBuilding].ToUpper());
        else
            buildingTitle.m_text = RuntimeServices.op_Addition("BUILDING\n", currentBuilding + 1);
        buildingTitle.m_scale = Mathf.Lerp(0.5F, 1.0F, height / 35.0F);
        buildingDisplay.m_alpha = Mathf.Lerp(1.0F, 0.7F, height / 35.0F);
        buildingShadow.m_alpha = Mathf.Lerp(0.2F, 0.14F, height / 35.0F);
        buildingTitle.m_alpha = Mathf.Lerp(1.0F, 0.7F, height / 35.0F);
        // The label grows with the floor: floor 0 is at scale 0.5, floor 1 at 0.65 and floor 2 at
        // 0.8.
        floorDisplay.m_text = RuntimeServices.op_Addition("LEVEL ", currentFloor + 1);
        floorDisplay.m_scale = 0.5F + 0.3F * (currentFloor / 2.0F);
        // Hidden here; Update sets it back to 1 on every frame.
        buildingLayer.m_alpha = 0;
    }
    
    /// <summary>
    /// Places the arrow at the current floor: base -50, plus half the height minus 30, minus
    /// (height - 60) for each floor. With height 600, floor 0 sits at 220 and floor 1 at -320.
    /// Dividing by the layer scale keeps the arrow the same size on screen.
    /// </summary>
    public virtual void SetArrow()
    {
        arrow.m_offset.y = -50.0F + (buildingDisplay.m_size.y * 0.5F - 30.0F) - (buildingDisplay.m_size.y - 60.0F) * currentFloor;
        arrow.m_scale = 1.0F / buildingLayer.m_scale;
    }
    
    /// <summary>
    /// Resets hurryUp, picks a banner word and fills numberWords. Building, floor and newBuilding
    /// are read from GodControl only when a campaign is loaded; otherwise the field defaults
    /// remain.
    /// </summary>
    public virtual void Start()
    {
        hurryUp = false;
        buildingCompleteSound.ignoreListenerVolume = true;
        buildingCompleteChargeSound.ignoreListenerVolume = true;
        buildingComplete.m_alpha = 0;
        string[] _completes_ = new string[] {"COMPLETE", "FINISHED", "DONE", "CLEAR", "SUCCESS"};
        // Integer Random.Range excludes its upper bound, so this picks any of the five words.
        buildingComplete.m_text = _completes_[UnityEngine.Random.Range(0, Extensions.get_length(_completes_))];
        numberWords = new string[] {"One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten", "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen", "Twenty"};
        if (!RuntimeServices.EqualityOperator(LevelControl.cCampaign, null))
        {
            currentBuilding = GodControl.currentBuildingNumber;
            currentFloor = GodControl.currentFloorNumber;
            newBuilding = GodControl.newBuilding;
        }
        SetBuildingSize(6.0F);
        newBuilding = true;
        if (!newBuilding)
        {
            arrow.m_alpha = 1.0F;
            SetArrow();
        }
        else
            arrow.m_alpha = 0;
    }
    
    public virtual void Update()
    {
        bool _true_ = true;
        // Either button latches hurryUp for the rest of the screen; only Start clears it.
        if (cInput.GetButtonDown("Steal"))
            hurryUp = true;
        if (cInput.GetButtonDown("UseGadget"))
            hurryUp = true;
        buildingLayer.m_alpha = 1.0F;
        float _t_ = 0;
        // Hurrying adds 4.5 to the base 1.5 per second, 6 in all.
        if (hurryUp)
            startTimer += Time.deltaTime * 4.5F;
        startTimer += Time.deltaTime * 1.5F;
        // For a new building the slide starts once startTimer passes 2.5, about 2.3 s in at normal
        // speed.
        if (!travelling)
        {
            if (!(startTimer <= 2.5F))
                if (!hasAnimated)
                    if (newBuilding == _true_)
                    {
                        hasAnimated = true;
                        travelling = true;
                    }
        }
        else
        {
            // First half: the smoothstep 3t² - 2t³ slides the building and shadow left to -1700
            // layer units, which is divided by the scale so it is a fixed screen distance, and
            // moves the title 2000 further left.
            if (!(travelTimer >= travelTime / 2.0F))
            {
                _t_ = travelTimer * 2.0F / travelTime;
                _t_ = 3.0F * _t_ * _t_ - 2.0F * _t_ * _t_ * _t_;
                buildingDisplay.m_offset.x = buildingShadow.m_offset.x = Mathf.Lerp(0, -1700.0F / buildingLayer.m_scale, _t_);
                buildingTitle.m_offset.x = -150 + Mathf.Lerp(0, -2000.0F, _t_);
                // On the frame whose timer step (1.5 or 6 per second times deltaTime) will cross
                // the halfway point, this moves to the next building at floor 0 and rebuilds the
                // layout. The new building is then in place before the second half slides it in.
                if (travelTimer + Time.deltaTime * 1.5F > travelTime / 2.0F || hurryUp && !(travelTimer + Time.deltaTime * 6.0F <= travelTime / 2.0F))
                {
                    currentBuilding++;
                    currentFloor = 0;
                    SetBuildingSize(6.0F);
                }
            }
            else
            {
                // Second half: t runs from 1 back to 0, so the new building enters from 1700 units
                // to the right and the title from 1850, settling at 0 and -150.
                _t_ = 1.0F - (travelTimer - travelTime / 2.0F) * 2.0F / travelTime;
                _t_ = 3.0F * _t_ * _t_ - 2.0F * _t_ * _t_ * _t_;
                buildingDisplay.m_offset.x = buildingShadow.m_offset.x = Mathf.Lerp(0, 1700.0F / buildingLayer.m_scale, _t_);
                buildingTitle.m_offset.x = -150 + Mathf.Lerp(0, 1850.0F, _t_);
            }
            if (hurryUp)
                travelTimer += Time.deltaTime * 4.5F;
            travelTimer += Time.deltaTime * 1.5F;
            if (!(travelTimer <= travelTime))
            {
                travelling = false;
                travelTimer = 0;
            }
        }
        // While idle the arrow is re-placed every frame. For an existing building the floor move
        // starts once startTimer passes 2.5.
        if (!flooring)
        {
            SetArrow();
            if (!(startTimer <= 2.5F))
                if (!hasAnimated)
                    if (!newBuilding)
                    {
                        hasAnimated = true;
                        flooring = true;
                    }
        }
        else
        {
            if (hurryUp)
                floorTimer += Time.deltaTime * 4.5F;
            floorTimer += Time.deltaTime * 1.5F;
            // t is progress through the floor move. Past 1 the move ends, the floor advances and
            // the label is set for the new floor.
            _t_ = floorTimer / floorTime;
            if (!(_t_ <= 1.0F))
            {
                _t_ = 1.0F;
                flooring = false;
                currentFloor++;
                floorDisplay.m_text = RuntimeServices.op_Addition("LEVEL ", currentFloor + 1);
                floorDisplay.m_scale = 0.5F + (0.3F + 0.2F * floorShake) * (currentFloor / 2.0F);
                floorTimer = 0;
            }
            else
            {
                // Until three quarters through, the label shows the current level. At 0.75 it
                // switches to the next level and floorShake is set to 1; the string compare stops
                // that from repeating. The scale adds 0.2 × floorShake, so the label swells and
                // relaxes.
                if (!(_t_ >= 0.75F))
                {
                    floorDisplay.m_text = RuntimeServices.op_Addition("LEVEL ", currentFloor + 1);
                    floorDisplay.m_scale = 0.5F + (0.3F + 0.2F * floorShake) * (currentFloor / 2.0F);
                }
                else
                    if (!RuntimeServices.EqualityOperator(floorDisplay.m_text, RuntimeServices.op_Addition("LEVEL ", currentFloor + 2)))
                {
                    floorDisplay.m_text = RuntimeServices.op_Addition("LEVEL ", currentFloor + 2);
                    floorDisplay.m_scale = 0.5F + (0.3F + 0.2F * floorShake) * ((currentFloor + 1.0F) / 2.0F);
                    floorShake = 1.0F;
                }
                else
                    floorDisplay.m_scale = 0.5F + (0.3F + 0.2F * floorShake) * ((currentFloor + 1.0F) / 2.0F);
                _t_ = 3.0F * _t_ * _t_ - 2.0F * _t_ * _t_ * _t_;
                // The arrow eases with smoothstep from a start that uses height minus 30 per floor
                // to SetArrow's position for the next floor.
                arrow.m_offset.y = Mathf.Lerp(-50.0F + (buildingDisplay.m_size.y * 0.5F - 30.0F) - (buildingDisplay.m_size.y - 30.0F) * currentFloor, -50.0F + (buildingDisplay.m_size.y * 0.5F - 30.0F) - (buildingDisplay.m_size.y - 60.0F) * (currentFloor + 1), _t_);
            }
        }
        // For an existing building, alternate frames set the label's X offset to 2, and floorShake
        // decays at one unit per second down to 0.
        if (!newBuilding)
        {
            if (shakeOscillator)
                shakeOscillator = false;
            else
            {
                shakeOscillator = true;
                floorDisplay.m_offset.x = 2.0F;
            }
            if (!(floorShake <= 0))
            {
                floorShake -= Time.deltaTime;
                if (!(floorShake >= 0))
                    floorShake = 0;
            }
        }
        else
        {
            // New-building banner. As startTimer goes from 1 to 1.67, t goes from 0 to 1, cubed,
            // fading the banner in and sliding it from X 550 to 150. The charge sound plays once,
            // when t first rises above 0. Example: startTimer 1.33 gives t 0.5, cubed 0.125, so
            // alpha 0.125 and X 500.
            if (!(startTimer >= 1.66666663F))
            {
                _t_ = (startTimer - 1.0F) * 1.5F;
                if (!(_t_ >= 0))
                    _t_ = 0;
                if (!(_t_ <= 1.0F))
                    _t_ = 1.0F;
                if (!(_t_ <= 0))
                    if (!playedChargeSound)
                    {
                        playedChargeSound = true;
                        buildingCompleteChargeSound.PlayOneShot(buildingCompleteChargeSound.clip, AudioOptionsControl.soundsVolume);
                    }
                _t_ = Mathf.Pow(_t_, 3.0F);
                buildingComplete.m_alpha = _t_;
                buildingComplete.m_offset.x = 150.0F + (1.0F - _t_) * 400.0F;
            }
            else
                if (!(startTimer >= 4.0F))
            {
                // From 1.67 to 4 the banner holds at X 150. The first such frame plays the
                // complete sound and sets completeShake to 1.
                if (!hasCompleteShaken)
                {
                    hasCompleteShaken = true;
                    completeShake = 1.0F;
                    buildingCompleteSound.PlayOneShot(buildingCompleteSound.clip, AudioOptionsControl.soundsVolume);
                }
                buildingComplete.m_offset.x = 150.0F;
                buildingComplete.m_alpha = 1.0F;
            }
            else
            {
                // From 4 to 6 the banner fades out and slides left on a squared ease, reaching X
                // -1350 at 6.
                _t_ = (startTimer - 4.0F) / 2.0F;
                if (!(_t_ >= 0))
                    _t_ = 0;
                if (!(_t_ <= 1.0F))
                    _t_ = 1.0F;
                _t_ = Mathf.Pow(_t_, 2.0F);
                buildingComplete.m_alpha = 1.0F - _t_;
                buildingComplete.m_offset.x = 150.0F - _t_ * 1500.0F;
            }
            // On alternate frames the banner is pushed right by up to 40 units, scaled by
            // completeShake.
            if (shakeOscillator)
            {
                shakeOscillator = false;
                buildingComplete.m_offset.x = buildingComplete.m_offset.x + completeShake * 40.0F;
            }
            else
                shakeOscillator = true;
            if (!(completeShake <= 0))
            {
                completeShake -= Time.deltaTime;
                if (!(completeShake >= 0))
                    completeShake = 0;
            }
            // The colour jumps to flashColor when the shake starts and eases back with the square
            // of completeShake.
            buildingComplete.m_fontColor = Color.Lerp(buildingColor, flashColor, Mathf.Pow(completeShake, 2.0F));
        }
        // Loads the game once startTimer passes 7 for an existing building or 10 for a new one; 10
        // is about 7.3 s at normal speed. Because && binds tighter than ||, the empty
        // transitionAction check guards only the new-building case.
        if (!newBuilding && startTimer > 7.0F || newBuilding == _true_ && !(startTimer <= 10.0F) && TransitionControl.transitionAction == string.Empty)
        {
            TransitionControl.transitionAction = "game";
            TransitionControl.loadingText = "loading";
            // Campaign only: the caption depends on buildings completed. 2 gives 1, 5 gives 4, and
            // 6 gives 5 unless the campaign is infinite.
            if (LevelControl.gameType == "campaign")
                if (LevelControl.cCampaign.buildingsCompleted == 2)
                TransitionControl.buildingCaption = 1;
            else
                if (LevelControl.cCampaign.buildingsCompleted == 5)
                TransitionControl.buildingCaption = 4;
            else
                if (LevelControl.cCampaign.buildingsCompleted == 6 && !LevelControl.infiniteCampaign)
                TransitionControl.buildingCaption = 5;
        }
    }
    
    public IntermissionControl()
    {
        currentBuilding = 1;
        currentFloor = 1;
        startTimer = -1.0F;
    }
}
