/*
 * Drives a paged options window built from blindGUI layers: a main page, basic and advanced video,
 * audio, controls with key rebinding, and a progress page for erasing saved progress. Start points
 * the buttons at MainOptionsClick and registers the main page's buttons with
 * MenuControllerControl. SetupSliders, called from Start and from some clicks, points every slider
 * handle at SliderClickDelegate. MainOptionsClick changes page by rewriting the static
 * optionsMenuState string and rebuilding MenuControllerControl's button list. Update reads that
 * string each frame to fade layers with per-page timers, moves dragged or nudged sliders, and
 * writes their values back. Setting closeOptions fades the whole window out, saves audio options
 * and destroys the object.
 */
#pragma warning disable 109
using System;
[Serializable]
public class OptionsMenuControl : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Outer layer whose alpha follows windowTimer. Fading it in and out opens and closes the whole
    /// window. While closing, every page layer's alpha is capped at this layer's alpha.
    /// </summary>
    public blindGUILayer optionsContainer;
    public blindGUILayer optionsMainLayer;
    public blindGUILayer advancedVideoOptionsLayer;
    public blindGUILayer basicVideoOptionsLayer;
    public blindGUILayer audioOptionsLayer;
    public blindGUILayer controlOptionsLayer;
    /// <summary>
    /// Layer of the progress page. Its alpha follows progressTimer, and it is capped by the window
    /// fade while closing.
    /// </summary>
    public blindGUILayer progressLayer;
    /// <summary>
    /// Parent for the RebinderControl instances created when a control group opens. It fades in
    /// while controlsPage is not -1 and fades out while the group list is shown.
    /// </summary>
    public blindGUILayer controlRebindLayer;
    /// <summary>
    /// Set true to start closing. In the game scene Update sets it itself when time scale is
    /// nonzero, and in the ending scene when that scene is not paused. Nothing here clears it, so
    /// once set the window fades out and the object is destroyed.
    /// </summary>
    public bool closeOptions;
    public blindGUIButton controlsButton;
    public blindGUIButton videoButton;
    public blindGUIButton audioButton;
    public blindGUIButton progressButton;
    public blindGUIButton overscanButton;
    public blindGUIButton backButton;
    public blindGUIButton basicVideoButton;
    public blindGUIButton advancedVideoButton;
    public blindGUIButton fullscreenButton;
    public blindGUIButton advancedApplyButton;
    /// <summary>
    /// Shown at half alpha in place of advancedApplyButton while videoOptionsChanged is false.
    /// </summary>
    public blindGUITexturedContainer advancedApplyDisabledButton;
    public blindGUIButton basicApplyButton;
    public blindGUIText resolutionDisabled;
    /// <summary>
    /// Shown at half alpha in place of basicApplyButton while resolutionChanged is false.
    /// </summary>
    public blindGUITexturedContainer basicApplyDisabledButton;
    /// <summary>
    /// A button's position in this array is the preset number written to
    /// VideoOptionsControl.graphicsPreset. On the video page, the button of the current preset is
    /// disabled every frame.
    /// </summary>
    public blindGUIButton[] graphicsPresetButtons;
    /// <summary>
    /// Button i opens controlGroups[i], so this array and the four groups built in Start must line
    /// up by index.
    /// </summary>
    public blindGUIButton[] controlGroupButtons;
    public blindGUIButton defaultControlsButton;
    public blindGUIButton eraseProgressButton;
    public blindGUIText progressConfirm;
    public blindGUIButton confirmProgressButton;
    public blindGUIButton cancelProgressButton;
    /// <summary>
    /// Its pitch is set per page by MainOptionsClick, and it is played once at the end of every
    /// click.
    /// </summary>
    public UnityEngine.AudioSource buttonClickSound;
    public UnityEngine.AudioSource sliderTickSound;
    /// <summary>
    /// Parallel arrays indexed by the numbers stored in controlGroups. Entry k of each gives the
    /// control name and title handed to one rebinder. The groups built in Start reach index 13, so
    /// both arrays need at least 14 entries.
    /// </summary>
    public System.String[] controlNames;
    public System.String[] controlTitles;
    /// <summary>
    /// Replaced in Start with four fixed groups of indexes into controlNames and controlTitles.
    /// </summary>
    public System.Collections.Generic.List<int[]> controlGroups;
    /// <summary>
    /// Each slider's name is the key passed to VideoOptionsControl.GetIndex, SetOption and
    /// GetDescriptiveValue.
    /// </summary>
    public System.Collections.Generic.List<CustomVideoSlider> advancedVideoSliders;
    /// <summary>
    /// Its maxValue is overwritten in SetupSliders from the number of screen resolutions available.
    /// </summary>
    public CustomVideoSlider resolutionSlider;
    public CustomVideoSlider mouseSensitivitySlider;
    public CustomVideoSlider musicVolumeSlider;
    public CustomVideoSlider soundsVolumeSlider;
    public CustomVideoSlider voicesVolumeSlider;
    public UnityEngine.GameObject rebinderPrefab;
    /// <summary>
    /// Only its UpdateLayout is used, once in Start.
    /// </summary>
    [UnityEngine.HideInInspector]
    public blindGUILayer menuContainer;
    [NonSerialized]
    public static System.String optionsMenuState;
    /// <summary>
    /// Fade timers, each kept roughly in the range 0 to 1 and passed through smoothstep to give an
    /// alpha. windowTimer covers the whole window, backTimer the back button (hidden on the main
    /// page), and each of the others one page layer.
    /// </summary>
    private System.Single windowTimer;
    private System.Single mainTimer;
    private System.Single backTimer;
    private System.Single advancedVideoTimer;
    private System.Single basicVideoTimer;
    private System.Single audioTimer;
    private System.Single controlsTimer;
    private System.Single progressTimer;
    /// <summary>
    /// True between the first erase click and a cancel. While true, Update shows the confirm text
    /// and the confirm and cancel buttons in place of the erase button.
    /// </summary>
    private System.Boolean progressConfirming;
    /// <summary>
    /// Handle being dragged with the mouse; it is non-null from a handle click until the left
    /// button is released. dragStart is the mouse x at that click and dragOffsetStart the handle's
    /// x offset then. Update therefore places the handle by the total distance from the press, not
    /// by the change since the last frame.
    /// </summary>
    private blindGUIButton dragTarget;
    private System.Single dragStart;
    private System.Single dragOffsetStart;
    private CustomVideoSlider dragSlider;
    /// <summary>
    /// Pending-change flags. Each one shows its apply button, and the button is added to
    /// MenuControllerControl the first time the flag is set. Clicking that apply button clears the
    /// flag.
    /// </summary>
    private System.Boolean videoOptionsChanged;
    private System.Boolean resolutionChanged;
    /// <summary>
    /// Frame time chosen per scene in Update, so fades and nudges keep running while the game's own
    /// time is scaled or paused.
    /// </summary>
    private System.Single myDeltaTime;
    private GodControl godScript;
    /// <summary>
    /// Only looked up in the menu scene; every use of it is guarded by a check that loadedLevelName
    /// is "menu".
    /// </summary>
    private blindMenuControl menuScript;
    [NonSerialized]
    public static System.Boolean viewingProgressPage;
    [NonSerialized]
    public static System.Int32 controlsPage = -1;
    public OptionsMenuControl() {}
    /// <summary>
    /// Starts a mouse drag when a slider handle is clicked, but only for a slider on the current
    /// page; a sender matching none of them changes nothing. It records the slider, its handle, the
    /// mouse x and the handle's x offset. From these, Update computes the handle position each
    /// frame until the button is released.
    /// </summary>
    public virtual void  SliderClickDelegate(blindGUIButton sender)
    {
        System.Int32 sliderId;
        if (optionsMenuState == "advanced video")
        {
            for (sliderId = 0; sliderId < advancedVideoSliders.Count; sliderId++)
            {
                if (sender == advancedVideoSliders[sliderId].handle)
                {
                    dragTarget = advancedVideoSliders[sliderId].handle;
                    dragSlider = advancedVideoSliders[sliderId];
                    dragStart = UnityEngine.Input.mousePosition.x;
                    dragOffsetStart = dragTarget.m_offset.x;
                }
            }
        }
        else
        {
            if (optionsMenuState == "video")
            {
                if (sender == resolutionSlider.handle)
                {
                    dragTarget = resolutionSlider.handle;
                    dragSlider = resolutionSlider;
                    dragStart = UnityEngine.Input.mousePosition.x;
                    dragOffsetStart = dragTarget.m_offset.x;
                }
            }
            else
            {
                if (optionsMenuState == "controls")
                {
                    if (sender == mouseSensitivitySlider.handle)
                    {
                        dragTarget = mouseSensitivitySlider.handle;
                        dragSlider = mouseSensitivitySlider;
                        dragStart = UnityEngine.Input.mousePosition.x;
                        dragOffsetStart = dragTarget.m_offset.x;
                    }
                }
                else
                {
                    if (optionsMenuState == "audio")
                    {
                        if (sender == musicVolumeSlider.handle)
                        {
                            dragTarget = musicVolumeSlider.handle;
                            dragSlider = musicVolumeSlider;
                            dragStart = UnityEngine.Input.mousePosition.x;
                            dragOffsetStart = dragTarget.m_offset.x;
                        }
                        else
                        {
                            if (sender == soundsVolumeSlider.handle)
                            {
                                dragTarget = soundsVolumeSlider.handle;
                                dragSlider = soundsVolumeSlider;
                                dragStart = UnityEngine.Input.mousePosition.x;
                                dragOffsetStart = dragTarget.m_offset.x;
                            }
                            else
                            {
                                if (sender == voicesVolumeSlider.handle)
                                {
                                    dragTarget = voicesVolumeSlider.handle;
                                    dragSlider = voicesVolumeSlider;
                                    dragStart = UnityEngine.Input.mousePosition.x;
                                    dragOffsetStart = dragTarget.m_offset.x;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Shared click handler for every page's buttons. The first part handles clicks on the main
    /// page and the back button. The second part then tests optionsMenuState again, so it sees a
    /// page that was just entered. For example, clicking videoButton on main sets pitch 1.25 and
    /// the state "video", and the video branch then sets pitch 1.5. Each page change rebuilds
    /// MenuControllerControl's list with ResetButtons and AddButton in navigation order. The sound
    /// plays at the end with whatever pitch was set last.
    /// </summary>
    public virtual void  MainOptionsClick(blindGUIButton sender)
    {
        // Always true, so tests such as progressConfirming != isClick act as a plain "not yet
        // true" check.
        System.Boolean isClick = true;
        System.Int32 i;
        System.Int32 j;
        if (optionsMenuState == "main")
        {
            buttonClickSound.pitch = 1.25F;
            if (sender == controlsButton)
            {
                optionsMenuState = "controls";
                // Entering controls always opens on the group list, never on a group left open
                // earlier.
                controlsPage = -1;
                MenuControllerControl.ResetButtons();
                for (i = 0; i < controlGroupButtons.Length; i++)
                {
                    MenuControllerControl.AddButton(controlGroupButtons[i]);
                }
                MenuControllerControl.AddButton(backButton);
                MenuControllerControl.AddButton(defaultControlsButton);
                MenuControllerControl.backButton = backButton;
                // menuScript exists only in the menu scene, so the menu's own back button is
                // appended only there. The same pattern closes every list built in this method.
                if (UnityEngine.Application.loadedLevelName == "menu")
                {
                    MenuControllerControl.AddButton(menuScript.backButton);
                }
            }
            if (sender == videoButton)
            {
                optionsMenuState = "video";
                MenuControllerControl.ResetButtons();
                // The slider's bar is registered for navigation. Update later matches nudges
                // against the slider's handle through MenuControllerControl.nudgeTarget.
                MenuControllerControl.AddButton(resolutionSlider.barDisplay as blindGUIParentElement);
                for (i = 0; i < graphicsPresetButtons.Length; i++)
                {
                    MenuControllerControl.AddButton(graphicsPresetButtons[i]);
                }
                MenuControllerControl.AddButton(advancedVideoButton);
                MenuControllerControl.AddButton(fullscreenButton);
                MenuControllerControl.AddButton(backButton);
                MenuControllerControl.backButton = backButton;
                if (UnityEngine.Application.loadedLevelName == "menu")
                {
                    MenuControllerControl.AddButton(menuScript.backButton);
                }
            }
            if (sender == audioButton)
            {
                optionsMenuState = "audio";
                MenuControllerControl.ResetButtons();
                MenuControllerControl.AddButton(musicVolumeSlider.barDisplay as blindGUIParentElement);
                MenuControllerControl.AddButton(soundsVolumeSlider.barDisplay as blindGUIParentElement);
                MenuControllerControl.AddButton(voicesVolumeSlider.barDisplay as blindGUIParentElement);
                MenuControllerControl.AddButton(backButton);
                MenuControllerControl.backButton = backButton;
                // Rereads the sliders so the audio handles and labels reflect
                // AudioOptionsControl's current volumes.
                SetupSliders();
                if (UnityEngine.Application.loadedLevelName == "menu")
                {
                    MenuControllerControl.AddButton(menuScript.backButton);
                }
            }
            if (sender == progressButton)
            {
                optionsMenuState = "progress";
                // The progress page always opens unconfirmed, with the confirm text and its two
                // buttons hidden.
                progressConfirm.m_alpha = 0;
                confirmProgressButton.m_alpha = 0;
                cancelProgressButton.m_alpha = 0;
                progressConfirming = false;
                MenuControllerControl.ResetButtons();
                MenuControllerControl.AddButton(backButton);
                MenuControllerControl.backButton = backButton;
                MenuControllerControl.AddButton(eraseProgressButton);
                if (UnityEngine.Application.loadedLevelName == "menu")
                {
                    MenuControllerControl.AddButton(menuScript.backButton);
                }
            }
            if (sender == overscanButton)
            {
                // Overscan cycles in place, and the state stays "main".
                OverscanControl.CycleOverscan();
            }
        }
        else
        {
            buttonClickSound.pitch = 1.5F;
            if (sender == backButton)
            {
                if (optionsMenuState == "audio")
                {
                    // Audio values are saved when leaving the audio page with back. Closing the
                    // window saves them too.
                    AudioOptionsControl.SaveAudioOptions();
                }
                // From an open control group, back returns to the group list instead of the main
                // page. For example, with controlsPage 2 the state stays "controls", list entry 2
                // is selected and controlsPage becomes -1.
                if (optionsMenuState != "controls" || controlsPage == -1)
                {
                    optionsMenuState = "main";
                    MenuControllerControl.ResetButtons();
                    // When AlphaVersionControl's version flag is set, the main list offers
                    // overscan instead of controls and video, matching the buttons Start hides.
                    if (AlphaVersionControl.amazonVersion)
                    {
                        MenuControllerControl.AddButton(overscanButton);
                    }
                    else
                    {
                        MenuControllerControl.AddButton(controlsButton);
                        MenuControllerControl.AddButton(videoButton);
                    }
                    MenuControllerControl.AddButton(audioButton);
                    MenuControllerControl.AddButton(progressButton);
                    if (UnityEngine.Application.loadedLevelName == "menu")
                    {
                        MenuControllerControl.AddButton(menuScript.backButton);
                        // At the top level, the controller's back action becomes the menu's back
                        // button, which leads out of the options window.
                        MenuControllerControl.backButton = menuScript.backButton;
                    }
                }
                else
                {
                    // While cInput.scanning is true the back click is ignored, so a rebind in
                    // progress is not left behind.
                    if (!cInput.scanning)
                    {
                        MenuControllerControl.ResetButtons();
                        // Assigned before controlsPage is cleared on the next line, so the list
                        // opens with the group just left selected.
                        MenuControllerControl.selectedButton = controlsPage;
                        controlsPage = -1;
                        for (j = 0; j < controlGroupButtons.Length; j++)
                        {
                            MenuControllerControl.AddButton(controlGroupButtons[j]);
                        }
                        MenuControllerControl.AddButton(backButton);
                        MenuControllerControl.AddButton(defaultControlsButton);
                        MenuControllerControl.backButton = backButton;
                        if (UnityEngine.Application.loadedLevelName == "menu")
                        {
                            MenuControllerControl.AddButton(menuScript.backButton);
                        }
                    }
                }
            }
        }
        // Every click hides the mouse sensitivity title and moves it off screen. Only opening
        // control group 2 below shows it again.
        mouseSensitivitySlider.titleDisplay.m_alpha = 0;
        mouseSensitivitySlider.titleDisplay.m_offset.y = -2000.0F;
        if (optionsMenuState == "advanced video")
        {
            // Reached only when the click arrives on the advanced page, because the state is
            // changed to "advanced video" later in this method, in the video branch.
            buttonClickSound.pitch = 1.75F;
            // The basic video list is rebuilt with the apply button included, whatever the value
            // of resolutionChanged.
            if (sender == basicVideoButton)
            {
                optionsMenuState = "video";
                MenuControllerControl.ResetButtons();
                MenuControllerControl.AddButton(advancedVideoButton);
                MenuControllerControl.AddButton(fullscreenButton);
                MenuControllerControl.AddButton(resolutionSlider.barDisplay as blindGUIParentElement);
                MenuControllerControl.AddButton(basicApplyButton);
                for (i = 0; i < graphicsPresetButtons.Length; i++)
                {
                    MenuControllerControl.AddButton(graphicsPresetButtons[i]);
                }
                MenuControllerControl.AddButton(backButton);
                MenuControllerControl.backButton = backButton;
                if (UnityEngine.Application.loadedLevelName == "menu")
                {
                    MenuControllerControl.AddButton(menuScript.backButton);
                }
            }
            // Applying the advanced settings sets graphicsPreset to -1, so Update enables every
            // preset button. ApplyVideoSettings(false) and SaveVideoSettings then commit the
            // values the sliders wrote through SetOption. The apply button is removed from
            // navigation until the next change.
            if (sender == advancedApplyButton && videoOptionsChanged)
            {
                MenuControllerControl.RemoveButton(advancedApplyButton);
                VideoOptionsControl.graphicsPreset = -1;
                VideoOptionsControl.ApplyVideoSettings(false);
                VideoOptionsControl.SaveVideoSettings();
                videoOptionsChanged = false;
            }
        }
        else
        {
            if (optionsMenuState == "video")
            {
                buttonClickSound.pitch = 1.5F;
                // Preset button i sets preset i, applies and saves it, and SetupSliders then moves
                // every slider to the preset's values.
                for (i = 0; i < graphicsPresetButtons.Length; i++)
                {
                    if (sender == graphicsPresetButtons[i])
                    {
                        VideoOptionsControl.graphicsPreset = i;
                        VideoOptionsControl.ApplyPreset();
                        VideoOptionsControl.ApplyVideoSettings(false);
                        VideoOptionsControl.SaveVideoSettings();
                        SetupSliders();
                    }
                }
                if (sender == fullscreenButton)
                {
                    // Toggles full screen while keeping the current width and height.
                    UnityEngine.Screen.SetResolution(UnityEngine.Screen.width, UnityEngine.Screen.height, !UnityEngine.Screen.fullScreen);
                }
                if (sender == advancedVideoButton)
                {
                    optionsMenuState = "advanced video";
                    MenuControllerControl.ResetButtons();
                    MenuControllerControl.AddButton(basicVideoButton);
                    for (i = 0; i < advancedVideoSliders.Count; i++)
                    {
                        MenuControllerControl.AddButton(advancedVideoSliders[i].barDisplay as blindGUIParentElement);
                    }
                    // On the advanced page, the controller's back action returns to basic video.
                    // backButton stays in the list as a way straight to the main page.
                    MenuControllerControl.backButton = basicVideoButton;
                    MenuControllerControl.AddButton(backButton);
                    if (UnityEngine.Application.loadedLevelName == "menu")
                    {
                        MenuControllerControl.AddButton(menuScript.backButton);
                    }
                }
                // Applies and saves the resolution chosen on the slider. The flag is cleared, so
                // Update shows the disabled apply button again.
                if (sender == basicApplyButton && resolutionChanged)
                {
                    MenuControllerControl.RemoveButton(basicApplyButton);
                    VideoOptionsControl.ApplyVideoSettings(false);
                    VideoOptionsControl.SaveVideoSettings();
                    resolutionChanged = false;
                }
            }
            else
            {
                if (optionsMenuState == "controls")
                {
                    RebinderControl rebinderScript = null;
                    if (sender == defaultControlsButton)
                    {
                        buttonClickSound.pitch = 1.5F;
                        // Restores cInput's default bindings and sets sensitivity to 0 in
                        // ControllerControl, the saved prefs and the slider; SetupSliders then
                        // redraws the slider. controlsPage is left unchanged.
                        cInput.ResetInputs();
                        ControllerControl.mouseSensitivity = 0.0F;
                        JSONPlayerPrefs.SetFloat("Mouse Sensitivity", 0.0F);
                        mouseSensitivitySlider.currentValue = 0.0F;
                        SetupSliders();
                    }
                    for (i = 0; i < controlGroupButtons.Length; i++)
                    {
                        if (sender == controlGroupButtons[i])
                        {
                            buttonClickSound.pitch = 1.5F;
                            // Clicking a group that is not open opens it. Clicking the open
                            // group's button again returns to the list, unless a rebind scan is
                            // running.
                            if (controlsPage != i)
                            {
                                controlsPage = i;
                                MenuControllerControl.ResetButtons();
                                // The open group's own button is listed first and made the back
                                // action, so backing out through the controller clicks it and
                                // closes the group.
                                MenuControllerControl.AddButton(sender);
                                MenuControllerControl.backButton = sender;
                                // Creates one rebinder per entry in the group, parented under
                                // controlRebindLayer. myIndex is the entry's position within the
                                // group, and the name and title come from the arrays at the stored
                                // index. For group 1 those are entries 4 to 7.
                                for (j = 0; j < controlGroups[i].Length; j++)
                                {
                                    rebinderScript = (RebinderControl) ((UnityEngine.GameObject) UnityEngine.Object.Instantiate(rebinderPrefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity)).GetComponent(typeof(RebinderControl));
                                    rebinderScript.transform.parent = controlRebindLayer.transform;
                                    rebinderScript.myControl = controlNames[controlGroups[i][j]];
                                    rebinderScript.myTitle = controlTitles[controlGroups[i][j]];
                                    rebinderScript.buttonClickSound = buttonClickSound;
                                    rebinderScript.myIndex = j;
                                    MenuControllerControl.AddButton(rebinderScript.primaryButton);
                                    MenuControllerControl.AddButton(rebinderScript.secondaryButton);
                                }
                                // Layout is updated once, after all rebinders have been parented.
                                controlRebindLayer.UpdateLayout();
                                // Group 2 is the only group that also shows the mouse sensitivity
                                // slider and registers it for navigation.
                                if (i == 2)
                                {
                                    mouseSensitivitySlider.titleDisplay.m_alpha = 1.0F;
                                    // A y offset of 100 puts the title back on screen after the
                                    // -2000 set at the top of every click.
                                    mouseSensitivitySlider.titleDisplay.m_offset.y = 100.0F;
                                    MenuControllerControl.AddButton(mouseSensitivitySlider.barDisplay);
                                }
                                MenuControllerControl.AddButton(backButton);
                                if (UnityEngine.Application.loadedLevelName == "menu")
                                {
                                    MenuControllerControl.AddButton(menuScript.backButton);
                                }
                            }
                            else
                            {
                                if (!cInput.scanning)
                                {
                                    controlsPage = -1;
                                    MenuControllerControl.ResetButtons();
                                    for (j = 0; j < controlGroupButtons.Length; j++)
                                    {
                                        MenuControllerControl.AddButton(controlGroupButtons[j]);
                                    }
                                    // Assigned after ResetButtons, so the list reopens with the
                                    // group just closed selected.
                                    MenuControllerControl.selectedButton = i;
                                    MenuControllerControl.AddButton(backButton);
                                    MenuControllerControl.AddButton(defaultControlsButton);
                                    MenuControllerControl.backButton = backButton;
                                    if (UnityEngine.Application.loadedLevelName == "menu")
                                    {
                                        MenuControllerControl.AddButton(menuScript.backButton);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (optionsMenuState == "progress")
                    {
                        if (sender == eraseProgressButton)
                        {
                            // Only the first erase click swaps in cancel and confirm. Further
                            // erase clicks while confirming leave the list as it is.
                            if (progressConfirming != isClick)
                            {
                                buttonClickSound.pitch = 1.5F;
                                MenuControllerControl.ResetButtons();
                                MenuControllerControl.AddButton(cancelProgressButton);
                                MenuControllerControl.AddButton(confirmProgressButton);
                                MenuControllerControl.AddButton(backButton);
                                MenuControllerControl.backButton = backButton;
                                if (UnityEngine.Application.loadedLevelName == "menu")
                                {
                                    MenuControllerControl.AddButton(menuScript.backButton);
                                }
                            }
                            // Update fades the confirm text and buttons in from this flag.
                            progressConfirming = true;
                        }
                        else
                        {
                            if (sender == cancelProgressButton)
                            {
                                buttonClickSound.pitch = 1.75F;
                                // Cancel restores the unconfirmed list, and Update fades the erase
                                // button back in.
                                progressConfirming = false;
                                MenuControllerControl.ResetButtons();
                                MenuControllerControl.AddButton(backButton);
                                MenuControllerControl.backButton = backButton;
                                MenuControllerControl.AddButton(eraseProgressButton);
                                if (UnityEngine.Application.loadedLevelName == "menu")
                                {
                                    MenuControllerControl.AddButton(menuScript.backButton);
                                }
                            }
                            else
                            {
                                // Confirm does nothing while a transition action is pending.
                                // Because this branch sets that action to "menu", a second confirm
                                // cannot repeat the reset.
                                if (sender == confirmProgressButton && TransitionControl.transitionAction == System.String.Empty)
                                {
                                    buttonClickSound.pitch = 1.75F;
                                    // In-memory progress is cleared first, then the saved keys.
                                    // JSONPlayerPrefs.Save writes them before LevelControl deletes
                                    // its save data and a "menu" transition is queued.
                                    ProgressControl.experiencePoints = 0;
                                    UnlockControl.currentLevel = 0;
                                    UnlockControl.storiesFound = 0;
                                    TutorialControl.RestartTutorial();
                                    ChallengeControl.ResetBestTimes();
                                    ChallengeControl.ResetOperationUnlocks();
                                    // menuState is only changed when it already holds a value.
                                    if (blindMenuControl.menuState != null)
                                    {
                                        blindMenuControl.menuState = "main";
                                    }
                                    JSONPlayerPrefs.SetFloat("Experience Points", 0.0F);
                                    JSONPlayerPrefs.DeleteKey("finishedWithUnlocks");
                                    JSONPlayerPrefs.DeleteKey("finishedWithDemo");
                                    JSONPlayerPrefs.DeleteKey("unlockedInventory");
                                    JSONPlayerPrefs.DeleteKey("shownStartupBird");
                                    // Deletes the seven keys "Story 0" to "Story 6".
                                    for (i = 0; i < 7; i++)
                                    {
                                        JSONPlayerPrefs.DeleteKey("Story " + i);
                                    }
                                    JSONPlayerPrefs.DeleteKey("Story Unlocks");
                                    JSONPlayerPrefs.DeleteKey("Stories Found");
                                    JSONPlayerPrefs.DeleteKey("Furniture Set");
                                    JSONPlayerPrefs.DeleteKey("Another Furniture Set");
                                    JSONPlayerPrefs.DeleteKey("Victorious Campaign");
                                    JSONPlayerPrefs.DeleteKey("Force Unlock Text Game");
                                    JSONPlayerPrefs.Save();
                                    LevelControl.DeleteSaveData();
                                    TransitionControl.transitionAction = "menu";
                                }
                            }
                        }
                    }
                }
            }
        }
        buttonClickSound.PlayOneShot(buttonClickSound.clip, AudioOptionsControl.soundsVolume);
    }
    
    /// <summary>
    /// Static counterpart to the erase. It writes fixed unlocked values to the same prefs keys,
    /// marks tutorials read and operations unlocked, and saves. It then mirrors the values into
    /// ProgressControl and UnlockControl, clears viewingProgressPage and queues a "menu"
    /// transition. Being static, it uses no fields of an open window.
    /// </summary>
    public static void  UnlockEverything()
    {
        System.Int32 i;
        JSONPlayerPrefs.SetFloat("Experience Points", 210.0F);
        JSONPlayerPrefs.SetInt("finishedWithUnlocks", 1);
        JSONPlayerPrefs.SetInt("unlockedInventory", 1);
        // Sets each of "Story 0" to "Story 6" to 3.
        for (i = 0; i < 7; i++)
        {
            JSONPlayerPrefs.SetInt("Story " + i, 3);
        }
        JSONPlayerPrefs.SetInt("Story Unlocks", 21);
        JSONPlayerPrefs.SetInt("Stories Found", 21);
        JSONPlayerPrefs.SetInt("Furniture Set", 1);
        JSONPlayerPrefs.SetInt("Another Furniture Set", 1);
        JSONPlayerPrefs.SetInt("Victorious Campaign", 1);
        JSONPlayerPrefs.SetInt("Force Unlock Text Game", 1);
        TutorialControl.MarkAllTutorialsRead();
        UnlockControl.UnlockAllOperations();
        JSONPlayerPrefs.Save();
        ProgressControl.experiencePoints = 210;
        UnlockControl.currentLevel = 21;
        UnlockControl.storiesFound = 21;
        viewingProgressPage = false;
        TransitionControl.transitionAction = "menu";
    }
    
    /// <summary>
    /// Rereads every slider's value from where it is stored and places its handle on a track
    /// running from x -150 to 150. For each slider it calls Setup, loads the value, and computes
    /// percent = (value - min) / (max - min) and handle x = Lerp(-150, 150, percent). It then
    /// writes the label and points the handle's click at SliderClickDelegate. For example, min 0,
    /// max 1 and value 0.25 give percent 0.25 and x -75. Update inverts this mapping when a handle
    /// moves.
    /// </summary>
    public virtual void  SetupSliders()
    {
        System.Int32 i;
        CustomVideoSlider s;
        System.Single percent;
        System.String valueText;
        for (i = 0; i < advancedVideoSliders.Count; i++)
        {
            s = advancedVideoSliders[i];
            s.Setup();
            // The handle is placed from the stored index before currentValue is rounded, so only
            // the value is rounded, not the handle position.
            s.currentValue = VideoOptionsControl.GetIndex(s.name);
            percent = (s.currentValue - s.minValue) / (s.maxValue - s.minValue);
            s.handle.m_offset.x = UnityEngine.Mathf.Lerp(-150.0F, 150.0F, percent);
            valueText = null;
            s.currentValue = UnityEngine.Mathf.Round(s.currentValue);
            valueText = VideoOptionsControl.GetDescriptiveValue(s.name);
            s.valueDisplay.m_text = valueText;
            s.handle.m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.SliderClickDelegate);
        }
        s = resolutionSlider;
        s.Setup();
        s.currentValue = VideoOptionsControl.GetIndex(s.name);
        // The range is set from the number of resolutions the screen reports: after currentValue
        // is read, but before percent uses it. For example, with minValue 0, five resolutions give
        // a max of 4, and index 2 sits at percent 0.5, x 0.
        s.maxValue = UnityEngine.Screen.resolutions.Length - 1;
        percent = (s.currentValue - s.minValue) / (s.maxValue - s.minValue);
        s.handle.m_offset.x = UnityEngine.Mathf.Lerp(-150.0F, 150.0F, percent);
        s.currentValue = UnityEngine.Mathf.Round(s.currentValue);
        valueText = VideoOptionsControl.GetDescriptiveValue(s.name);
        s.valueDisplay.m_text = valueText;
        s.handle.m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.SliderClickDelegate);
        s = mouseSensitivitySlider;
        s.Setup();
        // Without a saved value, the sensitivity starts at 0.
        if (JSONPlayerPrefs.HasKey("Mouse Sensitivity"))
        {
            s.currentValue = JSONPlayerPrefs.GetFloat("Mouse Sensitivity");
        }
        else
        {
            s.currentValue = 0;
        }
        percent = (s.currentValue - s.minValue) / (s.maxValue - s.minValue);
        s.handle.m_offset.x = UnityEngine.Mathf.Lerp(-150.0F, 150.0F, percent);
        // Rounded to hundredths, with a plus sign for positive values. For example, 0.456 becomes
        // Round(45.6) / 100 = 0.46 and shows "+0.46"; 0 and negative values show no sign.
        valueText = (UnityEngine.Mathf.Round(s.currentValue * 100.0F) / 100.0F) + System.String.Empty;
        if (s.currentValue > 0)
        {
            valueText = "+" + valueText;
        }
        s.valueDisplay.m_text = valueText;
        s.handle.m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.SliderClickDelegate);
        s = musicVolumeSlider;
        s.Setup();
        s.currentValue = AudioOptionsControl.musicVolume;
        percent = (s.currentValue - s.minValue) / (s.maxValue - s.minValue);
        s.handle.m_offset.x = UnityEngine.Mathf.Lerp(-150.0F, 150.0F, percent);
        // Volume label as a whole percent; 0.753 shows "75%". The sounds and voices sliders below
        // use the same format.
        valueText = UnityEngine.Mathf.Round(s.currentValue * 100.0F) + "%";
        s.valueDisplay.m_text = valueText;
        s.handle.m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.SliderClickDelegate);
        s = soundsVolumeSlider;
        s.Setup();
        s.currentValue = AudioOptionsControl.soundsVolume;
        percent = (s.currentValue - s.minValue) / (s.maxValue - s.minValue);
        s.handle.m_offset.x = UnityEngine.Mathf.Lerp(-150.0F, 150.0F, percent);
        valueText = UnityEngine.Mathf.Round(s.currentValue * 100.0F) + "%";
        s.valueDisplay.m_text = valueText;
        s.handle.m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.SliderClickDelegate);
        s = voicesVolumeSlider;
        s.Setup();
        s.currentValue = AudioOptionsControl.voicesVolume;
        percent = (s.currentValue - s.minValue) / (s.maxValue - s.minValue);
        s.handle.m_offset.x = UnityEngine.Mathf.Lerp(-150.0F, 150.0F, percent);
        valueText = UnityEngine.Mathf.Round(s.currentValue * 100.0F) + "%";
        s.valueDisplay.m_text = valueText;
        s.handle.m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.SliderClickDelegate);
    }
    
    /// <summary>
    /// Resets the page to main, looks up the scene's controller component, positions the sliders
    /// and defines the control groups. It then hides the layers for the fade-in, registers the main
    /// page's buttons with MenuControllerControl, and points the buttons at MainOptionsClick.
    /// </summary>
    public virtual void  Start()
    {
        System.Int32 i;
        optionsMenuState = "main";
        viewingProgressPage = false;
        // Both sounds ignore the listener volume. The click is played at soundsVolume and the
        // tick's volume is set from it, so these sounds follow the options' own volume.
        buttonClickSound.ignoreListenerVolume = true;
        sliderTickSound.ignoreListenerVolume = true;
        // The object tagged God provides GodControl in the game scene and blindMenuControl in the
        // menu scene; in other scenes neither is looked up.
        if (UnityEngine.Application.loadedLevelName == "game")
        {
            godScript = (GodControl) UnityEngine.GameObject.FindWithTag("God").GetComponent(typeof(GodControl));
        }
        else
        {
            if (UnityEngine.Application.loadedLevelName == "menu")
            {
                menuScript = (blindMenuControl) UnityEngine.GameObject.FindWithTag("God").GetComponent(typeof(blindMenuControl));
            }
        }
        menuContainer.UpdateLayout();
        SetupSliders();
        mouseSensitivitySlider.titleDisplay.m_alpha = 0;
        // Group i belongs to controlGroupButtons[i], and its numbers index controlNames and
        // controlTitles. The third group, index 2, has only two entries and is the one that also
        // shows the sensitivity slider.
        controlGroups = new System.Collections.Generic.List<int[]>();
        controlGroups.Add(new int[]{0, 1, 2, 3});
        controlGroups.Add(new int[]{4, 5, 6, 7});
        controlGroups.Add(new int[]{8, 9});
        controlGroups.Add(new int[]{10, 11, 12, 13});
        videoOptionsChanged = false;
        resolutionChanged = false;
        // These layers start fully transparent, and Update fades the window in from windowTimer 0.
        optionsContainer.m_alpha = 0;
        optionsMainLayer.m_alpha = 0;
        advancedVideoOptionsLayer.m_alpha = 0;
        audioOptionsLayer.m_alpha = 0;
        controlOptionsLayer.m_alpha = 0;
        progressLayer.m_alpha = 0;
        // When the version flag is set, the video and controls buttons are deactivated and the
        // overscan, audio and progress buttons are moved up to fill the list. Otherwise the
        // overscan button is deactivated. The buttons given MainOptionsClick below follow the same
        // split.
        if (AlphaVersionControl.amazonVersion)
        {
            overscanButton.m_offset.y = -100;
            audioButton.m_offset.y = 30;
            progressButton.m_offset.y = 160;
            videoButton.gameObject.SetActive(false);
            controlsButton.gameObject.SetActive(false);
            MenuControllerControl.AddButton(overscanButton);
        }
        else
        {
            overscanButton.gameObject.SetActive(false);
            MenuControllerControl.AddButton(controlsButton);
            MenuControllerControl.AddButton(videoButton);
        }
        MenuControllerControl.AddButton(audioButton);
        MenuControllerControl.AddButton(progressButton);
        if (AlphaVersionControl.amazonVersion)
        {
            overscanButton.m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.MainOptionsClick);
        }
        else
        {
            videoButton.m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.MainOptionsClick);
            controlsButton.m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.MainOptionsClick);
        }
        audioButton.m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.MainOptionsClick);
        progressButton.m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.MainOptionsClick);
        backButton.m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.MainOptionsClick);
        advancedApplyButton.m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.MainOptionsClick);
        basicApplyButton.m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.MainOptionsClick);
        basicVideoButton.m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.MainOptionsClick);
        advancedVideoButton.m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.MainOptionsClick);
        fullscreenButton.m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.MainOptionsClick);
        defaultControlsButton.m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.MainOptionsClick);
        eraseProgressButton.m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.MainOptionsClick);
        confirmProgressButton.m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.MainOptionsClick);
        cancelProgressButton.m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.MainOptionsClick);
        for (i = 0; i < graphicsPresetButtons.Length; i++)
        {
            graphicsPresetButtons[i].m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.MainOptionsClick);
        }
        for (i = 0; i < controlGroupButtons.Length; i++)
        {
            controlGroupButtons[i].m_buttonClickDelegate = new blindGUIButton.ButtonClickDelegate(this.MainOptionsClick);
        }
    }
    
    /// <summary>
    /// Runs every frame in three parts. First it picks the frame time and decides whether to close.
    /// Then it fades the window and each page according to optionsMenuState, or fades everything
    /// out and destroys the object when closing. Last it moves any dragged or nudged slider and
    /// writes its value back. Fades use smoothstep, 3p² - 2p³, which maps 0.25 to 0.15625, 0.5 to
    /// 0.5 and 1 to 1.
    /// </summary>
    public virtual void  Update()
    {
        System.Boolean isClick = true;
        // In the game scene the window uses GodControl.realDeltaTime and closes as soon as time
        // scale is not 0. In the ending scene it uses EndingCutsceneControl.realDeltaTime and
        // closes once that scene is not paused. Elsewhere it uses Time.deltaTime.
        if (UnityEngine.Application.loadedLevelName == "game")
        {
            myDeltaTime = GodControl.realDeltaTime;
            if (UnityEngine.Time.timeScale != 0)
            {
                closeOptions = true;
            }
        }
        else
        {
            if (UnityEngine.Application.loadedLevelName == "ending")
            {
                myDeltaTime = EndingCutsceneControl.realDeltaTime;
                if (!EndingCutsceneControl.paused)
                {
                    closeOptions = true;
                }
            }
            else
            {
                myDeltaTime = UnityEngine.Time.deltaTime;
            }
        }
        System.Single progress;
        System.Int32 i;
        if (!closeOptions)
        {
            if (windowTimer < 1.0F)
            {
                windowTimer += myDeltaTime;
                // windowTimer is the only timer clamped at 1, so a completed fade-in leaves it at
                // exactly 1 when closing starts.
                if (windowTimer >= 1.0F)
                {
                    windowTimer = 1.0F;
                }
                progress = windowTimer;
                progress = 3 * progress * progress - 2 * progress * progress * progress;
                optionsContainer.m_alpha = progress;
            }
            if (optionsMenuState == "main")
            {
                // On the main page the back button fades out as backTimer falls. On any other page
                // it rises toward 1, further down.
                if (backTimer > 0)
                {
                    backTimer -= myDeltaTime;
                }
                optionsMainLayer.m_enabled = true;
                // Page timers are not clamped. A timer may step just past 1 or below 0 for one
                // frame, after which the else branch pins the alpha to 1 or 0. The same holds for
                // every page layer below.
                if (mainTimer < 1.0F)
                {
                    mainTimer += myDeltaTime;
                    progress = mainTimer;
                    progress = 3 * progress * progress - 2 * progress * progress * progress;
                    optionsMainLayer.m_alpha = progress;
                }
                else
                {
                    optionsMainLayer.m_alpha = 1.0F;
                }
            }
            else
            {
                optionsMainLayer.m_enabled = false;
                if (mainTimer > 0)
                {
                    mainTimer -= myDeltaTime;
                    progress = mainTimer;
                    progress = 3 * progress * progress - 2 * progress * progress * progress;
                    optionsMainLayer.m_alpha = progress;
                }
                else
                {
                    optionsMainLayer.m_alpha = 0;
                }
                if (backTimer < 1.0F)
                {
                    backTimer += myDeltaTime;
                }
            }
            // backButton's alpha is written every frame with no branch to pin it. backTimer may
            // sink slightly below 0 on main, where smoothstep keeps the alpha near 0.
            progress = backTimer;
            progress = 3 * progress * progress - 2 * progress * progress * progress;
            backButton.m_alpha = progress;
            if (optionsMenuState == "advanced video")
            {
                if (advancedVideoTimer < 1.0F)
                {
                    advancedVideoTimer += myDeltaTime;
                    progress = advancedVideoTimer;
                    progress = 3 * progress * progress - 2 * progress * progress * progress;
                    advancedVideoOptionsLayer.m_alpha = progress;
                }
                else
                {
                    advancedVideoOptionsLayer.m_alpha = 1.0F;
                }
                if (videoOptionsChanged)
                {
                    advancedApplyButton.m_alpha = 1;
                    advancedApplyDisabledButton.m_alpha = 0;
                }
                else
                {
                    advancedApplyButton.m_alpha = 0;
                    advancedApplyDisabledButton.m_alpha = 0.5F;
                }
            }
            else
            {
                if (advancedVideoTimer > 0)
                {
                    advancedVideoTimer -= myDeltaTime;
                    progress = advancedVideoTimer;
                    progress = 3 * progress * progress - 2 * progress * progress * progress;
                    advancedVideoOptionsLayer.m_alpha = progress;
                }
                else
                {
                    advancedVideoOptionsLayer.m_alpha = 0;
                }
            }
            if (optionsMenuState == "video")
            {
                // The current preset's button is disabled and all others enabled. After an
                // advanced apply sets the preset to -1, all of them are enabled.
                for (i = 0; i < graphicsPresetButtons.Length; i++)
                {
                    if (VideoOptionsControl.graphicsPreset == i)
                    {
                        graphicsPresetButtons[i].m_enabled = false;
                    }
                    else
                    {
                        graphicsPresetButtons[i].m_enabled = true;
                    }
                }
                if (basicVideoTimer < 1.0F)
                {
                    basicVideoTimer += myDeltaTime;
                    progress = basicVideoTimer;
                    progress = 3 * progress * progress - 2 * progress * progress * progress;
                    basicVideoOptionsLayer.m_alpha = progress;
                }
                else
                {
                    basicVideoOptionsLayer.m_alpha = 1.0F;
                }
                if (resolutionChanged)
                {
                    basicApplyButton.m_alpha = 1;
                    basicApplyDisabledButton.m_alpha = 0;
                }
                else
                {
                    basicApplyButton.m_alpha = 0;
                    basicApplyDisabledButton.m_alpha = 0.5F;
                }
            }
            else
            {
                if (basicVideoTimer > 0)
                {
                    basicVideoTimer -= myDeltaTime;
                    progress = basicVideoTimer;
                    progress = 3 * progress * progress - 2 * progress * progress * progress;
                    basicVideoOptionsLayer.m_alpha = progress;
                }
                else
                {
                    basicVideoOptionsLayer.m_alpha = 0;
                }
            }
            if (optionsMenuState == "audio")
            {
                if (audioTimer < 1.0F)
                {
                    audioTimer += myDeltaTime;
                    progress = audioTimer;
                    progress = 3 * progress * progress - 2 * progress * progress * progress;
                    audioOptionsLayer.m_alpha = progress;
                }
                else
                {
                    audioOptionsLayer.m_alpha = 1.0F;
                }
            }
            else
            {
                if (audioTimer > 0)
                {
                    audioTimer -= myDeltaTime;
                    progress = audioTimer;
                    progress = 3 * progress * progress - 2 * progress * progress * progress;
                    audioOptionsLayer.m_alpha = progress;
                }
                else
                {
                    audioOptionsLayer.m_alpha = 0;
                }
            }
            if (optionsMenuState == "progress")
            {
                // viewingProgressPage is only set true while no transition is pending. Once a
                // reset queues one, it is not changed here.
                if (TransitionControl.transitionAction == System.String.Empty)
                {
                    viewingProgressPage = true;
                }
                // While confirming, the confirm text and buttons fade in over one second as the
                // erase button fades out. Once fully hidden, the erase button is moved off screen
                // to y -1000. Unconfirmed, it is put back at y 40 and the fades reverse.
                if (progressConfirming)
                {
                    progressConfirm.m_alpha += myDeltaTime;
                    eraseProgressButton.m_alpha -= myDeltaTime;
                    if (progressConfirm.m_alpha > 1.0F)
                    {
                        progressConfirm.m_alpha = 1.0F;
                    }
                    if (eraseProgressButton.m_alpha < 0)
                    {
                        eraseProgressButton.m_alpha = 0;
                        eraseProgressButton.m_offset.y = -1000.0F;
                    }
                    confirmProgressButton.m_alpha = progressConfirm.m_alpha;
                    cancelProgressButton.m_alpha = progressConfirm.m_alpha;
                }
                else
                {
                    eraseProgressButton.m_offset.y = 40.0F;
                    progressConfirm.m_alpha -= myDeltaTime;
                    eraseProgressButton.m_alpha += myDeltaTime;
                    if (progressConfirm.m_alpha < 0)
                    {
                        progressConfirm.m_alpha = 0;
                    }
                    if (eraseProgressButton.m_alpha > 1.0F)
                    {
                        eraseProgressButton.m_alpha = 1.0F;
                    }
                    confirmProgressButton.m_alpha = progressConfirm.m_alpha;
                    cancelProgressButton.m_alpha = progressConfirm.m_alpha;
                }
                if (progressTimer < 1.0F)
                {
                    progressTimer += myDeltaTime;
                    progress = progressTimer;
                    progress = 3 * progress * progress - 2 * progress * progress * progress;
                    progressLayer.m_alpha = progress;
                }
                else
                {
                    progressLayer.m_alpha = 1.0F;
                }
            }
            else
            {
                // Any page other than progress clears the flag every frame.
                viewingProgressPage = false;
                if (progressTimer > 0)
                {
                    progressTimer -= myDeltaTime;
                    progress = progressTimer;
                    progress = 3 * progress * progress - 2 * progress * progress * progress;
                    progressLayer.m_alpha = progress;
                }
                else
                {
                    progressLayer.m_alpha = 0;
                }
            }
            if (optionsMenuState == "controls")
            {
                if (controlsTimer < 1.0F)
                {
                    controlsTimer += myDeltaTime;
                    progress = controlsTimer;
                    progress = 3 * progress * progress - 2 * progress * progress * progress;
                    controlOptionsLayer.m_alpha = progress;
                }
                else
                {
                    controlOptionsLayer.m_alpha = 1.0F;
                }
            }
            else
            {
                if (controlsTimer > 0)
                {
                    controlsTimer -= myDeltaTime;
                    progress = controlsTimer;
                    progress = 3 * progress * progress - 2 * progress * progress * progress;
                    controlOptionsLayer.m_alpha = progress;
                    // While the controls layer fades out, the default controls button is kept no
                    // brighter than that layer.
                    defaultControlsButton.m_alpha = UnityEngine.Mathf.Min(progress, defaultControlsButton.m_alpha);
                }
                else
                {
                    controlOptionsLayer.m_alpha = 0;
                    defaultControlsButton.m_alpha = 0;
                }
            }
            // Group buttons glide toward a target y, using Lerp with factor 5 times the frame
            // time. In the list, button i aims at -110 + 80i, which gives -110, -30, 50 and 130
            // for four buttons. With a group open, its button moves to -155, and the others are
            // disabled and drift to 180 + 10i while fading out. Alpha changes by 2 per second, so
            // a full fade takes half a second.
            for (i = 0; i < controlGroupButtons.Length; i++)
            {
                if (controlsPage == -1)
                {
                    controlGroupButtons[i].m_enabled = true;
                    controlGroupButtons[i].m_offset.y = UnityEngine.Mathf.Lerp(controlGroupButtons[i].m_offset.y, -110 + 80 * i, 5 * myDeltaTime);
                    if (controlGroupButtons[i].m_alpha < 1.0F)
                    {
                        controlGroupButtons[i].m_alpha = controlGroupButtons[i].m_alpha + myDeltaTime * 2;
                    }
                    else
                    {
                        controlGroupButtons[i].m_alpha = 1.0F;
                    }
                }
                else
                {
                    if (controlsPage == i)
                    {
                        controlGroupButtons[i].m_enabled = true;
                        controlGroupButtons[i].m_offset.y = UnityEngine.Mathf.Lerp(controlGroupButtons[i].m_offset.y, -155, 5 * myDeltaTime);
                        if (controlGroupButtons[i].m_alpha < 1.0F)
                        {
                            controlGroupButtons[i].m_alpha = controlGroupButtons[i].m_alpha + myDeltaTime * 2;
                        }
                        else
                        {
                            controlGroupButtons[i].m_alpha = 1.0F;
                        }
                    }
                    else
                    {
                        controlGroupButtons[i].m_enabled = false;
                        controlGroupButtons[i].m_offset.y = UnityEngine.Mathf.Lerp(controlGroupButtons[i].m_offset.y, 180 + 10 * i, 5 * myDeltaTime);
                        if (controlGroupButtons[i].m_alpha > 0)
                        {
                            controlGroupButtons[i].m_alpha = controlGroupButtons[i].m_alpha - myDeltaTime * 2;
                        }
                        else
                        {
                            controlGroupButtons[i].m_alpha = 0;
                        }
                    }
                }
            }
            // The default controls button and the rebind layer swap visibility with controlsPage,
            // both at the half-second rate.
            if (controlsPage == -1)
            {
                if (defaultControlsButton.m_alpha < 1.0F)
                {
                    defaultControlsButton.m_alpha = defaultControlsButton.m_alpha + myDeltaTime * 2;
                }
                if (controlRebindLayer.m_alpha > 0)
                {
                    controlRebindLayer.m_alpha = controlRebindLayer.m_alpha - myDeltaTime * 2;
                }
                else
                {
                    controlRebindLayer.m_alpha = 0;
                }
            }
            else
            {
                if (defaultControlsButton.m_alpha > 0)
                {
                    defaultControlsButton.m_alpha = defaultControlsButton.m_alpha - myDeltaTime * 2;
                }
                if (controlRebindLayer.m_alpha < 1.0F)
                {
                    controlRebindLayer.m_alpha = controlRebindLayer.m_alpha + myDeltaTime * 2;
                }
                else
                {
                    controlRebindLayer.m_alpha = 1.0F;
                }
            }
        }
        else
        {
            // Closing: the window fades out from windowTimer, and each page layer and button is
            // capped at the window's alpha so none of them outlasts it.
            viewingProgressPage = false;
            // windowTimer is exactly 1 only on the first closing frame after a completed fade-in,
            // so in the game scene the controller's buttons are reset once.
            if (windowTimer >= 1.0F && UnityEngine.Application.loadedLevelName == "game")
            {
                MenuControllerControl.ResetButtons();
            }
            if (windowTimer > 0)
            {
                windowTimer -= myDeltaTime;
                progress = windowTimer;
                // Clamped here because windowTimer may have stopped below 1 if closing began mid
                // fade-in, and it can step below 0 on the last frame.
                if (progress >= 1.0F)
                {
                    progress = 1;
                }
                if (progress < 0)
                {
                    progress = 0;
                }
                progress = 3 * progress * progress - 2 * progress * progress * progress;
                optionsContainer.m_alpha = progress;
                if (optionsMainLayer.m_alpha > progress)
                {
                    optionsMainLayer.m_alpha = progress;
                }
                if (backButton.m_alpha > progress)
                {
                    backButton.m_alpha = progress;
                }
                if (advancedVideoOptionsLayer.m_alpha > progress)
                {
                    advancedVideoOptionsLayer.m_alpha = progress;
                }
                if (basicVideoOptionsLayer.m_alpha > progress)
                {
                    basicVideoOptionsLayer.m_alpha = progress;
                }
                if (controlRebindLayer.m_alpha > progress)
                {
                    controlRebindLayer.m_alpha = progress;
                }
                if (progressLayer.m_alpha > progress)
                {
                    progressLayer.m_alpha = progress;
                }
                if (defaultControlsButton.m_alpha > progress)
                {
                    defaultControlsButton.m_alpha = progress;
                }
                for (i = 0; i < controlGroupButtons.Length; i++)
                {
                    if (controlGroupButtons[i].m_alpha > progress)
                    {
                        controlGroupButtons[i].m_alpha = progress;
                    }
                }
            }
            else
            {
                // When the fade reaches 0, the audio options are saved and the whole game object
                // is destroyed.
                AudioOptionsControl.SaveAudioOptions();
                UnityEngine.Object.Destroy(this.gameObject);
            }
        }
        System.Boolean found;
        blindGUIButton moveTarget;
        CustomVideoSlider moveSlider = null;
        System.Single distance;
        System.Single oldSliderValue;
        System.String oldValueText;
        System.String valueText;
        // A slider moves while a mouse drag is active or MenuControllerControl reports a nudge. A
        // nonzero nudge takes priority over the drag.
        if (dragTarget != null || MenuControllerControl.nudgePower != 0)
        {
            moveTarget = null;
            moveSlider = null;
            if (MenuControllerControl.nudgePower == 0)
            {
                moveTarget = dragTarget;
                moveSlider = dragSlider;
                // Mouse distance is scaled to layout units by 1080 / min(screen height, 1080)
                // times 2.1. On a 720-pixel-high screen, a 100-pixel move gives 100 × 1.5 × 2.1 =
                // 315. At 1080 pixels or taller the factor is 1, and the same move gives 210.
                distance = (UnityEngine.Input.mousePosition.x - dragStart) * (1080.0F / UnityEngine.Mathf.Min(UnityEngine.Screen.height, 1080.0F)) * 2.1F;
                moveTarget.m_offset.x = dragOffsetStart + distance;
            }
            else
            {
                found = false;
                // The nudge target is compared with each slider's handle in turn: the advanced
                // video sliders first, then resolution, sensitivity and the three volume sliders.
                for (i = 0; i < advancedVideoSliders.Count; i++)
                {
                    if (advancedVideoSliders[i].handle == MenuControllerControl.nudgeTarget)
                    {
                        moveSlider = advancedVideoSliders[i];
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    if (resolutionSlider.handle == MenuControllerControl.nudgeTarget)
                    {
                        moveSlider = resolutionSlider;
                        found = true;
                    }
                }
                if (!found)
                {
                    if (mouseSensitivitySlider.handle == MenuControllerControl.nudgeTarget)
                    {
                        moveSlider = mouseSensitivitySlider;
                        found = true;
                    }
                }
                if (!found)
                {
                    if (musicVolumeSlider.handle == MenuControllerControl.nudgeTarget)
                    {
                        moveSlider = musicVolumeSlider;
                        found = true;
                    }
                    else
                    {
                        if (soundsVolumeSlider.handle == MenuControllerControl.nudgeTarget)
                        {
                            moveSlider = soundsVolumeSlider;
                            found = true;
                        }
                        else
                        {
                            if (voicesVolumeSlider.handle == MenuControllerControl.nudgeTarget)
                            {
                                moveSlider = voicesVolumeSlider;
                                found = true;
                            }
                        }
                    }
                }
                if (found)
                {
                    moveTarget = MenuControllerControl.nudgeTarget;
                    // Nudges move the handle at 160 units per second times nudgePower, using the
                    // same scene-specific frame time as the fades. Power 1 with a 0.02 s frame
                    // moves it 3.2 units.
                    distance = MenuControllerControl.nudgePower * 160.0F;
                    if (UnityEngine.Application.loadedLevelName == "game")
                    {
                        distance *= GodControl.realDeltaTime;
                    }
                    else
                    {
                        if (UnityEngine.Application.loadedLevelName == "ending")
                        {
                            distance *= EndingCutsceneControl.realDeltaTime;
                        }
                        else
                        {
                            distance *= UnityEngine.Time.deltaTime;
                        }
                    }
                    moveTarget.m_offset.x += distance;
                }
            }
            // The old value and label are captured before clamping, so the changes below can be
            // detected.
            oldSliderValue = moveSlider.currentValue;
            oldValueText = moveSlider.valueDisplay.m_text;
            // The handle is clamped to the same -150 to 150 track that SetupSliders uses.
            if (moveTarget.m_offset.x < -150)
            {
                moveTarget.m_offset.x = -150;
            }
            if (moveTarget.m_offset.x > 150)
            {
                moveTarget.m_offset.x = 150;
            }
            // Inverse of SetupSliders' mapping: x -75 gives progress (-75 + 150) / 300 = 0.25, so
            // a slider ranging from 0 to 1 reads 0.25.
            progress = (moveTarget.m_offset.x + 150) / 300;
            moveSlider.currentValue = UnityEngine.Mathf.Lerp(moveSlider.minValue, moveSlider.maxValue, progress);
            valueText = null;
            // forceInteger rounds the value to whole steps. roundToTenth rounds it to tenths, so
            // 0.37 becomes Round(3.7) / 10 = 0.4. The handle keeps its unrounded position.
            if (moveSlider.forceInteger)
            {
                moveSlider.currentValue = UnityEngine.Mathf.Round(moveSlider.currentValue);
            }
            if (moveSlider.roundToTenth)
            {
                moveSlider.currentValue = UnityEngine.Mathf.Round(moveSlider.currentValue * 10) / 10;
            }
            // Video sliders write straight into VideoOptionsControl. The int cast truncates, so a
            // value of 2.7 that forceInteger has not rounded would be written as 2.
            if (optionsMenuState == "video" || optionsMenuState == "advanced video")
            {
                VideoOptionsControl.SetOption(moveSlider.name, (int) moveSlider.currentValue);
                valueText = VideoOptionsControl.GetDescriptiveValue(moveSlider.name);
            }
            else
            {
                // Audio sliders change AudioOptionsControl's volumes immediately. They are saved
                // when leaving the page with back or when the window closes.
                if (optionsMenuState == "audio")
                {
                    valueText = UnityEngine.Mathf.Round(moveSlider.currentValue * 100.0F) + "%";
                    if (moveSlider == musicVolumeSlider)
                    {
                        AudioOptionsControl.musicVolume = moveSlider.currentValue;
                    }
                    else
                    {
                        if (moveSlider == soundsVolumeSlider)
                        {
                            AudioOptionsControl.soundsVolume = moveSlider.currentValue;
                        }
                        else
                        {
                            if (moveSlider == voicesVolumeSlider)
                            {
                                AudioOptionsControl.voicesVolume = moveSlider.currentValue;
                            }
                        }
                    }
                }
                else
                {
                    // On any other page the slider is the sensitivity slider, shown in the signed
                    // hundredths format used in SetupSliders.
                    valueText = (UnityEngine.Mathf.Round(moveSlider.currentValue * 100.0F) / 100.0F) + System.String.Empty;
                    if (moveSlider.currentValue > 0)
                    {
                        valueText = "+" + valueText;
                    }
                }
            }
            moveSlider.valueDisplay.m_text = valueText;
            // The tick plays when the shown text changes, not the raw value, and never over a tick
            // already playing. A volume moving from 0.501 to 0.503 still shows "50%" and makes no
            // sound.
            if (moveSlider.valueDisplay.m_text != oldValueText && !sliderTickSound.isPlaying)
            {
                sliderTickSound.volume = AudioOptionsControl.soundsVolume;
                sliderTickSound.Play();
            }
            if (optionsMenuState == "advanced video")
            {
                // Since isClick is always true, the apply button is added to navigation only on
                // the first change. Later moves find the flag already set.
                if (moveSlider.currentValue != oldSliderValue && videoOptionsChanged != isClick)
                {
                    MenuControllerControl.AddButton(advancedApplyButton);
                    videoOptionsChanged = true;
                }
            }
            else
            {
                if (optionsMenuState == "video" && moveSlider.currentValue != oldSliderValue && resolutionChanged != isClick)
                {
                    MenuControllerControl.AddButton(basicApplyButton);
                    resolutionChanged = true;
                }
            }
            // Sensitivity is pushed to ControllerControl and the prefs on every frame the slider
            // moves.
            if (moveSlider == mouseSensitivitySlider)
            {
                ControllerControl.mouseSensitivity = moveSlider.currentValue;
                JSONPlayerPrefs.SetFloat("Mouse Sensitivity", moveSlider.currentValue);
            }
        }
        // Releasing the left mouse button ends the drag. On that frame the sensitivity is written
        // once more before dragTarget is cleared.
        if (dragTarget != null && UnityEngine.Input.GetMouseButtonUp(0))
        {
            if (moveSlider == mouseSensitivitySlider)
            {
                ControllerControl.mouseSensitivity = moveSlider.currentValue;
                JSONPlayerPrefs.SetFloat("Mouse Sensitivity", moveSlider.currentValue);
            }
            dragTarget = null;
        }
    }
}
