/*
 * Runs the end-of-round stats screen. Start grants the round's experience and seeds a progress bar
 * with the experience already earned inside the current level. Update then counts buildings,
 * bonuses and the multiplier onto that bar as bricks, ticks and a strip, each advancing
 * barPosition. When barPosition reaches barWidth, counting pauses and a level-up window animates
 * in; the Steal or UseGadget key dismisses it, widens the bar and carries the overflow over. Once
 * counting is done, the same keys pick the next transition. The static sound methods reach the
 * scene through myScript, so Start must run before they are called.
 */
using UnityEngine;
using System;
[Serializable]

public class StatScreenControl : MonoBehaviour {
	/// <summary>
	/// True while counting is halted, either because every stage is done or because the bar is
	/// full. While it is true, Update pulses the prompt and listens for the dismiss keys instead of
	/// counting.
	/// </summary>
	[NonSerialized]
	public static bool pausing;
	/// <summary>
	/// Set in Start; the static sound methods reach their AudioSources through it, so calling them
	/// before Start throws a NullReferenceException.
	/// </summary>
	[NonSerialized]
	public static StatScreenControl myScript;
	/// <summary>
	/// Round totals set in Start, in bar units where one unit is 120 pixels; goalMultiplier scales
	/// the sum of buildings and bonuses.
	/// </summary>
	[NonSerialized]
	public static	float	goalBuildings; 	
	[NonSerialized]
	public static	float	goalBonuses;  		
	[NonSerialized]
	public static	float	goalMultiplier;  
	/// <summary>
	/// Read every frame to build the score readout; within this class only Start and
	/// MakeMultiplier's zero branch write them.
	/// </summary>
	[NonSerialized]
	public static	float	displayBuildings; 	
	[NonSerialized]
	public static	float	displayBonuses;  		
	[NonSerialized]
	public static	float	displayMultiplier = 1;  
	[NonSerialized]
	public static	float	displayScore;  
	/// <summary>
	/// Experience before this round's award, captured in Start just before AddExperience.
	/// </summary>
	[NonSerialized]
	public static float startingExperience;

	/// <summary>
	/// How much of each goal has been counted onto the bar so far; Update compares these with the
	/// goal fields to pick the current stage.
	/// </summary>
	private float 	cBuildings;					
	private float 	cBonuses;					
	private float	cMultiplier = 1;					
	/// <summary>
	/// Extra bar length the multiplier adds, (goalBuildings + goalBonuses) * (goalMultiplier - 1);
	/// with the defaults 7, 15 and 4 that is 22 * 3 = 66.
	/// </summary>
	private float	multiplierValue;					

	/// <summary>
	/// Seconds since the last piece was added; each stage waits for its own interval.
	/// </summary>
	private float	ticker = 0;
	/// <summary>
	/// Hold before counting begins; the end of a stage reuses it by setting startTimer to
	/// startDelay minus a pause.
	/// </summary>
	public float 	startDelay;
	private float	startTimer;
	private float startXP;

	/// <summary>
	/// Drawn width of the bar frame, eased toward barWidth in Update so the frame grows smoothly
	/// after a level up.
	/// </summary>
	private float	cBarWidth = 10;

	public static	float	buildingShake;
	public static	float	bonusShake;
	public static	float	multiplierShake;
	public static	float	scoreShake;
	public static	float	hintShake;
	/// <summary>
	/// Part of multiplierValue already drawn on earlier, full bars; MakeMultiplier and MakeStarter
	/// subtract it so only the remainder is drawn.
	/// </summary>
	private	float displayedMultiplier;
	/// <summary>
	/// Index into the campaign's collectedBonuses for the next solid tick.
	/// </summary>
	private int spawnedBonuses = 0;
	/// <summary>
	/// Flipped each time a level up is dismissed.
	/// </summary>
	[NonSerialized]
	public static bool brickSwitch;
	/// <summary>
	/// Flips every frame; shake effects move only on alternate frames, which makes them jitter.
	/// </summary>
	private bool shakeOscillator;

	/// <summary>
	/// Filled length of the current bar, in the same units as barWidth; reaching barWidth triggers
	/// a level up.
	/// </summary>
	private float barPosition;
	/// <summary>
	/// Limits the multiplier strip to one per bar; cleared when a level up is dismissed.
	/// </summary>
	private bool hasMultiplier;


	/// <summary>
	/// displayLevel selects the bar width, hint and unlock text; displayLevel2 is the number on the
	/// level label and advances only after the level-up window has closed.
	/// </summary>
	private int 	displayLevel;
	private int 	displayLevel2;
	private int 	displayLevelTitle;
	public string[] levelUpTitles;
	public Texture[] unlockIcons;
	private string currentHint;
	/// <summary>
	/// Kind of the last piece added, so a dismissed level up knows how to carry the overflow onto
	/// the next bar.
	/// </summary>
	private string lastType;

	/// <summary>
	/// Target bar length in units for displayLevel, taken from GetLevelWidth.
	/// </summary>
	private float barWidth;

	public blindGUIText buildingsDisplay;
	public blindGUIText bonusesDisplay;
	public blindGUIText multiplierDisplay;
	public blindGUIText scoreDisplay;
	public blindGUIText hintDisplay;
	public blindGUITexturedContainer hintArrow;
	public blindGUIText endDisplay;

