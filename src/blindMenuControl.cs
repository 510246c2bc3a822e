/*
 * Runs the title-screen menu: the main buttons, the campaign, operations, challenges, custom-level
 * and credits submenus, and the sliders that edit custom-level settings. Start builds the main
 * button list from unlock state and wires every button to ClickDelegate. Choosing one changes the
 * static menuState, and Update builds that submenu's items on the next frame and animates them in
 * and out with shared timers. The click handlers write into ChallengeControl, LevelControl and
 * TransitionControl and begin a scene transition. Many settings live in static fields, so they
 * keep their values when this menu is loaded again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Component for the menu scene; Start must run before any click handler or Update, because it
/// creates the lists and arrays they all use.
/// </summary>
[Serializable]
public class blindMenuControl : MonoBehaviour
{
    /// <summary>
    /// Every main-menu button placed in the scene, in display order; Start copies the visible ones
    /// into unlockedButtons.
    /// </summary>
    public blindGUIButton[] menuButtons;
    public blindGUIText titleBar;
    public blindGUIText demoDisplay;
    public blindGUILayer menuContainer;
    public blindGUILayer customLevelLayer;
    /// <summary>
    /// Parent layer for submenu items; its blindGUILayer is told to UpdateLayout after each submenu
    /// is built.
    /// </summary>
    public Transform subMenuLayer;
    /// <summary>
    /// Easing curve sampled by every enter and exit animation in Update; inputs are normalised
    /// times, so values near 0 mean hidden and near 1 mean in place.
    /// </summary>
    public AnimationCurve menuAnimationCurve;
    public LevelControl levelScript;
    /// <summary>
    /// Multiplies Time.deltaTime for every menu animation timer, so raising it speeds up all menu
    /// motion together.
    /// </summary>
    public float menuTimeScale;
    /// <summary>
    /// Font colour given to a challenge row that is unlocked but has no recorded time (fastestTime
    /// above 999990).
    /// </summary>
    public Color incompleteChallengeColor;
    /// <summary>
    /// Font colour for operations never scored (highScore of -1), for the bonus challenge row, and
    /// for the row rewritten by RenameMashySmashyButton.
    /// </summary>
    public Color incompleteOperationColor;
    /// <summary>
    /// Font colour for rows that are still locked and shown as "???".
    /// </summary>
    public Color unavailableChallengeColor;
    public blindGUIButton campaignButton;
    public blindGUIButton operationsButton;
    public blindGUIButton challengesButton;
    public blindGUIButton customButton;
    public blindGUIButton storyButton;
    public blindGUIButton optionsButton;
    public blindGUIButton creditsButton;
    public blindGUIButton quitButton;
    public blindGUIButton fullGameButton;
    public blindGUIButton backButton;
    /// <summary>
    /// Toggle boxes whose m_pushed state feeds the custom challenge's infiniteCharge, scanItems and
    /// alwaysSprint flags.
    /// </summary>
    public blindGUIButton infiniteChargeBox;
    public blindGUIButton infiniteSprintBox;
    public blindGUIButton infiniteScannerBox;
    public blindGUIButton enemySelectButton;
    public blindGUIText enemySelectText;
    public blindGUIButton itemSelectButton;
    public blindGUIText itemSelectText;
    public blindGUIButton drawMapButton;
    public blindGUIButton deleteMapButton;
    /// <summary>
    /// Picker and tool prefabs opened from the custom-level screen; each instance is stored in
    /// cPicker and sets pickerOpen.
    /// </summary>
    public GameObject enemyPickerPrefab;
    public GameObject itemPickerPrefab;
    public GameObject mapDrawToolPrefab;
    public GameObject importExportToolPrefab;
    public AudioSource menuPopupSound;
    public AudioSource menuPopdownSound;
    public AudioSource sliderTickSound;
    public AudioSource buttonClickSound;
    public AudioSource whooshSound;
    public AudioSource whoosh2Sound;
    /// <summary>
    /// Text field holding the custom level title; an empty value makes SubClickDelegate generate a
    /// random title.
    /// </summary>
    public blindGUITextField titleBox;
    public blindGUIButton titleBoxButton;
    /// <summary>
    /// Prefabs for the four kinds of submenu rows (title, text, challenge row, button) that Update
    /// instantiates when building a submenu.
    /// </summary>
    public GameObject titleSubItemPrefab;
    public GameObject textSubItemPrefab;
    public GameObject challengeSubItemPrefab;
    public GameObject buttonSubItemPrefab;
    /// <summary>
    /// Go button row for the custom screen; its first child holds the import/export button used as
    /// IOButton.
    /// </summary>
    public GameObject customButtonSubItemPrefab;
    public GameObject sliderSubItemPrefab;
    public GameObject talreNexSubItemPrefab;
    /// <summary>
    /// Popup prefabs opened beside a challenge or operation row; their first child blindGUIButton
    /// starts the level.
    /// </summary>
    public GameObject challengePopupPrefab;
    public GameObject operationPopupPrefab;
    public GameObject optionsMenu;
    public GameObject storyWindow;
    [HideInInspector]
    public int loadedFloor;
    [HideInInspector]
    public int loadedBuilding;

    [NonSerialized]
    public static string menuState = "main";
    [NonSerialized]
    public static Transform staticSubMenuLayer;
    [NonSerialized]
    public static int widthValue = 16;
    [NonSerialized]
    public static int heightValue = 16;
    [NonSerialized]
    public static int enemiesValue = 3;
    /// <summary>
    /// Stored as a 0 to 1 fraction while its slider shows 0 to 100 percent; 0.75 shows as 75%.
    /// </summary>
    [NonSerialized]
    public static float burglaryValue = 0.75f;
    [NonSerialized]
    public static float objectSpawnValue = 0.35f;
    [NonSerialized]
    public static int wallsValue = -1;
    [NonSerialized]
    public static int targetGadgets = 2;
    /// <summary>
    /// Campaign difficulty fraction from 0 to 1, set by the difficulty slider as its percent
    /// divided by 100.
    /// </summary>
    [NonSerialized]
    public static float difficultyValue = 0;
    /// <summary>
    /// Index into { "none", "sequence", "tag" } when the custom challenge is built, so only 0, 1
    /// and 2 are valid.
    /// </summary>
    [NonSerialized]
    public static int objectiveValue = 1;
    /// <summary>
    /// Percent of normal health; SubClickDelegate divides by 100, so 100 becomes a starting health
    /// of 1.
    /// </summary>
    [NonSerialized]
    public static int healthValue = 100;
    [NonSerialized]
    public static int inventoryValue = 2;
    [NonSerialized]
    public static int healthPacksValue = 0;
    [NonSerialized]
    public static string customTitleValue;
    [NonSerialized]
    public static string customEnemyValue;
    [NonSerialized]
    public static string customItemValue;
    /// <summary>
    /// Custom map data; empty means no custom map, which also lets the walls slider show a number
    /// instead of "Custom".
    /// </summary>
    [NonSerialized]
    public static string customMapValue;
    [NonSerialized]
    public static bool infiniteChargeValue;
    [NonSerialized]
    public static bool infiniteSprintValue;
    [NonSerialized]
    public static bool infiniteScanValue;
    [NonSerialized]
    public static bool pickerOpen;
    [NonSerialized]
    public static GameObject cPicker;
    [NonSerialized]
    public static blindMenuControl myScript;
    [NonSerialized]
    public static bool alternateChallenges;
    /// <summary>
    /// Fade time for the custom-level layer, kept between 0 and 1 and eased into the layer's alpha.
    /// </summary>
    float customLevelTimer = 0;
    [NonSerialized]
    public static int cTitle = 0;
    /// <summary>
    /// Seconds of title-bar entry animation, clamped to 0..4; it rises only on the main screen with
    /// no transition pending.
    /// </summary>
    float titleEnterTimer = 0;

    /// <summary>
    /// Main buttons that passed the unlock checks in Start, in order; ClickDelegate's index into it
    /// drives the staggered exit animation.
    /// </summary>
    List<blindGUIButton> unlockedButtons;
    /// <summary>
    /// Time since returning to the main screen; drives the main buttons' entry animation until it
    /// passes 4.
    /// </summary>
    float menuEnterTimer;
    /// <summary>
    /// Time since leaving the main screen; drives the main buttons' exit and the back button's
    /// entry until it reaches 4.
    /// </summary>
    float menuExitTimer;
    /// <summary>
    /// Index in unlockedButtons of the last main button clicked; buttons further from it leave
    /// later.
    /// </summary>
    int cMainButton;
    /// <summary>
    /// Rows of the submenu on screen; oldSubMenuItems holds rows that are sliding out and are
    /// destroyed after their exit timer passes 4.
    /// </summary>
    List<SubMenuItem> subMenuItems;
    List<SubMenuItem> oldSubMenuItems;
    /// <summary>
    /// Go, continue and import/export buttons of the current submenu, compared against the sender
    /// in the click handlers.
    /// </summary>
    blindGUIButton goButton;
    blindGUIButton continueButton;
    blindGUIButton IOButton;
    /// <summary>
    /// Sliders of the current submenu; Update replaces it with an empty list whenever the submenu
    /// is cleared.
    /// </summary>
    List<CustomSlider> sliders;
    /// <summary>
    /// Mouse drag state: the handle being dragged, its slider, the mouse x at press time and the
    /// handle's x offset at press time.
    /// </summary>
    blindGUIButton dragTarget;
    float dragStart;
    float dragOffsetStart;
    CustomSlider dragSlider;
    OptionsMenuControl cOptions;

    StoryWindowControl cStories;

    /// <summary>
    /// Row buttons of the operations or challenges list, indexed the same as the operations or
    /// challenges they stand for.
    /// </summary>
    List<blindGUIButton> challengeButtons;

    /// <summary>
    /// Open detail popup for a challenge or operation row, or null; clicking the same row again
    /// closes it.
    /// </summary>
    ChallengePopupControl cChallengePopup;

    /// <summary>
    /// Set in Start when at least one operation is unlocked; the operations button is hidden
    /// otherwise.
    /// </summary>
    bool unlockedAnyOperations;
    /// <summary>
    /// Title texts shown in the title bar, chosen by cTitle.
    /// </summary>
    string[] titleBars;

    string oldDifficulty;

    [NonSerialized]
    public static blindGUIText[] buttonTexts;
    [NonSerialized]
    public static blindGUIText[] buttonTexts2;
    [NonSerialized]
    public static string[] buttonTextStrings;

    /// <summary>
    /// Eight difficulty labels; the slider maps difficultyValue to one by flooring difficultyValue
    /// / 0.14.
    /// </summary>
    string[] difficultyNames;
    /// <summary>
    /// Picks one of the five label sets at random. Each set has eight names, matching the indexes
    /// 0..7 that the difficulty slider can produce.
    /// </summary>
    public virtual void PickDifficultyNames()
    {
        // The integer Random.Range excludes its upper bound, so i is 0..4 and the default branch
        // is never taken.
        int i = UnityEngine.Random.Range(0, 5);

        switch (i)
        {
            case 0:
                difficultyNames = new string[] { "Normal", "Tough", "Tougher", "Medium", "Difficult", "Hard", "Rough", "Insanity" };
                break;
            case 1:
                difficultyNames = new string[] { "Regular", "Mild", "Peppery", "Medium", "Spicy", "Caliente", "Fiery", "Capsaicin" };
                break;
            case 2:
                difficultyNames = new string[] { "Normal", "Bad", "Horrible", "Offensive", "Rude", "Cruel", "Atrocious", "Inhumane" };
                break;
            case 3:
                difficultyNames = new string[] { "Standard", "Better", "Talented", "Skilled", "Amazing", "Showstopping", "Elite", "Superlative" };
                break;
            case 4:
                difficultyNames = new string[] { "Standard", "Antsy", "Fidgety", "Nervous", "Anxious", "Overwrought", "Agitated", "Panicked" };
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Rewrites row 11 of the list to a fixed label and colour, and also updates the saved string
    /// so closing a popup does not bring back the old label. It needs the row arrays filled by an
    /// operations list build and needs myScript set.
    /// </summary>
    public static void RenameMashySmashyButton()
    {
        buttonTexts[11].m_text = "12. ODDITY: Mashy Smashy Bomber Bot";
        buttonTexts2[11].m_text = "12. ODDITY: Mashy Smashy Bomber Bot";
        buttonTextStrings[11] = "12. ODDITY: Mashy Smashy Bomber Bot";
        buttonTexts2[11].m_fontColor = myScript.incompleteOperationColor;
    }
    /// <summary>
    /// Initialises shared state, restores the custom-level controls from the static values, and
    /// decides which main buttons to show.
    /// </summary>
    public virtual void Start()
    {
        // Set first so static helpers can reach this instance for the rest of the scene.
        myScript = this;

        SplashScreenControl.performingPreload = false;

        titleBars = new string[] { "Not the Robots", "Roboburglary", "TitleBar", "Furnitron", "Excavation Point", "CautionBot" };
        PickDifficultyNames();

        // Sized to 21 so each list row can be stored by its index; the lists write one slot per
        // row.
        buttonTexts = new blindGUIText[21];
        buttonTexts2 = new blindGUIText[21];
        buttonTextStrings = new string[21];
        // Click and slider sounds ignore the listener volume and get the sound volume passed in
        // when they play.
        buttonClickSound.ignoreListenerVolume = true;
        sliderTickSound.ignoreListenerVolume = true;
        
        // On the first run only, records a flag and loads the "little bird" scene with the "start"
        // event; MusicControl.initializing is raised, which also stops Update from running the
        // menu.
        if (!JSONPlayerPrefs.HasKey("shownStartupBird"))
        {
            LittleBirdControl.@event = "start";
            MusicControl.initializing = true;
            Application.LoadLevel("little bird");
            JSONPlayerPrefs.SetInt("shownStartupBird", 1);
            JSONPlayerPrefs.Save();
        }

        // The options window object is not rebuilt on load, so the menu never resumes in the
        // options state.
        if (menuState == "options")
            menuState = "main";

        Screen.lockCursor = false;

        // Defaults are applied only while customTitleValue is still null, so values a player set
        // earlier in the session are kept.
        if (customTitleValue == null)
        {
            customTitleValue = string.Empty;
            customEnemyValue = "ssl";
            customItemValue = "rr";
            customMapValue = string.Empty;

            infiniteChargeValue = false;
            infiniteScanValue = false;
            infiniteSprintValue = false;
        }

        // Pushes the stored custom values into the on-screen controls so they match what was
        // chosen before.
        titleBox.m_text = customTitleValue;
        infiniteChargeBox.m_pushed = infiniteChargeValue;
        infiniteScannerBox.m_pushed = infiniteScanValue;
        infiniteSprintBox.m_pushed = infiniteSprintValue;

        pickerOpen = false;

        // -1 marks progress as not yet loaded; Update fills these in from saved data.
        loadedFloor = -1;
        loadedBuilding = -1;

        titleEnterTimer = 0;

        menuEnterTimer = 0;
        menuExitTimer = 0;

        subMenuItems = new List<SubMenuItem>();
        oldSubMenuItems = new List<SubMenuItem>();
        sliders = new List<CustomSlider>();

        staticSubMenuLayer = subMenuLayer;

        int i;
        bool fuckme;
        // Stops at the first unlocked operation; one is enough to show the operations button.
        for (i = 0; i < ChallengeControl.allOperations.Count; i += 1)
        {
            if (UnlockControl.IsOperationUnlocked(i))
            {
                unlockedAnyOperations = true;
                break;
            }
        }

        unlockedButtons = new List<blindGUIButton>();

        // Every button starts hidden at y -150. A button is shown only if its feature is unlocked:
        // operations, challenges, stories, custom levels, credits after progress, quit only
        // outside the web player and editor, and the full-game button never.
        for (i = 0; i < menuButtons.Length; i += 1)
        {
            menuButtons[i].m_offset.y = -150;

            fuckme = true;

            if (menuButtons[i] == operationsButton)
            {
                if(!unlockedAnyOperations)
                    fuckme = false;
            }
            else if (menuButtons[i] == challengesButton)
            {
                if (UnlockControl.GetUnlockedChallenges() == 0)
                    fuckme = false;
            }
            else if (menuButtons[i] == storyButton)
            {
                if (UnlockControl.storiesFound == 0)
                    fuckme = false;
            }
            else if (menuButtons[i] == customButton)
            {
                if (!UnlockControl.IsCustomLevelAvailable())
                    fuckme = false;
            }
            else if (menuButtons[i] == creditsButton)
            {
                if (UnlockControl.currentLevel == 0)
                    fuckme = false;
            }
            else if (menuButtons[i] == quitButton)
            {
                if (Application.isWebPlayer || Application.isEditor)
                    fuckme = false;
            }
            else if (menuButtons[i] == fullGameButton)
                fuckme = false;

            if (fuckme)
            {
                unlockedButtons.Add(menuButtons[i]);
                // Only visible buttons get the click handler and, on the main screen, are
                // registered with the controller navigation.
                menuButtons[i].m_buttonClickDelegate = ClickDelegate;
                if (menuState == "main")
                    MenuControllerControl.AddButton(menuButtons[i]);
            }
        }

        // The back button starts hidden below the screen and is shown later by the exit animation
        // in Update.
        backButton.m_offset.x = 0;
        backButton.m_offset.y = -150;
        backButton.m_buttonClickDelegate = ClickDelegate;

        // The whoosh is delayed half a second to match the main buttons rising in.
        if (menuState == "main")
            whoosh2Sound.PlayDelayed(0.5f);
    }
    /// <summary>
    /// Handles main-menu buttons when menuState is "main", and only the back button otherwise. Each
    /// choice sets menuState and resets menuExitTimer, which starts the exit animation and lets
    /// Update build the matching submenu.
    /// </summary>
    public virtual void ClickDelegate(blindGUIButton sender)
    {
        int i;
        if (menuState == "main")
        {
            whooshSound.volume = AudioOptionsControl.soundsVolume;
            whooshSound.Play();
            buttonClickSound.pitch = 1;

            // Stored so Update can stagger the exit animation outward from the clicked button.
            cMainButton = unlockedButtons.IndexOf(sender);

            if (sender == campaignButton)
            { 
                // The campaign submenu only offers something when a save exists or a higher
                // difficulty is unlocked; otherwise the campaign starts at once with difficulty
                // 0.1.
                if (UnlockControl.GetCampaignDifficulty() > 0 || PlayerPrefs.HasKey("SavedGameExists"))
                { 
                    menuState = "campaign";
                    menuExitTimer = 0;
                }
                else
                {
                    LevelControl.gameType = "campaign";
                    TransitionControl.loadingText = "loading";
                    TransitionControl.showIntro = true;
                    TransitionControl.transitionAction = "game";
                    levelScript.MakeCampaign(0.1f);
                }
            }
            if (sender == operationsButton)
            {
                menuState = "operations";
                menuExitTimer = 0;
            }
            if (sender == challengesButton)
            {
                menuState = "challenges";
                menuExitTimer = 0;
            }
            if (sender == customButton)
            {
                menuState = "custom";
                menuExitTimer = 0;
            }
            if (sender == storyButton)
            {
                menuState = "story";
                menuExitTimer = 0;
                // The story window is created here and parented to the menu container; Update sets
                // closeStories again on any frame the state is not "story".
                StoryWindowControl.closeStories = false;

                cStories = (StoryWindowControl)((GameObject)GameObject.Instantiate(storyWindow, Vector3.zero, Quaternion.identity)).GetComponent(typeof(StoryWindowControl));
                cStories.buttonClickSound = buttonClickSound;
                cStories.transform.parent = menuContainer.transform;
                cStories.rootLayer = menuContainer;
            }
            if (sender == optionsButton)
            {
                menuState = "options";
                menuExitTimer = 0;

                // The options menu is an object instance; the back handler closes it by setting
                // closeOptions.
                cOptions = (OptionsMenuControl)((GameObject)GameObject.Instantiate(optionsMenu, Vector3.zero, Quaternion.identity)).GetComponent(typeof(OptionsMenuControl));
                cOptions.transform.parent = menuContainer.transform;
                cOptions.menuContainer = menuContainer;
            }
            if (sender == creditsButton)
            {
                menuState = "credits";
                menuExitTimer = 0;
            }
            if (sender == quitButton)
            {
                // Only starts quitting when no other transition is pending, so a second press
                // cannot override a transition in progress.
                if (TransitionControl.transitionAction == string.Empty)
                {
                    TransitionControl.loadingText = "goodbye";
                    TransitionControl.transitionAction = "quit";
                }
            }
            if (sender == fullGameButton)
                Application.ExternalEval("window.parent.top.location = 'http://www.game-homepage.example/redirect';");

            // Clears the controller's button list so the next submenu can register its own
            // buttons.
            if (menuState != "main")
                MenuControllerControl.ResetButtons();
        }
        else
        {
            // Submenu clicks use a higher click pitch than main-menu clicks.
            buttonClickSound.pitch = 1.25f;

            if (sender == backButton)
            {
                // Ignored while cInput.scanning is set.
                if (!cInput.scanning)
                {
                    // With a story entry open, back first closes that entry and stops its
                    // voiceover, and only a second back returns to the main screen.
                    if (StoryWindowControl.cEntry == null)
                    {
                        whoosh2Sound.PlayDelayed(0.5f);
                    
                        menuState = "main";
                        // Resetting the enter timer replays the main buttons' entry animation, and
                        // Update moves the submenu rows out once the state is "main".
                        menuEnterTimer = 0;

                        if (cOptions != null)
                        {
                            cOptions.closeOptions = true;
                            cOptions = null;
                        }

                        MenuControllerControl.ResetButtons();
                        // Registers the visible main buttons again for controller navigation in
                        // their original order.
                        for (i = 0; i < unlockedButtons.Count; i += 1)
                            MenuControllerControl.AddButton(unlockedButtons[i]);
                    }
                    else
                    {
                        StoryWindowControl.cEntry = null;
                        if (VoiceoverControl.playing)
                            VoiceoverControl.Stop();
                    }
                }
            }
        }
        buttonClickSound.PlayOneShot(buttonClickSound.clip, AudioOptionsControl.soundsVolume);
    }
    /// <summary>
    /// Handles the buttons inside the campaign and custom submenus. Level starts happen only while
    /// TransitionControl.transitionAction is empty, so repeated clicks during a transition do
    /// nothing.
    /// </summary>
    public virtual void SubClickDelegate(blindGUIButton sender)
    {
        buttonClickSound.pitch = 1.25f;
        buttonClickSound.PlayOneShot(buttonClickSound.clip, AudioOptionsControl.soundsVolume);

        if (menuState == "campaign")
        {
            if(sender == goButton)
            {
                if (TransitionControl.transitionAction == string.Empty)
                {
                    // Starting over deletes the saved campaign before a new one is generated.
                    LevelControl.DeleteSaveData();

                    LevelControl.gameType = "campaign";
                    TransitionControl.loadingText = "loading";
                    TransitionControl.showIntro = true;
                    TransitionControl.transitionAction = "game";
                    // Maps the 0..1 slider onto a campaign difficulty of 0.25..1 and a score
                    // multiplier of 1..3 rounded to tenths. For difficultyValue 0.37:
                    // MakeCampaign(0.5275), and 0.74 / 0.1 = 7.4 rounds to 7, giving a multiplier
                    // of 1.7.
                    levelScript.MakeCampaign(difficultyValue * 0.75f + 0.25f);
                    LevelControl.cCampaign.multiplier = 1f + Mathf.Round(difficultyValue * 2 / 0.1f) * 0.1f;
                }
            }
            else if (sender == continueButton)
            {
                if (TransitionControl.transitionAction == string.Empty)
                {
                    // Continue loads the save and begins the transition without the intro that a
                    // new campaign shows.
                    LevelControl.LoadSaveData();
                    LevelControl.gameType = "campaign";
                    TransitionControl.loadingText = "loading";
                    TransitionControl.transitionAction = "game";
                }
            }
        }
        else if (menuState == "custom")
        {
            // The title box button is registered only so the controller can reach the text field;
            // a click on it does nothing here.
            if (sender == titleBoxButton)
                return;
            if (sender == goButton)
            {
                if (TransitionControl.transitionAction == string.Empty)
                {
                    // Builds a fresh custom challenge, then copies every stored custom setting and
                    // toggle state into it.
                    ChallengeControl.MakeCustomChallenge();
                    ChallengeControl.selectedChallenge.levelWidth = widthValue;
                    ChallengeControl.selectedChallenge.levelHeight = heightValue;
                    ChallengeControl.selectedChallenge.objective = new string[] { "none", "sequence", "tag" }[objectiveValue];
                    ChallengeControl.selectedChallenge.density = objectSpawnValue;
                    ChallengeControl.selectedChallenge.wallMultiplier = wallsValue;
                    ChallengeControl.selectedChallenge.startingHealth = healthValue / 100f;
                    ChallengeControl.selectedChallenge.inventorySlots = inventoryValue;
                    ChallengeControl.selectedChallenge.burglaryGoal = burglaryValue;
                    ChallengeControl.selectedChallenge.infiniteCharge = infiniteChargeBox.m_pushed;
                    ChallengeControl.selectedChallenge.scanItems = infiniteScannerBox.m_pushed;
                    ChallengeControl.selectedChallenge.alwaysSprint = infiniteSprintBox.m_pushed;
                    ChallengeControl.selectedChallenge.healthPacks = healthPacksValue;
                    // An empty title gets a random three-part name, one of 5 × 9 × 6 = 270
                    // combinations.
                    if (titleBox.m_text != string.Empty)
                        ChallengeControl.selectedChallenge.title = titleBox.m_text;
                    else
                    {
                        string[] first = new string[] { "The", "A", "Undeniably", "A Sorta", "My" };
                        string[] second = new string[] { "Bad", "Lame", "Silly", "Simple", "Primitive", "Not-Finished", "Careless", "Goofy", "Stupid" };
                        string[] third = new string[] { "Level", "Floor", "Creation", "Attempt", "Thing", "Masterpiece" };
                        ChallengeControl.selectedChallenge.title =
                            first[UnityEngine.Random.Range(0, first.Length)] +
                            " " + second[UnityEngine.Random.Range(0, second.Length)] +
                            " " + third[UnityEngine.Random.Range(0, third.Length)];

                    }
                    ChallengeControl.selectedChallenge.enemyString = customEnemyValue;
                    ChallengeControl.selectedChallenge.itemString = customItemValue;
                    // A non-empty map goes through RepairMapString before it is checked.
                    if (customMapValue != string.Empty)
                        customMapValue = MapDrawToolControl.RepairMapString(customMapValue);
                    // If the map check fails, the level does not start; the map drawing tool opens
                    // instead, just as the draw-map button opens it.
                    if (MapDrawToolControl.VerifyMap())
                    {
                        ChallengeControl.selectedChallenge.map = customMapValue;
                        LevelControl.gameType = "single";
                        levelScript.MakeLevel(widthValue, heightValue);
                        TransitionControl.loadingText = "shuffling";
                        TransitionControl.transitionAction = "game";
                    }
                    else
                    {
                        cPicker = (GameObject)GameObject.Instantiate(mapDrawToolPrefab, Vector3.zero, Quaternion.identity);
                        cPicker.transform.parent = menuContainer.transform;
                        menuContainer.UpdateLayout();
                        pickerOpen = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Starts a mouse drag when a slider handle is pressed, recording the handle, its slider, the
    /// mouse x and the handle's current offset; Update moves the handle from these values.
    /// </summary>
    public virtual void SliderClickDelegate(blindGUIButton sender)
    {
        int i;
        for (i = 0; i < sliders.Count; i += 1)
        {
            if (sender == sliders[i].handle)
            {
                dragTarget = sliders[i].handle;
                dragSlider = sliders[i];
                dragStart = Input.mousePosition.x;
                dragOffsetStart = dragTarget.m_offset.x;
            }
        }
    }
    /// <summary>
    /// Opens the enemy picker, item picker, map tool or import/export tool, or deletes the custom
    /// map. Ignored while any picker is open, so only one exists at a time.
    /// </summary>
    public virtual void PickerClick(blindGUIButton sender)
    {
        buttonClickSound.pitch = 1.25f;
        buttonClickSound.PlayOneShot(buttonClickSound.clip, AudioOptionsControl.soundsVolume);
        if (!pickerOpen)
        {
            if (sender == enemySelectButton)
            {
                // Each tool is parented under the menu container and laid out. Setting pickerOpen
                // makes Update move the custom rows out until it is cleared.
                cPicker = (GameObject)GameObject.Instantiate(enemyPickerPrefab, Vector3.zero, Quaternion.identity);
                cPicker.transform.parent = menuContainer.transform;
                menuContainer.UpdateLayout();
                pickerOpen = true;
            }
            else if (sender == itemSelectButton)
            {
                cPicker = (GameObject)GameObject.Instantiate(itemPickerPrefab, Vector3.zero, Quaternion.identity);
                cPicker.transform.parent = menuContainer.transform;
                menuContainer.UpdateLayout();
                pickerOpen = true;
            }
            else if (sender == drawMapButton)
            {
                cPicker = (GameObject)GameObject.Instantiate(mapDrawToolPrefab, Vector3.zero, Quaternion.identity);
                cPicker.transform.parent = menuContainer.transform;
                menuContainer.UpdateLayout();
                pickerOpen = true;
            }
            else if (sender == deleteMapButton)
            {
                // Deleting the map removes the button's handler, hides it and takes it off the
                // controller list, then refreshes the sliders so the walls slider shows its number
                // instead of "Custom".
                deleteMapButton.m_buttonClickDelegate = null;
                customMapValue = string.Empty;
                deleteMapButton.m_alpha = 0;
                MenuControllerControl.RemoveButton(deleteMapButton);
                SetupSliders();
            }
            else if (sender == IOButton)
            {
                cPicker = (GameObject)GameObject.Instantiate(importExportToolPrefab, Vector3.zero, Quaternion.identity);
                cPicker.transform.parent = menuContainer.transform;
                menuContainer.UpdateLayout();
                pickerOpen = true;
            }
        }
    }
    /// <summary>
    /// Opens or closes the detail popup for a challenge row. Clicking a different row, or any row
    /// with no popup open, replaces the popup; clicking the row whose challenge is already selected
    /// while its popup is open closes it.
    /// </summary>
    public virtual void ChallengeClick(blindGUIButton sender)
    {
        int i;

        buttonClickSound.pitch = 1.25f;
        buttonClickSound.PlayOneShot(buttonClickSound.clip, AudioOptionsControl.soundsVolume);

        for (i = 0; i < challengeButtons.Count; i += 1)
        {
            if (sender == challengeButtons[i])
            {
                if (TransitionControl.transitionAction == string.Empty)
                {
                    // A row tagged with z 777 is the bonus row added after the challenges; it
                    // starts its own transition instead of opening a popup.
                    if (challengeButtons[i].z == 777)
                    {
                        TransitionControl.transitionAction = "yfyiar";
                        break;
                    }
                    // Either the challenge or its altVersion counts as selected, so the toggle
                    // works in both challenge lists.
                    if ((ChallengeControl.selectedChallenge != ChallengeControl.allChallenges[i] && ChallengeControl.selectedChallenge != ChallengeControl.allChallenges[i].altVersion) || cChallengePopup == null)
                    {

                        if (cChallengePopup != null)
                        {
                            // The previous popup is marked for deletion and its row gets its label
                            // back from buttonTextStrings.
                            cChallengePopup.deleteMe = true;

                            buttonTexts[cChallengePopup.challengeIndex].m_text = buttonTextStrings[cChallengePopup.challengeIndex];
                            buttonTexts2[cChallengePopup.challengeIndex].m_text = buttonTextStrings[cChallengePopup.challengeIndex];
                        }

                        if (!alternateChallenges)
                            ChallengeControl.selectedChallenge = ChallengeControl.allChallenges[i];
                        else
                            ChallengeControl.selectedChallenge = ChallengeControl.allChallenges[i].altVersion;
                        // The clicked row reads "- Close -" while its popup is open, telling the
                        // player that pressing it again closes the popup.
                        buttonTexts[i].m_text = "                 - Close -";
                        buttonTexts2[i].m_text = "                 - Close -";

                        cChallengePopup = (ChallengePopupControl)((GameObject)GameObject.Instantiate(challengePopupPrefab, Vector3.zero, Quaternion.identity)).GetComponent(typeof(ChallengePopupControl));
                        cChallengePopup.challengeIndex = i;
                        // Puts the popup 55 units below the row's resting position. Rows rest at
                        // (count − index) × 35 and a challenge row's item index is i + 2, so the
                        // popup sits 15 units above row i.
                        cChallengePopup.myPosition = (subMenuItems.Count * 35) - (i * 35) - 55;

                        cChallengePopup.gameObject.transform.parent = menuContainer.transform;

                        MenuControllerControl.ResetButtons();

                        // Only an unlocked challenge gets a working start button in the popup; for
                        // a locked one the controller selects the clicked row instead.
                        if (i < UnlockControl.GetUnlockedChallenges())
                        {
                            ((blindGUIButton)cChallengePopup.gameObject.GetComponentInChildren(typeof(blindGUIButton))).m_buttonClickDelegate = ChallengePopupClick;
                            MenuControllerControl.AddButton((blindGUIButton)cChallengePopup.gameObject.GetComponentInChildren(typeof(blindGUIButton)));
                        }

                        MenuControllerControl.selectedButton = 0;

                        // Leaves out rows i−9 through i−1, the ones Update hides behind the popup.
                        // For example, with i = 12, rows 3 to 11 are skipped.
                        for (int q = 0; q < challengeButtons.Count; q += 1)
                        {
                            if (q >= i || q < i - 9)
                                MenuControllerControl.AddButton(challengeButtons[q]);
                        }

                        if (i >= UnlockControl.GetUnlockedChallenges())
                            MenuControllerControl.selectedButton = MenuControllerControl.currentButtons.IndexOf(sender);

                        MenuControllerControl.AddButton(backButton);
                        // Makes the clicked row act as the controller's back button, so backing
                        // out closes the popup instead of leaving the list.
                        MenuControllerControl.backButton = sender;
                    }
                    else
                    {
                        if (cChallengePopup != null)
                        {
                            cChallengePopup.deleteMe = true;
                            buttonTexts[cChallengePopup.challengeIndex].m_text = buttonTextStrings[cChallengePopup.challengeIndex];
                            buttonTexts2[cChallengePopup.challengeIndex].m_text = buttonTextStrings[cChallengePopup.challengeIndex];
                            cChallengePopup = null;

                            // After closing, every row and the back button are registered again,
                            // with the clicked row selected so navigation stays in place.
                            MenuControllerControl.ResetButtons();
                            for (int q = 0; q < challengeButtons.Count; q += 1)
                            {
                                MenuControllerControl.AddButton(challengeButtons[q]);

                                if (challengeButtons[q] == sender)
                                    MenuControllerControl.selectedButton = q;
                            }
                            MenuControllerControl.AddButton(backButton);
                            MenuControllerControl.backButton = backButton;
                        }
                    }
                }
                break;
            }
        }
    }
    /// <summary>
    /// Starts the selected challenge at its own level size; the higher pitch sets starting a level
    /// apart from other clicks.
    /// </summary>
    public virtual void ChallengePopupClick(blindGUIButton sender)
    {
        buttonClickSound.pitch = 1.5f;
        buttonClickSound.PlayOneShot(buttonClickSound.clip, AudioOptionsControl.soundsVolume);
        LevelControl.gameType = "challenge";
        levelScript.MakeLevel(ChallengeControl.selectedChallenge.levelWidth, ChallengeControl.selectedChallenge.levelHeight);
        TransitionControl.loadingText = "shuffling";
        TransitionControl.transitionAction = "game";
    }

    /// <summary>
    /// Same open and close toggle as ChallengeClick, for operation rows. Labels are restored
    /// through the popup's myOperationIndex, and row index 15 starts the "congrats" transition
    /// instead of opening a popup.
    /// </summary>
    public virtual void OperationsClick(blindGUIButton sender)
    {
        int i;

        buttonClickSound.pitch = 1.25f;
        buttonClickSound.PlayOneShot(buttonClickSound.clip, AudioOptionsControl.soundsVolume);

        for (i = 0; i < challengeButtons.Count; i += 1)
        {
            if (sender == challengeButtons[i])
            {
                if (TransitionControl.transitionAction == string.Empty)
                {
                    if (i == 15)
                    {
                        TransitionControl.transitionAction = "congrats";
                        break;
                    }
                    // Unlike challenges there is no altVersion here; the toggle compares only
                    // selectedOperation.
                    if (ChallengeControl.selectedOperation != ChallengeControl.allOperations[i] || cChallengePopup == null)
                    {

                        if (cChallengePopup != null)
                        {
                            cChallengePopup.deleteMe = true;

                            buttonTexts[cChallengePopup.myOperationIndex].m_text = buttonTextStrings[cChallengePopup.myOperationIndex];
                            buttonTexts2[cChallengePopup.myOperationIndex].m_text = buttonTextStrings[cChallengePopup.myOperationIndex];
                        }

                        ChallengeControl.selectedOperationIndex = i;
                        ChallengeControl.selectedOperation = ChallengeControl.allOperations[i];
                        buttonTexts[i].m_text = "                 - Close -";
                        buttonTexts2[i].m_text = "                 - Close -";

                        cChallengePopup = (ChallengePopupControl)((GameObject)GameObject.Instantiate(operationPopupPrefab, Vector3.zero, Quaternion.identity)).GetComponent(typeof(ChallengePopupControl));
                        // Same placement rule as challenge popups: 55 units below the row's
                        // resting position.
                        cChallengePopup.myPosition = (subMenuItems.Count * 35) - (i * 35) - 55;

                        cChallengePopup.gameObject.transform.parent = menuContainer.transform;

                        MenuControllerControl.ResetButtons();
                        MenuControllerControl.selectedButton = 0;
                        if (UnlockControl.IsOperationUnlocked(ChallengeControl.selectedOperationIndex))
                        {
                            ((blindGUIButton)cChallengePopup.gameObject.GetComponentInChildren(typeof(blindGUIButton))).m_buttonClickDelegate = OperationPopupClick;
                            MenuControllerControl.AddButton((blindGUIButton)cChallengePopup.gameObject.GetComponentInChildren(typeof(blindGUIButton)));
                        }

                        // The clicked row is registered straight after the popup's start button,
                        // and the loop below skips it so it is not added twice.
                        MenuControllerControl.AddButton(sender);

                        for (int q = 0; q < challengeButtons.Count; q += 1)
                        {
                            if ((q >= i || q < (i - 9)) && challengeButtons[q] != sender)
                                MenuControllerControl.AddButton(challengeButtons[q]);
                        }

                        MenuControllerControl.AddButton(backButton);
                        MenuControllerControl.backButton = sender;
                    }
                    else
                    {
                        if (cChallengePopup != null)
                        {
                            cChallengePopup.deleteMe = true;

                            buttonTexts[cChallengePopup.myOperationIndex].m_text = buttonTextStrings[cChallengePopup.myOperationIndex];
                            buttonTexts2[cChallengePopup.myOperationIndex].m_text = buttonTextStrings[cChallengePopup.myOperationIndex];
                            cChallengePopup = null;
                            MenuControllerControl.ResetButtons();
                            for (int q = 0; q < challengeButtons.Count; q += 1)
                            {
                                MenuControllerControl.AddButton(challengeButtons[q]);

                                if (challengeButtons[q] == sender)
                                    MenuControllerControl.selectedButton = q;
                            }
                            MenuControllerControl.AddButton(backButton);
                            MenuControllerControl.backButton = backButton;
                        }
                    }
                }
                break;
            }
        }
    }
    /// <summary>
    /// Starts the selected operation through LevelControl.MakeOperation, without passing a level
    /// size.
    /// </summary>
    public virtual void OperationPopupClick(blindGUIButton sender)
    {
        buttonClickSound.pitch = 1.5f;
        buttonClickSound.PlayOneShot(buttonClickSound.clip, AudioOptionsControl.soundsVolume);
        LevelControl.gameType = "operation";
        LevelControl.MakeOperation();
        TransitionControl.loadingText = "loading";
        TransitionControl.transitionAction =
            "game";
    }
    /// <summary>
    /// Moves each slider handle and its value text to match the static setting named by the slider.
    /// The value's position in min..max is mapped to a handle x of -150..150; for walls -1 on a
    /// -1..15 range that is 0 percent, x -150, shown as "Auto".
    /// </summary>
    public virtual void SetupSliders()
    {
        int i;
        CustomSlider c2 = null;
        float percent;
        for (i = 0; i < sliders.Count; i += 1)
        {
            c2 = sliders[i];

            if (c2.name == "width")
                c2.currentValue = widthValue;
            else if (c2.name == "height")
                c2.currentValue = heightValue;
            else if (c2.name == "enemies")
                c2.currentValue = enemiesValue;
            else if (c2.name == "burglary")
                c2.currentValue = Mathf.Round(burglaryValue * 100);
            else if (c2.name == "objectSpawn")
                c2.currentValue = Mathf.Round(objectSpawnValue * 100);
            else if (c2.name == "wallMultiplier")
                c2.currentValue = wallsValue;
            else if (c2.name == "targetGadgets")
                c2.currentValue = targetGadgets;
            else if (c2.name == "difficulty")
                c2.currentValue = Mathf.Round(difficultyValue * 100);
            else if (c2.name == "objective")
                c2.currentValue = objectiveValue;
            else if (c2.name == "health")
                c2.currentValue = healthValue;
            else if (c2.name == "inventorySlots")
                c2.currentValue = inventoryValue;
            else if (c2.name == "healthPacks")
                c2.currentValue = healthPacksValue;

            // A slider with equal min and max would divide by zero here.
            percent = (c2.currentValue - c2.minValue) / (c2.maxValue - c2.minValue);
            c2.handle.m_offset.x = Mathf.Lerp(-150, 150, percent);

            string val = null;
            // Integer sliders are rounded before display; others show two decimals.
            if (c2.forceInteger)
            {
                c2.currentValue = Mathf.Round(c2.currentValue);
                val = (c2.currentValue) + string.Empty;
            }
            else
                val = (Mathf.Round(c2.currentValue * 100f) / 100f) + string.Empty;
            if (c2.percentage)
                val += "%";
            if (c2.multiplier)
            {
                // The "Auto" check compares the finished text, so it only matches -1 on a slider
                // that is neither a percentage nor fractional.
                if (val == "-1")
                    val = "Auto";
            }
            // With a custom map loaded, the walls value is replaced by "Custom".
            if (c2.name == "wallMultiplier" && customMapValue != string.Empty)
                val = "Custom";

            c2.valueDisplay.m_text = val;

            if (c2.name == "objective")
            {
                if (c2.currentValue == 0)
                    c2.valueDisplay.m_text = "None";
                else if (c2.currentValue == 1)
                    c2.valueDisplay.m_text = "Sequence";
                else if (c2.currentValue == 2)
                    c2.valueDisplay.m_text = "Tag";
            }
            // Floor(difficultyValue / 0.14) gives 0..7 for 0..1; for 0.5, 0.5 / 0.14 = 3.57, so
            // the fourth name is shown.
            if (c2.name == "difficulty" && difficultyNames.Length > 0)
                c2.valueDisplay.m_text = difficultyNames[(int)Mathf.Floor(difficultyValue / 0.14f)];

            // Adds the " - " separator to the title once; the IndexOf check stops it repeating on
            // later calls.
            if (c2.titleDisplay.m_text.IndexOf(" - ") == -1)
                c2.titleDisplay.m_text += " - ";
        }
    }
    string lastControllerButton = string.Empty;
    /// <summary>
    /// Runs the whole menu each frame: title and main-button animation, building the submenu for
    /// the current state, sliding rows in and out, and applying slider drags or controller nudges
    /// to the static settings.
    /// </summary>
    public virtual void Update()
    {
        // Records the name of the last joystick button pressed this frame; if several go down
        // together, the highest-numbered one wins.
        if (Input.GetKeyDown(KeyCode.JoystickButton0))
            lastControllerButton = "Button0";
        if (Input.GetKeyDown(KeyCode.JoystickButton1))
            lastControllerButton = "Button1";
        if (Input.GetKeyDown(KeyCode.JoystickButton2))
            lastControllerButton = "Button2";
        if (Input.GetKeyDown(KeyCode.JoystickButton3))
            lastControllerButton = "Button3";
        if (Input.GetKeyDown(KeyCode.JoystickButton4))
            lastControllerButton = "Button4";
        if (Input.GetKeyDown(KeyCode.JoystickButton5))
            lastControllerButton = "Button5";
        if (Input.GetKeyDown(KeyCode.JoystickButton6))
            lastControllerButton = "Button6";
        if (Input.GetKeyDown(KeyCode.JoystickButton7))
            lastControllerButton = "Button7";
        if (Input.GetKeyDown(KeyCode.JoystickButton8))
            lastControllerButton = "Button8";
        if (Input.GetKeyDown(KeyCode.JoystickButton9))
            lastControllerButton = "Button9";
        if (Input.GetKeyDown(KeyCode.JoystickButton10))
            lastControllerButton = "Button10";
        if (Input.GetKeyDown(KeyCode.JoystickButton11))
            lastControllerButton = "Button11";
        if (Input.GetKeyDown(KeyCode.JoystickButton12))
            lastControllerButton = "Button12";
        if (Input.GetKeyDown(KeyCode.JoystickButton13))
            lastControllerButton = "Button13";
        if (Input.GetKeyDown(KeyCode.JoystickButton14))
            lastControllerButton = "Button14";
        if (Input.GetKeyDown(KeyCode.JoystickButton15))
            lastControllerButton = "Button15";
        if (Input.GetKeyDown(KeyCode.JoystickButton16))
            lastControllerButton = "Button16";
        if (Input.GetKeyDown(KeyCode.JoystickButton17))
            lastControllerButton = "Button17";
        if (Input.GetKeyDown(KeyCode.JoystickButton18))
            lastControllerButton = "Button18";
        if (Input.GetKeyDown(KeyCode.JoystickButton19))
            lastControllerButton = "Button19";

        // The menu is frozen while the music system initialises, for example after Start sends the
        // player to the startup scene.
        if (!MusicControl.initializing)
        {
            if (JSONPlayerPrefs.HasKey("buildingsCompleted"))
            {
                // Saved progress is zero-based, and one is added for display.
                loadedBuilding = JSONPlayerPrefs.GetInt("buildingsCompleted") + 1;
                loadedFloor = JSONPlayerPrefs.GetInt("currentFloor") + 1;
            }

            if (cTitle >= titleBars.Length)
                cTitle = 0;

            titleBar.m_text = titleBars[cTitle];

            if (AlphaVersionControl.demoVersion)
                demoDisplay.m_alpha = 1;
            else
                demoDisplay.m_alpha = 0;

            int i;
            float percent, val;

            SubMenuItem item;

            CustomSlider c = null;

            blindGUIText[] texArray;
            blindGUIText txt = null;
            blindGUIText txt2 = null;
            blindGUIButton button;

            blindGUIParentElement parentElement;

            int skipsNeeded;

            // Outside the story state the story window is told to close every frame.
            if (menuState != "story")
                StoryWindowControl.closeStories = true;

            // The title slides in only on the main screen with no transition pending, and slides
            // back out otherwise.
            if (menuState == "main" && TransitionControl.transitionAction == string.Empty)
                titleEnterTimer += Time.deltaTime * menuTimeScale;
            else
                titleEnterTimer -= Time.deltaTime * menuTimeScale;

            if (titleEnterTimer < 0)
                titleEnterTimer = 0;
            if (titleEnterTimer > 4)
                titleEnterTimer = 4;

            // The title waits 1.5 seconds, then eases in over the next 2.5; at the 4-second clamp
            // it rests at y 10 with alpha 1.
            if (titleEnterTimer > 1.5f)
                percent = (titleEnterTimer - 1.5f) / 2.5f;
            else
                percent = 0;

            val = menuAnimationCurve.Evaluate(percent);

            titleBar.m_offset.y = -200 + 210 * val;
            titleBar.m_alpha = -0.3f + 1.3f * val;


            // The entry animation runs until its timer passes 4. Each button starts 0.2 seconds
            // after the one before and takes 1.7 seconds. The final y stacks buttons 100 apart,
            // ending at 20 for the last; with five buttons the first rests at 420.
            if (menuEnterTimer <= 4)
            {
                menuEnterTimer += Time.deltaTime * menuTimeScale;

                for (i = 0; i < unlockedButtons.Count; i += 1)
                {
                    percent = (menuEnterTimer - 1 - i * 0.2f) / 1.7f;
                    val = menuAnimationCurve.Evaluate(percent);
                    unlockedButtons[i].m_offset.y = -150 + (170 + (unlockedButtons.Count - 1) * 100 - i * 100) * val;
                    if (menuState == "main")
                        unlockedButtons[i].m_offset.x = 20;
                }

                // While the back button is still up, it is pushed left to x -400 within the first
                // half second, using a fourth-power ease.
                if (backButton.m_offset.y > -90)
                {
                    val = menuEnterTimer * 2;
                    if (val < 0)
                        val = 0;
                    if (val > 1)
                        val = 1;
                    val = Mathf.Pow(val, 4f);
                    backButton.m_offset.x = Mathf.Lerp(0, -400, val);
                }
            }

            // The exit animation runs for 4 seconds after leaving the main screen, and keeps
            // running while a picker exists so the back button can track the picker's fade.
            if ((menuState != "main" && menuExitTimer < 4) || cPicker != null)
            {
                menuExitTimer += Time.deltaTime * menuTimeScale;

                for (i = 0; i < unlockedButtons.Count; i += 1)
                {
                    // The clicked button leaves first and each neighbour 0.2 seconds later per
                    // step of distance. An eased value of 1 keeps x at 20 and 0 moves it to -600.
                    percent = 1 - (menuExitTimer - Mathf.Abs(i - cMainButton) * 0.2f) / 1.5f;
                    val = menuAnimationCurve.Evaluate(percent);
                    unlockedButtons[i].m_offset.x = -600 + val * 620;
                }
                // The back button waits 2 seconds and is then smoothstepped up to y 10. While a
                // picker is open it is held back by the picker's alpha, so it stays hidden while
                // the picker is fully visible.
                if (cPicker == null)
                    val = menuExitTimer - 2;
                else
                    val = Mathf.Min(menuExitTimer - 2, 1 - ((blindGUITexturedContainer)cPicker.GetComponent(typeof(blindGUITexturedContainer))).m_alpha);
                if (val < 0)
                    val = 0;
                if (val > 1)
                    val = 1;

                val = 3 * val * val - 2 * val * val * val;

                backButton.m_offset.y = Mathf.Lerp(-150, 10, val);
                backButton.m_offset.x = 0;

                // Once the back button is past halfway and no picker is open, it becomes the
                // controller's back target, unless a popup row ("Challenge List Button") or the
                // options back button already holds that role.
                if (val > 0.5f && !pickerOpen)
                {
                    if (MenuControllerControl.backButton == null)
                    {
                        MenuControllerControl.backButton = backButton;
                        MenuControllerControl.AddButton(backButton);
                    }
                    else
                    {
                        if (MenuControllerControl.backButton.gameObject.name != "Challenge List Button" && MenuControllerControl.backButton.gameObject.name != "Options Back Button")
                        {
                            MenuControllerControl.backButton = backButton;
                            MenuControllerControl.AddButton(backButton);
                        }
                    }
                }
            }


            // Each submenu is built only when the current row list is empty, so building happens
            // once per visit; the main-state branch below empties the list again.
            if (menuState == "campaign")
            {
                if (subMenuItems.Count == 0)
                {
                    item = new SubMenuItem();
                    item.type = "title";
                    item.gameObject = (GameObject)GameObject.Instantiate(titleSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_text = "CAMPAIGN";
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    item = new SubMenuItem();
                    item.type = "title";
                    item.gameObject = (GameObject)GameObject.Instantiate(titleSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_text = string.Empty;
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    // Save-slot keys use an "SG_" prefix and are read from PlayerPrefs, not
                    // JSONPlayerPrefs. The stored values are zero-based and shown with one added.
                    if(PlayerPrefs.HasKey("SavedGameExists"))
                    {
                        int savedBuilding = PlayerPrefs.GetInt("SG_buildingsCompleted") + 1;
                        int savedFloor = PlayerPrefs.GetInt("SG_currentFloor") + 1;

                        item = new SubMenuItem();
                        item.type = "text";
                        item.gameObject = (GameObject)GameObject.Instantiate(textSubItemPrefab, Vector3.zero, Quaternion.identity);
                        txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                        txt2.m_text = "Continue from\nBuilding " + savedBuilding + ", Floor " + savedFloor + "...";
                        txt2.m_offset.y = -150;
                        item.Apply();
                        subMenuItems.Add(item);

                        item = new SubMenuItem();
                        item.type = "button";
                        item.gameObject = (GameObject)GameObject.Instantiate(buttonSubItemPrefab, Vector3.zero, Quaternion.identity);
                        continueButton = button = (blindGUIButton)item.gameObject.GetComponent(typeof(blindGUIButton));
                        button.m_offset.y = -150;
                        button.m_buttonClickDelegate = SubClickDelegate;
                        MenuControllerControl.AddButton(button);
                        item.Apply();
                        subMenuItems.Add(item);

                        item = new SubMenuItem();
                        item.type = "title";
                        item.gameObject = (GameObject)GameObject.Instantiate(titleSubItemPrefab, Vector3.zero, Quaternion.identity);
                        txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                        txt2.m_text = string.Empty;
                        txt2.m_offset.y = -150;
                        item.Apply();
                        subMenuItems.Add(item);

                        item = new SubMenuItem();
                        item.type = "text";
                        item.gameObject = (GameObject)GameObject.Instantiate(textSubItemPrefab, Vector3.zero, Quaternion.identity);
                        txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                        txt2.m_text = "OR";
                        txt2.m_offset.y = -150;
                        item.Apply();
                        subMenuItems.Add(item);

                        item = new SubMenuItem();
                        item.type = "text";
                        item.gameObject = (GameObject)GameObject.Instantiate(textSubItemPrefab, Vector3.zero, Quaternion.identity);
                        txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                        txt2.m_text = string.Empty;
                        txt2.m_offset.y = -150;
                        item.Apply();
                        subMenuItems.Add(item);
                    }

                    item = new SubMenuItem();
                    item.type = "text";
                    item.gameObject = (GameObject)GameObject.Instantiate(textSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_text = "Start over...";
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    // The difficulty slider appears only after a higher difficulty is unlocked;
                    // its top is capped at that unlock level times 100, at most 100 percent.
                    if (UnlockControl.GetCampaignDifficulty() > 0)
                    {
                        item = new SubMenuItem();
                        item.type = "slider";
                        item.gameObject = (GameObject)GameObject.Instantiate(sliderSubItemPrefab, Vector3.zero, Quaternion.identity);
                        item.Apply();

                        c = new CustomSlider();
                        c.mySubItem = item;
                        c.Setup();

                        c.minValue = 0;
                        c.maxValue = Mathf.Min(100, UnlockControl.GetCampaignDifficulty() * 100);
                        c.percentage = true;
                        c.forceInteger = true;
                        txt2 = c.titleDisplay;
                        txt2.m_text = "Difficulty";
                        txt2.m_offset.y = -150;

                        c.handle.m_buttonClickDelegate = SliderClickDelegate;

                        c.name = "difficulty";
                        subMenuItems.Add(item);
                        sliders.Add(c);
                    }

                    item = new SubMenuItem();
                    item.type = "title";
                    item.gameObject = (GameObject)GameObject.Instantiate(titleSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_text = string.Empty;
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    item = new SubMenuItem();
                    item.type = "button";
                    item.gameObject = (GameObject)GameObject.Instantiate(buttonSubItemPrefab, Vector3.zero, Quaternion.identity);
                    goButton = button = (blindGUIButton)item.gameObject.GetComponent(typeof(blindGUIButton));
                    button.m_offset.y = -150;
                    button.m_buttonClickDelegate = SubClickDelegate;
                    MenuControllerControl.AddButton(button);
                    item.Apply();
                    subMenuItems.Add(item);
                    // c was set only inside the matching condition above, so this check keeps c
                    // non-null when its bar is registered.
                    if (UnlockControl.GetCampaignDifficulty() > 0)
                        MenuControllerControl.AddButton(c.barDisplay);

                    ((blindGUILayer)subMenuLayer.GetComponent(typeof(blindGUILayer))).UpdateLayout();

                    // Places the new handles at the stored settings before the first frame they
                    // are seen.
                    SetupSliders();
                }
                else
                {
                    // On later frames only the heading is refreshed, so the campaign-type label
                    // follows the current flags.
                    if (LevelControl.infiniteCampaign && !AlphaVersionControl.alphaVersion && !AlphaVersionControl.demoVersion)
                        ((blindGUIText)subMenuItems[0].gameObject.GetComponent(typeof(blindGUIText))).m_text = "Infinite Campaign";
                    else
                        ((blindGUIText)subMenuItems[0].gameObject.GetComponent(typeof(blindGUIText))).m_text = "Campaign";
                }
            }
            else if (menuState == "operations")
            {
                if (subMenuItems.Count == 0)
                {
                    challengeButtons = new List<blindGUIButton>();

                    item = new SubMenuItem();
                    item.type = "title";
                    item.gameObject = (GameObject)GameObject.Instantiate(titleSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_text = "OPERATIONS";
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    item = new SubMenuItem();
                    item.type = "text";
                    item.gameObject = (GameObject)GameObject.Instantiate(textSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_text = string.Empty;
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);


                    skipsNeeded = 0;
                    int operationsUnlocked = 0;

                    // skipsNeeded is read on every pass, so setting it inside the loop adds one
                    // more row: the "A Prize" row once 15 operations are unlocked.
                    for (i = 0; i < ChallengeControl.allOperations.Count + skipsNeeded; i += 1)
                    {
                        item = new SubMenuItem();
                        item.type = "text";
                        item.gameObject = (GameObject)GameObject.Instantiate(challengeSubItemPrefab, Vector3.zero, Quaternion.identity);

                        texArray = item.gameObject.GetComponentsInChildren<blindGUIText>();

                        // The label on the row's root object goes to txt2 and the other child
                        // label to txt; colours are set on txt, while both get the same text.
                        for (int o = 0; o < texArray.Length; o += 1)
                        {
                            if (texArray[o].gameObject == item.gameObject)
                                txt2 = texArray[o];
                            else
                                txt = texArray[o];
                        }

                        if (i < ChallengeControl.allOperations.Count)
                        {
                            if (UnlockControl.IsOperationUnlocked(i))
                            {
                                operationsUnlocked += 1;
                                if(operationsUnlocked == 15)
                                    skipsNeeded = 1;
                                // The achievement call is repeated for every unlocked operation
                                // each time this list is built.
                                SteamAPIControl.UnlockAchievement("OPERATION_" + i);

                                txt2.m_text = (i + 1) + ". " + ChallengeControl.allOperations[i].title;
                                if (ChallengeControl.allOperations[i].highScore == -1)
                                    txt.m_fontColor = incompleteOperationColor;
                            }
                            else
                            {
                                txt2.m_text = (i + 1) + ".  ???";
                                txt.m_fontColor = unavailableChallengeColor;
                            }
                        }
                        else
                        {
                            txt2.m_text = "A Prize";
                        }
                        txt.m_text = txt2.m_text;
                        txt2.m_offset.y = -150;

                        // The row index doubles as the slot in the shared label arrays and in
                        // challengeButtons, which is how popups find and restore labels by index.
                        buttonTexts[i] = txt2;
                        buttonTexts2[i] = txt;
                        buttonTextStrings[i] = txt2.m_text;
                        challengeButtons.Add((blindGUIButton)((blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText))).gameObject.GetComponentInChildren(typeof(blindGUIButton)));
                        challengeButtons[i].m_buttonClickDelegate = OperationsClick;
                        MenuControllerControl.AddButton(challengeButtons[i]);
                        // The controller starts on the row of the selected operation; the extra
                        // prize row is excluded by the index check.
                        if(i < ChallengeControl.allOperations.Count && ChallengeControl.selectedOperation == ChallengeControl.allOperations[i])
                            MenuControllerControl.selectedButton = i;

                        item.Apply();
                        subMenuItems.Add(item);
                    }

                    ((blindGUILayer)subMenuLayer.GetComponent(typeof(blindGUILayer))).UpdateLayout();
                }
            }
            else if (menuState == "challenges")
            {
                if (subMenuItems.Count == 0)
                {
                    challengeButtons = new List<blindGUIButton>();

                    item = new SubMenuItem();
                    item.type = "title";
                    item.gameObject = (GameObject)GameObject.Instantiate(titleSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_text = "CHALLENGES";
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    item = new SubMenuItem();
                    item.type = "text";
                    item.gameObject = (GameObject)GameObject.Instantiate(textSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_text = string.Empty;
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);


                    // One extra row is added when the force-unlock key exists outside the demo, or
                    // during the loop once 20 challenges have a recorded time.
                    skipsNeeded = 0;
                    if (JSONPlayerPrefs.HasKey("Force Unlock Text Game") && !AlphaVersionControl.demoVersion)
                        skipsNeeded = 1;
                    int challengesUnlocked = 0;

                    for (i = 0; i < ChallengeControl.allChallenges.Count + skipsNeeded; i += 1)
                    {
                        item = new SubMenuItem();
                        item.type = "text";
                        item.gameObject = (GameObject)GameObject.Instantiate(challengeSubItemPrefab, Vector3.zero, Quaternion.identity);

                        texArray = item.gameObject.GetComponentsInChildren<blindGUIText>();

                        for (int o = 0; o < texArray.Length; o += 1)
                        {
                            if (texArray[o].gameObject == item.gameObject)
                                txt2 = texArray[o];
                            else
                                txt = texArray[o];
                        }

                        // txt2 is taken again from the root object, which the loop above has
                        // already found.
                        txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                        txt2.m_offset.y = -150;
                        challengeButtons.Add((blindGUIButton)((blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText))).gameObject.GetComponentInChildren(typeof(blindGUIButton)));
                        challengeButtons[i].m_buttonClickDelegate = ChallengeClick;

                        // Unlocked rows show their title; the completion counter rises only for
                        // challenges with a recorded time.
                        if (i < UnlockControl.GetUnlockedChallenges())
                        {
                            txt2.m_text = (i + 1) + ". " + ChallengeControl.allChallenges[i].title;
                            if (ChallengeControl.allChallenges[i].fastestTime > 999990)
                                txt.m_fontColor = incompleteChallengeColor;
                            else
                            {
                                challengesUnlocked += 1;
                                if (challengesUnlocked == 20)
                                    skipsNeeded = 1;
                            }

                            if (ChallengeControl.selectedChallenge == ChallengeControl.allChallenges[i])
                                MenuControllerControl.selectedButton = i;
                        }
                        else if (i < ChallengeControl.allChallenges.Count)
                        {
                            txt2.m_text = (i + 1) + ". ???";
                            txt.m_fontColor = unavailableChallengeColor;
                        }
                        else
                        {
                            string[] suffixes = new string[] { "Something Else", "A Sizeable Bonus", "A Special Prize", "A Present Just For You", "An Extra Surprise" };
                            // The bonus row is numbered 21 whatever the challenge count, gets a
                            // random suffix, and is tagged with z 777 so ChallengeClick treats it
                            // specially.
                            txt2.m_text = "21. " + suffixes[UnityEngine.Random.Range(0, suffixes.Length)];
                            txt.m_fontColor = incompleteOperationColor;
                            challengeButtons[i].z = 777;
                        }
                        txt.m_text = txt2.m_text;
                        buttonTexts[i] = txt2;
                        buttonTexts2[i] = txt;
                        buttonTextStrings[i] = txt2.m_text;
                        
                        MenuControllerControl.AddButton(challengeButtons[i]);

                        item.Apply();
                        subMenuItems.Add(item);
                    }

                    ((blindGUILayer)subMenuLayer.GetComponent(typeof(blindGUILayer))).UpdateLayout();
                }
                else
                {
                    // On later frames the heading follows alternateChallenges.
                    if (alternateChallenges && !AlphaVersionControl.alphaVersion)
                        ((blindGUIText)subMenuItems[0].gameObject.GetComponent(typeof(blindGUIText))).m_text = "Challenges:  The B-Sides";
                    else
                        ((blindGUIText)subMenuItems[0].gameObject.GetComponent(typeof(blindGUIText))).m_text = "Challenges";
                }
            }
            else if (menuState == "custom")
            {
                // The custom screen copies its widgets back into the static fields every frame, so
                // they survive leaving the screen or reloading the scene.
                customTitleValue = titleBox.m_text;

                enemySelectText.m_text = "SELECT ENEMIES (" + customEnemyValue.Length + ")";
                itemSelectText.m_text = "SELECT ITEMS (" + customItemValue.Length + ")";

                infiniteChargeValue = infiniteChargeBox.m_pushed;
                infiniteSprintValue = infiniteSprintBox.m_pushed;
                infiniteScanValue = infiniteScannerBox.m_pushed;

                // The custom layer fades in only while no picker covers it.
                if (!pickerOpen)
                    customLevelTimer += Time.deltaTime;

                // The custom controls are rebuilt whenever the list is empty and no picker is
                // open, which covers both the first visit and a picker just closing. The layer's
                // own buttons are registered for controller navigation each time.
                if (subMenuItems.Count == 0 && !pickerOpen)
                {
                    titleBoxButton.m_enabled = false;
                    MenuControllerControl.AddButton(enemySelectButton);
                    MenuControllerControl.AddButton(itemSelectButton);
                    MenuControllerControl.AddButton(drawMapButton);
                    // The delete-map button is shown and wired only when a map exists; otherwise
                    // it stays invisible.
                    if (customMapValue != string.Empty)
                    {
                        MenuControllerControl.AddButton(deleteMapButton);
                        deleteMapButton.m_buttonClickDelegate = PickerClick;
                        deleteMapButton.m_alpha = 1;
                    }
                    else
                        deleteMapButton.m_alpha = 0;
                    MenuControllerControl.AddButton(infiniteChargeBox);
                    MenuControllerControl.AddButton(infiniteSprintBox);
                    MenuControllerControl.AddButton(infiniteScannerBox);
                    enemySelectButton.m_buttonClickDelegate = PickerClick;
                    itemSelectButton.m_buttonClickDelegate = PickerClick;
                    drawMapButton.m_buttonClickDelegate = PickerClick;
                    titleBoxButton.m_buttonClickDelegate = SubClickDelegate;

                    item = new SubMenuItem();
                    item.type = "slider";
                    item.gameObject = (GameObject)GameObject.Instantiate(sliderSubItemPrefab, Vector3.zero, Quaternion.identity);
                    item.Apply();

                    c = new CustomSlider();
                    c.mySubItem = item;
                    c.Setup();

                    // Room width and length both run from 10 to 50 and feed MakeLevel when the
                    // level starts.
                    c.name = "width";
                    c.minValue = 10;
                    c.maxValue = 50;
                    c.forceInteger = true;
                    txt = c.titleDisplay;
                    txt.m_text = "Room width";
                    txt.m_offset.y = -150;

                    c.handle.m_buttonClickDelegate = SliderClickDelegate;
                    subMenuItems.Add(item);
                    sliders.Add(c);
                    MenuControllerControl.AddButton(c.barDisplay);

                    item = new SubMenuItem();
                    item.type = "slider";
                    item.gameObject = (GameObject)GameObject.Instantiate(sliderSubItemPrefab, Vector3.zero, Quaternion.identity);
                    item.Apply();

                    c = new CustomSlider();
                    c.mySubItem = item;
                    c.Setup();

                    c.name = "height";
                    c.minValue = 10;
                    c.maxValue = 50;
                    c.forceInteger = true;
                    txt = c.titleDisplay;
                    txt.m_text = "Room length";
                    txt.m_offset.y = -150;

                    c.handle.m_buttonClickDelegate = SliderClickDelegate;
                    subMenuItems.Add(item);
                    sliders.Add(c);
                    MenuControllerControl.AddButton(c.barDisplay);

                    item = new SubMenuItem();
                    item.type = "slider";
                    item.gameObject = (GameObject)GameObject.Instantiate(sliderSubItemPrefab, Vector3.zero, Quaternion.identity);
                    item.Apply();

                    c = new CustomSlider();
                    c.mySubItem = item;
                    c.Setup();

                    // Objective runs 0..2, and its display text becomes None, Sequence or Tag.
                    c.name = "objective";
                    c.minValue = 0;
                    c.maxValue = 2;
                    c.forceInteger = true;
                    txt = c.titleDisplay;
                    txt.m_text = "Objective";
                    txt.m_offset.y = -150;

                    c.handle.m_buttonClickDelegate = SliderClickDelegate;
                    subMenuItems.Add(item);
                    sliders.Add(c);
                    MenuControllerControl.AddButton(c.barDisplay);

                    item = new SubMenuItem();
                    item.type = "slider";
                    item.gameObject = (GameObject)GameObject.Instantiate(sliderSubItemPrefab, Vector3.zero, Quaternion.identity);
                    item.Apply();

                    c = new CustomSlider();
                    c.mySubItem = item;
                    c.Setup();

                    c.name = "objectSpawn";
                    c.minValue = 0;
                    c.maxValue = 100;
                    c.forceInteger = true;
                    c.percentage = true;
                    txt = c.titleDisplay;
                    txt.m_text = "Furniture";
                    txt.m_offset.y = -150;

                    c.handle.m_buttonClickDelegate = SliderClickDelegate;
                    subMenuItems.Add(item);
                    sliders.Add(c);
                    MenuControllerControl.AddButton(c.barDisplay);

                    item = new SubMenuItem();
                    item.type = "slider";
                    item.gameObject = (GameObject)GameObject.Instantiate(sliderSubItemPrefab, Vector3.zero, Quaternion.identity);
                    item.Apply();

                    c = new CustomSlider();
                    c.mySubItem = item;
                    c.Setup();

                    // Walls run from -1 ("Auto") to 15; with a custom map the value shows as
                    // "Custom".
                    c.name = "wallMultiplier";
                    c.minValue = -1;
                    c.maxValue = 15;
                    c.multiplier = true;
                    c.forceInteger = true;
                    c.percentage = false;
                    txt = c.titleDisplay;
                    txt.m_text = "Walls";
                    txt.m_offset.y = -150;

                    c.handle.m_buttonClickDelegate = SliderClickDelegate;
                    subMenuItems.Add(item);
                    sliders.Add(c);
                    MenuControllerControl.AddButton(c.barDisplay);

                    item = new SubMenuItem();
                    item.type = "slider";
                    item.gameObject = (GameObject)GameObject.Instantiate(sliderSubItemPrefab, Vector3.zero, Quaternion.identity);
                    item.Apply();

                    c = new CustomSlider();
                    c.mySubItem = item;
                    c.Setup();

                    // Starting health runs 1 to 200 percent, so it can never be set to zero.
                    c.name = "health";
                    c.minValue = 1;
                    c.maxValue = 200;
                    c.forceInteger = true;
                    c.percentage = true;
                    txt = c.titleDisplay;
                    txt.m_text = "Starting Health";
                    txt.m_offset.y = -150;

                    c.handle.m_buttonClickDelegate = SliderClickDelegate;
                    subMenuItems.Add(item);
                    sliders.Add(c);
                    MenuControllerControl.AddButton(c.barDisplay);

                    item = new SubMenuItem();
                    item.type = "slider";
                    item.gameObject = (GameObject)GameObject.Instantiate(sliderSubItemPrefab, Vector3.zero, Quaternion.identity);
                    item.Apply();

                    c = new CustomSlider();
                    c.mySubItem = item;
                    c.Setup();

                    c.name = "inventorySlots";
                    c.minValue = 0;
                    c.maxValue = 5;
                    c.forceInteger = true;
                    c.percentage = false;
                    txt = c.titleDisplay;
                    txt.m_text = "Inventory Size";
                    txt.m_offset.y = -150;

                    c.handle.m_buttonClickDelegate = SliderClickDelegate;
                    subMenuItems.Add(item);
                    sliders.Add(c);
                    MenuControllerControl.AddButton(c.barDisplay);

                    item = new SubMenuItem();
                    item.type = "slider";
                    item.gameObject = (GameObject)GameObject.Instantiate(sliderSubItemPrefab, Vector3.zero, Quaternion.identity);
                    item.Apply();

                    c = new CustomSlider();
                    c.mySubItem = item;
                    c.Setup();

                    c.name = "burglary";
                    c.minValue = 0;
                    c.maxValue = 100;
                    c.forceInteger = true;
                    c.percentage = true;
                    txt = c.titleDisplay;
                    txt.m_text = "Burglary Goal";
                    txt.m_offset.y = -150;

                    c.handle.m_buttonClickDelegate = SliderClickDelegate;
                    subMenuItems.Add(item);
                    sliders.Add(c);
                    MenuControllerControl.AddButton(c.barDisplay);

                    item = new SubMenuItem();
                    item.type = "slider";
                    item.gameObject = (GameObject)GameObject.Instantiate(sliderSubItemPrefab, Vector3.zero, Quaternion.identity);
                    item.Apply();

                    c = new CustomSlider();
                    c.mySubItem = item;
                    c.Setup();

                    c.name = "healthPacks";
                    c.minValue = 0;
                    c.maxValue = 7;
                    c.forceInteger = true;
                    txt = c.titleDisplay;
                    txt.m_text = "Health Packs";
                    txt.m_offset.y = -150;

                    c.handle.m_buttonClickDelegate = SliderClickDelegate;
                    subMenuItems.Add(item);
                    sliders.Add(c);
                    MenuControllerControl.AddButton(c.barDisplay);

                    item = new SubMenuItem();
                    item.type = "button";
                    item.gameObject = (GameObject)GameObject.Instantiate(customButtonSubItemPrefab, Vector3.zero, Quaternion.identity);
                    goButton = button = (blindGUIButton)item.gameObject.GetComponent(typeof(blindGUIButton));
                    button.m_offset.y = -150;
                    button.m_buttonClickDelegate = SubClickDelegate;
                    MenuControllerControl.AddButton(button);
                    item.Apply();

                    // The import/export button is the first child of the go-button row and is
                    // handled by PickerClick like the other tools.
                    IOButton = button = (blindGUIButton)item.gameObject.transform.GetChild(0).GetComponent(typeof(blindGUIButton));
                    button.m_buttonClickDelegate = PickerClick;
                    MenuControllerControl.AddButton(button);

                    subMenuItems.Add(item);
                    ((blindGUILayer)subMenuLayer.GetComponent(typeof(blindGUILayer))).UpdateLayout();
                    SetupSliders();
                }
            }
            else if (menuState == "credits")
            {
                // Credits are static rows built once per visit with set text sizes; they have no
                // buttons.
                if (subMenuItems.Count == 0)
                {
                    item = new SubMenuItem();
                    item.type = "title";
                    item.gameObject = (GameObject)GameObject.Instantiate(titleSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_text = string.Empty;
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    item = new SubMenuItem();
                    item.type = "title";
                    item.gameObject = (GameObject)GameObject.Instantiate(titleSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_text = "A game by Jordan Vale";
                    txt2.m_scale = 0.6f;
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    item = new SubMenuItem();
                    item.type = "title";
                    item.gameObject = (GameObject)GameObject.Instantiate(titleSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_text = "With audio by Casey Holt";
                    txt2.m_scale = 0.6f;
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    item = new SubMenuItem();
                    item.type = "text";
                    item.gameObject = (GameObject)GameObject.Instantiate(textSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_text = string.Empty;
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    item = new SubMenuItem();
                    item.type = "text";
                    item.gameObject = (GameObject)GameObject.Instantiate(textSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_text = string.Empty;
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    item = new SubMenuItem();
                    item.type = "title";
                    item.gameObject = (GameObject)GameObject.Instantiate(titleSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_scale = 0.6f;
                    txt2.m_text = "Voices";
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    item = new SubMenuItem();
                    item.type = "title";
                    item.gameObject = (GameObject)GameObject.Instantiate(titleSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_scale = 0.4f;
                    txt2.m_text = "Robin Ashby (The Villain)";
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    item = new SubMenuItem();
                    item.type = "title";
                    item.gameObject = (GameObject)GameObject.Instantiate(titleSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_scale = 0.4f;
                    txt2.m_text = "Morgan Trent (The Designer)";
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    item = new SubMenuItem();
                    item.type = "title";
                    item.gameObject = (GameObject)GameObject.Instantiate(titleSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_scale = 0.4f;
                    txt2.m_text = "Alex Penrow (The Reviewer)";
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    item = new SubMenuItem();
                    item.type = "title";
                    item.gameObject = (GameObject)GameObject.Instantiate(titleSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_scale = 0.4f;
                    txt2.m_text = "Taylor Brisk (The Manager)";
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    item = new SubMenuItem();
                    item.type = "title";
                    item.gameObject = (GameObject)GameObject.Instantiate(titleSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_scale = 0.4f;
                    txt2.m_text = string.Empty;
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    item = new SubMenuItem();
                    item.type = "title";
                    item.gameObject = (GameObject)GameObject.Instantiate(titleSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_scale = 0.4f;
                    txt2.m_text = "with Jamie Larkin (CRTs), Drew Calder (R&D),";
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    item = new SubMenuItem();
                    item.type = "title";
                    item.gameObject = (GameObject)GameObject.Instantiate(titleSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_scale = 0.4f;
                    txt2.m_text = "and Riley Dunmore (Elevators)";
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    item = new SubMenuItem();
                    item.type = "text";
                    item.gameObject = (GameObject)GameObject.Instantiate(textSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_text = string.Empty;
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    item = new SubMenuItem();
                    item.type = "text";
                    item.gameObject = (GameObject)GameObject.Instantiate(textSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_text = string.Empty;
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    item = new SubMenuItem();
                    item.type = "title";
                    item.gameObject = (GameObject)GameObject.Instantiate(titleSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_scale = 0.65f;
                    txt2.m_text = "Special Thanks";
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    item = new SubMenuItem();
                    item.type = "title";
                    item.gameObject = (GameObject)GameObject.Instantiate(titleSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_scale = 0.5f;
                    txt2.m_text = "Sample Publishing";
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    item = new SubMenuItem();
                    item.type = "title";
                    item.gameObject = (GameObject)GameObject.Instantiate(titleSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_scale = 0.5f;
                    txt2.m_text = "Unity3D";
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    item = new SubMenuItem();
                    item.type = "title";
                    item.gameObject = (GameObject)GameObject.Instantiate(titleSubItemPrefab, Vector3.zero, Quaternion.identity);
                    txt2 = (blindGUIText)item.gameObject.GetComponent(typeof(blindGUIText));
                    txt2.m_scale = 0.5f;
                    txt2.m_text = "Friendly Game Studio";
                    txt2.m_offset.y = -150;
                    item.Apply();
                    subMenuItems.Add(item);

                    ((blindGUILayer)subMenuLayer.GetComponent(typeof(blindGUILayer))).UpdateLayout();
                }
            }

            if (subMenuItems.Count > 0)
            {
                
                // Returning to the main screen, or opening a picker, moves every row to the exit
                // list. i never changes here, so each pass takes index 0 until the list is empty.
                // The slider list is dropped too.
                if (menuState == "main" || pickerOpen)
                {
                    sliders = new List<CustomSlider>();
                    for (i = 0; i < subMenuItems.Count; i -= i - i)
                    {
                        item = subMenuItems[i];
                        oldSubMenuItems.Add(item);
                        subMenuItems.RemoveAt(i);
                    }
                }
                else
                {
                    for (i = 0; i < subMenuItems.Count; i += 1)
                    {
                        item = subMenuItems[i];

                        parentElement = (blindGUIParentElement)item.gameObject.GetComponent(typeof(blindGUIParentElement));

                        // Challenge lists enter one and a half times faster than other submenus.
                        if (menuState != "challenges")
                            item.enterTimer = item.enterTimer + Time.deltaTime * menuTimeScale;
                        else
                            item.enterTimer = item.enterTimer + Time.deltaTime * 1.5f * menuTimeScale;

                        // Each row starts 0.2 seconds after the one before and eases in over 1.5
                        // seconds, rising from -150 to rest at (count − index) × 55, or × 35 in
                        // the denser operation and challenge lists.
                        val = menuAnimationCurve.Evaluate((item.enterTimer - 0.2f * i) / 1.5f);

                        if (menuState != "challenges" && menuState != "operations")
                            parentElement.m_offset.y = -150 + (150 + subMenuItems.Count * 55 - i * 55) * val;
                        else
                        {
                            parentElement.m_offset.y = -150 + (150 + subMenuItems.Count * 35 - i * 35) * val;

                            // With a popup open, a row resting in the band from the popup's
                            // position to 320 above it has its button disabled and moved to y
                            // -1200, so it cannot be clicked through the popup; every other row's
                            // button is enabled at y 5.
                            if (cChallengePopup != null)
                            {
                                button = (blindGUIButton)item.gameObject.GetComponentInChildren(typeof(blindGUIButton));
                                if (button != null)
                                    if (parentElement.m_offset.y > cChallengePopup.myPosition)
                                        if (parentElement.m_offset.y < cChallengePopup.myPosition + 320)
                                        {
                                            button.m_enabled = false;
                                            button.m_offset.y = -1200;
                                        }
                                        else
                                        {
                                            button.m_enabled = true;
                                            button.m_offset.y = 5;
                                        }
                                    else
                                    {
                                        button.m_enabled = true;
                                        button.m_offset.y = 5;
                                    }
                            }
                            else
                            {
                                button = (blindGUIButton)item.gameObject.GetComponentInChildren(typeof(blindGUIButton));
                                if (button != null)
                                {
                                    button.m_enabled = true;
                                    button.m_offset.y = 5;
                                }
                            }
                        }
                    }
                }
            }

            // Outside the custom screen, or while a picker is open, the custom layer fades out.
            if (menuState != "custom" || pickerOpen)
                customLevelTimer -= Time.deltaTime;

            if (customLevelTimer > 1)
                customLevelTimer = 1;
            if (customLevelTimer < 0)
                customLevelTimer = 0;

            val = customLevelTimer;
            // Smoothstep easing: a timer of 0.5 gives 3(0.25) − 2(0.125) = 0.5, and the ends stay
            // at 0 and 1.
            val = 3 * val * val - 2 * val * val * val;

            customLevelLayer.m_alpha = val;

            if (oldSubMenuItems.Count > 0)
            {
                for (i = 0; i < oldSubMenuItems.Count; i += 1)
                {
                    item = oldSubMenuItems[i];

                    parentElement = (blindGUIParentElement)item.gameObject.GetComponent(typeof(blindGUIParentElement));

                    item.exitTimer = item.exitTimer + Time.deltaTime * menuTimeScale;

                    // Rows leave to x -1920, each delayed by 0.0015 seconds per unit of its y
                    // offset, so a row at y 300 starts 0.45 seconds later than one at 0. Slider
                    // rows are moved 30 further.
                    val = 1 - menuAnimationCurve.Evaluate(1 - (item.exitTimer - parentElement.m_offset.y * 0.0015f) / 2);
                    parentElement.m_offset.x = -1920 * val;

                    if (item.type == "slider")
                        parentElement.m_offset.x -= 30;

                    // After 4 seconds a row is destroyed and the index stepped back so the next
                    // row is not skipped.
                    if (item.exitTimer > 4)
                    {
                        GameObject.Destroy(item.gameObject);
                        oldSubMenuItems.RemoveAt(i);
                        i -= 1;
                    }
                }
            }

            bool good = true;

            // A slider moves from a mouse drag or, with no drag, from the controller's nudge. A
            // nudge counts only if its target is the handle of a slider in the current list.
            if (dragTarget != null || MenuControllerControl.nudgePower != 0)
            {
                blindGUIButton target = null;
                CustomSlider slider = null;
                float deltaMove = 0;

                if (MenuControllerControl.nudgePower == 0)
                {
                    target = dragTarget;
                    slider = dragSlider;
                    // Mouse movement is scaled to the 1920-wide layout and boosted by 1.3. On a
                    // 960-pixel screen, moving 50 pixels gives 50 × 2 × 1.3 = 130 units.
                    deltaMove = (Input.mousePosition.x - dragStart) * (1920f / Screen.width) * 1.3f;
                    target.m_offset.x = dragOffsetStart + deltaMove;
                }
                else
                {
                    good = false;
                    for (i = 0; i < sliders.Count; i += 1)
                    {
                        if (sliders[i].handle == MenuControllerControl.nudgeTarget)
                        {
                            slider = sliders[i];
                            good = true;
                            break;
                        }
                    }
                    if (good)
                    {
                        target = MenuControllerControl.nudgeTarget;

                        // A nudge moves 120 units per second of nudge power, using GodControl's
                        // real frame time when the menu runs inside the "game" scene.
                        deltaMove = MenuControllerControl.nudgePower * 120;
                        if (Application.loadedLevelName == "game")
                            deltaMove *= GodControl.realDeltaTime;
                        else
                            deltaMove *= Time.deltaTime;

                        target.m_offset.x += deltaMove;
                    }
                }
                if (good)
                {
                    string valCache = slider.valueDisplay.m_text;

                    // The handle is clamped to -150..150 and its position becomes the value. On
                    // the 10..50 width slider, x 0 gives 50 percent, which is 30.
                    if (target.m_offset.x < -150)
                        target.m_offset.x = -150;
                    if (target.m_offset.x > 150)
                        target.m_offset.x = 150;

                    percent = (target.m_offset.x + 150) / 300;

                    slider.currentValue = Mathf.Lerp(slider.minValue, slider.maxValue, percent);

                    string val2 = null;
                    if (slider.forceInteger)
                    {
                        slider.currentValue = Mathf.Round(slider.currentValue);
                        val2 = (slider.currentValue) + string.Empty;
                    }
                    else
                        val2 = (Mathf.Round(slider.currentValue * 100f) / 100f) + string.Empty;

                    if (slider.percentage)
                        val2 += "%";
                    if (slider.multiplier)
                    {
                        if (val2 == "-1")
                            val2 = "Auto";
                    }
                    if (slider.name == "wallMultiplier" && customMapValue != string.Empty)
                        val2 = "Custom";

                    slider.valueDisplay.m_text = val2;
                    
                    // The value is written back to the static setting named by the slider; percent
                    // sliders are stored as fractions.
                    if (slider.name == "width")
                        widthValue = (int)slider.currentValue;
                    else if (slider.name == "height")
                        heightValue = (int)slider.currentValue;
                    else if (slider.name == "enemies")
                        enemiesValue = (int)slider.currentValue;
                    else if (slider.name == "burglary")
                        burglaryValue = slider.currentValue / 100f;
                    else if (slider.name == "objectSpawn")
                        objectSpawnValue = slider.currentValue / 100f;
                    else if (slider.name == "wallMultiplier")
                        wallsValue = (int)slider.currentValue;
                    else if (slider.name == "targetGadgets")
                        targetGadgets = (int)slider.currentValue;
                    else if (slider.name == "difficulty")
                    {
                        difficultyValue = slider.currentValue / 100f;
                        if (difficultyNames.Length > 0)
                        {
                            // Difficulty shows a name instead of a number, using the same
                            // floor(value / 0.14) index as SetupSliders.
                            slider.valueDisplay.m_text = difficultyNames[(int)Mathf.Floor(difficultyValue / 0.14f)];
                            oldDifficulty = slider.valueDisplay.m_text;
                        }
                    }
                    else if (slider.name == "objective")
                    {
                        if (slider.currentValue == 0)
                            slider.valueDisplay.m_text = "None";
                        else if (slider.currentValue == 1)
                            slider.valueDisplay.m_text = "Sequence";
                        else if (slider.currentValue == 2)
                            slider.valueDisplay.m_text = "Tag";

                        objectiveValue = (int)slider.currentValue;
                    }
                    else if (slider.name == "health")
                        healthValue = (int)slider.currentValue;
                    else if (slider.name == "inventorySlots")
                        inventoryValue = (int)slider.currentValue;
                    else if (slider.name == "healthPacks")
                        healthPacksValue = (int)slider.currentValue;

                    // The tick plays only when the shown text changes and the previous tick has
                    // finished.
                    if (slider.valueDisplay.m_text != valCache && !sliderTickSound.isPlaying)
                    {
                        sliderTickSound.volume = AudioOptionsControl.soundsVolume;
                        sliderTickSound.Play();
                    }
                }
            }
            // Releasing the left mouse button ends the drag; the handle stays where it was left.
            if (dragTarget != null && Input.GetMouseButtonUp(0))
                dragTarget = null;

        }
    }
}
