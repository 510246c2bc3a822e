/*
 * Drives keyboard and gamepad navigation over the buttons kept in a shared static list, and draws
 * a bouncing arrow beside the selected one. Each Update first records presses into a short history
 * and matches it against konamiCode, with effects that depend on scene and menu state when the
 * whole sequence is entered. It then drops destroyed buttons, places the arrow with
 * FindButtonPosition, moves the selection by scoring each other button's direction and distance,
 * and fires back or confirm actions. Edge flags make each press count once, with auto-repeat on
 * held directions. A mouse click hides the arrow until a key or the stick is used again.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MenuControllerControl : MonoBehaviour
{
	/// <summary>
	/// Rate at which bounceTimer advances per second of the scene's delta time; one bounce cycle is
	/// 2π of timer.
	/// </summary>
	public float bounceSpeed;
	/// <summary>
	/// Horizontal reach of the bounce in offset units; the first 10 units of it squash the arrow
	/// instead of moving it.
	/// </summary>
	public float bounceDistance;
	
	[System.NonSerialized]
	public static List<blindGUIParentElement> currentButtons;
	[System.NonSerialized]
	public static int selectedButton;
	[System.NonSerialized]
	public static blindGUIButton backButton;
	[System.NonSerialized]
	public static blindGUIButton nudgeTarget;
	[System.NonSerialized]
	public static float nudgePower;

	/// <summary>
	/// True from the first frame a direction is held until the repeat delay elapses, and blocks
	/// further selection moves meanwhile.
	/// </summary>
	bool holdingDirection;
	float holdTimer;

	/// <summary>
	/// Whether an action key was held last frame, so back and confirm fire only on the frame a key
	/// goes down.
	/// </summary>
	bool hitAction;
	[System.NonSerialized]
	public static int konamiCodeIndex = -1;
	string[] konamiCode;
	List<string> lastButtonsPushed;
	/// <summary>
	/// Edge flag so a held key or stick adds just one history entry.
	/// </summary>
	bool hittingKonamiButton;

	/// <summary>
	/// goalIconPosition is latched when each jump starts, lastBouncePosition when the arrow lands;
	/// comparing them tells whether the arrow is at rest.
	/// </summary>
	Vector2 goalIconPosition;
	Vector2 currentIconPosition;
	Vector2 lastBouncePosition;
	float bounceTimer;
	bool jumping;
	/// <summary>
	/// Frames of cool-down left after cInput key scanning; navigation and presses wait until this
	/// reaches 0.
	/// </summary>
	int inputScanning;

	[System.NonSerialized]
	public static bool showArrow;

	public blindGUITexturedContainer arrowIcon;
	public blindGUITexturedContainer instantIcon;
	
	/// <summary>
	/// A target already in the list is ignored, so adding it twice keeps one entry.
	/// </summary>
	public static void AddButton(blindGUIParentElement target)
	{
		if (currentButtons.IndexOf(target) == -1)
			currentButtons.Add (target);
	}
	
	/// <summary>
	/// No-op for a target not in the list; Update only clamps selectedButton back into range
	/// afterwards.
	/// </summary>
	public static void RemoveButton(blindGUIParentElement target)
	{
		int index = currentButtons.IndexOf(target);
		if (index != -1)
			currentButtons.RemoveAt(index);
	}
	
	/// <summary>
	/// Also called by Awake, so the list exists before anything is added or removed.
	/// </summary>
	public static void ResetButtons()
	{
		currentButtons = new List<blindGUIParentElement>();
		selectedButton = 0;
		backButton = null;
	}

	public virtual void Awake() {
		// Eight directions followed by the three action names; Update compares recorded press
		// names against these strings.
		konamiCode = new string[11]{
			"up", "up", "down", "down", "left", "right", "left", "right",
			"Crouch", "Steal", "Pause"
		};
		lastButtonsPushed = new List<string>();
		ResetButtons();
		goalIconPosition = new Vector2(-10000,-10000);
		lastBouncePosition = new Vector2(-10000,-10000);
	}

	/// <summary>
	/// Converts a button's anchor into the arrow's offset space: screen-centred coordinates scaled
	/// to a 1080-pixel-high reference, plus half the button's size. With offset set, it then shifts
	/// left by an amount chosen from the GameObject name so the arrow sits beside the label; names
	/// not listed get no shift. A null target gives (-4000,-4000).
	/// </summary>
	public virtual Vector2 FindButtonPosition (blindGUIParentElement target, bool offset) {
		Vector2 newLocation = new Vector2(0,0);
		
		float oldAlpha = target.m_alpha;
		// The target's alpha is forced to 1 while its anchor is read and restored before
		// returning.
		target.m_alpha = 1;
		
		// Scales up only for screens under 1080 high: 720 gives 1.5, while 1080 or 1440 give 1.
		float conversionRate = 1080.0F / Mathf.Min (Screen.height, 1080.0F);
		
		blindGUITexturedContainer parent = null;
		if (target != null)
		{
			// When the parent has a textured container, the two anchors are summed before mapping.
			parent = (blindGUITexturedContainer)target.transform.parent.GetComponent(typeof(blindGUITexturedContainer));
			// Lerp maps 0..Screen.width onto -width/2..width/2, and clamps its factor, so anchors
			// past the edges land on the edge.
			if (parent != null) 
				newLocation.x = Mathf.Lerp(-Screen.width/2.0F, Screen.width/2.0F, (target.anchorPointOnScreen().x+parent.anchorPointOnScreen().x)/Screen.width) * conversionRate;
			else
				newLocation.x = Mathf.Lerp(-Screen.width/2.0F, Screen.width/2.0F, target.anchorPointOnScreen().x/Screen.width) * conversionRate;
			newLocation.x += target.m_size.x * 0.5F * conversionRate;
			if (parent != null) 
				newLocation.y = Mathf.Lerp(-Screen.height/2.0F, Screen.height/2.0F, (target.anchorPointOnScreen().y+parent.anchorPointOnScreen().y)/Screen.height) * conversionRate;
			else
				newLocation.y = Mathf.Lerp(-Screen.height/2.0F, Screen.height/2.0F, target.anchorPointOnScreen().y/Screen.height) * conversionRate;
			newLocation.y += target.m_size.y * 0.5F * conversionRate;
			
			float forwardMod = 0;
			blindGUIText sibling = null;
			
			if (offset)
			{
				string buttonName = target.gameObject.name;
				if (buttonName=="Campaign Button")
					forwardMod = -140;
				else if (buttonName=="Operations Button")
					forwardMod = -165;
				else if (buttonName=="Challenges Button")
					forwardMod = -165;
				else if (buttonName=="Custom Button")
					forwardMod = -65;
				else if (buttonName=="Story Button")
					forwardMod = -240;
				else if (buttonName=="Options Button")
					forwardMod = -70;
				else if (buttonName=="Credits Button")
					forwardMod = -60;
				else if (buttonName=="Full Game Button")
					forwardMod = -230;
				else if (buttonName=="Challenge List Button") {
					sibling = (blindGUIText)target.transform.parent.GetComponent(typeof(blindGUIText));
					forwardMod = -240;
					}
				else if (buttonName=="Play Challenge Button")
					forwardMod = -55;
				else if (buttonName=="Button Sub Item(Clone)")
					forwardMod = -65;
				else if (buttonName=="Custom Button Sub Item(Clone)")
					forwardMod = -65;
				else if (buttonName=="I/O Button")
					forwardMod = -85;
				else if (buttonName=="Controls Button")
					forwardMod = -115;
				else if (buttonName=="Video Button")
					forwardMod = -85;
				else if (buttonName=="Audio Button")
					forwardMod = -85;
				else if (buttonName=="Progress Button")
					forwardMod = -115;
				else if (buttonName=="Overscan Button")
					forwardMod = -115;
				else if (buttonName=="Movement Button")
					forwardMod = -90;
				else if (buttonName=="Actions Button")
					forwardMod = -70;
				else if (buttonName=="Camera Button")
					forwardMod = -70;
				else if (buttonName=="Misc Button")
					forwardMod = -115;
				else if (buttonName=="Options Back Button")
					forwardMod = -60;
				else if ((buttonName=="Primary Button" || buttonName=="Secondary Button"))
					forwardMod = -50;
				else if (buttonName=="Defaults Button")
					forwardMod = -70;
				else if (buttonName=="Apply Button")
					forwardMod = -60;
				else if (buttonName=="Sparse Button")
					forwardMod = -60;
				else if (buttonName=="Simple Button")
					forwardMod = -60;
				else if (buttonName=="Standard Button")
					forwardMod = -80;
				else if (buttonName=="Stellar Button")
					forwardMod = -60;
				else if (buttonName=="Advanced Options Button")
					forwardMod = -75;
				else if (buttonName=="Basic Options Button")
					forwardMod = -60;
				else if (buttonName=="Fullscreen Button")
					forwardMod = -40;
				else if (buttonName=="Forfeit Button")
					forwardMod = -100;
				else if (buttonName=="Forfeit Confirm Button")
					forwardMod = -100;
				else if (buttonName=="Restart Button")
					forwardMod = -115;
				else if (buttonName=="Resume Button")
					forwardMod = -100;
				else if (buttonName=="Slider Bar")
					forwardMod = -200 * ((blindGUIText)target.transform.parent.gameObject.GetComponent(typeof(blindGUIText))).m_scale;
				else if (buttonName=="Erase Progress")
					forwardMod = -120;
				else if (buttonName=="Yes Button")
					forwardMod = -40;
				else if (buttonName=="No Button")
					forwardMod = -30;
				else if (buttonName=="Story Entry Button") {
					// Window aspect relative to 16:9, capped at 1: a 4:3 window gives 0.75 and a
					// shift of -45, while a wider one stays at -60.
					float ratioMod = (((float)Screen.width) + ((float)0))/(((float)Screen.height) + ((float)0))/(16.0F/9.0F);
					if (ratioMod > 1)
						ratioMod = 1.0F;
					forwardMod = -60 * ratioMod;
					}
				else if (buttonName=="Items Entry Button" || buttonName=="Enemies Entry Button" || buttonName=="Draw Map Button" || buttonName=="Title Entry Box")
					forwardMod = -100;
				else if (buttonName=="Infinite Charge Button" || buttonName=="Infinite Scan Button" || buttonName=="Infinite Sprint Button")
					forwardMod = -30;
				else if (buttonName=="Done Button")
					forwardMod = -40;
				else if (buttonName=="Plus Button" || buttonName=="Minus Button")
					forwardMod = -20;
				// Only x is shifted; y is left as computed above.
				newLocation.x += forwardMod;
			}
			
			target.m_alpha = oldAlpha;
		}
		else
		{
			newLocation = new Vector2(-4000,-4000);
		}
		return newLocation;
	}

	public virtual void Update() {
		// Does nothing while GodControl or MusicControl report initializing.
		if (GodControl.initializing || MusicControl.initializing)
			return;
		// The demo build ignores a full match and the alpha build only resets the history;
		// otherwise each branch that acts also sets TransitionControl.konamiAlpha to 1.
		if (konamiCodeIndex == konamiCode.Length && !AlphaVersionControl.demoVersion)
		{
			if (!AlphaVersionControl.alphaVersion)
			{
				if (Application.loadedLevelName=="menu")
				{
					TransitionControl.konamiAlpha = 1.0F;
					if (blindMenuControl.menuState == "main")
						blindMenuControl.cTitle++;
					else if (blindMenuControl.menuState=="credits")
					{
						TransitionControl.konamiAlpha = 1.0F;
						LittleBirdControl.@event = "secrets";
						TransitionControl.transitionAction = "little bird";
					}
					else if (blindMenuControl.menuState=="campaign")
					{
						TransitionControl.konamiAlpha = 1.0F;
						LevelControl.infiniteCampaign = !LevelControl.infiniteCampaign;
					}
					else if (blindMenuControl.menuState=="challenges")
					{
						TransitionControl.konamiAlpha = 1.0F;
						if (blindMenuControl.alternateChallenges==false)
							blindMenuControl.alternateChallenges = true;
						else
							blindMenuControl.alternateChallenges = false;
					}
					else if (blindMenuControl.menuState=="operations")
					{
						TransitionControl.konamiAlpha = 1.0F;
						UnlockControl.UnlockOperation("ODDITY: Mashy Smashy Bomber Bot");
						JSONPlayerPrefs.Save();
						blindMenuControl.RenameMashySmashyButton();
					}
				}
				else if (Application.loadedLevelName=="little bird")
				{
					if (LittleBirdControl.@event=="secrets")
					{
						TransitionControl.konamiAlpha = 1.0F;
						TransitionControl.transitionAction = "gondelman";
					}
				}
				
				// Checked in any scene, after the scene-specific branches.
				if (OptionsMenuControl.viewingProgressPage)
				{
					TransitionControl.konamiAlpha = 1.0F;
					OptionsMenuControl.UnlockEverything();
				}
			}
			// Clears the match so the sequence has to be entered again for another trigger.
			konamiCodeIndex = 0;
			lastButtonsPushed = new List<string>();
		}
		
		int i;
		// Records a press only when nothing tracked was held last frame, and outside the game
		// scene only, unless the progress page is open.
		if (!hittingKonamiButton && (Application.loadedLevelName!="game" || OptionsMenuControl.viewingProgressPage) &&
			(cInput.GetAxisRaw("Horizontal")!=0 || cInput.GetAxisRaw("Vertical")!=0 ||  cInput.GetKeyDown("Crouch") || cInput.GetKeyDown("Steal") || cInput.GetKeyDown("Pause") || Input.anyKey))
		{
			hittingKonamiButton = true;
			Vector2 inputVector = Vector2.zero;
			// The stick's y is negated so (0,1) means down, matching the arrow-key vectors.
			if (cInput.GetAxisRaw("Horizontal")!=0 || cInput.GetAxisRaw("Vertical")!=0)
				inputVector = new Vector2(cInput.GetAxisRaw("Horizontal"), -cInput.GetAxisRaw("Vertical")).normalized;
			else if (Input.GetKey(KeyCode.DownArrow))
				inputVector = new Vector2(0,1);
			else if (Input.GetKey(KeyCode.UpArrow))
				inputVector = new Vector2(0,-1);
			else if (Input.GetKey(KeyCode.LeftArrow))
				inputVector = new Vector2(-1,0);
			else if (Input.GetKey(KeyCode.RightArrow))
				inputVector = new Vector2(1,0);
			// Before eight entries match, a direction wins over an action key pressed the same
			// frame; from then on, action keys (or B, A, Escape) win. Any other key gives
			// "garbage", which breaks every match.
			if (inputVector != Vector2.zero && konamiCodeIndex < 8)
			{
				if (Vector2.Dot (inputVector, -Vector2.up) > 0.5F)
					lastButtonsPushed.Add("up");
				else if (Vector2.Dot (inputVector, Vector2.up) > 0.5F)
					lastButtonsPushed.Add("down");
				else if (Vector2.Dot (inputVector, -Vector2.right) > 0.5F)
					lastButtonsPushed.Add("left");
				else if (Vector2.Dot (inputVector, Vector2.right) > 0.5F)
					lastButtonsPushed.Add("right");
			}
			else if (cInput.GetKeyDown("Crouch") || Input.GetKeyDown(KeyCode.B))
				lastButtonsPushed.Add("Crouch");
			else if (cInput.GetKeyDown("Steal") || Input.GetKeyDown(KeyCode.A))
				lastButtonsPushed.Add("Steal");
			else if (cInput.GetKeyDown("Pause") || Input.GetKeyDown(KeyCode.Escape))
				lastButtonsPushed.Add("Pause");
			else if (inputVector != Vector2.zero)
			{
				if (Vector2.Dot (inputVector, -Vector2.up) > 0.5F)
					lastButtonsPushed.Add("up");
				else if (Vector2.Dot (inputVector, Vector2.up) > 0.5F)
					lastButtonsPushed.Add("down");
				else if (Vector2.Dot (inputVector, -Vector2.right) > 0.5F)
					lastButtonsPushed.Add("left");
				else if (Vector2.Dot (inputVector, Vector2.right) > 0.5F)
					lastButtonsPushed.Add("right");
			}
			else
				lastButtonsPushed.Add("garbage");
			while (lastButtonsPushed.Count > konamiCode.Length)
				lastButtonsPushed.RemoveAt(0);
			konamiCodeIndex = 0;
			int bestIndex = 0;
			int cIndex = 0;
			// For each start i, counts entries from i onward that equal konamiCode from its start;
			// the test keeps only runs reaching the last entry. So history ending up, up, down
			// gives 3, while a further "left" gives 0, since no suffix then begins the code.
			for (i = lastButtonsPushed.Count-1; i >= 0; i--)
			{
				cIndex = 0;
				for (int j=i;j<lastButtonsPushed.Count;j++)
				{
					if (lastButtonsPushed[j] == konamiCode[cIndex])
						cIndex++;
					else
						break;
				}
				if ((i-1 + cIndex == lastButtonsPushed.Count-1 && cIndex > bestIndex))
					bestIndex = cIndex;
			}
			konamiCodeIndex = bestIndex;
		}
		// Re-arms recording only once the stick, the action keys and every other key are released.
		if (cInput.GetAxisRaw("Horizontal")==0 && cInput.GetAxisRaw("Vertical")==0 &&
			!cInput.GetKey("Crouch") && !cInput.GetKey("Steal") && !cInput.GetKey("Pause") && !Input.anyKey)
			hittingKonamiButton = false;
		
		// An out-of-range selection wraps to the first entry.
		if (selectedButton == -1)
			selectedButton = 0;
		if (selectedButton >= currentButtons.Count)
			selectedButton = 0;
		// Drops destroyed buttons and shifts the selection down to stay on the same entry. The
		// index steps back after each removal, so back-to-back nulls are all dropped this frame.
		for (i=0;i<currentButtons.Count;i++)
		{
			if (currentButtons[i] == null)
			{
				currentButtons.RemoveAt(i);
				if (selectedButton >= i)
					selectedButton--;
				i--;
			}
		}
		
		// Clamped again because pruning can leave the index at -1 or past the end.
		if (selectedButton == -1)
			selectedButton = 0;
		if (selectedButton >= currentButtons.Count)
			selectedButton = 0;
		if (currentButtons.Count > 0)
		{
			Vector2 cButtonPosition = new Vector2();
			// A zero anchor leaves the arrow where it was.
			if (currentButtons[selectedButton].anchorPointOnScreen() != Vector2.zero)
			{
				cButtonPosition = FindButtonPosition(currentButtons[selectedButton], true);
				currentIconPosition = cButtonPosition;
				arrowIcon.m_alpha = 1;
			}
		}
		else
		{
			arrowIcon.m_alpha = 0;
			currentIconPosition.y = -1000;
		}

		// Uses GodControl's delta in the game scene and EndingCutsceneControl's in the ending,
		// adding them only when positive, and Unity's delta elsewhere.
		float cBounce = bounceSpeed;
		if (Application.loadedLevelName=="game")
		{
			if (GodControl.realDeltaTime > 0)
				bounceTimer += GodControl.realDeltaTime * cBounce;
		}
		else if (Application.loadedLevelName=="ending")
		{
			if (EndingCutsceneControl.realDeltaTime > 0)
				bounceTimer += EndingCutsceneControl.realDeltaTime * cBounce;
		}
		else
		{
			bounceTimer += Time.deltaTime * cBounce;
		}
		// If the selection moved while the timer sits between 1.25 and 1.75, it skips to 1.75.
		if (bounceTimer >= 1.25F && bounceTimer <= 1.75F && goalIconPosition != currentIconPosition)
			bounceTimer = 1.75F;
		// At 1.75π a jump starts: the timer is held there once and the current position latched as
		// the goal. From 1.25π up to 1.75π the landing copies that goal into lastBouncePosition.
		if (bounceTimer >= Mathf.PI*1.75F)
		{
			if (!jumping)
			{
				bounceTimer = Mathf.PI*1.75F;
				goalIconPosition = currentIconPosition;
				jumping = true;
			}
		}
		else if (bounceTimer >= Mathf.PI*1.25F)
		{
			if (jumping)
			{
				lastBouncePosition = goalIconPosition;
				jumping = false;
			}
		}
		if (bounceTimer > Mathf.PI*2.0F)
		{
			bounceTimer -= Mathf.PI*2.0F;
		}
		arrowIcon.m_offset = currentIconPosition;
		// Maps the sine to 0..1 and eases it with power 0.85; the part of scale*bounceDistance
		// above 10 pushes the arrow left, and below 10 it squashes instead. With bounceDistance 20
		// and scale 0.25 the value is -5, giving height 55 and width 80.
		float scale = Mathf.Sin(bounceTimer);
		scale = scale * 0.5F + 0.5F;
		scale = Mathf.Pow (scale, 0.85F);
		arrowIcon.m_offset.x -= Mathf.Max (scale*bounceDistance-10.0F,0);
		if (scale*bounceDistance-10.0F < 0)
		{
			arrowIcon.m_size.y = 70 + (scale*bounceDistance-10.0F) * 3;
			arrowIcon.m_size.x = 70 - (scale*bounceDistance-10.0F) * 2;
		}
		else
			arrowIcon.m_size.y = 70;

		if (Application.loadedLevelName=="game")
			scale = GodControl.realDeltaTime * 12;
		else if (Application.loadedLevelName=="ending")
			scale = EndingCutsceneControl.realDeltaTime * 12;
		else
			scale = Time.deltaTime * 12;
		// Moves 12 times the delta of the gap per frame: at 60 frames per second, a fifth of the
		// remaining distance.
		instantIcon.m_offset = Vector2.Lerp(instantIcon.m_offset, currentIconPosition, scale);
		
		bool sideButtonsOnly = false;

		nudgePower = 0;
		nudgeTarget = null;
		
		// inputScanning stays at 2 while cInput is scanning and counts down once it stops.
		if (cInput.scanning)
			inputScanning = 2;

		if (inputScanning == 0 && showArrow)
		{
			// Moves only on the first frame of a held direction or on a repeat frame, and only
			// with at least two entries.
			if (currentButtons.Count > 1 && holdingDirection == false)
			if (cInput.GetAxisRaw("Horizontal")!=0 || cInput.GetAxisRaw("Vertical")!=0 || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow))
			{
				Vector2 currentButtonPos = FindButtonPosition(currentButtons[selectedButton], false);
				
				Vector2 inputVector = Vector2.zero;
				if (cInput.GetAxisRaw("Horizontal")!=0 || cInput.GetAxisRaw("Vertical")!=0)
					inputVector = new Vector2(cInput.GetAxisRaw("Horizontal"), -cInput.GetAxisRaw("Vertical")).normalized;
				else if (Input.GetKey(KeyCode.DownArrow))
					inputVector = new Vector2(0,1);
				else if (Input.GetKey(KeyCode.UpArrow))
					inputVector = new Vector2(0,-1);
				else if (Input.GetKey(KeyCode.LeftArrow))
					inputVector = new Vector2(-1,0);
				else if (Input.GetKey(KeyCode.RightArrow))
					inputVector = new Vector2(1,0);
				
				Vector2 traceVector = Vector2.zero;
				float angle = 0;
				float bestPotential = 999999999;
				int bestIndex = -1;
				float frontPotential = 0;
				int frontIndex = -1;
				float potential = 0;
				
				sideButtonsOnly = true;
				// Horizontal input on an entry carrying a blindGUITexturedContainer nudges it
				// instead of moving the selection; nudgePower is the raw horizontal axis, or -1, 0
				// or 1 from the arrow keys.
				if (currentButtons[selectedButton].gameObject != null)
				{
					blindGUITexturedContainer container = (blindGUITexturedContainer)currentButtons[selectedButton].gameObject.GetComponent(typeof(blindGUITexturedContainer));
					if (container != null)
					if (Mathf.Abs(Vector2.Dot (inputVector, Vector2.right)) > 0.75f)
					{
						sideButtonsOnly = false;
						if (cInput.GetAxisRaw("Horizontal") != 0 || cInput.GetAxisRaw("Vertical") != 0)
							nudgePower = cInput.GetAxisRaw("Horizontal");
						else
						{
							nudgePower = 0;
							if (Input.GetKey(KeyCode.LeftArrow))
								nudgePower--;
							if (Input.GetKey(KeyCode.RightArrow))
								nudgePower++;
						}
						nudgeTarget = (blindGUIButton)currentButtons[selectedButton].gameObject.GetComponentInChildren(typeof(blindGUIButton));
					}
				}
				if (sideButtonsOnly)
				{
					for (i=0;i<currentButtons.Count;i++)
					{
						if (i != selectedButton)
						{
							// Buttons within about 63 degrees of the input (cosine over 0.45) get
							// a weight from 1 at that edge down to about 0.37 straight ahead,
							// times distance to the power 1.3; the lowest score wins, favouring
							// near, well-aligned buttons.
							traceVector = (FindButtonPosition(currentButtons[i], false) - currentButtonPos).normalized;
							angle = Vector2.Dot (traceVector, inputVector);
							if (angle > 0.45F)
							{
								angle = (angle-0.45F)/(0.7F);
								angle = Mathf.Pow(angle, 1.8F);
								angle = 1.0F - (angle*0.97F);

								potential = angle * Mathf.Pow ((FindButtonPosition(currentButtons[i], false) - currentButtonPos).magnitude, 1.3F);
								if (potential < bestPotential)
								{
									bestPotential = potential;
									bestIndex = i;
								}
							}
							else if (angle < -0.75F)
							{
								// Buttons more than about 139 degrees off count as wrap targets,
								// weighted 0 to 1 by alignment times distance; the highest, the
								// farthest one behind, is used only when nothing lies ahead.
								angle = (-angle-0.75F)*4;

								potential = angle * (FindButtonPosition(currentButtons[i], false) - currentButtonPos).magnitude;
								if (potential > frontPotential)
								{
									frontPotential = potential;
									frontIndex = i;
								}
							}
						}
					}
					if (bestIndex != -1)
					{
						selectedButton = bestIndex;
						// If the arrow has landed (last bounce within 3 units of the goal), the
						// timer is set just below 1.75π so it jumps to the new button almost at
						// once.
						if ((lastBouncePosition - goalIconPosition).magnitude < 3)
						{
							bounceTimer = Mathf.PI*1.7F;
							jumping = false;
						}
					}
					else if (frontIndex != -1)
					{
						selectedButton = frontIndex;
						if ((lastBouncePosition - goalIconPosition).magnitude < 3)
						{
							bounceTimer = Mathf.PI*1.7F;
							jumping = false;
						}
					}
				}
			}
			// Skipped while the last three sequence entries are pending, so Crouch and Steal then
			// count only towards the sequence.
			if (hitAction == false && konamiCodeIndex < 8)
			{
				if (cInput.GetButtonDown("Crouch") || (Input.GetKeyDown(KeyCode.Escape) && Application.loadedLevelName!="game"))
				{
					if (backButton != null)
						backButton.m_buttonClickDelegate(backButton);
				}
				else if (cInput.GetButtonDown("Steal") || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
				{
					if (currentButtons.Count > 0 && currentButtons[selectedButton] != null)
					{
						blindGUIButton button = (blindGUIButton)currentButtons[selectedButton].GetComponent(typeof(blindGUIButton));
						if (button != null)
						{
							// Press buttons get their click delegate, toggle buttons only flip
							// m_pushed, and other types are ignored.
							if (button.m_buttonType == blindGUIButton.BUTTON_TYPE.BUTTON_TYPE_PRESS)
								button.m_buttonClickDelegate(button);
							else if (button.m_buttonType == blindGUIButton.BUTTON_TYPE.BUTTON_TYPE_TOGGLE)
								button.m_pushed = !button.m_pushed;
						}
					}
				}
			}
		}

		// Records whether any action key is held, for the edge check next frame.
		if (cInput.GetButton("Steal") || cInput.GetButton("Crouch") || (Input.GetKey(KeyCode.Escape) && Application.loadedLevelName!="game") || Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter))
			hitAction = true;
		else 
			hitAction = false;

		if (cInput.GetAxisRaw("Horizontal") != 0 || cInput.GetAxisRaw("Vertical") != 0 || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow))
		{
			// While nudging, holdingDirection stays false so the entry is nudged every frame.
			// Otherwise, after 0.75 s it clears for one frame and the timer drops to 0.6, so a
			// held direction repeats every 0.15 s.
			if (nudgePower == 0)
			{
				holdingDirection = true;
				holdTimer += Time.deltaTime;

				if (holdTimer > 0.75F)
				{
					holdTimer = 0.6F;
					holdingDirection = false;
				}
			}
		}
		else
		{
			holdingDirection = false;
			holdTimer = 0;
		}
		// Counts down only on frames with no held direction or action key after scanning ends.
		if (!holdingDirection && !(hitAction) && !cInput.scanning && inputScanning > 0)
			inputScanning--;

		if (showArrow == false)
		{
			arrowIcon.m_alpha = 0;
			// A direction or action press shows the arrow again, unless the mouse went down this
			// frame, scanning is cooling down or no buttons exist; the flags set here make that
			// press count as handled, so it neither moves nor clicks.
			if (holdingDirection || hitAction)
				if (!Input.GetKeyDown(KeyCode.Mouse0) && inputScanning == 0 && currentButtons.Count > 0)
				{
					showArrow = true;
					holdingDirection = true;
					holdTimer = 0;
					hitAction = true;
				}
		}
		else
		{
			if (Input.GetKeyDown(KeyCode.Mouse0) && currentButtons.Count > 0)
			{
				showArrow = false;
			}
		}
	}
}