	public blindGUIText totalScoreDisplay;
	public blindGUIText levelDisplay;

	public blindGUIText	buildingsTitle;
	public blindGUIText	bonusesTitle;
	public blindGUIText	multiplierTitle;
	
	public blindGUILayer 	levelUpLayer;
	public blindGUITexturedContainer 	levelUpWindow;
	public blindGUITexturedContainer 	levelUpFlash;
	public blindGUIText				levelUpTitle;
	public blindGUIText				levelUpTitleShadow;
	public blindGUIText				levelUpContent;
	public blindGUIText				levelUpContentShadow;
	public blindGUITexturedContainer 	levelUpIcon;
	public blindGUIText				levelUpClose;
	public blindGUIText				levelUpCloseShadow;

	public blindGUIText				pressEatDisplay;
	private float					levelUpEnterTimer;
	private float 					levelUpExitTimer;
	private float 					levelUpShake;
	private bool 					showLevelUp = false;
	private float					levelUpTicker;
				/// <summary>
				/// Phase and start delay of the prompt that pulses while paused.
				/// </summary>
				float				pressEatTicker;
				float				pressEatStartupTimer;

	/// <summary>
	/// Set to 1 when the label level advances; it bounces the level text and tints it white while
	/// it decays.
	/// </summary>
	private	float					gameLevelShake;
	private bool					gameLevelOscillator;
	private Color					gameLevelColor;

	public blindGUITexturedContainer	barLeft;
	public blindGUITexturedContainer	barMiddle;
	public blindGUITexturedContainer	barRight;

	public Color 	normalTextColor;
	public Color shakingBuildingColor;
	public Color shakingBonusColor;
	public Color shakingMultiplierColor;
	public Color shakingHintColor;
	public Color normalScoreColor;
	public Color shakingScoreColor;

	public GameObject progressBrickPrefab;

	public blindGUILayer progressBarLayer;

	public AudioSource	buildingSound;
	public AudioSource	bonusSound;
	public AudioSource	multiplierSound;
	public AudioSource	levelUpSound;

	public AudioClip	buildingAudioClip;
	public AudioClip	bonusAudioClip;

	/// <summary>
	/// Start resets these to 1 and every ping raises its own, so a run of pings climbs in pitch.
	/// </summary>
	public static	float	buildingPitch;
	public static	float	bonusPitch;
	public static	float	multiplierPitch;

	public AudioSource beatSongSound;

	/// <summary>
	/// Plays at the current pitch, then raises it by 0.1, so the tenth building ping of a round
	/// plays at 1.9.
	/// </summary>
	public static void	BuildingPing(){
		myScript.buildingSound.pitch = buildingPitch;
		myScript.buildingSound.PlayOneShot(myScript.buildingAudioClip);
		buildingPitch += 0.1f;
	}

	/// <summary>
	/// Same climb as BuildingPing in steps of 0.05: the fifth bonus ping plays at 1.2.
	/// </summary>
	public static void	BonusPing(){
		myScript.bonusSound.pitch = bonusPitch;		myScript.bonusSound.PlayOneShot(myScript.bonusAudioClip);
		bonusPitch += 0.05f;
	}

	/// <summary>
	/// Starts the loop at full volume from a random point in its clip, at the base multiplier
	/// pitch.
	/// </summary>
	public static void	StartMultiplierLoop(){
		myScript.multiplierSound.pitch = multiplierPitch;
		myScript.multiplierSound.time = UnityEngine.Random.Range(0.0f, myScript.multiplierSound.clip.length);
		myScript.multiplierSound.Play();
		myScript.multiplierSound.volume = 1f;
	}

	/// <summary>
	/// The argument is an offset added to the base pitch, not an absolute pitch.
	/// </summary>
	public static void UpdateMultiplierLoop(float pitch){
		myScript.multiplierSound.pitch = multiplierPitch + pitch;
	}

	/// <summary>
	/// Keeps the loop's last pitch as the new base, so a later StartMultiplierLoop resumes there,
	/// and plays the bonus clip once at that pitch.
	/// </summary>
	public static void	StopMultiplierLoop(){
		multiplierPitch = myScript.multiplierSound.pitch;
		myScript.multiplierSound.Stop();
		myScript.bonusSound.pitch = multiplierPitch;		myScript.bonusSound.PlayOneShot(myScript.bonusAudioClip);
	}

	public static void LevelUpSound(){
		myScript.levelUpSound.Play();
	}


	/// <summary>
	/// Shows the hint of the next unlock level until the final level (21, or 6 in the demo), then
	/// clears the hint and hides its arrow. UnlockControl.allUnlockLevels therefore needs an entry
	/// at displayLevel + 1 for every level below the final one. The hint shakes only when its text
	/// actually changes.
	/// </summary>
	public void	SetHint(){
		var finalLevel = 21;
		if (AlphaVersionControl.demoVersion == true){
			finalLevel = 6;
		}
		var oldHint = hintDisplay.m_text;
		if (displayLevel < finalLevel){
			currentHint = UnlockControl.allUnlockLevels[displayLevel+1].hint;
			hintDisplay.m_text = currentHint;
		} else {
			hintDisplay.m_text = string.Empty;
			hintArrow.m_alpha = 0;
		}
		if (oldHint != hintDisplay.m_text) hintShake = 1;
	}

