/*
 * Runs the player hero in the "game" scene: it reads input, moves a physics body, eats tiles, uses
 * and discards gadgets, tracks health and death, and animates a hero graphic that lags and wobbles
 * behind the body. Update calls LateStart once, after GodControl stops initializing, and from then
 * on handles input, gadgets, lights, health and the visual position each frame. FixedUpdate
 * applies camera-relative movement and settles dig attempts. OnCollisionStay gathers contact tiles
 * during the short steal and dig windows that Update and FixedUpdate count down. Much of the state
 * is held in public static fields that other classes read and write, such as inventory, health,
 * sprint and invisibility, and Start resets it, since static values outlive a scene. OnGUI draws a
 * cheat item panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayerControl : MonoBehaviour
{
	/// <summary>
	/// Its goalRot, in degrees, is subtracted from the stick angle so that movement and teleport
	/// aiming follow the camera's view and not world axes.
	/// </summary>
	public CameraControl cameraScript;

	/// <summary>
	/// In campaign the starting health is interpolated from this value toward hardStartingHealth by
	/// starting difficulty. Other non-challenge modes use it directly, and a freebie+ revival
	/// restores half of it.
	/// </summary>
	public float startingHealth;

	public float hardStartingHealth;

	/// <summary>
	/// In campaign the value is blended toward hardMaxHealth by difficulty and rounded to 0.1 in
	/// LateStart. Update clamps health to it each frame.
	/// </summary>
	public float maxHealth;

	public float hardMaxHealth;

	public GameObject trapPrefab;

	public GameObject teleportPrefab;

	public GameObject pieTimerPrefab;

	public GameObject bombPrefab;

	public ParticleSystem teleportFromEffect;

	public ParticleSystem teleportToEffect;

	public ParticleSystem sprintEffect;

	public blindGUILayer hudLayer;

	/// <summary>
	/// Per-step acceleration on foot. sprintAccel replaces it while sprint is nonzero or a
	/// teleport+ is active, and spawnAccel replaces it before the hero has spawned.
	/// </summary>
	public float accel;

	public float sprintAccel;

	public float spawnAccel;

	/// <summary>
	/// Multiplies throttle while crouched and spawned, except in sprint mode 2, which keeps full
	/// speed while crouched.
	/// </summary>
	public float crouchSpeedMultiplier;

	/// <summary>
	/// Each physics step multiplies horizontal speed by this factor while keeping the direction, so
	/// 0.8 leaves 80% of the speed.
	/// </summary>
	public float damping;

	public float crouchSmooth;

	public float tiltSmooth;

	public float rollMult;

	public float tiltMult;

	public Transform heroGraphic;

	/// <summary>
	/// Every renderer needs at least two shared material slots: slot 0 takes the highlight material
	/// and slot 1 the body material, which is swapped for the invisible material.
	/// </summary>
	public Renderer[] renderers;

	public Renderer[] lights;

	/// <summary>
	/// Rotated in Update about a horizontal axis at a rate set by the art and wobble velocities, so
	/// it appears to roll with the hero.
	/// </summary>
	public Transform rollyBall;

	/// <summary>
	/// Tilted toward the lag between body and graphic, plus the wobble, with tiltMult and
	/// tiltSmooth.
	/// </summary>
	public Transform armature;

	/// <summary>
	/// Common factor in chargeGadgets, applied on top of each gadget's own chargeSpeed.
	/// </summary>
	public float globalChargeSpeed;

	public float stealChargeTime;

	public float invisibleTime;

	/// <summary>
	/// Seconds of sprint granted per use. It drains at full rate only while standing, or in sprint
	/// mode 2.
	/// </summary>
	public float sprintTime;

	/// <summary>
	/// Seconds DropGadget must be held before the selected item is discarded.
	/// </summary>
	public float dropGadgetTime;

	/// <summary>
	/// Distance in world units that a full stick deflection sends the teleport target from the
	/// hero.
	/// </summary>
	public float teleportDistance;

	public CapsuleCollider myCollider;

	public GameObject teleportX;

	public Material invisibleMaterial;

	public Material standardMaterial;

	public Material permawallMaterial;

	public Material lightMaterial;

	public Material lightHighlightMaterial;

	public Material highlightMaterial;

	public Texture normalTexture;

	public Texture darkenedTexture;

	public Texture mashySmashyTexture;

	public Color highlightColor;

	public Color invisibleHighlightColor;

	public Color teleportHighlightColor;

	public Color mashySmashyHighlightColor;

	/// <summary>
	/// The four brownian values drive a random wobble of the graphic: a random kick each physics
	/// step, a pull back toward zero offset, damping of the velocity, and how far the offset tilts
	/// the armature.
	/// </summary>
	public float brownianForce;

	public float brownianDamp;

	public float brownianCenterForce;

	public float brownianTilt;

	public float inventorySlotSize;

	public Color normalChargeColor;

	public Color chargingChargeColor;

	public Color lightsOffColor;

	public Color lightsDoneColor;

	public Color lightsStealingColor;

	public Color lightsErrorColor;

	public Color lightsItemColor;

	/// <summary>
	/// Sampled on a clock that loops from 0 to 1 each second. A value above 1 lights the "done"
	/// colour, so the curve shape sets the blink pattern.
	/// </summary>
	public AnimationCurve doneLightCurve;

	public float chargeColorSmooth;

	public float elevatorSmooth;

	/// <summary>
	/// Copied into the static bleedOutTimer by Start.
	/// </summary>
	public float bleedOutTime;

	public AudioHighPassFilter teleportAudioFilter;

	public AudioLowPassFilter invisibleAudioFilter;

	public AudioChorusFilter spawnAudioFilter;

	public AudioSource[] eatSounds;

	public AudioSource crouchDownSound;

	public AudioSource crouchUpSound;

	public AudioSource blockSpawnSound;

	public AudioSource blockMisfireSound;

	public AudioSource digSound;

	public AudioSource freebieActivateSound;

	public AudioSource invisibleActivateSound;

	public AudioSource invisibleDeactivateSound;

	public AudioSource invisibleLoopSound;

	public AudioSource invisiblePlusActivateSound;

	public AudioSource sprintActivateSound;

	public AudioSource sprintDeactivateSound;

	public AudioSource sprintPlusActivateSound;

	public AudioSource stunDeploySound;

	public AudioSource taggerMisfireSound;

	public AudioSource taggerTagSound;

	public AudioSource teleportBlinkSound;

	public AudioSource teleportLoopSound;

	public AudioSource teleportMisfireSound;

	public AudioSource teleportPlusActivateSound;

	public AudioSource teleportPlusDeactivateSound;

	public AudioSource discardChargeSound;

	public AudioSource discardItemSound;

	public GUIStyle healthStyle;

	public GUIStyle inventoryStyle;

	public GUIStyle gadgetStyle;

	public GUIStyle selectedGadgetStyle;

	public GUIStyle gadgetChargesStyle;

	public GUIStyle bleedOutTimerStyle;

	public GUIStyle tooltipStyle;

	public GUIStyle discardStyle;

	/// <summary>
	/// Picks the status flash colour: "steal", "error" or "item". Any other value leaves the flash
	/// colour at its default.
	/// </summary>
	public static string lightMode = "steal";

	/// <summary>
	/// Cleared near the end of every Update in the game scene.
	/// </summary>
	public static string currentItemHint = string.Empty;

	private GodControl godScript;

	/// <summary>
	/// Current wobble of the graphic away from its lagged position. brownianVelocity feeds it in
	/// Update and is kicked and damped in FixedUpdate.
	/// </summary>
	private Vector2 brownianOffset;

	private Vector2 brownianVelocity;

	/// <summary>
	/// Tile targeted by the short-range teleport. Update recomputes it each frame while a
	/// "teleport" gadget is selected.
	/// </summary>
	private Vector2 teleportTile = Vector2.zero;

	/// <summary>
	/// Set together with teleportTile when the targeted tile may be entered. It is read when
	/// "teleport" is used.
	/// </summary>
	private bool canTeleport = false;

	private Vector2 iconPosition;

	/// <summary>
	/// Accumulates physics time while throttle is zero and is reset by any input.
	/// </summary>
	private float startRollTimer;

	/// <summary>
	/// Grows with real time while DropGadget is held. Set to -1 after a discard so that holding on
	/// starts a fresh count from below zero.
	/// </summary>
	private float dropGadgetTimer;

	/// <summary>
	/// Seconds since the last accepted press. Several actions require more than 0.75 and reset it
	/// to zero on an early press. LateStart sets it to infinity so the first spawn press is
	/// accepted.
	/// </summary>
	private float spamProtectTimer;

	/// <summary>
	/// Frames left in the current steal window. OnCollisionStay only gathers tiles while it is
	/// positive. Update counts it down and resolves the window when it reaches 0.
	/// </summary>
	private int stealing;

	/// <summary>
	/// Physics steps left in a dig window, set to 2 on use and counted down in FixedUpdate.
	/// OnCollisionStay digs while it is positive.
	/// </summary>
	private int digging;

	/// <summary>
	/// Count of contact-based grabs in the current steal window. A nonzero count skips the
	/// cast-based fallback.
	/// </summary>
	private int newObstaclesStolen;

	/// <summary>
	/// Permawalls removed by contact during the current dig. Zero triggers the sphere-cast fallback
	/// in FixedUpdate.
	/// </summary>
	private int newPermawallsStolen;

	/// <summary>
	/// Hero position when teleport+ or a freebie+ teleport began. It anchors the effects and the
	/// 3.5-unit leash.
	/// </summary>
	private Vector3 startTeleportPosition;

	/// <summary>
	/// Health at the end of the previous Update. A drop below it is treated as damage and reduced
	/// by armour.
	/// </summary>
	private float oldHealth;

	/// <summary>
	/// Position of the lagging hero graphic. A spring in FixedUpdate pulls it toward the body, and
	/// Update integrates it.
	/// </summary>
	private Vector3 characterArtPosition;

	[NonSerialized]
	public static Vector3 characterArtVelocity;

	/// <summary>
	/// Distance-like sum of throttle over time. After 2 it switches to -1 and stops counting,
	/// having moved the tutorial on once.
	/// </summary>
	private float totalMovement;

	/// <summary>
	/// Point that trails the hero by at most 0.5 units. The direction from it to the hero becomes
	/// movementDirection.
	/// </summary>
	private Vector2 movementDragger;

	/// <summary>
	/// Ensures the hero's tile is marked "air" only once, when the elevator platform first reaches
	/// height 0.
	/// </summary>
	private bool setElevatorTile;

	private bool digPlus;

	/// <summary>
	/// Remaining strength of the status flash, from 1 down to 0 at 2 per second.
	/// </summary>
	private float lightTimer;

	/// <summary>
	/// Looping 0–1 clock used to sample doneLightCurve.
	/// </summary>
	private float lightTicker;

	/// <summary>
	/// Enemies tagged during the current teleport. Tagging stops at 5 while teleporting.
	/// </summary>
	private int teleTags;

	/// <summary>
	/// Set when Steal was pressed or held in this window. Without it, a resolved window only
	/// highlights the furniture and nothing is stolen.
	/// </summary>
	private bool hitSteal;

	/// <summary>
	/// Tiles gathered by contacts or casts during a steal window. They are rounded to whole tiles
	/// and cleared when a new window opens.
	/// </summary>
	private List<Vector2> grabTiles;

	private List<GameObject> grabObjects;

	/// <summary>
	/// Seconds Steal has been held. Above 0.3 a held button repeats eating each window.
	/// </summary>
	private float holdEatTimer;

	/// <summary>
	/// The graphic's height falls under a constant pull of 8 units per second squared and is
	/// floored at the highest ground hit found under the hero.
	/// </summary>
	private float groundHeight;

	private float yPosition;

	private float rise;

	[NonSerialized]
	public static int droppedMandatories;

	/// <summary>
	/// Dig uses in campaign or operation. Reaching 7 unlocks an operation.
	/// </summary>
	private int digsUsed;

	/// <summary>
	/// Time spent dying while being vacuumed. Defeat is declared once it passes 3 seconds.
	/// </summary>
	private float vacuumDeathTimer;

	/// <summary>
	/// Time since the last bomb in mashy-smashy mode. Bombs need more than 0.05 seconds between
	/// them.
	/// </summary>
	private float bombShootTimer;

	private int teleBombs;

	/// <summary>
	/// True while a standard freebie's standing invisibility is active, so that ending it closes
	/// the freebie tutorial.
	/// </summary>
	private bool freebieInvisible;

	[NonSerialized]
	public static GameObject tagLinePrefab;

	[NonSerialized]
	public static GameObject teleportBlockedPrefab;

	[NonSerialized]
	public static GameObject invisiblePoofPrefab;

	[NonSerialized]
	public static GameObject deathEffect;

	/// <summary>
	/// Set to bleedOutTime by Start. It is not changed elsewhere in this class.
	/// </summary>
	[NonSerialized]
	public static float bleedOutTimer;

	/// <summary>
	/// 0 is visible, 1 is the standing invisibility that blocks movement and never counts down, and
	/// 2 is timed invisibility that allows movement.
	/// </summary>
	[NonSerialized]
	public static int invisibility;

	public static bool chairMode;

	// invisibility 0 and 1 (the standing "invisible")
	public enum invisMode { none, shield }

	/// <summary>
	/// True when teleport mode came from a freebie+ revival. Movement is then leashed to 3.5 units
	/// from the start point.
	/// </summary>
	[NonSerialized]
	public static bool freebieTeleport;

	/// <summary>
	/// Index into inventory. Update wraps it to the other end when it leaves the valid range.
	/// </summary>
	[NonSerialized]
	public static int selectedGadget;

	/// <summary>
	/// True during teleport+ targeting: normal eating stops, movement uses sprintAccel, and the
	/// collider centre is raised to 8.
	/// </summary>
	[NonSerialized]
	public static bool teleporting;

	/// <summary>
	/// Capacity of the inventory. Pickups and cheat additions are refused once inventory.Count
	/// reaches it.
	/// </summary>
	[NonSerialized]
	public static int inventorySlots;

	/// <summary>
	/// Shared gadget list. It carries over between floors unless LateStart resets it for the
	/// current game type.
	/// </summary>
	[NonSerialized]
	public static List<Gadget> inventory;

	[NonSerialized]
	public static GameObject tagLine;

	[NonSerialized]
	public static bool spawned;

	/// <summary>
	/// Toggled by the Crouch button. Sprint mode 2 forces it on. Standing back up requires
	/// headroom.
	/// </summary>
	[NonSerialized]
	public static bool crouching;

	[NonSerialized]
	public static bool bleedingOut;

	/// <summary>
	/// Shared health. Other code lowers it. Update clamps it to maxHealth, applies armour to any
	/// drop, and handles death at 0 or below.
	/// </summary>
	[NonSerialized]
	public static float health;

	[NonSerialized]
	public static int scanners;

	[NonSerialized]
	public static bool dead;

	/// <summary>
	/// Maps gadget type names to their help text. It is rebuilt in every LateStart.
	/// </summary>
	[NonSerialized]
	public static Hashtable gadgetTooltips;

	/// <summary>
	/// Food eaten since the last frame. Update turns it into gadget charge and resets it to 0.
	/// </summary>
	[NonSerialized]
	public static float newCharge;

	/// <summary>
	/// Parallel to loadedGadgetCharges. When loading is set, LateStart rebuilds the inventory from
	/// both lists and then empties them.
	/// </summary>
	[NonSerialized]
	public static List<string> loadedGadgets;

	[NonSerialized]
	public static List<float> loadedGadgetCharges;

	[NonSerialized]
	public static float loadedHealth;

	[NonSerialized]
	public static bool loading;

	[NonSerialized]
	public static bool grabbingKey;

	[NonSerialized]
	public static bool cheatMode;

	[NonSerialized]
	public static Transform headLocation;

	[NonSerialized]
	public static bool hasTagger;

	/// <summary>
	/// dropGadgetTimer as a fraction of dropGadgetTime, published for other readers. It is negative
	/// right after a discard.
	/// </summary>
	[NonSerialized]
	public static float dropGadgetTimerNormalized;

	[NonSerialized]
	public static float sprintTimer;

	[NonSerialized]
	public static float invisibilityTimer;

	/// <summary>
	/// Starts true and turns false on a non-boss drop in health that crosses a 0.01 boundary.
	/// </summary>
	[NonSerialized]
	public static bool noDamageClear;

	/// <summary>
	/// Marks the next health drop as boss damage. It is consumed on that drop and leaves
	/// noDamageClear untouched.
	/// </summary>
	[NonSerialized]
	public static bool bossDamage;

	/// <summary>
	/// Unit vector of recent movement, taken from movementDragger, or zero when the dragger is on
	/// the hero.
	/// </summary>
	[NonSerialized]
	public static Vector2 movementDirection;

	/// <summary>
	/// 0 is off, 1 is a sprint that is full speed only when standing, and 2 is a sprint that forces
	/// crouching at full speed.
	/// </summary>
	[NonSerialized]
	public static int sprint;

	/// <summary>
	/// When set, the next unpaused Update flashes every inventory slot and shows the "use gadget"
	/// tutorial, then clears it.
	/// </summary>
	[NonSerialized]
	public static bool inventoryFull;

	/// <summary>
	/// doneLightCurve at the current tick, recomputed at the top of every Update.
	/// </summary>
	[NonSerialized]
	public static float evaluatedLightCurve;

	/// <summary>
	/// True only in the frame Steal is first pressed. Placed blocks may only be eaten on such a
	/// tap.
	/// </summary>
	[NonSerialized]
	public static bool tappingEat;

	/// <summary>
	/// While set, normal death and gadget use are replaced by the vacuum sequence driven by
	/// BossControl values.
	/// </summary>
	[NonSerialized]
	public static bool vacuumDeath;

	/// <summary>
	/// Skips freebie revival, so reaching zero health is final.
	/// </summary>
	[NonSerialized]
	public static bool forfeitDeath;

	/// <summary>
	/// Pins health to 9.99 after damage has been processed each frame.
	/// </summary>
	[NonSerialized]
	public static bool invincible;

	[NonSerialized]
	public static float takingFireTimer;

	[HideInInspector]
	public float stealTimer;

	private float standUpTimer;

	/// <summary>
	/// Hero XZ position read in LateStart. Spawning snaps the body back to it.
	/// </summary>
	private Vector2 startingPosition;

	/// <summary>
	/// Set when an invisibility or teleport+ is ended by UseGadget, so the same press does not also
	/// fire the selected gadget. Cleared at the end of every Update.
	/// </summary>
	private bool cancelItems;

	/// <summary>
	/// Ensures LateStart runs once, in the first game-scene Update after GodControl.initializing is
	/// false.
	/// </summary>
	private bool didLateStart;

	/// <summary>
	/// Frames since the game was last unpaused. Steal and spawn input wait until it exceeds 2, so
	/// presses in the first frames after unpausing are ignored.
	/// </summary>
	private int unpauseDelay = 3;

	private Collision collisionInfo;

	/// <summary>
	/// Starts a new empty inventory and selects slot 0. inventorySlots is left as it was.
	/// </summary>
	public static void MakeInventory(int slots)
	{
		inventory = new List<Gadget>();
		selectedGadget = 0;
	}

	/// <summary>
	/// Empties the inventory and cuts capacity to one slot.
	/// </summary>
	public static void RemoveInventory()
	{
		inventory = new List<Gadget>();
		inventorySlots = 1;
	}

	/// <summary>
	/// Adds a gadget only if there is a free slot. A full inventory drops the pickup silently, but
	/// the side effects still run: the tagger flag, the tutorial and the item-coloured light flash.
	/// </summary>
	public virtual void pickupGadget(string type)
	{
		if (type == "tagger")
		{
			hasTagger = true;
		}
		else
		{
			TutorialControl.ShowTutorial("pick up gadget", headLocation);
		}
		// Closing "gadget start" only on a successful add keeps that tutorial open while the
		// inventory is full.
		if (inventory.Count < inventorySlots)
		{
			inventory.Add(new Gadget(type));
			TutorialControl.CloseTutorial("gadget start");
		}
		// Counts every armour now held, including the one just added. Three or more unlock the
		// operation.
		if (type == "armor")
		{
			int armorCount = 0;
			for (int i = 0; i < inventory.Count; i++)
			{
				if (inventory[i].type == "armor")
				{
					armorCount++;
				}
			}
			if (armorCount >= 3)
			{
				UnlockControl.UnlockOperation("MANDATORY: Teleport / Armor");
			}
		}
		lightTimer = 1f;
		lightMode = "item";
	}

	/// <summary>
	/// Adds eaten food as charge to every gadget. The multiplier is 1 plus the number of
	/// quickcharge items held. Mandatory items charge twice as fast, and each charge is capped at
	/// its maxCharge. For example, juice 3, globalChargeSpeed 1, chargeSpeed 10 and one quickcharge
	/// give 3 × 1 × 10 × 2 = 60.
	/// </summary>
	public virtual void chargeGadgets(float juice)
	{
		int i = 0;
		int chargeMultiplier = 1;
		i = 0;
		while (i < inventory.Count)
		{
			if (inventory[i].type == "quickcharge")
			{
				chargeMultiplier++;
				// Shakes the quickcharge icon at the same index, which assumes interface slots
				// line up with inventory order.
				InterfaceControl.inventorySlots[i].iconShake = 1f;
			}
			i++;
		}
		i = 0;
		while (i < inventory.Count)
		{
			if (inventory[i].mandatory)
			{
				inventory[i].charge = inventory[i].charge + juice * globalChargeSpeed * inventory[i].chargeSpeed * 2f * (float)chargeMultiplier;
			}
			else
			{
				inventory[i].charge = inventory[i].charge + juice * globalChargeSpeed * inventory[i].chargeSpeed * (float)chargeMultiplier;
			}
			if (inventory[i].charge > inventory[i].maxCharge)
			{
				inventory[i].charge = inventory[i].maxCharge;
			}
			i++;
		}
	}

	/// <summary>
	/// Swaps material slot 1 of every renderer for the invisible material. sharedMaterials returns
	/// a copy of the array, so the edited array has to be assigned back. Ending invisibility or a
	/// teleport restores slot 0 to highlight and slot 1 to standard.
	/// </summary>
	public virtual void SetInvisibleMaterials()
	{
		int i = 0;
		Material[] materials = null;
		for (i = 0; i < renderers.Length; i++)
		{
			materials = renderers[i].sharedMaterials;
			materials[1] = invisibleMaterial;
			renderers[i].sharedMaterials = materials;
		}
	}

	/// <summary>
	/// Sets BombControl.hero to this body and then spawns a bomb at the head, randomly offset
	/// within a 0.2-unit sphere.
	/// </summary>
	public virtual void ThrowBomb()
	{
		BombControl.hero = GetComponent<Rigidbody>();
		BombControl bombControl = (BombControl)ParticleGod.Instantiate(bombPrefab, headLocation.position + UnityEngine.Random.insideUnitSphere * 0.2f, Quaternion.identity).GetComponent(typeof(BombControl));
		TutorialControl.CloseTutorial("mashy smashy start");
	}

	/// <summary>
	/// Resets the shared per-run state. Static fields keep their values across scene loads, so
	/// without this a new level would inherit crouch, sprint, death or teleport flags.
	/// </summary>
	public virtual void Start()
	{
		crouching = false;
		invisibility = 0;
		sprint = 0;
		spamProtectTimer = 0f;
		teleporting = false;
		freebieTeleport = false;
		bleedingOut = false;
		bleedOutTimer = bleedOutTime;
		dead = false;
		brownianOffset = Vector2.zero;
		brownianVelocity = Vector2.zero;
		spawned = false;
		droppedMandatories = 0;
		vacuumDeath = false;
		forfeitDeath = false;
		inventoryFull = false;
		movementDirection = Vector2.zero;
		noDamageClear = true;
	}

	/// <summary>
	/// Runs once from Update after the world has finished initializing, because it needs objects
	/// found by tag, the GodControl, the level dimensions and the game type.
	/// </summary>
	public virtual void LateStart()
	{
		Physics.IgnoreLayerCollision(15, 16);
		Physics.IgnoreLayerCollision(16, 17);
		// Fixes the draw order of the hero's materials: highlight, then light highlight, then
		// body, then lights.
		highlightMaterial.renderQueue = 2500;
		lightHighlightMaterial.renderQueue = 2501;
		standardMaterial.renderQueue = 2502;
		lightMaterial.renderQueue = 2503;
		grabTiles = new List<Vector2>();
		grabObjects = new List<GameObject>();
		// The prefabs are static, so they are loaded from Resources only once per run.
		if (tagLinePrefab == null)
		{
			tagLinePrefab = Resources.Load("Line Connector") as GameObject;
			teleportBlockedPrefab = Resources.Load("Teleport Blocked") as GameObject;
			invisiblePoofPrefab = Resources.Load("Invisible Poof") as GameObject;
			deathEffect = Resources.Load("Hero Death") as GameObject;
		}
		// The rest applies only in the scene named "game".
		if (!(Application.loadedLevelName != "game"))
		{
			standardMaterial.mainTexture = normalTexture;
			highlightMaterial.SetColor("_Color", new Color(0f, 0f, 0f, 0f));
			hudLayer = (blindGUILayer)GameObject.FindWithTag("HUD").GetComponent(typeof(blindGUILayer));
			hasTagger = false;
			headLocation = GameObject.FindWithTag("PlayerHead").transform;
			characterArtVelocity = Vector3.zero;
			// Detaching the graphic lets it be positioned freely, lagging and wobbling apart from
			// the physics body.
			heroGraphic.parent = null;
			characterArtPosition = base.transform.position;
			newCharge = 0f;
			startRollTimer = 0f;
			grabbingKey = false;
			spamProtectTimer = float.PositiveInfinity;
			gadgetChargesStyle.normal.textColor = normalChargeColor;
			gadgetTooltips = new Hashtable();
			gadgetTooltips.Add("invisible", "Turns you invisible for as long as you want,\nbut you are not allowed to move.  Press\n[UseGadget] again to return to normal.");
			gadgetTooltips.Add("invisible+", "Turns you invisible for 10 seconds while\nallowing you to continue moving.");
			gadgetTooltips.Add("sprint", "Gives you a 10 second speed bonus,\nbut only if you are standing up.");
			gadgetTooltips.Add("sprint+", "Gives you a 10 second speed bonus, while\nalso keeping you crouched.");
			gadgetTooltips.Add("blocks", "Allows you to place an obstacle to hide behind.\nBlocks spawn directly above you and settle\nonto the floor once you move out of the way.");
			gadgetTooltips.Add("blocks+", "Allows you to place three obstacles to hide behind.\nBlocks spawn directly above you and settle\nonto the floor once you move out of the way.");
			gadgetTooltips.Add("teleport", "Teleports you four tiles in whatever\ndirection you are currently trying to move.");
			gadgetTooltips.Add("teleport+", "Pauses the game and allows you to pick any\nlocation to teleport to.  Press\n[UseGadget] again to return to normal.");
			gadgetTooltips.Add("dig", "Allows you to remove permanent wall tiles.");
			gadgetTooltips.Add("dig+", "Allows you to eat permanent wall tiles (as\nif they were normal food).");
			gadgetTooltips.Add("stun", "Places a stationary trap that will\nattack patrolling enemies who run into it.");
			gadgetTooltips.Add("tagger", "Use when very close to a marked enemy to Tag\nthem.  All marked enemies must be Tagged to complete the floor.");
			gadgetTooltips.Add("freebie", "Gives you a second chance if\nyou keep it in your inventory...");
			gadgetTooltips.Add("freebie+", "Gives you a better second chance\nif you hang onto it...");
			gadgetTooltips.Add("quickcharge", "Makes your other gadgets recharge faster.");
			gadgetTooltips.Add("quickcharge+", "Instantly recharges your other gadgets.");
			gadgetTooltips.Add("armor", "Absorbs damage.  Stacks with other Armors.");
			int i = 0;
			// ClampForever holds the crouch clip at its end, so the normalizedTime tests in Update
			// and FixedUpdate can tell when crouching or standing has finished.
			heroGraphic.GetComponent<Animation>()["Crouch"].wrapMode = WrapMode.ClampForever;
			startingPosition = new Vector2(base.transform.position.x, base.transform.position.z);
			Vector3 center = myCollider.center;
			// A collider centre of 8 is a special state. FixedUpdate's stand and crouch
			// adjustments leave it alone until spawning sets it back to 2.
			center.y = 8f;
			myCollider.center = center;
			godScript = (GodControl)GameObject.FindWithTag("God").GetComponent(typeof(GodControl));
			// A saved game restores its inventory and health first. The reset branch below can
			// still replace them for the game types it covers.
			if (loading)
			{
				inventory = new List<Gadget>();
				selectedGadget = 0;
				health = loadedHealth;
				i = 0;
				while (i < loadedGadgets.Count)
				{
					inventory.Add(new Gadget(loadedGadgets[i]));
					inventory[i].charge = loadedGadgetCharges[i];
					i++;
				}
				loadedGadgets = new List<string>();
				loadedGadgetCharges = new List<float>();
				loading = false;
			}
			if (LevelControl.gameType == "campaign")
			{
				// t is (difficulty − 0.25) / 0.75, and Mathf.Lerp clamps it to 0–1, so difficulty
				// 0.25 gives maxHealth and 1 gives hardMaxHealth. At difficulty 0.625, t is 0.5.
				maxHealth = Mathf.Lerp(maxHealth, hardMaxHealth, (LevelControl.cCampaign.startingDifficulty - 0.25f) / 0.75f);
				// Rounds to the nearest 0.1, so 2.37 becomes 2.4.
				maxHealth = Mathf.Round(maxHealth / 0.1f) * 0.1f;
			}
			else if (LevelControl.gameType == "operation")
			{
				// Truncates to hundredths, so 1.237 becomes 1.23.
				maxHealth = Mathf.Floor(ChallengeControl.selectedOperation.maxHealth * 100f) / 100f;
			}
			// Starts a fresh inventory when none exists, for one-off modes, for the first floor of
			// a building or campaign, for the tutorial, and for operations. Otherwise the previous
			// floor's inventory carries over.
			if (inventory == null || LevelControl.gameType == "single" || LevelControl.gameType == "challenge" || (LevelControl.gameType == "building" && LevelControl.cBuilding.currentFloor == 0) || (LevelControl.gameType == "tutorial") || (LevelControl.gameType == "campaign" && LevelControl.cBuilding.currentFloor == 0 && LevelControl.cCampaign.buildingsCompleted == 0) || LevelControl.gameType == "operation")
			{
				bool resetInventory = true;
				// An operation level other than the first keeps the inventory from the previous
				// level.
				if (LevelControl.gameType == "operation" && ChallengeControl.selectedOperation.cLevelIndex != 0)
				{
					resetInventory = false;
				}
				if (resetInventory)
				{
					inventory = new List<Gadget>();
					selectedGadget = 0;
					if (LevelControl.gameType != "challenge" && LevelControl.gameType != "single")
					{
						if (LevelControl.gameType == "campaign")
						{
							health = Mathf.Lerp(startingHealth, hardStartingHealth, (LevelControl.cCampaign.startingDifficulty - 0.25f) / 0.75f);
							// Same difficulty blend as max health, rounded to the nearest 0.05:
							// 0.83 becomes 0.85.
							health = Mathf.Round(health / 0.05f) * 0.05f;
						}
						else if (LevelControl.gameType == "operation")
						{
							health = ChallengeControl.selectedOperation.startingHealth;
						}
						else
						{
							health = startingHealth;
						}
						if (LevelControl.gameType == "campaign")
						{
							// Campaign allows a second slot from unlock level 11, except when
							// GodControl.endingLevel is 2.
							if (UnlockControl.currentLevel >= 11 && GodControl.endingLevel != 2)
							{
								inventorySlots = 2;
							}
							else
							{
								inventorySlots = 1;
							}
						}
						else if (LevelControl.gameType == "operation")
						{
							inventorySlots = ChallengeControl.selectedOperation.inventorySlots;
						}
					}
					else
					{
						// Challenge and single modes take health and slots from the selected
						// challenge, then pick up its listed items through pickupGadget, which
						// respects the slot limit.
						health = ChallengeControl.selectedChallenge.startingHealth;
						inventorySlots = ChallengeControl.selectedChallenge.inventorySlots;
						for (i = 0; i < ChallengeControl.selectedChallenge.inventoryItems.Count; i++)
						{
							pickupGadget(ChallengeControl.selectedChallenge.inventoryItems[i]);
						}
					}
					// Each mandatory item is flagged right after its pickup, as the newest
					// inventory entry.
					if (LevelControl.gameType == "operation" && ChallengeControl.selectedOperation.mandatoryItems.Length > 0)
					{
						for (i = 0; i < ChallengeControl.selectedOperation.mandatoryItems.Length; i++)
						{
							pickupGadget(ChallengeControl.selectedOperation.mandatoryItems[i]);
							inventory[inventory.Count - 1].mandatory = true;
						}
					}
				}
			}
			else
			{
				// Taggers never carry over to a new floor. The index steps back after each removal
				// so the next item is not skipped.
				for (i = 0; i < inventory.Count; i++)
				{
					if (inventory[i].type == "tagger")
					{
						inventory.RemoveAt(i);
						i--;
					}
				}
			}
			// The hero stays hidden until the player spawns from the elevator.
			for (i = 0; i < renderers.Length; i++)
			{
				renderers[i].enabled = false;
			}
			for (i = 0; i < lights.Length; i++)
			{
				lights[i].enabled = false;
			}
			// Detached so the teleport marker can be placed in world space.
			teleportX.transform.parent = null;
			oldHealth = health;
		}
	}

	/// <summary>
	/// Applies movement from input once per physics step, resolves a finished dig window, and
	/// advances the spring and wobble of the hero graphic. Nothing runs until the game scene is
	/// loaded and GodControl has finished initializing.
	/// </summary>
	public virtual void FixedUpdate()
	{
		bool flag = true;
		if (!(Application.loadedLevelName != "game") && !GodControl.initializing)
		{
			int i = 0;
			RaycastHit info = default(RaycastHit);
			Vector2 hitPoint = Vector2.zero;
			Vector2 outward = Vector2.zero;
			// A dig lasts two physics steps. OnCollisionStay digs by contact in between, and the
			// fallback below runs only if it dug nothing.
			if (digging > 0)
			{
				digging--;
				if (digging == 0)
				{
					if (newPermawallsStolen == 0)
					{
						int wallsDug = 0;
						// A narrow sphere cast down onto the hero's spot. Each hit point is pushed
						// 0.15 units further out from the hero before flooring, so that it lands
						// inside the wall tile and not on its edge.
						RaycastHit[] hits = Physics.SphereCastAll(new Vector3(base.transform.position.x, 4f, base.transform.position.z), 0.3f, -Vector3.up, 4f, 256);
						i = 0;
						while (i < hits.Length)
						{
							hitPoint = new Vector2(hits[i].point.x, hits[i].point.z);
							outward = new Vector2(hitPoint.x - base.transform.position.x, hitPoint.y - base.transform.position.z);
							hitPoint += outward.normalized * 0.15f;
							wallsDug += GodControl.StealPermawall(new Vector2(Mathf.Floor(hitPoint.x), Mathf.Floor(hitPoint.y)));
							i++;
						}
						// Tries a wider radius only if the narrow cast hit nothing at all.
						if (hits.Length == 0)
						{
							hits = Physics.SphereCastAll(new Vector3(base.transform.position.x, 4f, base.transform.position.z), 0.85f, -Vector3.up, 4f, 256);
							i = 0;
							while (i < hits.Length)
							{
								hitPoint = new Vector2(hits[i].point.x, hits[i].point.z);
								outward = new Vector2(hitPoint.x - base.transform.position.x, hitPoint.y - base.transform.position.z);
								hitPoint += outward.normalized * 0.15f;
								wallsDug += GodControl.StealPermawall(new Vector2(Mathf.Floor(hitPoint.x), Mathf.Floor(hitPoint.y)));
								i++;
							}
						}
						if (wallsDug > 0)
						{
							bool countFood = true;
							digSound.Play();
							// Infinite-charge challenges dig without counting food.
							if (LevelControl.gameType == "challenge" && ChallengeControl.selectedChallenge.infiniteCharge)
							{
								countFood = false;
							}
							if (countFood)
							{
								// dig+ counts each wall as two food, so three walls add 6 to
								// stolenObstacles and totalFood.
								if (digPlus)
								{
									GodControl.stolenObstacles += wallsDug * 2;
									GodControl.totalFood += wallsDug * 2;
								}
								else
								{
									GodControl.stolenObstacles += wallsDug;
									GodControl.totalFood += wallsDug;
								}
							}
							if (LevelControl.gameType == "challenge" || LevelControl.gameType == "single")
							{
								if (!ChallengeControl.selectedChallenge.infiniteCharge)
								{
									inventory[selectedGadget].charge = inventory[selectedGadget].charge - 100f;
								}
							}
							else
							{
								if (LevelControl.gameType == "campaign" || LevelControl.gameType == "operation")
								{
									digsUsed++;
									if (digsUsed >= 7)
									{
										UnlockControl.UnlockOperation("MANDATORY: Dig+");
									}
								}
								inventory[selectedGadget].charge = inventory[selectedGadget].charge - 100f;
							}
						}
						else
						{
							// A dig that removes nothing costs no charge and flashes the slot as
							// empty.
							InterfaceControl.inventorySlots[selectedGadget].noCharge = true;
						}
					}
					else if (LevelControl.gameType == "challenge" || LevelControl.gameType == "single")
					{
						if (!ChallengeControl.selectedChallenge.infiniteCharge)
						{
							inventory[selectedGadget].charge = inventory[selectedGadget].charge - 100f;
						}
					}
					else
					{
						inventory[selectedGadget].charge = inventory[selectedGadget].charge - 100f;
					}
				}
			}
			if (!dead)
			{
				// Stick angle in radians, rotated by the camera's goal rotation.
				float angle = (0f - cameraScript.goalRot) * Mathf.PI / 180f;
				angle += Mathf.Atan2(cInput.GetAxisRaw("Vertical"), cInput.GetAxisRaw("Horizontal"));
				// The two roundings always differ by a whole multiple of π/8, so the test passes
				// only when they agree. The angle then lies within π/16 of a cardinal direction
				// and snaps to it. An input at 80° snaps to 90°, while 70° is left unchanged.
				if (Mathf.Abs(Mathf.Round(angle / Mathf.PI * 8f) * Mathf.PI / 8f - Mathf.Round(angle / Mathf.PI * 2f) * Mathf.PI / 2f) < 0.28559935f)
				{
					angle = Mathf.Round(angle / Mathf.PI * 2f) * Mathf.PI / 2f;
				}
				// Stick magnitude boosted by 1.4 and capped at 1. A half deflection gives 0.7, and
				// about 0.71 or more gives full throttle.
				float throttle = Mathf.Sqrt(cInput.GetAxisRaw("Horizontal") * 1.4f * cInput.GetAxisRaw("Horizontal") * 1.4f + cInput.GetAxisRaw("Vertical") * 1.4f * cInput.GetAxisRaw("Vertical") * 1.4f);
				if (throttle > 1f)
				{
					throttle = 1f;
				}
				// Standing invisibility, victory, a moving elevator after spawn, and the boss
				// intro all stop voluntary movement.
				if (invisibility == 1 || GodControl.levelStatus == "victory" || (ElevatorControl.platformPosition != 0f && spawned) || CameraControl.bossIntroTimer < 0.9f)
				{
					throttle = 0f;
				}
				if (throttle == 0f)
				{
					startRollTimer += Time.fixedDeltaTime;
				}
				else
				{
					startRollTimer = 0f;
				}
				if (crouching && spawned && sprint != 2)
				{
					throttle *= crouchSpeedMultiplier;
				}
				// Closes the start tutorial and shows the move tutorial once 2 units of
				// throttle-time have accumulated. The value then becomes −1 and stops counting.
				if (totalMovement >= 0f && spawned)
				{
					totalMovement += throttle * Time.fixedDeltaTime;
					if (totalMovement > 2f)
					{
						totalMovement = -1f;
						TutorialControl.CloseTutorial("player start");
						TutorialControl.ShowTutorial("player move", headLocation);
					}
				}
				// flag is always true here, so the three branches pick accel on foot, sprintAccel
				// while sprinting or teleporting, and spawnAccel before spawning. Each pushes the
				// art velocity the other way by 15% of the push.
				if (sprint == 0 && !teleporting && spawned == flag)
				{
					Vector3 velocity = GetComponent<Rigidbody>().velocity;
					velocity.x += Mathf.Cos(angle) * accel * throttle;
					GetComponent<Rigidbody>().velocity = velocity;
					velocity = GetComponent<Rigidbody>().velocity;
					velocity.z += Mathf.Sin(angle) * accel * throttle;
					GetComponent<Rigidbody>().velocity = velocity;
					characterArtVelocity.x -= Mathf.Cos(angle) * accel * throttle * 0.15f;
					characterArtVelocity.z -= Mathf.Sin(angle) * accel * throttle * 0.15f;
				}
				else if (spawned == flag)
				{
					Vector3 velocity = GetComponent<Rigidbody>().velocity;
					velocity.x += Mathf.Cos(angle) * sprintAccel * throttle;
					GetComponent<Rigidbody>().velocity = velocity;
					velocity = GetComponent<Rigidbody>().velocity;
					velocity.z += Mathf.Sin(angle) * sprintAccel * throttle;
					GetComponent<Rigidbody>().velocity = velocity;
					characterArtVelocity.x -= Mathf.Cos(angle) * sprintAccel * throttle * 0.15f;
					characterArtVelocity.z -= Mathf.Sin(angle) * sprintAccel * throttle * 0.15f;
				}
				else
				{
					Vector3 velocity = GetComponent<Rigidbody>().velocity;
					velocity.x += Mathf.Cos(angle) * spawnAccel * throttle;
					GetComponent<Rigidbody>().velocity = velocity;
					velocity = GetComponent<Rigidbody>().velocity;
					velocity.z += Mathf.Sin(angle) * spawnAccel * throttle;
					GetComponent<Rigidbody>().velocity = velocity;
					characterArtVelocity.x -= Mathf.Cos(angle) * spawnAccel * throttle * 0.15f;
					characterArtVelocity.z -= Mathf.Sin(angle) * spawnAccel * throttle * 0.15f;
				}
				// Rebuilds the horizontal velocity from its own heading and the damped speed,
				// which leaves vertical velocity untouched.
				angle = Mathf.Atan2(GetComponent<Rigidbody>().velocity.z, GetComponent<Rigidbody>().velocity.x);
				float horizontalSpeed = Mathf.Sqrt(GetComponent<Rigidbody>().velocity.x * GetComponent<Rigidbody>().velocity.x + GetComponent<Rigidbody>().velocity.z * GetComponent<Rigidbody>().velocity.z);
				horizontalSpeed *= damping;
				Vector3 dampedVelocity = GetComponent<Rigidbody>().velocity;
				dampedVelocity.x = Mathf.Cos(angle) * horizontalSpeed;
				GetComponent<Rigidbody>().velocity = dampedVelocity;
				dampedVelocity = GetComponent<Rigidbody>().velocity;
				dampedVelocity.z = Mathf.Sin(angle) * horizontalSpeed;
				GetComponent<Rigidbody>().velocity = dampedVelocity;
				// Before spawning the collider is off and the body is clamped to the level
				// rectangle from 0 to levelWidth and 0 to levelHeight.
				if (!spawned)
				{
					myCollider.enabled = false;
					if (base.transform.position.x < 0f)
					{
						Vector3 position = base.transform.position;
						position.x = 0f;
						base.transform.position = position;
					}
					if (base.transform.position.x > (float)GodControl.levelWidth)
					{
						Vector3 position = base.transform.position;
						position.x = GodControl.levelWidth;
						base.transform.position = position;
					}
					if (base.transform.position.z < 0f)
					{
						Vector3 position = base.transform.position;
						position.z = 0f;
						base.transform.position = position;
					}
					if (base.transform.position.z > (float)GodControl.levelHeight)
					{
						Vector3 position = base.transform.position;
						position.z = GodControl.levelHeight;
						base.transform.position = position;
					}
				}
				else
				{
					myCollider.enabled = true;
				}
				// The wobble kick is smaller while crouched. The collider centre goes to 2
				// standing, or to 0 once the crouch clip has finished, unless it rounds to 8.
				if (!crouching)
				{
					brownianVelocity.x = brownianVelocity.x + UnityEngine.Random.Range(0f - brownianForce, brownianForce);
					brownianVelocity.y = brownianVelocity.y + UnityEngine.Random.Range(0f - brownianForce, brownianForce);
					if (Mathf.Round(myCollider.center.y) != 8f)
					{
						Vector3 colliderCenter = myCollider.center;
						colliderCenter.y = 2f;
						myCollider.center = colliderCenter;
					}
				}
				else
				{
					brownianVelocity.x = brownianVelocity.x + UnityEngine.Random.Range((0f - brownianForce) * 0.6f, brownianForce * 0.6f);
					brownianVelocity.y = brownianVelocity.y + UnityEngine.Random.Range((0f - brownianForce) * 0.6f, brownianForce * 0.6f);
					if (Mathf.Round(myCollider.center.y) != 8f && !(heroGraphic.GetComponent<Animation>()["Crouch"].normalizedTime < 1f))
					{
						Vector3 colliderCenter = myCollider.center;
						colliderCenter.y = 0f;
						myCollider.center = colliderCenter;
					}
				}
				// Spring back toward zero offset, then damping, so the wobble stays bounded.
				brownianVelocity -= brownianOffset * brownianCenterForce;
				brownianVelocity *= brownianDamp;
				// Spring of the lagging art toward the body: each step adds 2.7 times the gap,
				// keeps 80% of the result, and drops any vertical part.
				characterArtVelocity += (base.transform.position - characterArtPosition) * 2.7f;
				characterArtVelocity *= 0.8f;
				characterArtVelocity.y = 0f;
			}
			else
			{
				// A dead hero is held still.
				GetComponent<Rigidbody>().velocity = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// Per-frame driver. It runs LateStart once when ready, then sets audio filters, materials and
	/// lights, follows the elevator, converts food to charge, and handles gadget selection and
	/// discard, spawning, eating, crouching, gadget use, invisibility and sprint timers, teleport
	/// aiming, health, death, and the graphic's placement and tilt.
	/// </summary>
	public virtual void Update()
	{
		bool flag = true;
		Material[] materials = null;
		lightTicker += Time.deltaTime;
		// Keeps the light clock in 0 to 1. Evaluating at one frame ahead matches the value the
		// clock will hold next frame.
		while (lightTicker > 1f)
		{
			lightTicker -= 1f;
		}
		evaluatedLightCurve = doneLightCurve.Evaluate(lightTicker + Time.deltaTime);
		if (Application.loadedLevelName == "game" && !didLateStart)
		{
			if (!GodControl.initializing)
			{
				didLateStart = true;
				LateStart();
			}
		}
		else if (Application.loadedLevelName == "game")
		{
			if (CameraControl.tripodMode)
			{
				highlightMaterial.SetColor("_Color", new Color(0f, 0f, 0f, 0f));
			}
			discardChargeSound.volume = Mathf.Lerp(discardChargeSound.volume, 0f, Time.deltaTime);
			if (teleporting)
			{
				teleportAudioFilter.enabled = true;
			}
			else
			{
				teleportAudioFilter.enabled = false;
			}
			if ((invisibility != 0 && !teleporting) || GodControl.levelStatus == "elevator arrive")
			{
				invisibleAudioFilter.enabled = true;
			}
			else
			{
				invisibleAudioFilter.enabled = false;
			}
			if (GodControl.endingLevel == 2 && BossControl.currentStage == 5)
			{
				standardMaterial.mainTexture = darkenedTexture;
			}
			if (GodControl.endingLevel == 3)
			{
				standardMaterial.mainTexture = darkenedTexture;
			}
			// Mashy-smashy operations replace the body texture and highlight colour, and this runs
			// every frame.
			if (LevelControl.gameType == "operation" && ChallengeControl.selectedOperation.mashySmashyMode)
			{
				standardMaterial.mainTexture = mashySmashyTexture;
				highlightColor = mashySmashyHighlightColor;
			}
			// Fades the highlight toward the colour for the current state at rate 3 per second
			// while play is active. Otherwise it fades to transparent at 3.5.
			if ((GodControl.levelStatus == "playing" || (GodControl.levelStatus == "elevator arrive" && spawned)) && !vacuumDeath)
			{
				Color targetHighlight = highlightColor;
				if (invisibility > 0)
				{
					targetHighlight = invisibleHighlightColor;
				}
				if (teleporting)
				{
					targetHighlight = teleportHighlightColor;
				}
				highlightMaterial.SetColor("_Color", Color.Lerp(highlightMaterial.GetColor("_Color"), targetHighlight, 3f * Time.deltaTime));
			}
			else
			{
				highlightMaterial.SetColor("_Color", Color.Lerp(highlightMaterial.GetColor("_Color"), new Color(0f, 0f, 0f, 0f), 3.5f * Time.deltaTime));
			}
			// Drags the trailing point to within 0.5 units of the hero. If the hero is 1 unit east
			// of it, it is pulled to 0.5 units west of the hero and movementDirection points east.
			Vector2 draggerOffset = movementDragger - new Vector2(base.transform.position.x, base.transform.position.z);
			if (draggerOffset.magnitude > 0.5f)
			{
				movementDragger = new Vector2(base.transform.position.x, base.transform.position.z) + draggerOffset.normalized * 0.5f;
			}
			movementDirection = (new Vector2(base.transform.position.x, base.transform.position.z) - movementDragger).normalized;
			int i = 0;
			int soundIndex = 0;
			float angle = 0f;
			LineConnectorControl lineConnectorControl = null;
			RaycastHit info = default(RaycastHit);
			Vector2 tile = Vector2.zero;
			RaycastHit[] hits = null;
			Vector2 outward = Vector2.zero;
			dropGadgetTimerNormalized = dropGadgetTimer / dropGadgetTime;
			// Taggers are stripped as soon as the level is won.
			if (GodControl.levelStatus == "victory")
			{
				for (i = 0; i < inventory.Count; i++)
				{
					if (inventory[i].type == "tagger")
					{
						inventory.RemoveAt(i);
						i--;
					}
				}
			}
			if (ElevatorControl.platformPosition == 0f && !setElevatorTile)
			{
				setElevatorTile = true;
				GodControl.map[(int)Mathf.Floor(base.transform.position.x), (int)Mathf.Floor(base.transform.position.z)] = "air";
			}
			// While the platform moves after spawning, or after victory, the body and graphic ride
			// at platform height and ease toward the spawn point, whose y holds the world z.
			if ((ElevatorControl.platformPosition != 0f && spawned) || GodControl.levelStatus == "victory")
			{
				Vector3 position = base.transform.position;
				position.y = ElevatorControl.platformPosition;
				base.transform.position = position;
				Vector3 graphicPosition = heroGraphic.position;
				graphicPosition.y = ElevatorControl.platformPosition;
				heroGraphic.position = graphicPosition;
				position = base.transform.position;
				position.x = Mathf.Lerp(base.transform.position.x, GodControl.heroSpawnPosition.x, elevatorSmooth * Time.deltaTime);
				base.transform.position = position;
				position = base.transform.position;
				position.z = Mathf.Lerp(base.transform.position.z, GodControl.heroSpawnPosition.y, elevatorSmooth * Time.deltaTime);
				base.transform.position = position;
				characterArtPosition.x = Mathf.Lerp(characterArtPosition.x, GodControl.heroSpawnPosition.x, elevatorSmooth * Time.deltaTime);
				characterArtPosition.z = Mathf.Lerp(characterArtPosition.z, GodControl.heroSpawnPosition.y, elevatorSmooth * Time.deltaTime);
			}
			bool forceDoneLights = false;
			if (GodControl.endingLevel == 2 && BossControl.currentStage == 5)
			{
				forceDoneLights = true;
			}
			bool mashySmashy = false;
			if (LevelControl.gameType == "operation" && ChallengeControl.selectedOperation.mashySmashyMode)
			{
				mashySmashy = true;
			}
			// Lights show the blinking "done" colour only when no mandatory items were dropped,
			// the objective is complete or there is none (and it is not mashy-smashy), the
			// burglary goal is met, zero or moot, and this is not ending level 2. Boss stage 5 of
			// ending level 2 forces them on.
			if (droppedMandatories == 0 && ((GodControl.objectiveComplete || (GodControl.objective == "none" && !mashySmashy)) && (GodControl.stolenObstacles >= GodControl.totalObstacles * godScript.burglaryGoal || godScript.burglaryGoal == 0f || GodControl.totalObstacles == 0) && GodControl.endingLevel != 2) || forceDoneLights)
			{
				if (evaluatedLightCurve > 1f)
				{
					lightMaterial.color = lightsDoneColor;
					lightHighlightMaterial.color = lightsDoneColor;
				}
				else
				{
					lightMaterial.color = lightsOffColor;
					lightHighlightMaterial.color = lightsOffColor;
				}
			}
			else
			{
				lightMaterial.color = lightsOffColor;
				lightHighlightMaterial.color = lightsOffColor;
			}
			if (!(lightTimer <= 0f))
			{
				Color statusColor = default(Color);
				if (lightMode == "steal")
				{
					statusColor = lightsStealingColor;
				}
				else if (lightMode == "error")
				{
					statusColor = lightsErrorColor;
				}
				else if (lightMode == "item")
				{
					statusColor = lightsItemColor;
				}
				// Blends toward the status colour by lightTimer squared. At 0.5 the blend is 0.25.
				// The curve test forces the full colour at its peaks.
				lightMaterial.color = Color.Lerp(lightMaterial.color, statusColor, Mathf.Pow(lightTimer, 2f));
				if (doneLightCurve.Evaluate(lightTimer) > 1f)
				{
					lightMaterial.color = statusColor;
				}
				lightTimer -= Time.deltaTime * 2f;
				if (lightTimer < 0f)
				{
					lightTimer = 0f;
				}
			}
			if (!dead)
			{
				GameObject tileObject = null;
				Transform enemy = null;
				Vector2 enemyOffset = Vector2.zero;
				Gadget gadget = null;
				float deflection = 0f;
				bool holdingTagger = false;
				gadgetChargesStyle.normal.textColor = Color.Lerp(gadgetChargesStyle.normal.textColor, normalChargeColor, chargeColorSmooth * Time.deltaTime);
				bool playEatSound = true;
				// In ending level 2 food flows in by itself at 100/6 per second, four times as
				// fast in fast-forward. The eat sound is muted when nothing had been eaten before
				// this frame.
				if (GodControl.endingLevel == 2)
				{
					if (newCharge == 0f)
					{
						playEatSound = false;
					}
					if (BossControl.fastForward)
					{
						newCharge += Time.deltaTime * 100f * 4f / 6f;
					}
					else
					{
						newCharge += Time.deltaTime * 100f / 6f;
					}
				}
				if (!(newCharge <= 0f))
				{
					InterfaceControl.lastFood = (int)newCharge;
					chargeGadgets(newCharge);
					if (playEatSound)
					{
						soundIndex = UnityEngine.Random.Range(0, eatSounds.Length);
						// Louder and higher with more food. Food 3 gives volume 0.8 and pitch
						// 1.05, and pitch is capped at 1.5.
						eatSounds[soundIndex].PlayOneShot(eatSounds[soundIndex].clip, 0.5f + newCharge * 0.1f);
						eatSounds[soundIndex].pitch = 0.75f + newCharge * 0.1f;
						if (eatSounds[soundIndex].pitch > 1.5f)
						{
							eatSounds[soundIndex].pitch = 1.5f;
						}
					}
					newCharge = 0f;
					gadgetChargesStyle.normal.textColor = chargingChargeColor;
				}
				// Selection and discard are locked while a dig is in progress, since the dig later
				// spends charge from the selected slot.
				if (digging == 0)
				{
					if (cInput.GetButtonDown("Next Gadget"))
					{
						// Stepping past either end is wrapped once the discard code below has run.
						selectedGadget++;
						if (inventory.Count > 1)
						{
							GodControl.myScript.itemSelectSound.Play();
						}
					}
					else if (cInput.GetButtonDown("Previous Gadget"))
					{
						selectedGadget--;
						if (inventory.Count > 1)
						{
							GodControl.myScript.itemSelectSound.Play();
						}
					}
					if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha1) && inventory.Count > 0)
					{
						selectedGadget = 0;
						GodControl.myScript.itemSelectSound.Play();
					}
					if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha2) && inventory.Count > 1)
					{
						selectedGadget = 1;
						GodControl.myScript.itemSelectSound.Play();
					}
					if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha3) && inventory.Count > 2)
					{
						selectedGadget = 2;
						GodControl.myScript.itemSelectSound.Play();
					}
					if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha4) && inventory.Count > 3)
					{
						selectedGadget = 3;
						GodControl.myScript.itemSelectSound.Play();
					}
					if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha5) && inventory.Count > 4)
					{
						selectedGadget = 4;
						GodControl.myScript.itemSelectSound.Play();
					}
					// The discard sound starts in the frame the hold timer crosses above zero: on
					// the first held frame, and again when it climbs back from −1 after a discard.
					if (cInput.GetButton("DropGadget"))
					{
						if (inventory.Count > 0)
						{
							if (dropGadgetTimer <= 0f)
							{
								if (dropGadgetTimer + GodControl.realDeltaTime > 0f)
								{
									discardChargeSound.Play();
								}
							}
						}
						discardChargeSound.volume = 1f;
						dropGadgetTimer += GodControl.realDeltaTime;
					}
					else
					{
						dropGadgetTimer = 0f;
					}
					// Infinite-charge challenges cannot discard.
					if (LevelControl.gameType == "challenge" && ChallengeControl.selectedChallenge.infiniteCharge)
					{
						dropGadgetTimer = 0f;
					}
					if (dropGadgetTimer > dropGadgetTime)
					{
						TutorialControl.CloseTutorial("use gadget");
						dropGadgetTimer = -1f;
						if (inventory.Count > 0)
						{
							bool discarded = true;
							// During campaign ending level 2, the stun trap is kept in boss stages
							// 0, 2, 3 and 4 and blocks are kept in stage 1.
							if (LevelControl.gameType == "campaign" && GodControl.endingLevel == 2)
							{
								if (inventory[selectedGadget].type == "stun")
								{
									if (BossControl.currentStage == 0 || BossControl.currentStage == 2 || BossControl.currentStage == 3 || BossControl.currentStage == 4)
									{
										discarded = false;
									}
								}
								else if (inventory[selectedGadget].type == "blocks" && BossControl.currentStage == 1)
								{
									discarded = false;
								}
							}
							if (selectedGadget < inventory.Count)
							{
								// Mandatory items and taggers are dropped as blocks on the hero's
								// tile and stay in the inventory if placing fails.
								if (inventory[selectedGadget].mandatory)
								{
									if (!godScript.PlaceBlock(new Vector2(Mathf.Floor(base.transform.position.x), Mathf.Floor(base.transform.position.z)), inventory[selectedGadget].type))
									{
										discarded = false;
										blockMisfireSound.Play();
									}
									else
									{
										droppedMandatories++;
										blockSpawnSound.Play();
									}
								}
								else if (inventory[selectedGadget].type == "tagger")
								{
									if (!godScript.PlaceBlock(new Vector2(Mathf.Floor(base.transform.position.x), Mathf.Floor(base.transform.position.z)), "tagger"))
									{
										discarded = false;
										blockMisfireSound.Play();
									}
									else
									{
										hasTagger = false;
										blockSpawnSound.Play();
									}
								}
							}
							else
							{
								discarded = false;
							}
							if (discarded)
							{
								// In campaign and operation, discarding a freebie scores a 0.25
								// bonus and counts as eating food: 7 for freebie+, 4 for freebie.
								if ((LevelControl.gameType == "campaign" || LevelControl.gameType == "operation") && (inventory[selectedGadget].type == "freebie" || inventory[selectedGadget].type == "freebie+"))
								{
									LevelControl.cCampaign.bonuses = LevelControl.cCampaign.bonuses + 0.25f;
									if (inventory[selectedGadget].type == "freebie+")
									{
										InterfaceControl.MakeBonus("BONUS:  eat a freebie+");
										GodControl.stolenObstacles += 7;
										GodControl.totalFood += 7;
										newCharge += 7f;
									}
									else
									{
										InterfaceControl.MakeBonus("BONUS:  eat a freebie");
										GodControl.stolenObstacles += 4;
										GodControl.totalFood += 4;
										newCharge += 4f;
									}
								}
								discardItemSound.Play();
								inventory.RemoveAt(selectedGadget);
								// After removing the last item the selection steps back one, to −1
								// when the list is now empty. The wrap below then sets it to the
								// last index.
								if (selectedGadget > inventory.Count - 1)
								{
									selectedGadget--;
								}
							}
						}
					}
				}
				// Wraps the selection: past the end goes to 0, below 0 goes to the last item.
				if (selectedGadget > inventory.Count - 1)
				{
					selectedGadget = 0;
				}
				if (selectedGadget < 0)
				{
					selectedGadget = inventory.Count - 1;
				}
				if (inventory.Count > 0)
				{
					gadget = inventory[selectedGadget];
				}
				tappingEat = false;
				if (unpauseDelay > 2)
				{
					if (cInput.GetButtonDown("Steal"))
					{
						tappingEat = true;
					}
					if (cInput.GetButton("Steal"))
					{
						holdEatTimer += Time.deltaTime;
					}
					else
					{
						holdEatTimer = 0f;
					}
				}
				// Input handling runs only while unpaused. A pause resets unpauseDelay to 0.
				if (!GodControl.paused)
				{
					unpauseDelay++;
					if (!spawned)
					{
						if (unpauseDelay > 2)
						{
							// Spawning needs Steal during elevator arrival. A press within 0.75
							// seconds of an earlier rejected press restarts the timer.
							if (cInput.GetButtonDown("Steal") && TutorialControl.canSpawn && GodControl.levelStatus == "elevator arrive")
							{
								if (spamProtectTimer > 0.75f)
								{
									spawned = true;
									movementDragger = startingPosition;
									TutorialControl.ShowTutorial("player start", headLocation);
									if (LevelControl.gameType == "operation" && ChallengeControl.selectedOperation.mashySmashyMode)
									{
										TutorialControl.ShowTutorial("mashy smashy start", headLocation);
									}
									// Places the body on the platform and the graphic at the
									// stored start position, sets the standing collider centre,
									// snaps the art to the body and reveals the model and lights.
									Vector3 spawnPosition = base.transform.position;
									spawnPosition.y = ElevatorControl.platformPosition;
									base.transform.position = spawnPosition;
									Vector3 graphicPosition = heroGraphic.position;
									graphicPosition.y = ElevatorControl.platformPosition;
									heroGraphic.position = graphicPosition;
									Vector3 center = myCollider.center;
									center.y = 2f;
									myCollider.center = center;
									spawnPosition = base.transform.position;
									spawnPosition.x = startingPosition.x;
									base.transform.position = spawnPosition;
									spawnPosition = base.transform.position;
									spawnPosition.z = startingPosition.y;
									base.transform.position = spawnPosition;
									characterArtPosition = base.transform.position;
									for (i = 0; i < renderers.Length; i++)
									{
										renderers[i].enabled = true;
									}
									for (i = 0; i < lights.Length; i++)
									{
										lights[i].enabled = true;
									}
								}
								else
								{
									spamProtectTimer = 0f;
								}
							}
							spamProtectTimer += Time.deltaTime;
							if (cInput.GetButtonDown("Crouch") && TutorialControl.canCrouch && GodControl.unpauseTicker > 2)
							{
								if (crouching)
								{
									crouching = false;
								}
								else
								{
									crouching = true;
								}
							}
						}
					}
					else
					{
						if (unpauseDelay > 2)
						{
							// A tap, or a hold of more than 0.3 seconds, requests eating.
							// Mashy-smashy operations disable eating and fire bombs instead.
							if (cInput.GetKeyDown("Steal") || (cInput.GetButton("Steal") && !(holdEatTimer <= 0.3f)))
							{
								if (LevelControl.gameType == "operation")
								{
									if (!ChallengeControl.selectedOperation.mashySmashyMode)
									{
										hitSteal = true;
										grabbingKey = true;
									}
								}
								else
								{
									hitSteal = true;
									grabbingKey = true;
								}
							}
							if (LevelControl.gameType == "operation" && GodControl.levelStatus == "playing" && ChallengeControl.selectedOperation.mashySmashyMode)
							{
								bombShootTimer += Time.deltaTime;
								// Bombs go out at intervals above 0.05 seconds while Steal is
								// tapped or held, only on the floor, and at most 1000 per
								// teleport.
								if ((cInput.GetKeyDown("Steal") || (cInput.GetKey("Steal") && !(holdEatTimer <= 0.3f))) && ElevatorControl.platformPosition == 0f && !(bombShootTimer <= 0.05f) && (!teleporting || teleBombs < 1000))
								{
									teleBombs++;
									ThrowBomb();
									bombShootTimer = 0f;
								}
							}
							if (stealing > 0)
							{
								stealing--;
								// End of a steal window with no contact grabs: first check for an
								// object within 1 unit overhead and take both the hero's tile and
								// that object's tile.
								if (stealing == 0 && newObstaclesStolen == 0)
								{
									if (GetComponent<Rigidbody>().SweepTest(Vector3.up, out info, 1f))
									{
										tile = new Vector2(Mathf.Floor(base.transform.position.x), Mathf.Floor(base.transform.position.z));
										grabTiles.Add(tile);
										tile = new Vector2(Mathf.Floor(info.transform.position.x), Mathf.Floor(info.transform.position.z));
										grabTiles.Add(tile);
									}
									else
									{
										bool foundTile = false;
										// Otherwise a sphere cast finds nearby non-permawall
										// surfaces. Each point is pushed out by 15% of its offset
										// from the hero and kept only if the line from the head
										// reaches it first. Placed blocks count only on a fresh
										// tap.
										hits = Physics.SphereCastAll(new Vector3(base.transform.position.x, 4f, base.transform.position.z), 0.3f, -Vector3.up, 4f, 256);
										for (i = 0; i < hits.Length; i++)
										{
											if (hits[i].collider.tag != "Permawall")
											{
												tile = new Vector2(hits[i].point.x, hits[i].point.z);
												outward = new Vector2(tile.x - base.transform.position.x, tile.y - base.transform.position.z);
												tile += outward * 0.15f;
												flag = false;
												if (Physics.Linecast(headLocation.position, hits[i].point, out info, 256))
												{
													if (info.transform == hits[i].transform)
													{
														flag = true;
													}
												}
												else
												{
													flag = true;
												}
												if (hits[i].transform.tag == "PlacedBlock" && !tappingEat)
												{
													flag = false;
												}
												if (flag)
												{
													foundTile = true;
													grabTiles.Add(new Vector2(Mathf.Floor(tile.x), Mathf.Floor(tile.y)));
												}
											}
										}
										// With nothing found, a radius-1 cast repeats the test
										// without the permawall filter. Permawall tiles are
										// dropped later by the map check.
										if (!foundTile)
										{
											hits = Physics.SphereCastAll(new Vector3(base.transform.position.x, 4f, base.transform.position.z), 1f, -Vector3.up, 4f, 256);
											for (i = 0; i < hits.Length; i++)
											{
												tile = new Vector2(hits[i].point.x, hits[i].point.z);
												outward = new Vector2(tile.x - base.transform.position.x, tile.y - base.transform.position.z);
												tile += outward * 0.15f;
												flag = false;
												if (Physics.Linecast(headLocation.position, hits[i].point, out info, 256))
												{
													if (info.transform == hits[i].transform)
													{
														flag = true;
													}
												}
												else
												{
													flag = true;
												}
												if (hits[i].transform.tag == "PlacedBlock" && !tappingEat)
												{
													flag = false;
												}
												if (flag)
												{
													grabTiles.Add(new Vector2(Mathf.Floor(tile.x), Mathf.Floor(tile.y)));
												}
											}
										}
									}
								}
							}
							if (!teleporting && ElevatorControl.platformPosition == 0f && TutorialControl.canEat)
							{
								// Resolves the window: turns tiles into furniture objects,
								// highlights them, and eats them if Steal was pressed.
								if (grabTiles.Count > 0 && stealing == 0)
								{
									int tileIndex = 0;
									grabObjects = new List<GameObject>();
									tileObject = null;
									FurnitureShineControl furnitureShineControl = null;
									TileTracker tileTracker = null;
									for (i = 0; i < grabTiles.Count; i++)
									{
										grabTiles[i] = new Vector2(Mathf.RoundToInt(grabTiles[i].x), Mathf.RoundToInt(grabTiles[i].y));
										tileObject = null;
										// Only in-bounds tiles whose map entry is set and is not
										// "permawall" qualify. The index-1 entry is preferred, and
										// the index-0 entry is used when index 1 is empty or
										// already taken.
										if (!(grabTiles[i].x < 0f) && !(grabTiles[i].x >= (float)GodControl.levelWidth) && !(grabTiles[i].y < 0f) && !(grabTiles[i].y >= (float)GodControl.levelHeight) && GodControl.map[(int)grabTiles[i].x, (int)grabTiles[i].y] != null && GodControl.map[(int)grabTiles[i].x, (int)grabTiles[i].y] != "permawall")
										{
											if (GodControl.tileObjects[(int)grabTiles[i].x, (int)grabTiles[i].y, 1] != null)
											{
												if (grabObjects.IndexOf(GodControl.tileObjects[(int)grabTiles[i].x, (int)grabTiles[i].y, 1]) == -1)
												{
													grabObjects.Add(GodControl.tileObjects[(int)grabTiles[i].x, (int)grabTiles[i].y, 1]);
												}
												else if (GodControl.tileObjects[(int)grabTiles[i].x, (int)grabTiles[i].y, 0] != null && grabObjects.IndexOf(GodControl.tileObjects[(int)grabTiles[i].x, (int)grabTiles[i].y, 0]) == -1)
												{
													tileObject = GodControl.tileObjects[(int)grabTiles[i].x, (int)grabTiles[i].y, 0];
													grabObjects.Add(tileObject);
												}
											}
											else if (GodControl.tileObjects[(int)grabTiles[i].x, (int)grabTiles[i].y, 0] != null && grabObjects.IndexOf(GodControl.tileObjects[(int)grabTiles[i].x, (int)grabTiles[i].y, 0]) == -1)
											{
												tileObject = GodControl.tileObjects[(int)grabTiles[i].x, (int)grabTiles[i].y, 0];
												grabObjects.Add(tileObject);
											}
										}
										if (!(tileObject != null))
										{
											continue;
										}
										if (TutorialControl.HasReadTutorial("player move"))
										{
											TutorialControl.ShowTutorial("furniture", tileObject.transform);
										}
										// Furniture spanning several tiles lists them in its
										// TileTracker, and each of those tiles' index-1 objects is
										// added, so the whole piece lights up.
										tileTracker = (TileTracker)tileObject.GetComponent(typeof(TileTracker));
										if (!(tileTracker != null))
										{
											continue;
										}
										tileIndex = 0;
										while (tileIndex < tileTracker.tiles.Length)
										{
											if (GodControl.tileObjects[(int)tileTracker.tiles[tileIndex].x, (int)tileTracker.tiles[tileIndex].y, 1] != null && grabObjects.IndexOf(GodControl.tileObjects[(int)tileTracker.tiles[tileIndex].x, (int)tileTracker.tiles[tileIndex].y, 1]) == -1)
											{
												grabObjects.Add(GodControl.tileObjects[(int)tileTracker.tiles[tileIndex].x, (int)tileTracker.tiles[tileIndex].y, 1]);
											}
											tileIndex++;
										}
									}
									// Boss stage 5 and mashy-smashy mode skip the shine.
									flag = true;
									if (GodControl.endingLevel == 2 && BossControl.currentStage == 5)
									{
										flag = false;
									}
									if (LevelControl.gameType == "operation" && ChallengeControl.selectedOperation.mashySmashyMode)
									{
										flag = false;
									}
									if (flag)
									{
										// Re-highlighting an object that is already shining resets
										// its lifetime to 3 instead of adding a second component.
										for (i = 0; i < grabObjects.Count; i++)
										{
											furnitureShineControl = (FurnitureShineControl)grabObjects[i].GetComponent(typeof(FurnitureShineControl));
											if (furnitureShineControl == null)
											{
												grabObjects[i].AddComponent(typeof(FurnitureShineControl));
											}
											else
											{
												furnitureShineControl.lifeTime = 3f;
											}
										}
									}
									if (hitSteal)
									{
										lightMode = "steal";
										lightTimer = 1f;
										i = 0;
										while (i < grabTiles.Count)
										{
											GodControl.StealTile(grabTiles[i]);
											i++;
										}
									}
								}
								if (stealing == 0)
								{
									hitSteal = false;
								}
								// Each window lasts two frames, after which its tiles and objects
								// are cleared.
								if (stealing == 0)
								{
									stealing = 2;
									newObstaclesStolen = 0;
									grabTiles = new List<Vector2>();
									grabObjects = new List<GameObject>();
								}
							}
							if (cInput.GetButtonDown("Crouch"))
							{
								if (crouching)
								{
									// Standing up needs 1 unit of clear space above the body.
									// Otherwise the hero stays crouched.
									if (!GetComponent<Rigidbody>().SweepTest(Vector3.up, out info, 1f))
									{
										crouching = false;
									}
								}
								else if (TutorialControl.canCrouch)
								{
									crouching = true;
									TutorialControl.CloseTutorial("player move");
								}
							}
							// The clip only starts at its end points, so each direction plays once
							// per change and its sound plays once.
							if (!crouching)
							{
								if (!(heroGraphic.GetComponent<Animation>()["Crouch"].normalizedTime < 1f))
								{
									heroGraphic.GetComponent<Animation>()["Crouch"].normalizedTime = 1f;
									heroGraphic.GetComponent<Animation>()["Crouch"].speed = -2.4f;
									heroGraphic.GetComponent<Animation>().CrossFade("Crouch");
									crouchUpSound.Play();
								}
							}
							else if (!(heroGraphic.GetComponent<Animation>()["Crouch"].normalizedTime > 0f))
							{
								heroGraphic.GetComponent<Animation>()["Crouch"].normalizedTime = 0f;
								heroGraphic.GetComponent<Animation>()["Crouch"].speed = 2.4f;
								heroGraphic.GetComponent<Animation>().CrossFade("Crouch");
								crouchDownSound.Play();
							}
							// Standing invisibility is ended by UseGadget after the 0.75-second
							// guard. Setting the timer to 0 makes the check further down end it in
							// this same frame.
							if (invisibility == 1)
							{
								if (cInput.GetButtonDown("UseGadget"))
								{
									if (spamProtectTimer > 0.75f)
									{
										cancelItems = true;
										invisibilityTimer = 0f;
										if (freebieInvisible)
										{
											freebieInvisible = false;
											TutorialControl.CloseTutorial("freebie");
										}
									}
									else
									{
										spamProtectTimer = 0f;
									}
								}
								spamProtectTimer += Time.deltaTime;
							}
							else if (teleporting)
							{
								spamProtectTimer += Time.deltaTime;
								tile = new Vector2(Mathf.Floor(base.transform.position.x), Mathf.Floor(base.transform.position.z));
								holdingTagger = false;
								if (inventory.Count > 0 && inventory[selectedGadget].type == "tagger")
								{
									holdingTagger = true;
								}
								// A freebie+ teleport leashes the body to 3.5 units from where it
								// started, flattened to height 0.
								if (freebieTeleport)
								{
									if ((base.transform.position - startTeleportPosition).magnitude > 3.5f)
									{
										base.transform.position = startTeleportPosition + (base.transform.position - startTeleportPosition).normalized * 3.5f;
										Vector3 position = base.transform.position;
										position.y = 0f;
										base.transform.position = position;
									}
								}
								// Confirming a teleport+ needs a non-permawall tile and no tagger
								// selected. A tagger used during teleport is handled by the gadget
								// code below.
								if (cInput.GetButtonDown("UseGadget") && GodControl.map[(int)tile.x, (int)tile.y] != "permawall" && !holdingTagger)
								{
									if (spamProtectTimer > 0.75f)
									{
										flag = true;
										// A gadget tile needs a free slot. Inventory, scanner and
										// multiplier tiles need the objective and burglary goal
										// met, or the tile is refused with a misfire.
										if (GodControl.map[(int)tile.x, (int)tile.y] == "gadget")
										{
											if (inventory.Count == inventorySlots)
											{
												flag = false;
											}
										}
										else if (GodControl.map[(int)tile.x, (int)tile.y] == "inventory" || GodControl.map[(int)tile.x, (int)tile.y] == "scanner" || GodControl.map[(int)tile.x, (int)tile.y] == "multiplier")
										{
											if ((!GodControl.objectiveComplete && GodControl.objective != "none") || !(GodControl.stolenObstacles >= GodControl.totalObstacles * godScript.burglaryGoal))
											{
												flag = false;
											}
										}
										if (flag)
										{
											// A non-air tile is stolen twice at the landing spot.
											if (GodControl.map[(int)tile.x, (int)tile.y] != "air")
											{
												GodControl.StealTile(tile);
												GodControl.StealTile(tile);
											}
											teleportPlusDeactivateSound.Play();
											teleportLoopSound.Stop();
											teleporting = false;
											freebieTeleport = false;
											cancelItems = true;
											TeleportFlashControl.flashAlpha = 1;
											for (i = 0; i < renderers.Length; i++)
											{
												materials = renderers[i].sharedMaterials;
												materials[0] = highlightMaterial;
												materials[1] = standardMaterial;
												renderers[i].sharedMaterials = materials;
											}
											Vector3 colliderCenter = myCollider.center;
											colliderCenter.y = 2f;
											myCollider.center = colliderCenter;
											ParticleGod.Instantiate(teleportPrefab, startTeleportPosition, Quaternion.identity);
											// Yaw in degrees from atan2(dz, −dx). The from-effect
											// faces angle − 90 and the to-effect faces angle + 90.
											angle = Mathf.Atan2(base.transform.position.z - startTeleportPosition.z, 0f - (base.transform.position.x - startTeleportPosition.x)) * 180f / Mathf.PI;
											ParticleGod.Instantiate(teleportFromEffect, startTeleportPosition, Quaternion.Euler(0f, angle - 90f, 0f));
											ParticleGod.Instantiate(teleportPrefab, base.transform.position, Quaternion.identity);
											ParticleGod.Instantiate(teleportToEffect, base.transform.position, Quaternion.Euler(0f, angle + 90f, 0f));
										}
										else
										{
											teleportMisfireSound.Play();
										}
									}
									else
									{
										spamProtectTimer = 0f;
									}
								}
							}
							// Gadgets work only outside teleport mode, except the tagger, and not
							// during the vacuum sequence.
							if (gadget != null && !vacuumDeath && (!teleporting || gadget.type == "tagger"))
							{
								if (cInput.GetButtonDown("UseGadget") && !cancelItems && GodControl.levelStatus == "playing")
								{
									// At ending level 1 the press does not use the gadget. It
									// flashes the gate and all slots.
									if (GodControl.endingLevel == 1)
									{
										EndingGateControl.doFlash = true;
										inventoryFull = true;
									}
									else if (gadget.charge >= 100f || gadget.maxCharge == 0f)
									{
										TutorialControl.CloseTutorial("pick up gadget");
										// flag marks a use that should spend 100 charge through
										// the shared code below. Tagger, dig and teleport leave it
										// false, because teleport and dig spend charge themselves
										// and the tagger spends none here.
										flag = false;
										bool lineClear = default(bool);
										if (gadget.type == "tagger")
										{
											int tagCount = 0;
											// Tags each untagged enemy within 2 units horizontally
											// that is visible from the head, where a Laser
											// collider does not block the view. Index i steps back
											// after each removal. During a teleport, tagging stops
											// after 5.
											for (i = 0; i < GodControl.untaggedEnemies.Count; i++)
											{
												if (teleTags >= 5 && teleporting)
												{
													continue;
												}
												enemy = GodControl.untaggedEnemies[i];
												enemyOffset = new Vector2(base.transform.position.x - enemy.position.x, base.transform.position.z - enemy.position.z);
												if (!(enemyOffset.magnitude >= 2f))
												{
													lineClear = false;
													if (!Physics.Linecast(headLocation.position, enemy.position, out info, 256))
													{
														lineClear = true;
													}
													else if (info.collider.tag == "Laser")
													{
														lineClear = true;
													}
													if (lineClear)
													{
														tagCount++;
														if (teleporting)
														{
															teleTags++;
															UnlockControl.UnlockOperation("ODDITY: Teleport Festival");
														}
														lineConnectorControl = (LineConnectorControl)ParticleGod.Instantiate(tagLinePrefab, headLocation.position, Quaternion.identity).GetComponent(typeof(LineConnectorControl));
														lineConnectorControl.targetOffset = enemy.position - headLocation.position;
														lineConnectorControl.targetOffset.y = 1f - headLocation.position.y;
														lineConnectorControl.transform1 = headLocation;
														lineConnectorControl.transform2 = enemy;
														GodControl.untaggedEnemies.RemoveAt(i);
														GodControl.taggedEnemies.Add(enemy);
														i--;
													}
												}
											}
											if (tagCount == 0)
											{
												InterfaceControl.inventorySlots[selectedGadget].noCharge = true;
												taggerMisfireSound.Play();
											}
											else
											{
												taggerTagSound.Play();
											}
										}
										else if (gadget.type == "invisible")
										{
											ParticleGod.Instantiate(invisiblePoofPrefab, base.transform.position, Quaternion.Euler(-90f, 0f, 0f));
											// Standing invisibility: movement stops, the timer
											// holds at invisibleTime, and the spam timer resets so
											// the same press cannot end it.
											invisibility = 1;
											SetInvisibleMaterials();
											spamProtectTimer = 0f;
											invisibilityTimer = invisibleTime;
											invisibleActivateSound.Play();
											flag = true;
										}
										else if (gadget.type == "invisible+")
										{
											ParticleGod.Instantiate(invisiblePoofPrefab, base.transform.position, Quaternion.Euler(-90f, 0f, 0f));
											InterfaceControl.AddTimer("invisible");
											invisibility = 2;
											SetInvisibleMaterials();
											invisiblePlusActivateSound.Play();
											invisibleLoopSound.Play();
											invisibilityTimer = invisibleTime;
											flag = true;
										}
										else if (gadget.type == "sprint")
										{
											InterfaceControl.AddTimer("sprint");
											// Using a sprint while one is active unlocks an
											// operation and restarts the timer.
											if (sprint != 0)
											{
												UnlockControl.UnlockOperation("MANDATORY: Sprint+");
											}
											sprint = 1;
											sprintActivateSound.Play();
											sprintTimer = sprintTime;
											flag = true;
										}
										else if (gadget.type == "sprint+")
										{
											InterfaceControl.AddTimer("sprint");
											if (sprint != 0)
											{
												UnlockControl.UnlockOperation("MANDATORY: Sprint+");
											}
											sprint = 2;
											sprintPlusActivateSound.Play();
											sprintTimer = sprintTime;
											flag = true;
										}
										else if (gadget.type == "teleport")
										{
											// canTeleport and teleportTile were computed in the
											// previous frame's aiming step. The tile is stolen
											// twice, and the body and art jump to its centre.
											if (canTeleport)
											{
												if (LevelControl.gameType == "challenge" || LevelControl.gameType == "single")
												{
													if (!ChallengeControl.selectedChallenge.infiniteCharge)
													{
														gadget.charge = gadget.charge - 100f;
													}
												}
												else
												{
													gadget.charge = gadget.charge - 100f;
												}
												teleportBlinkSound.Play();
												GodControl.StealTile(teleportTile);
												GodControl.StealTile(teleportTile);
												ParticleGod.Instantiate(teleportPrefab, base.transform.position, Quaternion.identity);
												angle = Mathf.Atan2(teleportTile.y + 0.5f - base.transform.position.z, 0f - (teleportTile.x + 0.5f - base.transform.position.x)) * 180f / Mathf.PI;
												ParticleGod.Instantiate(teleportFromEffect, base.transform.position, Quaternion.Euler(0f, angle - 90f, 0f));
												Vector3 position = base.transform.position;
												position.x = teleportTile.x + 0.5f;
												base.transform.position = position;
												position = base.transform.position;
												position.z = teleportTile.y + 0.5f;
												base.transform.position = position;
												characterArtPosition = base.transform.position;
												ParticleGod.Instantiate(teleportPrefab, base.transform.position, Quaternion.identity);
												ParticleGod.Instantiate(teleportToEffect, base.transform.position, Quaternion.Euler(0f, angle + 90f, 0f));
											}
											else
											{
												teleportMisfireSound.Play();
												InterfaceControl.inventorySlots[selectedGadget].noCharge = true;
												ParticleGod.Instantiate(teleportBlockedPrefab, new Vector3(teleportTile.x + 0.5f, 0.5f, teleportTile.y + 0.5f), Quaternion.Euler(-90f, 0f, 0f));
											}
										}
										else if (gadget.type == "teleport+")
										{
											// Raises the collider centre to 8 and starts teleport
											// mode. A later UseGadget press picks the landing
											// tile.
											teleporting = true;
											teleportPlusActivateSound.Play();
											teleportLoopSound.Play();
											teleTags = 0;
											teleBombs = 0;
											Vector3 colliderCenter = myCollider.center;
											colliderCenter.y = 8f;
											myCollider.center = colliderCenter;
											flag = true;
											TeleportFlashControl.flashAlpha = 1;
											startTeleportPosition = base.transform.position;
										}
										else if (gadget.type == "dig" || gadget.type == "dig+")
										{
											// Spending happens when the two-step dig window ends
											// in FixedUpdate.
											digging = 2;
											if (gadget.type == "dig+")
											{
												digPlus = true;
											}
											else
											{
												digPlus = false;
											}
											newPermawallsStolen = 0;
										}
										else if (gadget.type == "hologram")
										{
											godScript.MakeHologram(new Vector2(base.transform.position.x, base.transform.position.z));
											flag = true;
										}
										else if (gadget.type == "blocks" || gadget.type == "blocks+")
										{
											// Blocks are placed with an empty type name. A failed
											// placement spends no charge.
											if (godScript.PlaceBlock(new Vector2(Mathf.Floor(base.transform.position.x), Mathf.Floor(base.transform.position.z)), string.Empty))
											{
												flag = true;
												blockSpawnSound.Play();
											}
											else
											{
												blockMisfireSound.Play();
											}
										}
										else if (gadget.type == "stun")
										{
											GameObject trap = ParticleGod.Instantiate(trapPrefab, new Vector3(base.transform.position.x, 1f, base.transform.position.z), Quaternion.identity);
											stunDeploySound.Play();
											GodControl.traps.Add(trap.transform);
											// Setting a trap inside the oven during boss stage 3
											// advances the boss to stage 4.
											if (GodControl.endingLevel == 2 && BossControl.currentStage == 3 && BossControl.playerInsideOven)
											{
												BossControl.currentStage = 4;
											}
											flag = true;
										}
										else if (gadget.type == "quickcharge+")
										{
											flag = false;
											for (i = 0; i < inventory.Count; i++)
											{
												// Tops up every other gadget that can charge and is
												// not already full. If none needed it, no charge is
												// spent and the slot flashes.
												if (inventory[i].maxCharge <= 0f || inventory[i].type == "quickcharge+" || inventory[i].charge == inventory[i].maxCharge)
												{
													continue;
												}
												inventory[i].charge = inventory[i].maxCharge;
												flag = true;
											}
										}
										if (flag)
										{
											if (LevelControl.gameType == "challenge" || LevelControl.gameType == "single")
											{
												if (!ChallengeControl.selectedChallenge.infiniteCharge)
												{
													gadget.charge = gadget.charge - 100f;
												}
											}
											else
											{
												gadget.charge = gadget.charge - 100f;
											}
										}
										else if (gadget.type != "dig" && gadget.type != "dig+" && gadget.type != "teleport" && gadget.type != "tagger")
										{
											InterfaceControl.inventorySlots[selectedGadget].noCharge = true;
										}
									}
									else
									{
										InterfaceControl.inventorySlots[selectedGadget].noCharge = true;
										TutorialControl.ShowTutorial("recharging", headLocation);
									}
								}
							}
						}
					}
					if (inventoryFull)
					{
						inventoryFull = false;
						for (i = 0; i < InterfaceControl.inventorySlots.Count; i++)
						{
							InterfaceControl.inventorySlots[i].noCharge = true;
						}
						TutorialControl.ShowTutorial("use gadget", headLocation);
					}
				}
				else
				{
					unpauseDelay = 0;
				}
				if (invisibility != 0)
				{
					// Opacity flickers in a band that narrows toward 0.55 as time runs out:
					// random^t × 0.3 + 0.25 lies in 0.25–0.55 at t = 1 and near 0.55 as t nears 0.
					// Standing invisibility keeps t at 1.
					float t = invisibilityTimer / invisibleTime;
					if (Time.timeScale != 0f)
					{
						Color invisibleColor = invisibleMaterial.color;
						invisibleColor.a = Mathf.Pow(UnityEngine.Random.value, t) * 0.3f + 0.25f;
						invisibleMaterial.color = invisibleColor;
					}
					if (invisibility == 2)
					{
						invisibilityTimer -= Time.deltaTime;
					}
					if (!(invisibilityTimer > 0f))
					{
						ParticleGod.Instantiate(invisiblePoofPrefab, base.transform.position, Quaternion.Euler(-90f, 0f, 0f));
						invisibility = 0;
						invisibleLoopSound.Stop();
						invisibleDeactivateSound.Play();
						for (i = 0; i < renderers.Length; i++)
						{
							materials = renderers[i].sharedMaterials;
							materials[0] = highlightMaterial;
							materials[1] = standardMaterial;
							renderers[i].sharedMaterials = materials;
						}
					}
				}
				// Sprint drains at full rate when standing or in mode 2, and at 1/2.5 of that when
				// crouched in mode 1. It does not drain during standing invisibility.
				if (sprint != 0 && !(health <= 0f) && spawned)
				{
					if (sprint == 2)
					{
						crouching = true;
					}
					if (sprint == 2 || !crouching)
					{
						if (invisibility != 1)
						{
							sprintTimer -= Time.deltaTime;
						}
						// Particle emission follows body speed: 2 units per second gives 20, and 4
						// or more gives 40.
						sprintEffect.emissionRate = Mathf.Lerp(0f, 40f, GetComponent<Rigidbody>().velocity.magnitude / 4f);
					}
					else
					{
						if (invisibility != 1)
						{
							sprintTimer -= Time.deltaTime / 2.5f;
						}
						sprintEffect.emissionRate = 0f;
					}
					if (!(sprintTimer > 0f))
					{
						sprint = 0;
						sprintDeactivateSound.Play();
					}
				}
				else
				{
					sprintEffect.emissionRate = 0f;
				}
				if ((LevelControl.gameType == "challenge" || LevelControl.gameType == "single") && ChallengeControl.selectedChallenge.alwaysSprint)
				{
					sprint = 1;
				}
				teleportX.GetComponent<Renderer>().enabled = false;
				// Aims the short-range teleport every frame the gadget is selected, even without a
				// press.
				if (gadget != null && gadget.type == "teleport")
				{
					angle = (0f - cameraScript.goalRot) * Mathf.PI / 180f;
					angle += Mathf.Atan2(cInput.GetAxisRaw("Vertical"), cInput.GetAxisRaw("Horizontal"));
					// Same cardinal snap as movement. Deflection here has no 1.4 boost.
					if (Mathf.Abs(Mathf.Round(angle / Mathf.PI * 8f) * Mathf.PI / 8f - Mathf.Round(angle / Mathf.PI * 2f) * Mathf.PI / 2f) < 0.28559935f)
					{
						angle = Mathf.Round(angle / Mathf.PI * 2f) * Mathf.PI / 2f;
					}
					deflection = Mathf.Sqrt(cInput.GetAxisRaw("Horizontal") * cInput.GetAxisRaw("Horizontal") + cInput.GetAxisRaw("Vertical") * cInput.GetAxisRaw("Vertical"));
					if (deflection > 1f)
					{
						deflection = 1f;
					}
					teleportTile = Vector2.zero;
					canTeleport = false;
					if (!(deflection <= 0f))
					{
						// Target is the hero position plus angle × deflection × teleportDistance,
						// clamped into the level. From (5.3, 2.7), aiming east at full deflection
						// with distance 4 gives (9.3, 2.7), tile (9, 2), and the hero lands at
						// (9.5, 2.5).
						teleportTile.x = base.transform.position.x;
						teleportTile.y = base.transform.position.z;
						teleportTile.x += Mathf.Cos(angle) * deflection * teleportDistance;
						teleportTile.y += Mathf.Sin(angle) * deflection * teleportDistance;
						if (teleportTile.x < 0f)
						{
							teleportTile.x = 0f;
						}
						if (teleportTile.x >= (float)GodControl.levelWidth)
						{
							teleportTile.x = GodControl.levelWidth - 1;
						}
						if (teleportTile.y < 0f)
						{
							teleportTile.y = 0f;
						}
						if (teleportTile.y >= (float)GodControl.levelHeight)
						{
							teleportTile.y = GodControl.levelHeight - 1;
						}
						// Steps back one unit at a time toward the hero while the target tile is
						// "outside".
						while (GodControl.map[(int)Mathf.Floor(teleportTile.x), (int)Mathf.Floor(teleportTile.y)] == "outside")
						{
							teleportTile.x -= Mathf.Cos(angle);
							teleportTile.y -= Mathf.Sin(angle);
						}
						teleportTile.x = Mathf.Floor(teleportTile.x);
						teleportTile.y = Mathf.Floor(teleportTile.y);
						teleportX.transform.position = Vector3.Lerp(teleportX.transform.position, new Vector3(teleportTile.x + 0.5f, 0.01f, teleportTile.y + 0.5f), 15f * Time.deltaTime);
						// Permawalls are never allowed. Gadget tiles need full charge or a free
						// slot. Inventory, scanner and multiplier tiles need the objective and
						// burglary goal met.
						if (GodControl.map[(int)teleportTile.x, (int)teleportTile.y] != "permawall")
						{
							if (GodControl.map[(int)teleportTile.x, (int)teleportTile.y] == "gadget")
							{
								if (gadget.charge >= 100f || inventory.Count < inventorySlots)
								{
									canTeleport = true;
								}
							}
							else if (GodControl.map[(int)teleportTile.x, (int)teleportTile.y] == "inventory" || GodControl.map[(int)teleportTile.x, (int)teleportTile.y] == "scanner" || GodControl.map[(int)teleportTile.x, (int)teleportTile.y] == "multiplier")
							{
								if ((GodControl.objectiveComplete || GodControl.objective == "none") && GodControl.stolenObstacles >= GodControl.totalObstacles * godScript.burglaryGoal)
								{
									canTeleport = true;
								}
							}
							else
							{
								canTeleport = true;
							}
						}
					}
					else
					{
						// Without stick input the target sits under the hero and canTeleport stays
						// false, so using the gadget misfires in place.
						teleportTile.x = base.transform.position.x - 0.5f;
						teleportTile.y = base.transform.position.z - 0.5f;
					}
				}
				if (!(health <= maxHealth))
				{
					health = maxHealth;
				}
				if (health < oldHealth)
				{
					if (!bossDamage)
					{
						// A drop only counts against noDamageClear if it changes the value in
						// hundredths.
						if (Mathf.Floor(oldHealth * 100f) != Mathf.Floor(health * 100f))
						{
							noDamageClear = false;
						}
					}
					else
					{
						bossDamage = false;
					}
					float armorFactor = 1f;
					i = 0;
					while (i < inventory.Count)
					{
						if (inventory[i].type == "armor")
						{
							armorFactor += 1f;
						}
						i++;
					}
					// Armour reduces each hit by giving back part of the loss: with k armour items
					// (armorFactor = 1 + k) the refund fraction is 1 - 3/(2 + armorFactor). No armour: 1 - 3/3
					// = 0, full damage. One armour: 1 - 3/4 = 0.25, so a 0.2 hit costs 0.15. Two:
					// 0.4 refunded. The fraction approaches but never reaches 1.
					health += (oldHealth - health) * (1f - 3f / (2f + armorFactor));
					// Raises music intensity by the armour-reduced loss.
					MusicControl.ReportIntensity((oldHealth - health) * 2f, Mathf.Min(MusicControl.intensity + (oldHealth - health) * 100f * Time.deltaTime, 1f));
				}
				if (invincible)
				{
					health = 9.99f;
				}
				oldHealth = health;
				// At zero health: victory props health at 0.01. Otherwise the first freebie in the
				// inventory is consumed unless forfeitDeath is set. If nothing saves the hero, the
				// death is applied.
				if (health <= 0f)
				{
					flag = true;
					if (GodControl.levelStatus == "victory")
					{
						health = 0.01f;
						flag = false;
					}
					if (!forfeitDeath)
					{
						for (i = 0; i < inventory.Count; i++)
						{
							if (inventory[i].type == "freebie" || inventory[i].type == "freebie+")
							{
								flag = false;
								freebieActivateSound.Play();
								if (inventory[i].type == "freebie")
								{
									health = 0.25f;
									// A standard freebie revives at 0.25, or at the challenge's
									// starting health if that is lower, and starts standing
									// invisibility.
									if (LevelControl.gameType == "challenge" && !(ChallengeControl.selectedChallenge.startingHealth >= 0.25f))
									{
										health = ChallengeControl.selectedChallenge.startingHealth;
									}
									invisibilityTimer = invisibleTime;
									invisibility = 1;
									SetInvisibleMaterials();
									freebieInvisible = true;
									invisibleLoopSound.Play();
									ParticleGod.Instantiate(invisiblePoofPrefab, base.transform.position, Quaternion.Euler(-90f, 0f, 0f));
									TutorialControl.ShowTutorial("freebie", headLocation);
								}
								else
								{
									// freebie+ revives at half the starting health, rounded up to
									// hundredths: 0.75 gives 0.38. It then starts a leashed
									// teleport.
									health = Mathf.Ceil(startingHealth * 100f / 2f) / 100f;
									teleportLoopSound.Play();
									teleporting = true;
									freebieTeleport = true;
									teleTags = 0;
									Vector3 colliderCenter = myCollider.center;
									colliderCenter.y = 8f;
									myCollider.center = colliderCenter;
									TeleportFlashControl.flashAlpha = 1;
									startTeleportPosition = base.transform.position;
									lineConnectorControl = (LineConnectorControl)ParticleGod.Instantiate(tagLinePrefab, headLocation.position, Quaternion.identity).GetComponent(typeof(LineConnectorControl));
									lineConnectorControl.targetOffset = startTeleportPosition - headLocation.position;
									lineConnectorControl.transform1 = headLocation;
								}
								inventory.RemoveAt(i);
								GetComponent<Rigidbody>().velocity = Vector3.zero;
								spamProtectTimer = 0f;
								break;
							}
						}
					}
					if (flag)
					{
						// Defeat is declared only while playing. A vacuum death waits 3 seconds
						// and places the death effect at the boss.
						if (GodControl.levelStatus == "playing")
						{
							if (!vacuumDeath)
							{
								ParticleGod.Instantiate(deathEffect, new Vector3(base.transform.position.x, 0f, base.transform.position.z), Quaternion.Euler(-90f, 0f, 0f));
								GodControl.levelStatus = "defeat";
								dead = true;
							}
							else
							{
								vacuumDeathTimer += Time.deltaTime;
								if (vacuumDeathTimer > 3f)
								{
									ParticleGod.Instantiate(deathEffect, new Vector3(GodControl.cBoss.transform.position.x, 2f, GodControl.cBoss.transform.position.z), Quaternion.Euler(-90f, 0f, 0f));
									GodControl.levelStatus = "defeat";
									dead = true;
									CameraControl.shake += 10f;
								}
							}
						}
						bleedingOut = false;
						for (i = 0; i < renderers.Length; i++)
						{
							renderers[i].enabled = false;
						}
						for (i = 0; i < lights.Length; i++)
						{
							lights[i].enabled = false;
						}
					}
					// Screen position 4 units above the hero, with y flipped for GUI coordinates.
					iconPosition = Camera.main.WorldToScreenPoint(base.transform.position + new Vector3(0f, 4f, 0f));
					iconPosition.y = (float)Screen.height - iconPosition.y;
				}
				characterArtPosition += characterArtVelocity * Time.deltaTime;
				brownianOffset += brownianVelocity * Time.deltaTime;
				// Places the graphic at the lagged art position plus the wobble. During a vacuum
				// death it is instead pulled to the vacuum target and turned, and reaching within
				// 0.1 units removes 666 health.
				if (spawned)
				{
					if (!vacuumDeath)
					{
						Vector3 graphicPosition = heroGraphic.position;
						graphicPosition.x = characterArtPosition.x + brownianOffset.x;
						heroGraphic.position = graphicPosition;
						graphicPosition = heroGraphic.position;
						graphicPosition.z = characterArtPosition.z + brownianOffset.y;
						heroGraphic.position = graphicPosition;
					}
					else if (BossControl.eatingStun)
					{
						heroGraphic.GetComponent<Animation>().enabled = true;
						heroGraphic.rotation = Quaternion.identity;
					}
					else
					{
						heroGraphic.GetComponent<Animation>().enabled = false;
						GetComponent<Rigidbody>().velocity = Vector3.zero;
						heroGraphic.position = Vector3.Lerp(heroGraphic.position, BossControl.vacuumTarget, 4f * Time.deltaTime);
						Vector3 bossToTarget = BossControl.vacuumTarget - GodControl.cBoss.transform.position;
						bossToTarget.y = 0f;
						bossToTarget = bossToTarget.normalized;
						Quaternion vacuumRotation = Quaternion.identity;
						vacuumRotation *= Quaternion.FromToRotation(Vector3.up, BossControl.vacuumEndVector);
						heroGraphic.rotation = Quaternion.Slerp(heroGraphic.rotation, vacuumRotation, 4f * Time.deltaTime);
						if ((heroGraphic.position - BossControl.vacuumTarget).magnitude < 0.1f)
						{
							health -= 666f;
						}
					}
				}
				float num26 = characterArtVelocity.x + brownianVelocity.x;
				float num27 = characterArtVelocity.z + brownianVelocity.y;
				// Roll axis at a quarter turn from the combined art and wobble motion, so faster
				// motion rolls the ball faster.
				angle = Mathf.Atan2(num27, num26) - 1.57079637f;
				float rollSpeed = Mathf.Sqrt(num26 * num26 + num27 * num27);
				rollyBall.Rotate(new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)), rollSpeed * rollMult * 0.6f * Mathf.PI * Time.deltaTime, Space.World);
				angle = (0f - cameraScript.goalRot) * Mathf.PI / 180f;
				angle += Mathf.Atan2(cInput.GetAxisRaw("Vertical"), cInput.GetAxisRaw("Horizontal"));
				deflection = new Vector2(cInput.GetAxisRaw("Horizontal"), cInput.GetAxisRaw("Vertical")).magnitude;
				if (deflection > 1f)
				{
					deflection = 1f;
				}
				if (ElevatorControl.platformPosition != 0f)
				{
					deflection = 0f;
				}
				// deflection is computed but the tilt below uses only the art lag and wobble.
				deflection *= 3f;
				// Tilt grows with how far the graphic lags the body, four times the gap, minus the
				// wobble times brownianTilt.
				num26 = (base.transform.position - characterArtPosition).x * 4f - brownianOffset.x * brownianTilt;
				num27 = (base.transform.position - characterArtPosition).z * 4f - brownianOffset.y * brownianTilt;
				if (spawned && !vacuumDeath)
				{
					armature.rotation = Quaternion.Slerp(armature.rotation, Quaternion.Euler(num27 * tiltMult, 0f, (0f - num26) * tiltMult), tiltSmooth * Time.deltaTime);
				}
			}
			currentItemHint = string.Empty;
			RaycastHit groundHit = default(RaycastHit);
			groundHeight = 0f;
			// Four downward rays from slightly offset starting points, keeping the highest ground
			// they hit.
			for (i = 0; i < 4; i++)
			{
				Vector3 rayOffset = Vector3.zero;
				rayOffset.x = new float[4] { -0.1f, -0.1f, 0.1f, 0.1f }[i];
				rayOffset.y = new float[4] { -0.1f, 0.1f, -0.1f, 0.1f }[i];
				if (Physics.Raycast(new Vector3(base.transform.position.x, 1f, base.transform.position.z) + rayOffset, -Vector3.up, out groundHit, 2f, 32768) && groundHeight < groundHit.point.y)
				{
					groundHeight = groundHit.point.y;
				}
			}
			// Simple gravity for the graphic's height. When it reaches the ground, height is set
			// to ground level and the fall speed is zeroed.
			rise -= 8f * Time.deltaTime;
			yPosition += rise * Time.deltaTime;
			if (yPosition < groundHeight)
			{
				yPosition = groundHeight;
				rise = 0f;
			}
			// Only applied when the elevator is down and no vacuum death is under way. Otherwise
			// those paths control the height.
			if (ElevatorControl.platformPosition == 0f && !vacuumDeath)
			{
				Vector3 graphicPosition = heroGraphic.position;
				graphicPosition.y = yPosition;
				heroGraphic.position = graphicPosition;
			}
		}
		cancelItems = false;
	}

	/// <summary>
	/// Collects tiles while a steal or dig window is open, from contacts with objects on layer 8 or
	/// whose parent is on layer 8.
	/// </summary>
	public virtual void OnCollisionStay(Collision collisionInfo)
	{
		Vector3 averagePoint = default(Vector3);
		Vector2 outward = default(Vector2);
		bool flag = false;
		if (collisionInfo.gameObject.layer == 8)
		{
			flag = true;
		}
		else if (collisionInfo.transform.parent != null && collisionInfo.transform.parent.gameObject.layer == 8)
		{
			flag = true;
		}
		averagePoint = Vector3.zero;
		// Averages contact points, leaving out the overhead collider, permawalls, and placed
		// blocks unless tapping. The grabbed tile lies at twice the average's distance from the
		// hero: a body at (3.5, 3.5) with contacts averaging (3.9, 3.5) grabs tile (4, 3).
		if (stealing > 0 && flag && !teleporting)
		{
			int contactCount = 0;
			RaycastHit info = default(RaycastHit);
			Collider overhead = null;
			if (GetComponent<Rigidbody>().SweepTest(Vector3.up, out info, 1f))
			{
				overhead = info.collider;
			}
			ContactPoint[] contacts = collisionInfo.contacts;
			for (int i = 0; i < contacts.Length; i++)
			{
				if (contacts[i].otherCollider.tag == "PlacedBlock" && !tappingEat)
				{
					continue;
				}
				if (!(contacts[i].otherCollider.tag == "Permawall"))
				{
					if (contacts[i].otherCollider != overhead)
					{
						averagePoint += contacts[i].point;
						contactCount++;
					}
				}
			}
			if (contactCount > 0)
			{
				averagePoint /= (float)contactCount;
				outward = new Vector2(averagePoint.x - base.transform.position.x, averagePoint.z - base.transform.position.z);
				grabTiles.Add(new Vector2(Mathf.Floor(averagePoint.x + outward.x), Mathf.Floor(averagePoint.z + outward.y)));
				newObstaclesStolen++;
			}
		}
		averagePoint = Vector3.zero;
		// Digging averages all contacts with the same doubling. StealPermawall returning 1 counts
		// as one wall removed.
		if (digging <= 0 || !flag)
		{
			return;
		}
		ContactPoint[] contacts2 = collisionInfo.contacts;
		for (int i = 0; i < contacts2.Length; i++)
		{
			averagePoint += contacts2[i].point;
		}
		averagePoint /= (float)collisionInfo.contacts.Length;
		outward = new Vector2(averagePoint.x - base.transform.position.x, averagePoint.z - base.transform.position.z);
		if (GodControl.StealPermawall(new Vector2(Mathf.Floor(averagePoint.x + outward.x), Mathf.Floor(averagePoint.z + outward.y))) != 1)
		{
			return;
		}
		newPermawallsStolen++;
		digSound.Play();
		flag = true;
		// Food is not counted in infinite-charge challenges. Campaign and operation count the use
		// toward the Dig+ unlock. dig+ scores two food per wall.
		if (LevelControl.gameType == "challenge")
		{
			if (ChallengeControl.selectedChallenge.infiniteCharge)
			{
				flag = false;
			}
		}
		else if (LevelControl.gameType == "campaign" || LevelControl.gameType == "operation")
		{
			digsUsed++;
			if (digsUsed >= 7)
			{
				UnlockControl.UnlockOperation("MANDATORY: Dig+");
			}
		}
		if (flag)
		{
			if (digPlus)
			{
				GodControl.stolenObstacles += 2;
				GodControl.totalFood += 2;
			}
			else
			{
				GodControl.stolenObstacles++;
				GodControl.totalFood++;
			}
		}
	}

	/// <summary>
	/// In the game scene, with cheat mode on and scanlines visible, draws a column of buttons for
	/// every unlocked item. A name ending in "+" also gets a button for its base version. Items are
	/// added only while there is a free slot.
	/// </summary>
	public virtual void OnGUI()
	{
		if (Application.loadedLevelName == "game")
		{
			int i = 0;
			float guiScale = (float)Screen.height / 1200f;
			if (!(GodControl.scanlineAlpha <= 0.01f) && cheatMode)
			{
				GUI.depth = 0;
				string itemName = null;
				GUILayout.BeginArea(new Rect(Screen.width - 100, 0f, 100f, Screen.height));
				for (i = 0; i < godScript.unlockedItems.Length; i++)
				{
					itemName = godScript.unlockedItems[i];
					if (itemName.Substring(itemName.Length - 1, 1) == "+" && GUILayout.Button(itemName.Substring(0, itemName.Length - 1), new GUILayoutOption[0]) && inventory.Count < inventorySlots)
					{
						inventory.Add(new Gadget(itemName.Substring(0, itemName.Length - 1)));
					}
					if (GUILayout.Button(itemName, new GUILayoutOption[0]) && inventory.Count < inventorySlots)
					{
						inventory.Add(new Gadget(itemName));
					}
				}
				GUILayout.EndArea();
			}
		}
		else if (cheatMode)
		{
			// Outside the game scene a full-screen label reports that cheat mode is on.
			GUI.Label(new Rect(0f, 0f, Screen.width, Screen.height), "Cheat mode active");
		}
	}
}
