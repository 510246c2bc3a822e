using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in-level HUD and pause screen. It keeps one InventorySlotControl per inventory slot in step
/// with the hero's gadgets, shows bonus texts (BonusControl), pie timers over the hero (invisible,
/// sprint) and over stunned sentries (Timer records), the food just eaten and a new best time,
/// marks the dropped mandatory items and the sequence pads with labels drawn after the level
/// camera renders (UILabel records), and while the game is paused shows the pause screen: resume,
/// restart, forfeit and the options menu.
/// The game code reaches it through the statics; the level scene holds one on its HUD.
/// </summary>
[Serializable]
public class InterfaceControl : MonoBehaviour
{
	public blindGUILayer hudLayer;
	public blindGUILayer pauseLayer;
	public GameObject inventorySlotPrefab;
	public GameObject bonusPrefab;
	public GameObject timerPrefab;
	public GameObject optionsMenu;
	public blindGUIButton resumeButton;
	public blindGUIButton restartButton;
	public blindGUIButton forfeitButton;
	public blindGUIButton forfeitConfirmButton;
	public blindGUIText foodDisplay;
	public blindGUIText bestTimeDisplay;
	public Texture mandatoryLabelTexture;
	public Texture[] sequenceLabelTextures;

	[NonSerialized]
	public static InterfaceControl instance;
	[NonSerialized]
	public static List<InventorySlotControl> inventorySlots;
	/// <summary>
	/// The graphics of the mandatory gadget boxes lying in the level, each marked with a label.
	/// </summary>
	[NonSerialized]
	public static List<Transform> mandatoryBoxes;
	/// <summary>
	/// Charge gained from the food eaten this frame, shown as "+N" for a moment.
	/// </summary>
	[NonSerialized]
	public static int lastFood;
	[NonSerialized]
	public static bool newBestTime;

	private List<Timer> timers;
	private List<UILabel> labels;
	private List<BonusControl> bonuses;
	private OptionsMenuControl cOptions;
	private bool wasPaused;
	private bool forfeitConfirming;
	private int shownFood;
	private float foodTimer;

	public virtual void Awake()
	{
		instance = this;
		inventorySlots = new List<InventorySlotControl>();
		mandatoryBoxes = new List<Transform>();
		lastFood = 0;
		newBestTime = false;
		timers = new List<Timer>();
		labels = new List<UILabel>();
		bonuses = new List<BonusControl>();
		resumeButton.m_buttonClickDelegate = PauseClick;
		restartButton.m_buttonClickDelegate = PauseClick;
		forfeitButton.m_buttonClickDelegate = PauseClick;
		forfeitConfirmButton.m_buttonClickDelegate = PauseClick;
	}

	/// <summary>
	/// A bonus line in the bonus column. Lines stack up while earlier ones are still showing.
	/// </summary>
	public static void MakeBonus(string text)
	{
		int i;
		for (i = 0; i < instance.bonuses.Count; i++)
		{
			if (instance.bonuses[i] == null)
			{
				instance.bonuses.RemoveAt(i);
				i--;
			}
		}
		BonusControl bonus = instance.AddBonus(text);
		bonus.startPosition = 200 + 50 * instance.bonuses.Count;
		instance.bonuses.Add(bonus);
		// The stat screen names each quarter point of the run's bonuses, so the name goes on the
		// run's list once for each quarter point this bonus added.
		if (text.StartsWith("BONUS:  ") && (LevelControl.gameType == "campaign" || LevelControl.gameType == "operation"))
		{
			while (LevelControl.cCampaign.collectedBonuses.Count < Mathf.Round(LevelControl.cCampaign.bonuses * 4))
			{
				LevelControl.cCampaign.collectedBonuses.Add(text.Substring(8));
			}
		}
	}

	/// <summary>
	/// A single message in the middle of the screen, outside the bonus column.
	/// </summary>
	public static void MakeBonusText(string text)
	{
		BonusControl bonus = instance.AddBonus(text);
		bonus.startPosition = 0;
	}