	/// <summary>
	/// Bar length in units for a level: 1, 3 and 6 for levels 0 to 2, and 10 for every later level.
	/// </summary>
	public int GetLevelWidth(int level){
		if (level == 0){
			return 1; 
		} else if (level == 1) {
			return 3; 
		} else if (level == 2) {
			return 6; 
		} else  {
			return 10; // no more upgrades
		}
	}

	public void	SetBarWidth(int width){
		barWidth = width;
	}

	/// <summary>
	/// Fills the level-up window for the next level and starts its animation; at level 21 and above
	/// it does nothing. levelUpEnterTimer starts at -1, which gives Update a pause before the
	/// window appears. The icon uses displayLevel while the text uses displayLevel + 1, so
	/// unlockIcons needs entries 0 to 20.
	/// </summary>
	public void ShowLevelUp(){
		if (displayLevel < 21){
			showLevelUp = true;
			levelUpEnterTimer = -1;
			levelUpExitTimer = 0;
			levelUpTitle.m_text = levelUpTitles[UnityEngine.Random.Range(0,levelUpTitles.Length)];
			levelUpTitleShadow.m_text = levelUpTitle.m_text;
			levelUpContent.m_text = "YOU HAVE UNLOCKED\n" + UnlockControl.allUnlockLevels[displayLevel+1].unlockList;
			levelUpContentShadow.m_text = levelUpContent.m_text; 
			levelUpIcon.m_backgroundTexture = unlockIcons[displayLevel];
		}
	}

	/// <summary>
	/// Pitches, alphas, shakes and counters are reset here because static fields keep their values
	/// from any earlier stats screen.
	/// </summary>
	public void Start () {
		myScript = this;
		Screen.lockCursor = true;
		pausing = false;		AudioListener.volume = AudioOptionsControl.soundsVolume;
		buildingPitch = 1;
		bonusPitch = 1;
		multiplierPitch = 1;
		levelUpLayer.m_alpha = 0;
		pressEatDisplay.m_alpha = 0;		 

		displayBuildings = 0;
		displayBonuses = 0;
		displayMultiplier = 1;
		displayScore = 0;
		
		cBuildings = 0;
		cBonuses = 0;
		cMultiplier = 1;
		multiplierValue = 0;

		var messages = new string[]{"PERMANENT PROGRESS","PERMANENT UPGRADES","PERMANENT UNLOCKS"};
		endDisplay.m_text = messages[UnityEngine.Random.Range(0,messages.Length)];

		gameLevelColor = levelDisplay.m_fontColor;

		// levels from upgrades
		displayLevel = UnlockControl.currentLevel;
		displayLevel2 = UnlockControl.currentLevel;
		// startXP is the experience earned inside the current level: all of it at level 0, the
		// part above the previous level's target at levels 1 to 20, and none at level 21. It is
		// taken before AddExperience below, so the bar starts from the earlier total and the
		// counting shows this round's gain.
		if (UnlockControl.currentLevel > 0){
			if (UnlockControl.currentLevel == 21){
				startXP = 0;
			} else {
				startXP = ProgressControl.experiencePoints - ProgressControl.GetTargetXP(UnlockControl.currentLevel-1);
			}
		} else {
			startXP = ProgressControl.experiencePoints;
		}
		startingExperience = ProgressControl.experiencePoints;
		barPosition = startXP;
		SetBarWidth(GetLevelWidth(displayLevel));
		cBarWidth = barWidth;
		// A starter strip draws the carried-in experience from the bar's left end.
		if (barPosition > 0) MakeStarter(barPosition);
		SetHint();

		//shakers
		buildingShake = 0;
		bonusShake = 0;
		multiplierShake = 0;
		scoreShake = 0;
		hintShake = 0;

		// Without a campaign, fixed totals of 7 buildings, 15 bonuses and x4 are used; in campaign
		// or operation mode each completed floor or level index is worth half a building.
		if (LevelControl.cCampaign == null){
			goalBuildings = 7;
			goalBonuses = 15;
			goalMultiplier = 4;
		} else {
			if (LevelControl.gameType == "campaign"){
				goalBuildings = 0.5f * LevelControl.cCampaign.floorsCompleted;
			} else if (LevelControl.gameType == "operation"){
				goalBuildings = 0.5f * ChallengeControl.selectedOperation.cLevelIndex;
			}
			goalBonuses = LevelControl.cCampaign.bonuses;
			goalMultiplier = LevelControl.cCampaign.multiplier;
		}

		ProgressControl.AddExperience(goalBuildings, goalBonuses, goalMultiplier);
		
		if (LevelControl.gameType == "campaign" && AlphaVersionControl.demoVersion == true){
			if (KongAPIControl.isKongregate){
				// Submitted score is (buildings + bonuses) * multiplier * 10, for example (2 + 3)
				// * 2 * 10 = 100.
				Application.ExternalCall("kongregate.stats.submit", "Campaign", (goalBuildings+goalBonuses)*goalMultiplier*10); 
			}
		}
		
		buildingsDisplay.m_text = cBuildings + "";
		bonusesDisplay.m_text = "+" + (Mathf.Round(cBonuses*100)/100);
		multiplierDisplay.m_text = "x" + (Mathf.Round(cMultiplier*10)/10);
		multiplierValue = (goalBuildings + goalBonuses) * goalMultiplier - (goalBuildings + goalBonuses);

		scoreDisplay.m_scale  = 0.6f;

		JSONPlayerPrefs.Save();
	}
	



