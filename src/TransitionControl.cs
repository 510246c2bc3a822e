/*
 * Draws and drives a full-screen cover that fades in over one scene, loads the next scene, then
 * fades out again, with loading overlays drawn on top. The static fields let other code start a
 * transition: it sets transitionAction to a scene name (or "quit") and, if wanted, loadingText,
 * buildingCaption or showIntro. Update then raises transitionAlpha to 1 and loads that scene. In
 * the new scene Awake starts the cover at 1, and Update lowers it to 0, clears the captions and
 * picks the next clip pattern and protip. OnGUI redraws every frame from transitionAlpha, eased by
 * a smoothstep, adding a looping loading animation, a word-wrapped protip and generated caption
 * sentences.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class TransitionControl : MonoBehaviour
{
	/// <summary>
	/// When set, OnGUI builds and draws a random "wake up" sentence over the cover. Update clears
	/// it once a fade-out reaches zero.
	/// </summary>
	public static bool showIntro;
	public GUIStyle transitionStyle;
	public GUIStyle protipStyle;
	public GUIStyle introStyle;
	/// <summary>
	/// Phase of the loading animation in [0, 1). It is advanced from real time, so it loops once
	/// every three seconds even when timeScale is zero.
	/// </summary>
	public static float loadingTime;
	/// <summary>
	/// Cover amount: 0 leaves the scene fully visible and 1 covers it fully. Scene loads happen
	/// only once it reaches 1.
	/// </summary>
	public static float transitionAlpha;
	/// <summary>
	/// Alpha units per second. A fade-out also caps each frame's step at 1/30 second, so a long
	/// frame can't jump the cover open.
	/// </summary>
	public float transitionSpeed;
	/// <summary>
	/// Empty means the cover should fade out. Any other value is the scene name handed to
	/// LoadLevel, except "quit", which exits the application instead.
	/// </summary>
	public static string transitionAction;
	public GUIStyle konamiStyle;
	/// <summary>
	/// Opacity of a full-screen konamiStyle flash. Update fades it out at 2 per second after
	/// waiting one frame.
	/// </summary>
	public static float konamiAlpha;
	public Texture loadingAnimTexture;
	/// <summary>
	/// Static, so it survives scene loads: the tip shown while covering the old scene is still
	/// shown while uncovering the new one. A new one is picked only after a fade-out completes.
	/// </summary>
	public static Protip currentProtip;
	public static List<Protip> allProtips;
	/// <summary>
	/// Makes only the first Awake of the process treat the splash screen specially. Every later
	/// scene starts fully covered.
	/// </summary>
	public static bool firstLoadDone;
	/// <summary>
	/// Counts Update frames that ran with nothing initializing. Fading only starts once it passes
	/// 10, so the first 11 such frames of each scene keep the cover untouched.
	/// </summary>
	private int stalled = 0;
	/// <summary>
	/// Seconds the full cover has been held for a building caption. It is reset to zero when the
	/// held load fires.
	/// </summary>
	private float buildingPauseTimer = 0f;
	/// <summary>
	/// Picks the overlay: "loading" and "shuffling" show the animation and protip, and
	/// "Initializing..." prints itself. "goodbye" is swapped for a random farewell line in OnGUI.
	/// </summary>
	public static string loadingText = string.Empty;
	private bool konamiStalled = false;
	/// <summary>
	/// -1 means no caption. Values 0 to 5 choose sentence templates in OnGUI, and 0, 2 and 3 also
	/// make Update hold the full cover for 1.5 seconds before loading.
	/// </summary>
	public static int buildingCaption = -1;
	/// <summary>
	/// Caption text is built once and cached here, so OnGUI, which runs several times a frame,
	/// doesn't reroll it. Update empties it when a fade-out finishes.
	/// </summary>
	public static string cIntro = string.Empty;
	/// <summary>
	/// Zero means no sample has been taken yet. The first Update then measures a zero delta instead
	/// of the whole time since startup.
	/// </summary>
	private float previousTime = 0f;
	public Texture[] transitionClipTextures;
	public Material transitionClipMaterial;
	/// <summary>
	/// Awake always sets AlphaClip, so the SimpleFade branch in OnGUI only runs if this is changed
	/// elsewhere.
	/// </summary>
	private TransitionType transitionType;
	/// <summary>
	/// Index into transitionClipTextures chosen by PickTransition and used by OnGUI's clip draw.
	/// </summary>
	private int clipTextureIndex;
	/// <summary>
	/// How many textures Awake loads from Resources when none are assigned in the inspector.
	/// </summary>
	private int numberOfTransitionTextures = 5;


	/// <summary>
	/// Randomizes the look of the next AlphaClip cover: which clip texture, how much of it is
	/// sampled, whether it is mirrored, and a second tint. It is called from Awake and again each
	/// time a fade-out completes, so every transition can look different.
	/// </summary>
	public virtual void  PickTransition()
	{
		clipTextureIndex = UnityEngine.Random.Range(0, Extensions.get_length(transitionClipTextures));
		// Uniform zoom of the sampled window. A scale of 0.4 shows 40% of the texture stretched to
		// the screen, and 0.85 shows most of it.
		var cutoutSize = UnityEngine.Random.Range(0.4f, 0.85f) * Vector2.one;
		// The integer Range excludes its upper bound, so pattern is 0 to 3. It selects no flip, a
		// horizontal flip, a vertical flip or both.
		var pattern = UnityEngine.Random.Range(0, 4);
		if (pattern == 0)
		{
		}
		else if (pattern == 1)
		{
			cutoutSize.x = -cutoutSize.x;
		}
		else if (pattern == 2)
		{
			cutoutSize.y = -cutoutSize.y;
		}
		else if (pattern == 3)
		{
			cutoutSize.x = -cutoutSize.x;
			cutoutSize.y = -cutoutSize.y;
		}
		// Centers the sampled window on the texture middle. For a size of 0.6 the offset is 0.2,
		// so UVs 0.2 to 0.8 are sampled. With x flipped to -0.6 the offset x becomes 0.8, so
		// sampling runs from 0.8 back to 0.2 and the texture is mirrored around its center.
		transitionClipMaterial.mainTextureOffset = Vector3.one * 0.5f - (Vector3)(cutoutSize * 0.5f);
		transitionClipMaterial.mainTextureScale = cutoutSize;
		// _Color is a fixed grey. _ColorTwo gets each channel drawn separately from 0.4 to 0.5,
		// giving a slightly tinted grey.
		transitionClipMaterial.SetColor("_Color", new Color(0.6f,0.6f,0.6f));
		transitionClipMaterial.SetColor("_ColorTwo", new Color(UnityEngine.Random.Range(0.4f, 0.5f), UnityEngine.Random.Range(0.4f, 0.5f), UnityEngine.Random.Range(0.4f, 0.5f)));
		// Outside the splash preload, the style's background is dropped, so a full-screen Box
		// drawn with transitionStyle shows no background image.
		if (!SplashScreenControl.performingPreload)
		{
			transitionStyle.normal.background = null;
		}
	}

	/// <summary>
	/// Builds the list of tips whose CheckAvailability passes, then picks one uniformly. It runs on
	/// the first Awake when no tip is set and after each completed fade-out.
	/// </summary>
	public virtual void  PickProtip()
	{
		List<Protip> availableProtips = new List<Protip>();
		for (var i = 0; i < allProtips.Count; i++)
		{
			if (allProtips[i].CheckAvailability())
			{
				availableProtips.Add(allProtips[i]);
			}
		}
		// The integer Range excludes its upper bound, so the index always stays inside the
		// filtered list.
		var index = UnityEngine.Random.Range(0, availableProtips.Count);
		currentProtip = availableProtips[index];
	}
	/// <summary>
	/// Sets up styles, the tip pool, the starting cover level and the clip textures for this scene.
	/// It must run before Update and OnGUI, since both read currentProtip and
	/// transitionClipTextures.
	/// </summary>
	public virtual void  Awake()
	{
		transitionType = TransitionType.AlphaClip;
		// The protip text reuses the transition font and is anchored to the lower right. Rich text
		// must be on for the color and size tags OnGUI wraps around the tip heading.
		protipStyle.font = transitionStyle.font;
		protipStyle.normal.textColor = Color.white;
		protipStyle.alignment = TextAnchor.LowerRight;
		protipStyle.richText = true;
		// The list is static but rebuilt on every Awake, so the conditional tips below reflect
		// settings as of this scene load.
		allProtips = new List<Protip>();
		allProtips.Add(new Protip("Supered-Villains", "Each trap type has at least one level of Super Mode..."));
		allProtips.Add(new Protip("Superbomb", "Sensor Bombs enter Super Mode when struck by a Laser..."));
		allProtips.Add(new Protip("Forbidden Technique", "Teleport+ has a hidden extra power that helps greatly in later Campaign levels..."));
		allProtips.Add(new Protip("Anomalies", "The Secret Code does different things depending on when you enter it..."));
		allProtips.Add(new Protip("Universal Pacing Curve", "In Campaign Mode, only even-numbered buildings contain Sentries..."));
		allProtips.Add(new Protip("Something Else", "Building Seven is different than the others..."));
		allProtips.Add(new Protip("Hidey-Holes", "Many furniture pieces are big enough to fit inside..."));
		allProtips.Add(new Protip("Early Advice", "Whenever you get spotted, stop eating and focus on breaking line-of-sight..."));
		allProtips.Add(new Protip("Optimal Blockage", "Instead of placing a Block directly inside of a doorway, try targeting the adjacent floor tile..."));
		allProtips.Add(new Protip("Hidden Strength", "Stun Traps have a protective shield that can block bullets..."));
		allProtips.Add(new Protip("Pain-Point Averted", "Sliding Walls move faster when they are farther away from the player..."));
		allProtips.Add(new Protip("Just a Snack", "Whenever you use Dig to eat a wall, you are given one food point.  Dig+ gives two..."));
		allProtips.Add(new Protip("Max Points", "Starting on a tougher difficulty gives you a higher score multiplier..."));
		allProtips.Add(new Protip("Where am I?", "You can pause the game to check which building/floor you've reached..."));
		allProtips.Add(new Protip("Come Prepared", "You can crouch before you spawn..."));
		allProtips.Add(new Protip("Time to Choose", "You can select and drop Gadgets before you spawn..."));
		allProtips.Add(new Protip("Five Flavors", "Yellow Sliding Walls can be passed through - but they hurt.  Sliding Walls of other colors are impassable..."));
		allProtips.Add(new Protip("Golden Boxes", "The Tagger is the only item that can be dropped and picked up again (under normal conditions)..."));
		allProtips.Add(new Protip("Advanced Maneuver", "It is possible - but tough - to destroy a Sentry, even without any Gadgets..."));
		allProtips.Add(new Protip("Meaningless Numbers", "This game contains over 30,000 lines of code, if we don't count the engine..."));
		allProtips.Add(new Protip("Post-Roguecore", "Traditional roguelikes feature player characters shaped like an \"at\" sign..."));
		allProtips.Add(new Protip("Fractals and Walls", "This game's wallpaper patterns are randomly generated by rendering sections of Julia Sets..."));
		allProtips.Add(new Protip("Shady Glance", "The splash screen can't be trusted.  The real credits are in the credits..."));
		allProtips.Add(new Protip("Email us", "Don't be a stranger!\nhello (at) gamestudio.example\nsupport (at) gamestudio.example"));
		allProtips.Add(new Protip("Remix of a Remix", "This game was largely inspired by Desktop Dungeons and Spelunky. Play them!"));
		allProtips.Add(new Protip("The B-Sides", "All twenty Challenge levels have a hidden second variation..."));
		allProtips.Add(new Protip("Executive Bonus", "This game contains a hidden sequel to one of velreRen's previous titles..."));
		allProtips.Add(new Protip(string.Empty, "Who is Heston McCormack?"));
		allProtips.Add(new Protip("A Common Question", "Why won't you be honest about why you're doing that?"));
		allProtips.Add(new Protip("Familiar Names", "Nathan Rogers had a brother: a psychologist named Henry..."));
		allProtips.Add(new Protip("Better Screenshots", "Tripod Mode allows you to look at objects from game-breaking angles..."));
		allProtips.Add(new Protip("New Perspective", "If you complete a Campaign on a tough enough difficulty, you can unlock a special first-person Operation..."));
		allProtips.Add(new Protip("Outside Knowledge", "You'll need a Secret Code to unlock the twelfth Operation..."));
		allProtips.Add(new Protip("Scumming", "If you Save and Quit too many times in a row without actually playing a level, Scary Thierry will punish you..."));
		allProtips.Add(new Protip("Coincidence?", "The voice of our villain also played her character's sister in one of our previous games..."));
		allProtips.Add(new Protip("Eagle Eyes", "With an unbroken line-of-sight, a Sentry can spot you from all the way across a level..."));
		allProtips.Add(new Protip("Camera Management", "Controlling the camera to maintain your spacial awareness is rather important in this game..."));
		allProtips.Add(new Protip("Make that a Medium", "Larger furniture pieces provide more food points, but are also more valuable as cover..."));
		allProtips.Add(new Protip("Use Wisely", "Teleport+ and Quickcharge+ are tied for slowest recharge time..."));
		allProtips.Add(new Protip("Long Pause", "When you Save+Quit during a Campaign run, the file gets deleted as soon as it is loaded..."));
		allProtips.Add(new Protip("Mirror Mirror", "Some buildings (and all Custom levels) have symmetrical wall layouts..."));
		allProtips.Add(new Protip("Vitality", "At the default difficulty, 200 health is the maximum..."));
		allProtips.Add(new Protip("Gimme Fuel", "Eating food recharges your Gadgets.  Some gadgets recharge slower than others..."));
		allProtips.Add(new Protip("You Need Structure", "Each building contains two rounds of gameplay..."));
		allProtips.Add(new Protip("Squeeze By", "In many cases, you can safely fit between a Floor Trap and a thin adjacent wall..."));
		allProtips.Add(new Protip("Meanderer", "Sentries do not follow any specific patrol routes, so keep an eye on them..."));
		// This tip is left out of the pool when the demo flag is set.
		if (!AlphaVersionControl.demoVersion)
		{
			allProtips.Add(new Protip("DJ Furnitron", "This game's soundtrack is dynamically mixed from a pool of over 70 loops..."));
		}
		// The gamepad tip is only offered while the first secondary input axis is unassigned,
		// meaning null or an empty string.
		var show = false;
		if (cInput._axisSecondary[0] == null)
		{
			show = true;
		}
		else if (cInput._axisSecondary[0] == string.Empty)
		{
			show = true;
		}
		if (show)
		{
			allProtips.Add(new Protip("Pass the Sticks", "Gamepads can be hooked up through the Controls options..."));
		}
		// Any scene other than "game" runs at normal speed, undoing a pause or slow-motion
		// timeScale left from gameplay.
		if (UnityEngine.Application.loadedLevelName != "game")
		{
			UnityEngine.Time.timeScale = 1f;
		}
		// Clearing the action makes every new scene start by fading the cover out.
		transitionAction = string.Empty;
		// On the very first load, the splash screen starts uncovered and any other scene starts
		// covered. Every later load starts covered, matching the full cover that triggered the
		// load.
		if (!firstLoadDone)
		{
			if (UnityEngine.Application.loadedLevelName == "splash screen")
			{
				transitionAlpha = 0f;
			}
			else
			{
				transitionAlpha = 1f;
			}
			firstLoadDone = true;
		}
		else
		{
			transitionAlpha = 1f;
		}
		if (transitionType == TransitionType.AlphaClip)
		{
			// Clip textures are only loaded when none were assigned. They are named "transition
			// texture 1" through "transition texture 5" under Transition Textures.
			if (RuntimeServices.op_Equality(transitionClipTextures, null) || Extensions.get_length(transitionClipTextures) == 0)
			{
				transitionClipTextures = new Texture[numberOfTransitionTextures];
				for (var i = 0; i < Extensions.get_length(transitionClipTextures); i++)
				{
					transitionClipTextures[i] = (UnityEngine.Resources.Load(RuntimeServices.op_Addition("Transition Textures/transition texture ", i + 1))) as Texture;
				}
			}
			PickTransition();
		}
		// A tip kept from the previous scene is left in place, so the tip shown while loading
		// stays the same across the load.
		if (RuntimeServices.EqualityOperator(currentProtip, null))
		{
			PickProtip();
		}
	}


	/// <summary>
	/// Advances the loading animation and the konami flash. It then either fades the cover out (no
	/// action set) or fades it in and, once full, quits or loads the target scene. Nothing fades
	/// while GodControl or MusicControl initialize or the splash preload runs.
	/// </summary>
	public virtual void  Update()
	{
		// The first call only samples the clock, so the first delta is zero rather than the whole
		// time since startup.
		if (this.previousTime == 0)
		{
			this.previousTime = UnityEngine.Time.realtimeSinceStartup;
		}
		// Uses realtimeSinceStartup rather than deltaTime, so the loading animation keeps moving
		// when timeScale is zero.
		var timeDelta = UnityEngine.Time.realtimeSinceStartup - this.previousTime;
		this.previousTime = UnityEngine.Time.realtimeSinceStartup;
		// Dividing by 3 and wrapping at 1 gives one animation loop every 3 seconds. For example,
		// 0.9 plus a 0.6 s frame gives 1.1, which wraps to 0.1.
		loadingTime += timeDelta / 3f;
		loadingTime %= 1f;
		// While anything is initializing or preloading, the cover, the konami flash and the stall
		// counter all stay frozen.
		if (GodControl.initializing || MusicControl.initializing)
		{
		}
		else if (SplashScreenControl.performingPreload)
		{
		}
		else
		{
			// The first frame with a visible flash only sets konamiStalled. Decay starts on the
			// next frame, so the flash is seen at full strength at least once.
			if (!(konamiAlpha <= 0f))
			{
				if (!konamiStalled)
				{
					konamiStalled = true;
				}
				else
				{
					// At 2 per second, a flash starting at 1 clears in about half a second.
					// Dropping below zero clamps it to 0 and re-arms the one-frame hold.
					konamiAlpha -= 2f * UnityEngine.Time.deltaTime;
					if (!(konamiAlpha >= 0f))
					{
						konamiAlpha = 0f;
						konamiStalled = false;
					}
				}
			}
			// Ending level 3 slows the floor's outgoing transition to 0.15 per second, about 6.7
			// seconds to cover.
			if (GodControl.endingLevel == 3 && transitionAction != string.Empty && UnityEngine.Application.loadedLevelName == "game")
			{
				transitionSpeed = 0.15f;
			}
			// The cover is left alone for the first 11 qualifying frames of a scene (see stalled).
			// Only after that does it start to fade.
			if (!(stalled <= 10))
			{
				if (transitionAction == string.Empty)
				{
					// Fading out. In the "game" scene the step uses GodControl.realDeltaTime and
					// is skipped when that is zero or negative; elsewhere it uses deltaTime. Both
					// are capped at 1/30 s. At a speed of 1, a 0.1 s frame still removes only
					// about 0.033.
					if (!(transitionAlpha <= 0f))
					{
						if (UnityEngine.Application.loadedLevelName == "game")
						{
							if (!(GodControl.realDeltaTime <= 0f))
							{
								transitionAlpha -= UnityEngine.Mathf.Min(0.033333333f, GodControl.realDeltaTime) * transitionSpeed;
							}
						}
						else
						{
							transitionAlpha -= UnityEngine.Mathf.Min(0.033333333f, UnityEngine.Time.deltaTime) * transitionSpeed;
						}
						// Once fully open, every caption and intro flag is reset, and the next
						// transition look and protip are chosen ahead of time.
						if (!(transitionAlpha > 0f))
						{
							transitionAlpha = 0f;
							loadingText = string.Empty;
							cIntro = string.Empty;
							showIntro = false;
							buildingCaption = -1;
							PickTransition();
							PickProtip();
						}
					}
				}
				else if (!(transitionAlpha >= 1f))
				{
					// Fading in. This direction has no 1/30 s cap, so a long frame can add a large
					// step.
					if (UnityEngine.Application.loadedLevelName == "game")
					{
						if (!(GodControl.realDeltaTime <= 0f))
						{
							transitionAlpha += GodControl.realDeltaTime * transitionSpeed;
						}
					}
					else
					{
						transitionAlpha += UnityEngine.Time.deltaTime * transitionSpeed;
					}
					// In the intermission scene, hurryUp adds a second deltaTime step, about
					// doubling the fade-in rate.
					if (UnityEngine.Application.loadedLevelName == "intermission")
					{
						if (IntermissionControl.hurryUp)
						{
							transitionAlpha += UnityEngine.Time.deltaTime * transitionSpeed;
						}
					}
					// Once alpha reaches 1, the transition completes: either the application
					// quits, or the scene loads when no voiceover is playing.
					if (!(transitionAlpha < 1f))
					{
						if (transitionAction == "quit")
						{
							UnityEngine.Application.Quit();
						}
						else if (!VoiceoverControl.playing)
						{
							// After a victory in a challenge or single level, holding Crouch while
							// the cover heads to "menu" redirects it to reload "game", shown with
							// the shuffling text.
							if (UnityEngine.Application.loadedLevelName == "game")
							{
								if (LevelControl.gameType == "challenge" || LevelControl.gameType == "single")
								{
									if ((object)transitionAction == (object)"menu" && GodControl.levelStatus == "victory" && cInput.GetKey("Crouch"))
									{
										loadingText = "shuffling";
										transitionAction = "game";
									}
								}
							}
							// With no caption the scene loads at once. MusicControl.initializing
							// is set first, so music code can tell a load is under way, and prefs
							// are saved right after the load call.
							if (buildingCaption == -1)
							{
								MusicControl.initializing = true;
								UnityEngine.Application.LoadLevel(transitionAction);
								JSONPlayerPrefs.Save();
							}
							else if (buildingCaption == 0 || buildingCaption == 2 || buildingCaption == 3)
							{
								// Captions 0, 2 and 3 hold the cover at 0.999 so this branch runs
								// again every frame. After 1.5 seconds of held time the load fires
								// and the timer resets.
								buildingPauseTimer += UnityEngine.Time.deltaTime;
								transitionAlpha = 0.999f;
								if (buildingPauseTimer > 1.5f)
								{
									buildingPauseTimer = 0f;
									MusicControl.initializing = true;
									UnityEngine.Application.LoadLevel(transitionAction);
									JSONPlayerPrefs.Save();
								}
							}
							else
							{
								// Captions 1, 4 and 5, and any other value, load at once like the
								// no-caption case.
								MusicControl.initializing = true;
								UnityEngine.Application.LoadLevel(transitionAction);
								JSONPlayerPrefs.Save();
							}
						}
					else
					{
						// While a voiceover plays, alpha is held just under 1, so each frame
						// re-enters the fade-in branch and the load waits until the voiceover
						// ends.
						transitionAlpha = 0.999f;
					}
					}
				}
			}
			else
			{
				// Frames before the stall threshold only count up.
				stalled++;
			}
		}
	}

	/// <summary>
	/// Draws the konami flash, then, while the cover is visible, the eased cover, the loading
	/// animation, the protip and any intro or building caption text. It leaves the GUI color at
	/// full alpha and the GUI matrix at identity when done.
	/// </summary>
	public virtual void  OnGUI()
	{
		// The flash is tinted by GUI.color alpha, which is reset to 1 afterwards so it doesn't dim
		// anything drawn later.
		if (!(konamiAlpha <= 0f))
		{
			var konamiColor = GUI.color;
			konamiColor.a = konamiAlpha;
			GUI.color = konamiColor;
			GUI.Box(new Rect(0f, 0f, UnityEngine.Screen.width, UnityEngine.Screen.height), string.Empty, konamiStyle);
			var opaqueColor = GUI.color;
			opaqueColor.a = 1f;
			GUI.color = opaqueColor;
		}
		if (!(transitionAlpha <= 0f))
		{
			// Only the "goodbye" list is used below.
			string[] wittyLoadingMessages = null;
			if (loadingText == "loading")
			{
				wittyLoadingMessages = new string[]    {
                        "Loading...",
                        "Preparing...",
                        "Thinking...",
                        "Working...",
                        "Computing...",
                        "Calculating...",
                        "Designing..."};
			}
			else if (loadingText == "shuffling")
			{
				wittyLoadingMessages = new string[]    {
                        "Shuffling...",
                        "Mixing...",
                        "Jumbling...",
                        "Scattering..."};
			}
			else if (loadingText == "goodbye")
			{
				wittyLoadingMessages = new string[]    {
                        "Goodbye",
                        "Fare well",
                        "Best of luck",
                        "Enjoy your day",
                        "Until next time",
                        "See you later",
                        "Bye-bye",
                        "See you around"};
				// The farewell picked here replaces "goodbye" in loadingText. The value then no
				// longer matches, so one farewell is chosen per transition rather than per call.
				loadingText = wittyLoadingMessages[UnityEngine.Random.Range(0, Extensions.get_length(wittyLoadingMessages))];
			}
			// While a voiceover plays, loadingText is blanked, so no animation, protip or
			// initializing text is drawn.
			if (VoiceoverControl.playing)
			{
				loadingText = string.Empty;
			}
			// Sizes are scaled from a 1080-pixel-tall layout. At a height of 720 the font is 70 ×
			// 720 / 1080 ≈ 46.7, truncated to 46.
			transitionStyle.fontSize = (int)(70f * UnityEngine.Screen.height / 1080);
			transitionStyle.padding.left = (int)(35f * UnityEngine.Screen.height / 1080);
			transitionStyle.padding.bottom = (int)(25f * UnityEngine.Screen.height / 1080);
			// A negative depth puts this GUI in front of GUI drawn at the default depth by other
			// scripts.
			GUI.depth = -2;
			var workingAlpha = transitionAlpha;
			// Smoothstep easing, 3a² − 2a³, which starts and ends gently. An alpha of 0.25 becomes
			// 0.156, 0.5 stays 0.5, and 0.75 becomes 0.844.
			workingAlpha = 3f * workingAlpha * workingAlpha - 2f * workingAlpha * workingAlpha * workingAlpha;
			var activeType = transitionType;
			if (activeType == TransitionType.SimpleFade)
			{
				var fadeColor = GUI.color;
				fadeColor.a = workingAlpha;
				GUI.color = fadeColor;
				GUI.Box(new Rect(0f, 0f, UnityEngine.Screen.width, UnityEngine.Screen.height), string.Empty, transitionStyle);
			}
			else if (activeType == TransitionType.AlphaClip)
			{
				var clipColor = GUI.color;
				// This value stays in GUI.color for the intro and caption boxes drawn later in
				// this call. That text is therefore only visible in the upper half of the eased
				// fade; for example, 0.75 gives 0.5.
				clipColor.a = 2f * workingAlpha - 1f;
				GUI.color = clipColor;
				// Graphics.DrawTexture inside OnGUI only draws during Repaint events, so the
				// material is set and drawn only then.
				if (UnityEngine.Event.current.type == EventType.Repaint)
				{
					// _CutoffTwo runs 15% ahead of _Cutoff and is capped at 1. For example, eased
					// 0.6 gives 0.69, and from about 0.87 onward it stays at 1.
					transitionClipMaterial.SetFloat("_Cutoff", workingAlpha);
					transitionClipMaterial.SetFloat("_CutoffTwo", UnityEngine.Mathf.Min(1f, workingAlpha * 1.15f));
					UnityEngine.Graphics.DrawTexture(new Rect(0f, 0f, UnityEngine.Screen.width, UnityEngine.Screen.height), transitionClipTextures[clipTextureIndex], transitionClipMaterial);
				}
			}
			// Everything after this point is scaled around the screen center by
			// OverscanControl.smoothOverscan. The full-screen cover above was drawn before the
			// scale. The matrix is reset to identity at the end of OnGUI.
			var pivot = new Vector2(UnityEngine.Screen.width * 0.5f, UnityEngine.Screen.height * 0.5f);
			GUIUtility.ScaleAroundPivot(Vector2.one * OverscanControl.smoothOverscan, pivot);
			// UV rect of one cell in a 16 × 8 sprite sheet: each cell is 1/16 wide and 1/8 tall,
			// starting at the top-left cell.
			var clipAnimAxis = new Rect(0f, 0.875f, 0.0625f, 0.125f);
			// 128 frames per loop. Frame 17, for example, is row 1 (17 / 16, integer division) and
			// column 1 (17 % 16), giving y = 0.875 − 0.125 = 0.75 and x = 0.0625.
			var clipAnimIndex = (int)(loadingTime * 128);
			clipAnimAxis.y -= UnityEngine.Mathf.Floor(clipAnimIndex / 16) / 8;
			clipAnimAxis.x += clipAnimIndex % 16 / 16f;
			if (loadingText == "loading" || loadingText == "shuffling")
			{
				// The animation square is 20% of the screen height, capped at 256 pixels: 216 at
				// 1080 and 256 at 1440. It sits 20 pixels from the bottom-left corner.
				var loadingRow = UnityEngine.Mathf.Min(UnityEngine.Screen.height * 0.2f, 256);
				UnityEngine.Graphics.DrawTexture(new Rect(20f, UnityEngine.Screen.height - 20f - loadingRow, loadingRow, loadingRow), this.loadingAnimTexture, clipAnimAxis, 0, 0, 0, 0, new Color(1f, 1f, 1f, workingAlpha), null);
				// The current GUI alpha is cached so it can be restored after the protip lines are
				// drawn at the eased alpha.
				var guiAlphaCache = GUI.color.a;
				var protipColor = GUI.color;
				protipColor.a = workingAlpha;
				GUI.color = protipColor;
				// Protip metrics also scale from 1080 pixels: font 55, right and bottom padding
				// 30, and a line pitch of 60.
				protipStyle.fontSize = (int)(55f * UnityEngine.Screen.height / 1080f);
				protipStyle.padding.right = (int)(30 * UnityEngine.Screen.height / 1080f);
				protipStyle.padding.bottom = (int)(30 * UnityEngine.Screen.height / 1080f);
				// The heading and body are joined with a newline and split again, so the heading
				// always becomes its own first line (or lines, if it is long).
				var protipLinewise = RuntimeServices.op_Addition(RuntimeServices.op_Addition(currentProtip.name, "\n"), currentProtip.text);
				var protip_splat = protipLinewise.Split("\n"[0]);
				var linepadding = 60f * UnityEngine.Screen.height / 1080f;
				var finalProtip = new List<string>();
				for (var i = 0; i < Extensions.get_length(protip_splat); i++)
				{
					var wordwise = string.Empty;
					var wordcount = 0;
					var wordmark = 0;
					// An empty segment becomes a single space, which counts as one word. An empty
					// heading therefore yields a blank first line.
					if (protip_splat[i] == string.Empty)
					{
						protip_splat[i] = " ";
					}
					// Guarantees a trailing space, so the last word ends with a space and is
					// picked up by the space scan below.
					if (protip_splat[i].Substring(Extensions.get_length(protip_splat[i]) - 1, 1) != " ")
					{
						protip_splat[i] = RuntimeServices.op_Addition(protip_splat[i], " ");
					}
					var j = 0;
					for (; j < Extensions.get_length(protip_splat[i]); j++)
					{
						// Each space ends a word, and the word is appended along with its space.
						// With a 10-word body, the first 7 words flush as one line and the other 3
						// are flushed after the loop.
						if (protip_splat[i][j] == " "[0])
						{
							wordcount++;
							wordwise = RuntimeServices.op_Addition(wordwise, protip_splat[i].Substring(wordmark, j + 1 - wordmark));
							// Wraps every 7 words. Substrings start after the previous space, so
							// words are one space apart.
							if (wordcount == 7)
							{
								wordcount = 0;
								finalProtip.Add(wordwise);
								wordwise = string.Empty;
							}
							// The next word starts right after this space.
							wordmark = j + 1;
						}
						else if (protip_splat[i][j] == "\n"[0])
						{
							wordcount = 0;
							wordwise = RuntimeServices.op_Addition(wordwise, protip_splat[i].Substring(wordmark, j - wordmark));
							finalProtip.Add(wordwise);
							wordwise = string.Empty;
							wordmark = j + 1;
						}
					}
					// Flushes the leftover words. A segment of exactly 7 words was already flushed
					// in the loop, so no empty line is added.
					if (wordcount > 0)
					{
						wordcount = 0;
						wordwise = RuntimeServices.op_Addition(wordwise, protip_splat[i].Substring(wordmark, j - wordmark));
						finalProtip.Add(wordwise);
					}
				}
				for (var i = 0; i < finalProtip.Count; i++)
				{
					if (i == 0)
					{
						// Only the first wrapped line gets the heading color and a size 1.2 times
						// the body font, 66 when the font is 55. A heading long enough to wrap has
						// only its first chunk styled.
						finalProtip[0] = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("<color=#C0C0E0FF><size=", UnityEngine.Mathf.RoundToInt(protipStyle.fontSize * 1.2f)), ">"), finalProtip[0]), "</size></color>");
					}
					// Lines stack upward from the bottom in the right half of the screen. At 1080
					// with 3 lines, the tops sit at 900, 960 and 1020. The one-pixel-tall box
					// relies on the lower-right style alignment and padding for placement.
					GUI.Box(new Rect(UnityEngine.Screen.width * 0.5f, UnityEngine.Screen.height - (linepadding * finalProtip.Count) + (linepadding * i), (UnityEngine.Screen.width * 0.5f), (float)1), finalProtip[i], protipStyle);
				}
				var restoredColor = GUI.color;
				restoredColor.a = guiAlphaCache;
				GUI.color = restoredColor;
			}
			// This text is drawn centered by transitionStyle across the whole screen, with no
			// animation or protip.
			if (loadingText == "Initializing...")
			{
				GUI.Box(new Rect(0f, 0f, UnityEngine.Screen.width, UnityEngine.Screen.height), loadingText, transitionStyle);
			}
			string[] messageAssembler = null;
			var messageWeights = 0;
			string thoughtAssembler = null;
			// The intro sentence is built from up to five word slots, then cached in cIntro until
			// the next completed fade-out.
			if (showIntro)
			{
				introStyle.fontSize = (int)(80f * UnityEngine.Screen.height / 1080);
				// cIntro is shared with the building caption below. Whichever block builds it
				// first in a transition is what both blocks draw.
				if (cIntro == string.Empty)
				{
					thoughtAssembler = string.Empty;
					messageAssembler = new string[]    {
                        "You wake up ",
                        "You find yourself ",
                        "You snap out of it ",
                        "The day begins ",
                        "You are born ",
                        "You become self-aware ",
                        "You are activated ",
                        "Your eyes open ",
                        "Something flashes and you are ",
                        "Inexplicably, you are ",
                        "Suddenly, you are ",
                        "You realize that you are "};
					// Avoids repeating the last choice saved under this key. It draws from one
					// fewer option and shifts results at or above the previous index up by one.
					// With 12 options and a previous pick of 4, a draw of 0 to 10 maps onto {0–3,
					// 5–11}, each equally likely.
					if (!JSONPlayerPrefs.HasKey("CampaignIntro_1"))
					{
						messageWeights = UnityEngine.Random.Range(0, Extensions.get_length(messageAssembler));
					}
					else
					{
						messageWeights = UnityEngine.Random.Range(0, Extensions.get_length(messageAssembler) - 1);
						if (messageWeights >= JSONPlayerPrefs.GetInt("CampaignIntro_1"))
						{
							messageWeights++;
						}
					}
					// The pick is saved in prefs, so the no-repeat rule also holds across
					// sessions. The next three slots follow the same pattern with their own keys.
					JSONPlayerPrefs.SetInt("CampaignIntro_1", messageWeights);
					thoughtAssembler = RuntimeServices.op_Addition(thoughtAssembler, messageAssembler[messageWeights]);
					messageAssembler = new string[]    {"in a ",
                        "inside of a ",
                        "inside a ",
                        "somewhere in a ",
                        "within a ",
                        "somewhere within a "};
					if (!JSONPlayerPrefs.HasKey("CampaignIntro_2"))
					{
						messageWeights = UnityEngine.Random.Range(0, Extensions.get_length(messageAssembler));
					}
					else
					{
						messageWeights = UnityEngine.Random.Range(0, Extensions.get_length(messageAssembler) - 1);
						if (messageWeights >= JSONPlayerPrefs.GetInt("CampaignIntro_2"))
						{
							messageWeights++;
						}
					}
					JSONPlayerPrefs.SetInt("CampaignIntro_2", messageWeights);
					thoughtAssembler = RuntimeServices.op_Addition(thoughtAssembler, messageAssembler[messageWeights]);
					messageAssembler = new string[]    {
                        "large ",
                        "strange ",
                        "hostile ",
                        "dangerous ",
                        "volatile ",
                        "giant ",
                        "curious ",
                        "new "};
					if (!JSONPlayerPrefs.HasKey("CampaignIntro_3"))
					{
						messageWeights = UnityEngine.Random.Range(0, Extensions.get_length(messageAssembler));
					}
					else
					{
						messageWeights = UnityEngine.Random.Range(0, Extensions.get_length(messageAssembler) - 1);
						if (messageWeights >= JSONPlayerPrefs.GetInt("CampaignIntro_3"))
						{
							messageWeights++;
						}
					}
					JSONPlayerPrefs.SetInt("CampaignIntro_3", messageWeights);
					thoughtAssembler = RuntimeServices.op_Addition(thoughtAssembler, messageAssembler[messageWeights]);
					messageAssembler = new string[]    {
                        "building",
                        "room",
                        "place",
                        "storage area",
                        "jungle",
                        "playground",
                        "habitat",
                        "structure",
                        "maze",
                        "office complex",
                        "company campus",
                        "workplace"};
					if (!JSONPlayerPrefs.HasKey("CampaignIntro_4"))
					{
						messageWeights = UnityEngine.Random.Range(0, Extensions.get_length(messageAssembler));
					}
					else
					{
						messageWeights = UnityEngine.Random.Range(0, Extensions.get_length(messageAssembler) - 1);
						if (messageWeights >= JSONPlayerPrefs.GetInt("CampaignIntro_4"))
						{
							messageWeights++;
						}
					}
					JSONPlayerPrefs.SetInt("CampaignIntro_4", messageWeights);
					var fourthChosen = messageAssembler[messageWeights].Substring(0, 1);
					var fourthList = new List<string>(new string[]    {"a",
                            "e",
                            "i",
                            "o",
                            "u"});
					if (fourthList.IndexOf(fourthChosen) != -1)
					{
						if (thoughtAssembler.Substring(Extensions.get_length(thoughtAssembler) - 3, 3) == " a ")
						{
							thoughtAssembler = RuntimeServices.op_Addition(thoughtAssembler.Substring(0, Extensions.get_length(thoughtAssembler) - 3), " an ");
						}
					}
					thoughtAssembler = RuntimeServices.op_Addition(thoughtAssembler, messageAssembler[messageWeights]);
					messageAssembler = new string[]    {
                        " you haven't seen before",
                        " that you almost recognize",
                        " you aren't familiar with",
                        " of some sort",
                        " with nice floors",
                        " with strange decorations",
                        " with tacky decorations",
                        " with pleasant colors",
                        ". You feel hungry",
                        ". Your survival instincts kick in",
                        ". You brace yourself"};
					// The fifth slot is added only half the time. Its saved index is updated only
					// when the slot is used.
					if (!(UnityEngine.Random.value >= 0.5f))
					{
						if (!JSONPlayerPrefs.HasKey("CampaignIntro_5"))
						{
							messageWeights = UnityEngine.Random.Range(0, Extensions.get_length(messageAssembler));
						}
						else
						{
							messageWeights = UnityEngine.Random.Range(0, Extensions.get_length(messageAssembler) - 1);
							if (messageWeights >= JSONPlayerPrefs.GetInt("CampaignIntro_5"))
							{
								messageWeights++;
							}
						}
						JSONPlayerPrefs.SetInt("CampaignIntro_5", messageWeights);
						thoughtAssembler = RuntimeServices.op_Addition(thoughtAssembler, messageAssembler[messageWeights]);
					}
					// The finished sentence always ends with an ellipsis.
					thoughtAssembler = RuntimeServices.op_Addition(thoughtAssembler, "...");
					cIntro = thoughtAssembler;
				}
				// Drawn in the middle half of the screen width over the full height. Placement
				// within that area comes from introStyle.
				GUI.Box(new Rect(UnityEngine.Screen.width * 0.25f, 0f, UnityEngine.Screen.width * 0.5f, (float)UnityEngine.Screen.height), cIntro, introStyle);
			}
			var terseThought = 0;
			// Building captions use the same cache and layout as the intro. Caption 5 picks one
			// whole line; captions 0 to 4 join a random opener, middle and ending.
			if (buildingCaption != -1)
			{
				introStyle.fontSize = (int)(80f * UnityEngine.Screen.height / 1080);
				if (cIntro == string.Empty)
				{
					// Caption 5 uses one of five fixed lines and skips the joined templates.
					if (buildingCaption == 5)
					{
						messageAssembler = new string[]    {
                            "Something is different",
                            "This place is special",
                            "You can sense something",
                            "This building doesn't feel normal",
                            "Something new"};
						thoughtAssembler = messageAssembler[UnityEngine.Random.Range(0, Extensions.get_length(messageAssembler))];
					}
					else
					{
						thoughtAssembler = string.Empty;
						if (buildingCaption == 0)
						{
							messageAssembler = new string[]    {"Having eaten enough food, ",
                                "With a full fuel tank, ",
                                "Feeling nourished, ",
                                "Feeling full, ",
                                "Satisfied with your meal, "};
						}
						else if (buildingCaption == 1)
						{
							messageAssembler = new string[]    {
                                "You think that ",
                                "You're pretty sure that ",
                                "It seems that ",
                                "You believe that ",
                                "Somehow, you know that "};
						}
						else if (buildingCaption == 2)
						{
							// Six outcomes split 3 and 3, so terseThought is 0 or 1 with equal
							// odds. It picks a singular or plural subject, and the middle part
							// below agrees in number using the same flag.
							terseThought = UnityEngine.Random.Range(0, 6);
							if (terseThought < 3)
							{
								terseThought = 0;
							}
							else
							{
								terseThought = 1;
							}
							if (terseThought == 0)
							{
								messageAssembler = new string[]    {
                                    "The situation ",
                                    "Today ",
                                    "This day "};
							}
							else
							{
								messageAssembler = new string[]    {
                                    "Your odds ",
                                    "These buildings ",
                                    "These encounters "};
							}
						}
						else if (buildingCaption == 3)
						{
							messageAssembler = new string[]    {
                                "You think about ",
                                "You consider ",
                                "You stop to ponder ",
                                "You pause to wonder about "};
						}
						else if (buildingCaption == 4)
						{
							messageAssembler = new string[]    {
                                "This place ",
                                "This building ",
                                "This area ",
                                "This office ",
                                "This one "};
						}
						// Each part is an independent uniform pick. Unlike the intro, these are
						// not saved, so repeats across transitions are possible.
						messageWeights = UnityEngine.Random.Range(0, Extensions.get_length(messageAssembler));
						thoughtAssembler = RuntimeServices.op_Addition(thoughtAssembler, messageAssembler[messageWeights]);
						if (buildingCaption == 0)
						{
							messageAssembler = new string[]    {
                                "you head ",
                                "you begin traveling ",
                                "you start moving ",
                                "you look to the ",
                                "you roll to the "};
						}
						else if (buildingCaption == 1)
						{
							messageAssembler = new string[]    {"there are no Sentries ",
                                "there are no guards ",
                                "you won't be getting shot "};
						}
						else if (buildingCaption == 2)
						{
							if (terseThought == 1)
							{
								messageAssembler = new string[]    {
                                    "seem to be ",
                                    "are ",
                                    "are definitely ",
                                    "must be ",
                                    "feel like they are "};
							}
							else
							{
								messageAssembler = new string[]    {
                                    "seems to be ",
                                    "is ",
                                    "is definitely ",
                                    "must be ",
                                    "feels like it is "};
							}
						}
						else if (buildingCaption == 3)
						{
							messageAssembler = new string[]    {
                                "what you've done",
                                "how far you've come",
                                "how well you're doing",
                                "how much you've grown",
                                "your accomplishments"};
						}
						else if (buildingCaption == 4)
						{
							// Chooses a negative or positive verb phrase. The ending list below is
							// chosen to match, so "doesn't seem" pairs with words like "easy", and
							// "seems" with words like "dangerous".
							terseThought = UnityEngine.Random.Range(0, 2);
							if (terseThought == 0)
							{
								messageAssembler = new string[]    {
                                    "doesn't seem ",
                                    "probably isn't ",
                                    "doesn't feel ",
                                    "isn't going to be "};
							}
							else
							{
								messageAssembler = new string[]    {
                                    "seems ",
                                    "is probably ",
                                    "feels ",
                                    "is going to be "};
							}
						}
						messageWeights = UnityEngine.Random.Range(0, Extensions.get_length(messageAssembler));
						thoughtAssembler = RuntimeServices.op_Addition(thoughtAssembler, messageAssembler[messageWeights]);
						if (buildingCaption == 0)
						{
							messageAssembler = new string[]    {
                                "North",
                                "South",
                                "East",
                                "West"};
						}
						else if (buildingCaption == 1)
						{
							messageAssembler = new string[]    {
                                "here",
                                "in this building",
                                "in this area",
                                "this time",
                                "in this place"};
						}
						else if (buildingCaption == 2)
						{
							messageAssembler = new string[]    {
                                "getting worse",
                                "getting rougher",
                                "getting harder",
                                "getting tougher"};
						}
						else if (buildingCaption == 3)
						{
							// The first ending is empty, so one in five sentences stops after the
							// topic.
							messageAssembler = new string[]    {string.Empty,
                                ", and press on",
                                ", and continue forward",
                                ", but only for a moment",
                                ", and get back to business"};
						}
						else if (buildingCaption == 4)
						{
							if (terseThought == 0)
							{
								messageAssembler = new string[]    {
                                    "too friendly",
                                    "easy",
                                    "simple",
                                    "so nice"};
							}
							else
							{
								messageAssembler = new string[]    {
                                    "pretty abrasive",
                                    "dangerous",
                                    "problematic",
                                    "bad"};
							}
						}
						messageWeights = UnityEngine.Random.Range(0, Extensions.get_length(messageAssembler));
						thoughtAssembler = RuntimeServices.op_Addition(thoughtAssembler, messageAssembler[messageWeights]);
						if (buildingCaption != 0 && buildingCaption != 1 && buildingCaption != 2 && buildingCaption != 3 && buildingCaption != 4)
						{
							messageAssembler = new string[]    {
                                "building",
                                "room",
                                "place",
                                "storage area",
                                "jungle",
                                "playground",
                                "habitat",
                                "structure",
                                "maze",
                                "office complex",
                                "company campus",
                                "workplace"};
							messageWeights = UnityEngine.Random.Range(0, Extensions.get_length(messageAssembler));
							var thirdChosen = messageAssembler[messageWeights].Substring(0, 1);
							var thirdList = new List<string>(new string[]    {"a",
                                "e",
                                "i",
                                "o",
                                "u"});
							if (thirdList.IndexOf(thirdChosen) != -1)
							{
								if (thoughtAssembler.Substring(Extensions.get_length(thoughtAssembler) - 3, 3) == " a ")
								{
									thoughtAssembler = RuntimeServices.op_Addition(thoughtAssembler.Substring(0, Extensions.get_length(thoughtAssembler) - 3), " an ");
								}
							}
							thoughtAssembler = RuntimeServices.op_Addition(thoughtAssembler, messageAssembler[messageWeights]);
						}
						if (buildingCaption != 0 && buildingCaption != 1 && buildingCaption != 2 && buildingCaption != 3 && buildingCaption != 4)
						{
							messageAssembler = new string[]    {
                                " you haven't seen before",
                                " that you almost recognize",
                                " you aren't familiar with",
                                " of some sort",
                                " with nice floors",
                                " with strange decorations",
                                " with tacky decorations",
                                " with pleasant colors",
                                ". You feel hungry",
                                ". Your survival instincts kick in",
                                ". Time to go"};
							if (!(UnityEngine.Random.value >= 0.5f))
							{
								messageWeights = UnityEngine.Random.Range(0, Extensions.get_length(messageAssembler));
								thoughtAssembler = RuntimeServices.op_Addition(thoughtAssembler, messageAssembler[messageWeights]);
							}
						}
					}
					// Every caption, including caption 5, ends with an ellipsis before being
					// cached.
					thoughtAssembler = RuntimeServices.op_Addition(thoughtAssembler, "...");
					cIntro = thoughtAssembler;
				}
				GUI.Box(new Rect(UnityEngine.Screen.width * 0.25f, 0f, UnityEngine.Screen.width * 0.5f, (float)UnityEngine.Screen.height), cIntro, introStyle);
			}
			// GUI alpha is restored to 1 after the cover, so GUI drawn later is not faded.
			var finalColor = GUI.color;
			finalColor.a = 1f;
			GUI.color = finalColor;
		}
		// Always runs, even with no cover, and undoes the overscan scale applied above.
		GUI.matrix = Matrix4x4.identity;
	}

}