	private BonusControl AddBonus(string text)
	{
		GameObject bonusObject = (GameObject)GameObject.Instantiate(bonusPrefab, Vector3.zero, Quaternion.identity);
		bonusObject.transform.parent = hudLayer.transform;
		BonusControl bonus = (BonusControl)bonusObject.GetComponent(typeof(BonusControl));
		bonus.myText = text;
		return bonus;
	}

	/// <summary>
	/// A pie timer over the hero for a running gadget: "invisible" or "sprint". Using the gadget
	/// again while its timer runs keeps the one timer, which follows the hero's own countdown.
	/// </summary>
	public static void AddTimer(string type)
	{
		int i;
		for (i = 0; i < instance.timers.Count; i++)
		{
			if (instance.timers[i].type == type)
				return;
		}
		Timer timer = instance.MakeTimer();
		timer.type = type;
		timer.myTarget = GodControl.heroScript.transform;
	}

	/// <summary>
	/// A pie timer over a stunned sentry, running down with its stunTimer.
	/// </summary>
	public static void AddTimer(Transform target, GuardControl guard)
	{
		int i;
		for (i = 0; i < instance.timers.Count; i++)
		{
			if (instance.timers[i].myTargetScript == guard)
				return;
		}
		Timer timer = instance.MakeTimer();
		timer.type = "stun";
		timer.myTarget = target;
		timer.myTargetScript = guard;
	}

	private Timer MakeTimer()
	{
		Timer timer = new Timer();
		GameObject timerObject = (GameObject)GameObject.Instantiate(timerPrefab, Vector3.zero, Quaternion.identity);
		timerObject.transform.parent = hudLayer.transform;
		timer.myScript = (PieTimerControl)timerObject.GetComponent(typeof(PieTimerControl));
		timer.myContainer = (blindGUITexturedContainer)timerObject.GetComponent(typeof(blindGUITexturedContainer));
		timers.Add(timer);
		return timer;
	}