	/// <summary>
	/// Adds a building brick at a bar position, where the bar runs from -60 * barWidth to 60 *
	/// barWidth pixels. The brick's centre sits 30 pixels past the start of its unit: for barWidth
	/// 3 and position 0 that is -180 + 30 = -150. A hollow brick gets value 0 instead of 0.5 and
	/// stands for overflow carried onto a new bar.
	/// </summary>
	public void MakeBrick(float position, bool hollow){
		var brick = ((GameObject)Instantiate(progressBrickPrefab,new Vector3(0,0,0),Quaternion.identity)).GetComponent(typeof(blindGUITexturedContainer)) as blindGUITexturedContainer;
		if (hollow){
			(brick.gameObject.GetComponent(typeof(BrickControl)) as BrickControl).value = 0;
		} else {
			(brick.gameObject.GetComponent(typeof(BrickControl)) as BrickControl).value = 0.5f;
		}
		(brick.gameObject.GetComponent(typeof(BrickControl)) as BrickControl).mode = "building"; 
		brick.transform.parent = progressBarLayer.transform;
		brick.m_offset.x = -120 * (barWidth/2.0f) + 30 + position * 120;
		//Right collider
		if (brick.m_offset.x > barWidth * 60 - 30){
			brick.m_size.x = brick.m_size.x - (brick.m_offset.x - (barWidth * 60 - 30));
			brick.m_offset.x = brick.m_offset.x - (brick.m_offset.x - (barWidth * 60 - 30))/2;
		}
		//Left Collider
		if (brick.m_offset.x < -(barWidth * 60 - 30)){
			brick.m_size.x = brick.m_size.x + (brick.m_offset.x + (barWidth * 60 - 30));
			brick.m_offset.x = brick.m_offset.x - (brick.m_offset.x + (barWidth * 60 - 30))/2;
		}
		progressBarLayer.UpdateLayout();
	}

	/// <summary>
	/// Like MakeBrick but for a bonus: a tick 26 by 40 pixels, centred 15 past its unit's start,
	/// with value 0.25 (or 0 when hollow). In campaign and operation modes it also takes a
	/// collected bonus name, so collectedBonuses needs one entry per solid tick.
	/// </summary>
	public void	MakeTick(float position, bool hollow){
		var tick = ((GameObject)Instantiate(progressBrickPrefab,new Vector3(0,0,0),Quaternion.identity)).GetComponent(typeof(blindGUITexturedContainer)) as blindGUITexturedContainer;
		if (hollow){
			(tick.gameObject.GetComponent(typeof(BrickControl)) as BrickControl).value = 0;
		} else {
			(tick.gameObject.GetComponent(typeof(BrickControl)) as BrickControl).value = 0.25f;
		}
		(tick.gameObject.GetComponent(typeof(BrickControl)) as BrickControl).mode = "bonus"; 
		if (
			LevelControl.gameType == "campaign" || LevelControl.gameType == "operation"
		){
			if (LevelControl.cCampaign != null){
				(tick.gameObject.GetComponent(typeof(BrickControl)) as BrickControl).bonusName = LevelControl.cCampaign.collectedBonuses[hollow ? spawnedBonuses - 1 : spawnedBonuses];
			}
		}
		
		tick.transform.parent = progressBarLayer.transform;	
		tick.m_size.y = 40;
		
		tick.m_size.x = 26;
		tick.m_offset.x = -120 * (barWidth/2.0f) + 15 + position * 120;
		//Right collider
		if (tick.m_offset.x > barWidth * 60 - 15){
			tick.m_size.x = tick.m_size.x - (tick.m_offset.x - (barWidth * 60 - 15));
			tick.m_offset.x = tick.m_offset.x - (tick.m_offset.x - (barWidth * 60 - 15))/2;
		}
		
		//Left Collider
		if (tick.m_offset.x < -(barWidth * 60 - 15)){
			tick.m_size.x = tick.m_size.x + (tick.m_offset.x + (barWidth * 60 - 15));
			tick.m_offset.x = tick.m_offset.x - (tick.m_offset.x + (barWidth * 60 - 15))/2;
		}
		progressBarLayer.UpdateLayout();
		// Hollow carry-over ticks reuse the name of the tick that ran over and do not advance
		// this index.
		if (!hollow) spawnedBonuses++; 
	}


	//position - 0.0.1.1.2.2.3.3.4.4.5.5.6.6.7.7.8.8.9.9.10 etc...
	public void	MakeMultiplier(float position,float value){
		if (value > 0){
			value -= displayedMultiplier;
			var multiplier = ((GameObject)Instantiate(progressBrickPrefab,new Vector3(0,0,0),Quaternion.identity)).GetComponent(typeof(blindGUITexturedContainer)) as blindGUITexturedContainer;
			(multiplier.gameObject.GetComponent(typeof(BrickControl)) as BrickControl).mode = "multiplier"; 
			
			var multPosition = 0.0f;
			// If the remaining strip would run past the bar's end, its value is computed from the
			// share that fits and that share is added to displayedMultiplier, so the next bar
			// draws only what is left. Otherwise the value is the full goalMultiplier.
			if (barPosition + (multiplierValue - displayedMultiplier) > barWidth){
				multPosition = displayMultiplier + barWidth/(goalBuildings + goalBonuses) * (barWidth - barPosition)/barWidth;
				displayedMultiplier += barWidth - barPosition;
			} else {
				multPosition = goalMultiplier;
			}
			
			(multiplier.gameObject.GetComponent(typeof(BrickControl)) as BrickControl).value = multPosition;
			
			multiplier.transform.parent = progressBarLayer.transform;	
			multiplier.m_size.y = 20;
			multiplier.m_size.x = value * 120 - 4;
			// The strip's left end sits at position and it is value * 120 - 4 pixels wide.
			multiplier.m_offset.x = -120 * (barWidth * 0.5f) + multiplier.m_size.x * 0.5f + position * 120;
			//Right collider
			if (multiplier.m_offset.x + multiplier.m_size.x * 0.5f > barWidth * 60 - 2){
				multiplier.m_size.x = multiplier.m_size.x - (multiplier.m_offset.x + multiplier.m_size.x * 0.5f - (barWidth * 60 - 2));
				multiplier.m_offset.x = multiplier.m_offset.x - (multiplier.m_offset.x + multiplier.m_size.x * 0.5f - (barWidth * 60 - 2));
			}
			
			//Left Collider
			if (multiplier.m_offset.x - multiplier.m_size.x * 0.5f < -(barWidth * 60 - 2)){
				multiplier.m_size.x = multiplier.m_size.x + (multiplier.m_offset.x - multiplier.m_size.x * 0.5f + (barWidth * 60 - 2));
				multiplier.m_offset.x = multiplier.m_offset.x - (multiplier.m_offset.x - multiplier.m_size.x * 0.5f + (barWidth * 60 - 2));
			}
			progressBarLayer.UpdateLayout();
		} else {
			// With nothing to draw (a goalMultiplier of 1 gives a multiplierValue of 0), the
			// multiplier jumps straight to its goal, which lets Update's multiplier stage finish.
			displayMultiplier = goalMultiplier;
			multiplierShake = 0.5f;
		}
	}

	/// <summary>
	/// Draws the carried-in experience as a strip from the bar's left end, value * 120 - 4 pixels
	/// wide and trimmed like the multiplier strip; position is fixed at 0.
	/// </summary>
	public void	MakeStarter(float value){
		var position = 0.0f;
		value -= displayedMultiplier;

		var starter = ((GameObject)Instantiate(progressBrickPrefab,new Vector3(0,0,0),Quaternion.identity)).GetComponent(typeof(blindGUITexturedContainer)) as blindGUITexturedContainer;
		(starter.gameObject.GetComponent(typeof(BrickControl)) as BrickControl).mode = "starter"; 
		(starter.gameObject.GetComponent(typeof(BrickControl)) as BrickControl).value = displayMultiplier;
			
		starter.transform.parent = progressBarLayer.transform;	
		starter.m_size.y = 40;
		starter.m_size.x = value * 120 - 4;
		starter.m_offset.x = -120 * (barWidth * 0.5f) + starter.m_size.x * 0.5f + position * 120;
		//Right collider
		if (starter.m_offset.x + starter.m_size.x * 0.5f > barWidth * 60 - 2){
			starter.m_size.x = starter.m_size.x - (starter.m_offset.x + starter.m_size.x * 0.5f - (barWidth * 60 - 2));
			starter.m_offset.x = starter.m_offset.x - (starter.m_offset.x + starter.m_size.x * 0.5f - (barWidth * 60 - 2));
		}
		
		//Left Collider
		if (starter.m_offset.x - starter.m_size.x * 0.5f < -(barWidth * 60 - 2)){
			starter.m_size.x = starter.m_size.x + (starter.m_offset.x - starter.m_size.x * 0.5f + (barWidth * 60 - 2));
			starter.m_offset.x = starter.m_offset.x - (starter.m_offset.x - starter.m_size.x * 0.5f + (barWidth * 60 - 2));
		}
		progressBarLayer.UpdateLayout();
	}