	public virtual void Update()
	{
		int i;
		float progress;
		Timer timer;
		InventorySlotControl slot;
		GameObject slotObject;
		Gadget gadget;

		// One slot per inventory slot of the hero. A slot past the count slides out and destroys
		// itself, so it only leaves the list here.
		if (PlayerControl.inventory != null)
		{
			for (i = inventorySlots.Count - 1; i >= 0; i--)
			{
				if (inventorySlots[i] == null || inventorySlots[i].myIndex >= PlayerControl.inventorySlots)
					inventorySlots.RemoveAt(i);
			}
			while (inventorySlots.Count < PlayerControl.inventorySlots)
			{
				slotObject = (GameObject)GameObject.Instantiate(inventorySlotPrefab, Vector3.zero, Quaternion.identity);
				slotObject.transform.parent = hudLayer.transform;
				slot = (InventorySlotControl)slotObject.GetComponent(typeof(InventorySlotControl));
				slot.myIndex = inventorySlots.Count;
				// Slots stack 110 apart; the slot reads its height as its resting place in Start.
				slot.myContainer.m_offset.y = -110 * slot.myIndex;
				inventorySlots.Add(slot);
				hudLayer.UpdateLayout();
			}
			for (i = 0; i < inventorySlots.Count; i++)
			{
				slot = inventorySlots[i];
				if (i < PlayerControl.inventory.Count)
				{
					gadget = PlayerControl.inventory[i];
					slot.myItem = gadget.type;
					slot.myHint = gadget.tip;
					slot.myCharge = gadget.charge;
					// Kinds without a charge (armor, tagger) show no percentage.
					slot.showCharge = gadget.maxCharge > 0;
				}
				else
				{
					slot.myItem = string.Empty;
					slot.myHint = string.Empty;
					slot.myCharge = 0;
					slot.showCharge = false;
				}
				slot.selected = i == PlayerControl.selectedGadget && i < PlayerControl.inventory.Count;
			}
		}

		// Timers run down with what they time; an empty or orphaned timer is removed.
		for (i = 0; i < timers.Count; i++)
		{
			timer = timers[i];
			progress = 0;
			if (timer.type == "invisible" && GodControl.heroScript != null)
				progress = PlayerControl.invisibilityTimer / GodControl.heroScript.invisibleTime;
			else if (timer.type == "sprint" && GodControl.heroScript != null)
				progress = PlayerControl.sprintTimer / GodControl.heroScript.sprintTime;
			else if (timer.type == "stun" && timer.myTargetScript != null)
				progress = timer.myTargetScript.stunTimer / 10;
			if (progress <= 0 || timer.myTarget == null || timer.myScript == null)
			{
				if (timer.myScript != null)
					UnityEngine.Object.Destroy(timer.myScript.gameObject);
				timers.RemoveAt(i);
				i--;
			}
			else
			{
				timer.myScript.myValue = progress;
				PlaceOverTarget(timer);
			}
		}

		// The food just eaten shows for a second after each bite.
		if (lastFood != 0)
		{
			shownFood = lastFood;
			lastFood = 0;
			foodTimer = 1;
		}
		foodTimer -= Time.deltaTime;
		if (foodTimer < 0)
			foodTimer = 0;
		foodDisplay.m_text = "+" + shownFood;
		foodDisplay.m_alpha = foodTimer;

		bestTimeDisplay.m_alpha = newBestTime ? 1 : 0;

		// The pause screen: resume, restart (challenges and custom levels only, which can be
		// shuffled again), forfeit with a confirmation, and the options menu, which closes
		// itself (fading out and destroying itself) as soon as time runs again.
		if (cOptions != null && cOptions.closeOptions)
			cOptions = null;
		if (GodControl.paused)
		{
			if (!wasPaused)
			{
				wasPaused = true;
				forfeitConfirming = false;
				MenuControllerControl.ResetButtons();
			}
			if (cOptions == null && TransitionControl.transitionAction == string.Empty)
			{
				cOptions = (OptionsMenuControl)((GameObject)GameObject.Instantiate(optionsMenu, Vector3.zero, Quaternion.identity)).GetComponent(typeof(OptionsMenuControl));
				cOptions.transform.parent = pauseLayer.transform;
				cOptions.menuContainer = pauseLayer;
			}
			// The options pages rebuild the navigation list when they change, so the pause
			// buttons join it again whenever the options are on their main page.
			if (OptionsMenuControl.optionsMenuState == "main")
			{
				MenuControllerControl.AddButton(resumeButton);
				if (CanRestart())
					MenuControllerControl.AddButton(restartButton);
				MenuControllerControl.AddButton(forfeitButton);
				if (forfeitConfirming)
					MenuControllerControl.AddButton(forfeitConfirmButton);
			}
			pauseLayer.m_alpha = Mathf.Min(1, pauseLayer.m_alpha + GodControl.realDeltaTime * 2);
		}
		else
		{
			wasPaused = false;
			pauseLayer.m_alpha = Mathf.Max(0, pauseLayer.m_alpha - GodControl.realDeltaTime * 2);
		}
		// A campaign can be left between buildings and continued later: on a building's first
		// floor, while the hero still waits in the elevator, holding Crouch saves and quits.
		// GodControl counts the hold, and clears the permission each frame.
		if (LevelControl.gameType == "campaign" && LevelControl.cBuilding != null && LevelControl.cBuilding.currentFloor == 0
			&& GodControl.levelStatus == "elevator arrive" && !PlayerControl.spawned && !GodControl.paused)
			GodControl.allowSaveAndQuit = true;
		restartButton.m_alpha = CanRestart() ? 1 : 0;
		restartButton.m_enabled = CanRestart();
		forfeitConfirmButton.m_alpha = forfeitConfirming ? 1 : 0;
		forfeitConfirmButton.m_enabled = forfeitConfirming;
	}