	/// <summary>
	/// Each frame either advances the count or, while paused, handles the prompt and dismiss keys;
	/// then it animates the level-up window, score, shakes and bar frame in either state.
	/// </summary>
	public void	Update () {
		if (!pausing){
			startTimer += Time.deltaTime;
			bool didSomething = false;
			// Stages run in order, buildings then bonuses then the multiplier, each starting only
			// after the previous one has reached its goal.
			if (startTimer > startDelay){
				ticker += Time.deltaTime;
				bool doMultiplier = true;
				if (cBuildings < goalBuildings){
					doMultiplier = false;
					// One half building every 0.45 s, so the default 7 buildings take 14 bricks.
					// Reaching the goal sets startTimer one second short of startDelay, a
					// one-second hold before bonuses.
					if (ticker > 0.45f){
						cBuildings += 0.5f;
						lastType = "building";
						MakeBrick(barPosition, false);
						barPosition += 0.5f;
						didSomething = true;
						if (cBuildings == goalBuildings){
							startTimer = startDelay - 1;
						}
					}
				} else if (Mathf.Round(cBonuses * 10) < Mathf.Round(goalBonuses * 10)){
					doMultiplier = false;
					if (ticker > 0.15f){
						cBonuses += 0.25f;
						lastType = "bonus";
						MakeTick(barPosition, false);
						barPosition += 0.25f;
						didSomething = true;
						if (Mathf.Round(cBonuses * 10) == Mathf.Round(goalBonuses * 10)){
							startTimer = startDelay - 1.5f;
						}
					}
				} else if (Mathf.Round(displayMultiplier * 100) < Mathf.Round(goalMultiplier * 100)){
					doMultiplier = false;
					if (hasMultiplier == false){
						lastType = "multiplier";
						hasMultiplier = true;
						var oldMultiplied = displayedMultiplier;
						MakeMultiplier(barPosition, multiplierValue);
						barPosition += multiplierValue - oldMultiplied;
						didSomething = true;
					}
				}
				// doMultiplier stays true only when all three stages are done, which ends
				// counting; the song plays only if that leaves the bar short of full.
				if (doMultiplier){
					pausing = true;
					if (barPosition < barWidth) beatSongSound.Play();
				}
				if (didSomething){
					ticker = 0;
					// A full bar pauses counting and opens the level-up window.
					if (barPosition >= barWidth){
						pausing = true;
						ShowLevelUp();
					}
				}
			}
			// While counting, the prompt fades out and its timers reset; starting the ticker at
			// 0.75 puts the sine at -1, so the pulse begins from alpha 0.
			pressEatTicker = 0.75f;
			pressEatStartupTimer = 0;
			pressEatDisplay.m_alpha -= Time.deltaTime;
			if (pressEatDisplay.m_alpha < 0) pressEatDisplay.m_alpha = 0;
		} else {
			pressEatStartupTimer += Time.deltaTime;
			// After 0.75 s paused, the prompt pulses once a second; the square root keeps it
			// bright for more of each cycle.
			if (pressEatStartupTimer > 0.75f){
				if (showLevelUp == false){
					pressEatTicker += Time.deltaTime;
					var overflow = Mathf.Sin(pressEatTicker * Mathf.PI * 2) * 0.5f + 0.5f;
					overflow = Mathf.Pow(overflow,0.5f);
					pressEatDisplay.m_alpha = overflow;
				}
			}
			if (cInput.GetKeyDown("Steal") || cInput.GetKeyDown("UseGadget")){
				// With a full bar the keys dismiss the level up; they are ignored while the window
				// is still entering, that is, while levelUpEnterTimer is below 4 and the window is
				// showing.
				if (barPosition >= barWidth){
					if (levelUpEnterTimer >= 4 || showLevelUp == false){
						showLevelUp = false;
						pausing = false;
						hasMultiplier = false;
						// Counting resumes after a 1.5 s hold, on the wider bar for the next
						// level.
						startTimer = startDelay - 1.5f;
						displayLevel++;
						if (displayLevel > 21) displayLevel = 21;
						var oldBarWidth = barWidth;
						SetBarWidth(GetLevelWidth(displayLevel));
						SetHint();
						if (brickSwitch){
							brickSwitch = false;
						} else {
							brickSwitch = true;
						}
						// The piece that overflowed is redrawn as a hollow piece on the new bar.
						// For example, width 1 with barPosition 1.25 after a brick becomes 0.25,
						// and a hollow brick at -0.25 is clipped at the left end. After a
						// multiplier the bar restarts from 0, and the next strip draws the
						// remainder kept in displayedMultiplier.
						if (lastType == "building"){
							barPosition -= oldBarWidth;
							if (barPosition > 0) MakeBrick(barPosition - 0.5f, true);
						} else if (lastType == "bonus"){
							barPosition -= oldBarWidth;
							if (barPosition > 0) MakeTick(barPosition - 0.25f, true);
						} else if (lastType == "multiplier"){
							barPosition = 0;
						}
					}
				} else {
					// Counting is finished. Each check below sets
					// TransitionControl.transitionAction only while it is still empty, so the
					// first one that applies wins. Finishing all unlocks, finishing the demo,
					// reaching level 11 and a first campaign victory each show a one-time little
					// bird event guarded by its own preference key; otherwise the screen returns
					// to the menu.
					if (AlphaVersionControl.demoVersion == false){
						if (UnlockControl.currentLevel >= 21 && JSONPlayerPrefs.HasKey("finishedWithUnlocks") == false){
							if (TransitionControl.transitionAction == string.Empty){
								TransitionControl.transitionAction = "little bird";
								LittleBirdControl.@event = "unlocks complete";
								JSONPlayerPrefs.SetInt("finishedWithUnlocks",1);
								// Finishing all unlocks also sets unlockedInventory, so the level
								// 11 event below is not shown as well.
								JSONPlayerPrefs.SetInt("unlockedInventory",1);
							}
						}
					} else {
						if (UnlockControl.currentLevel >= 6 && JSONPlayerPrefs.HasKey("finishedWithDemo") == false){
							if (TransitionControl.transitionAction == string.Empty){
								TransitionControl.transitionAction = "little bird";
								LittleBirdControl.@event = "demo complete";
								JSONPlayerPrefs.SetInt("finishedWithDemo",1);
							}
						}
					}
					if (UnlockControl.currentLevel >= 11 && JSONPlayerPrefs.HasKey("unlockedInventory") == false){
						if (TransitionControl.transitionAction == string.Empty){
							TransitionControl.transitionAction = "little bird";
							LittleBirdControl.@event = "inventory upgrade";
							JSONPlayerPrefs.SetInt("unlockedInventory",1);
						}
					}
					if (TransitionControl.transitionAction == string.Empty){
						if (LevelControl.cCampaign != null){
							if (LevelControl.cCampaign.victory && JSONPlayerPrefs.HasKey("Victorious Campaign") == false){
								JSONPlayerPrefs.SetInt("Victorious Campaign",1);
								TransitionControl.transitionAction = "little bird";
								LittleBirdControl.@event = "campaign complete";
							} else {
								TransitionControl.transitionAction = "menu";
							}
						} else {
							TransitionControl.transitionAction = "menu";
						}
					}
				}
			}
		}
		// The window stays hidden while levelUpEnterTimer runs from -1 to 3 (2 s at double speed),
		// and the level-up sound plays on the frame that crosses 3. From 3 to 4 its width grows
		// along a cubic curve: at 3.5 it is 0.125 * 1024 = 128 pixels. At 4 it flashes and shakes,
		// and the close prompt starts to pulse.
		if (showLevelUp){
			if (levelUpEnterTimer < 4){
				var sizeChange = levelUpEnterTimer - 3;
				levelUpLayer.m_alpha = 1;
				if (sizeChange < 0){
					sizeChange = 0;
					levelUpLayer.m_alpha = 0;
					if (levelUpEnterTimer + Time.deltaTime * 2 - 3 >= 0){
						levelUpSound.Play();
					}
				}
				if (sizeChange > 1) sizeChange = 1;
				sizeChange = Mathf.Pow(sizeChange,3);
				levelUpWindow.m_size.x = 1024.0f * sizeChange;
				levelUpWindow.m_size.y = 1024.0f;
				levelUpFlash.m_size.y = 1024.0f;
				levelUpEnterTimer += Time.deltaTime * 2;
				if (levelUpEnterTimer >= 4){
					levelUpFlash.m_alpha = 1;
					levelUpShake = 1;
				}
				levelUpClose.m_alpha = 0;
				levelUpCloseShadow.m_alpha = 0;
			} else {
				var overflow = Mathf.Sin(levelUpTicker * Mathf.PI * 2) * 0.5f + 0.5f;
				overflow = Mathf.Pow(overflow,0.5f);
				levelUpClose.m_alpha = overflow;
				levelUpCloseShadow.m_alpha = overflow;
				levelUpWindow.m_size.x = 1024.0f;
				levelUpLayer.m_alpha = 1;
				if (levelUpFlash.m_alpha > 0) levelUpFlash.m_alpha -= Time.deltaTime * 0.5f;
			}
			levelUpTicker += Time.deltaTime; 
			if (levelUpTicker > 1) levelUpTicker -= 1.0f;
		} else {
			// After dismissal the window's height collapses over 1 s along 1 - (3t² - 2t³); at t =
			// 0.5 that gives 512 pixels. When it finishes, the level label advances once, capped
			// at 21.
			if (levelUpEnterTimer >= 4){
				if (levelUpExitTimer < 1){
					if (levelUpClose.m_alpha > 0){
						levelUpClose.m_alpha -= Time.deltaTime * 2;
						levelUpCloseShadow.m_alpha = levelUpClose.m_alpha;
					}
					var speedChange = levelUpExitTimer;
					if (speedChange < 0) speedChange = 0;
					speedChange = 1 - (3*speedChange*speedChange-2*speedChange*speedChange*speedChange);
					levelUpLayer.m_alpha = 1;
					levelUpFlash.m_alpha = 0;
					levelUpWindow.m_size.x = 1024.0f;
					levelUpFlash.m_size.x = 1024.0f;
					levelUpWindow.m_size.y = 1024.0f * speedChange;
					levelUpFlash.m_size.y = 1024.0f * speedChange;
					levelUpExitTimer += Time.deltaTime;
					if (levelUpExitTimer >= 1){
						if (displayLevel2 < 21){
							displayLevel2++;
							gameLevelShake = 1;
						}	
					}
				} else {
					levelUpLayer.m_alpha = 0;
				}
			}
		}
		// The window's offset swaps sign every frame and shrinks as levelUpShake decays by 0.5 per
		// second.
		if (levelUpShake > 0 && shakeOscillator){
			levelUpWindow.m_offset.x = levelUpShake * 5;
			levelUpFlash.m_offset.x = levelUpShake * 5;
		} else {
			levelUpWindow.m_offset.x = -levelUpShake * 5;
			levelUpFlash.m_offset.x = -levelUpShake * 5;
		}
		if (levelUpShake > 0){
			levelUpShake -= Time.deltaTime * 0.5f;
			if (levelUpShake < 0) levelUpShake = 0;
		}

		var hintCorrection = 0.0f;
		
		// The score is rebuilt only when it changes at the hundredths it shows, so the score
		// shake fires only on a real change.
		if (Mathf.Round(displayScore*100) != Mathf.Round(((displayBuildings + displayBonuses) * displayMultiplier + hintCorrection) * 100)){
			displayScore = hintCorrection + (displayBuildings + displayBonuses) * displayMultiplier;
			scoreShake = 1;
			scoreDisplay.m_text = ((Mathf.Round(displayScore*100))/100.0f) + "";
			// The score text grows from scale 0.6 toward 1 as the score nears 20, so a score of 10
			// shows at 0.8; Lerp clamps, so any score of 20 or more shows at 1.
			scoreDisplay.m_scale = Mathf.Lerp(0.6f,1f,displayScore/20.0f);
		}
		buildingsDisplay.m_text = displayBuildings + "";
		bonusesDisplay.m_text = "+" + ((Mathf.Round(displayBonuses*100))/100.0f);
		multiplierDisplay.m_text = "x" + ((Mathf.Round(displayMultiplier*10))/10.0f);

		// Shake values can drop below zero after their last decrement, so Max keeps Pow from
		// getting a negative base.
		buildingsDisplay.m_fontColor = Color.Lerp(normalTextColor,shakingBuildingColor,Mathf.Pow(Mathf.Max(buildingShake,0),0.65f));
		bonusesDisplay.m_fontColor = Color.Lerp(normalTextColor,shakingBonusColor,Mathf.Pow(Mathf.Max(bonusShake,0),0.65f));
		multiplierDisplay.m_fontColor = Color.Lerp(normalTextColor,shakingMultiplierColor,Mathf.Pow(Mathf.Max(multiplierShake,0),0.65f));
		scoreDisplay.m_fontColor = Color.Lerp(normalScoreColor,shakingScoreColor,Mathf.Pow(Mathf.Max(scoreShake,0),0.65f));
		hintDisplay.m_fontColor = Color.Lerp(normalTextColor,shakingHintColor,Mathf.Pow(Mathf.Max(hintShake,0),0.5f));
		
		// On oscillator frames the number jumps up by the shake and the shake decays; on other
		// frames the title lifts instead. Since the decay runs only every other frame, a shake of
		// 1 lasts about a second.
		if (buildingShake > 0 && shakeOscillator){
			buildingsDisplay.m_offset.y = 50 + buildingShake * 50;
			buildingsTitle.m_offset.y = 15;
			buildingShake -= Time.deltaTime * 2;
		} else {
			buildingsDisplay.m_offset.y = 50;
			buildingsTitle.m_offset.y = 15 + Mathf.Pow(buildingShake,2) * 20;
		}
		
		if (bonusShake > 0 && shakeOscillator){
			bonusesDisplay.m_offset.y = 50 + bonusShake * 25;
			bonusesTitle.m_offset.y = 15;
			bonusShake -= Time.deltaTime * 2;
		} else {
			bonusesDisplay.m_offset.y = 50;
			bonusesTitle.m_offset.y = 15 + Mathf.Pow(bonusShake,2) * 20;
		}
		
		if (multiplierShake > 0 && shakeOscillator){
			multiplierDisplay.m_offset.y = 50 + multiplierShake * 20;
			multiplierTitle.m_offset.y = 15;
			multiplierShake -= Time.deltaTime * 2;
		} else {
			multiplierDisplay.m_offset.y = 50;
			multiplierTitle.m_offset.y = 15 + Mathf.Pow(multiplierShake,2) * 20;
		}
		
		if (scoreShake > 0 && shakeOscillator){
			scoreDisplay.m_offset.y = 30 - scoreShake * 30;
			scoreShake -= Time.deltaTime * 2;
		} else {
			scoreDisplay.m_offset.y = 30;
		}

		if (hintShake > 0 && shakeOscillator){
			hintDisplay.m_offset.y = -180 - hintShake * 30;
			hintArrow.m_offset.y = -90;
			hintShake -= Time.deltaTime * 2;
		} else {
			hintDisplay.m_offset.y = -180;
			hintArrow.m_offset.y = -90 - (hintShake * 12);
		}

		if (shakeOscillator){
			shakeOscillator = false;
		} else {
			shakeOscillator = true;
		}
		// The level label bounces by up to 30 pixels on alternate frames and fades from white back
		// to its own color as gameLevelShake decays.
		if (gameLevelOscillator){
			levelDisplay.m_offset.y = Mathf.Lerp(230,260,gameLevelShake);
			gameLevelOscillator = false;
		} else {
			levelDisplay.m_offset.y = 230;
			gameLevelOscillator = true;
		}
		levelDisplay.m_fontColor = Color.Lerp(gameLevelColor,Color.white,gameLevelShake);
		gameLevelShake -= Time.deltaTime * 0.5f;
		if (gameLevelShake < 0) gameLevelShake = 0;
		levelDisplay.m_text = "LEVEL " + displayLevel2 + " (of 21)";

		// The frame eases toward barWidth. At 120 pixels per unit plus a 2-pixel border, a width
		// of 3 puts the ends at -182 and 182, and the hint and its arrow follow the right end.
		cBarWidth = Mathf.Lerp(cBarWidth,barWidth,Time.deltaTime * 3.5f);
		barMiddle.m_size.x = 120 * cBarWidth + 4;
		barLeft.m_offset.x = -60 * cBarWidth - 2;
		barRight.m_offset.x = 60 * cBarWidth + 2;
		hintDisplay.m_offset.x = 60 * cBarWidth;
		hintArrow.m_offset.x = 60 * cBarWidth;
	}
}