	private bool CanRestart()
	{
		return LevelControl.gameType == "challenge" || LevelControl.gameType == "single";
	}

	public virtual void PauseClick(blindGUIButton sender)
	{
		if (sender == resumeButton)
			GodControl.paused = false;
		else if (sender == restartButton && TransitionControl.transitionAction == string.Empty)
		{
			GodControl.paused = false;
			TransitionControl.loadingText = "shuffling";
			TransitionControl.transitionAction = "game";
		}
		else if (sender == forfeitButton)
			forfeitConfirming = true;
		else if (sender == forfeitConfirmButton && forfeitConfirming)
		{
			// The hero dies at once, even holding a freebie, and the level ends in defeat.
			PlayerControl.forfeitDeath = true;
			PlayerControl.health = 0;
			GodControl.paused = false;
		}
	}

	/// <summary>
	/// Moves a timer to its target's place on screen. The timer layer is anchored at the middle of
	/// the screen and laid out for a 1080-high screen, with y upward.
	/// </summary>
	private void PlaceOverTarget(Timer timer)
	{
		Vector3 screenPoint = Camera.main.WorldToScreenPoint(timer.myTarget.position);
		float scale = 1080f / Screen.height;
		timer.myContainer.m_offset.x = (screenPoint.x - Screen.width * 0.5f) * scale;
		timer.myContainer.m_offset.y = (screenPoint.y - Screen.height * 0.5f) * scale + 120;
	}

	/// <summary>
	/// The labels to draw this frame: one over each mandatory box, and a number over each
	/// sequence pad still to be stepped on (0 is the next one).
	/// </summary>
	public virtual void LateUpdate()
	{
		int i;
		UILabel label;
		labels.Clear();
		for (i = 0; i < mandatoryBoxes.Count; i++)
		{
			if (mandatoryBoxes[i] == null)
				continue;
			label = new UILabel();
			label.position = mandatoryBoxes[i].position + Vector3.up;
			label.scale = 1;
			label.texture = mandatoryLabelTexture;
			labels.Add(label);
		}
		if (GodControl.sequenceTargets != null)
		{
			for (i = 0; i < GodControl.sequenceTargets.Count; i++)
			{
				if (GodControl.sequenceTargets[i] == null)
					continue;
				label = new UILabel();
				label.sequenceIndex = GodControl.sequenceTargets.Count - 1 - i;
				label.position = GodControl.sequenceTargets[i].position + Vector3.up;
				label.scale = 1;
				if (label.sequenceIndex < sequenceLabelTextures.Length)
					label.texture = sequenceLabelTextures[label.sequenceIndex];
				labels.Add(label);
			}
		}
	}

	/// <summary>
	/// Draws the labels over the picture the level camera has just rendered, farthest first.
	/// </summary>
	public virtual void RenderLabels(Camera cam)
	{
		int i;
		UILabel label;
		Vector3 screenPoint;
		float size;
		for (i = 0; i < labels.Count; i++)
		{
			label = labels[i];
			screenPoint = cam.WorldToScreenPoint(label.position);
			label.z = screenPoint.z;
		}
		labels.Sort(delegate(UILabel a, UILabel b) { return b.z.CompareTo(a.z); });
		for (i = 0; i < labels.Count; i++)
		{
			label = labels[i];
			// Behind the camera, or nothing to draw.
			if (label.z <= 0 || label.texture == null)
				continue;
			screenPoint = cam.WorldToScreenPoint(label.position);
			size = 64f * label.scale * Screen.height / 1080;
			Graphics.DrawTexture(new Rect(screenPoint.x - size * 0.5f, Screen.height - screenPoint.y - size * 0.5f, size, size), label.texture, null);
		}
	}
}
