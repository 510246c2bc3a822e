/*
 * Moves a camera rig after the player target with spring-damped motion. FixedUpdate builds up
 * spin, follow velocity, shake and sway velocities, and Update adds them into the rig transform
 * and the child camera's local pose. Nothing happens until GodControl.initializing clears; Update
 * then calls LateStart once to set the start yaw, pitch and distance, and, when
 * GodControl.endingLevel is 2, to choose a boss camera angle by raycasting. A two-key chord
 * toggles a tripod mode that stops following, disables the GUI controller and lets the camera be
 * raised, lowered, aimed at the player or dollied, with OnGUI drawing hints. The static fields
 * shake, tripodMode, bossIntroTimer and cameraScript are reachable through the class.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CameraControl : MonoBehaviour {
	public Camera cam;
	public Camera bgCam;
	public Camera bossCam;
	public Camera fpsCam;
	public Camera tutorialCam;
	public float camDist;
	public float camHeight;

	public float mouseCameraForce;

	public float movementDamping;
	public float movementDivisor;
	public float spinDamp;
	public float spinDivisor;
	public float spinSpeed;
	public float rotateSpeedUp;
	public float rotateMax;
	public float joystickSpeed;

	public float doubleTapSpeed;

	public float isoAngle;

	public float crouchPower;
	public float crouchSmooth;
	public AnimationCurve crouchCurve;

	public float mouseCameraSpeed;
	public float bleedSpinSpeed;
	private bool bleedOutSpin;
	[System.NonSerialized]
	public static bool hasBleedSpun = false;
	private float bleedSpinRot = 0;
	private float bleedSpinTimer = 0;

	public Transform target;
	private float originalIsoAngle;
	private float goalIsoAngle;

	private bool quickTurning = false;
	private float lastEHit = -10;
	private float lastERot;
	private float lastQHit = -10;
	private float lastQRot;

	private float rotateAccel = 1;
	private float spin;

	/// <summary>
	/// Follow velocity in the ground plane: x is world X speed and y is world Z speed, not height.
	/// </summary>
	private Vector2 velocities;
	private Vector3 shakeVelocity;
	private Vector3 shakeSpin;
	private Vector3 shakeOffset;
	private Vector3 shakeRot;

	public float wiggleForce;
	public float wiggleRotForce;
	public float shakeForce;
	public float shakeRotForce;
	public float shakeDamp;
	public float shakeRotDamp;
	public float shakeCenterForce;
	public float shakeRotCenterForce;
	public float shakeFalloff;

	[HideInInspector]
	public int cRot = 0;
	/// <summary>
	/// Target yaw in degrees that the spin spring pulls toward; joystick, mouse and tripod tracking
	/// write it, and FixedUpdate unwraps it to within 180 degrees of the current yaw.
	/// </summary>
	[HideInInspector]
	public float goalRot = 45;

	/// <summary>
	/// Child camera pose before shake and sway are added; in normal mode Update rebuilds its z, y
	/// and pitch from the crouch-adjusted isoAngle every frame.
	/// </summary>
	Vector3 camNeutralPosition;
	Vector3 camNeutralRotation;

	float crouchStatus = 0;
	PlayerControl playerScript;
	[System.NonSerialized]
	public static float shake = 0;
	[System.NonSerialized]
	public static CameraControl cameraScript;

	public Shader teleportEffect;
	public Shader vertexLitTeleportEffect;
	public float swayForce;
	public float swayCenterForce;
	public float swayDamp;
	private Vector3 swayOffset = Vector3.zero;
	private Vector3 swayVelocity = Vector3.zero;

	[System.NonSerialized]
	public static bool tripodMode = false;
	private bool tripodTrackPlayer = false;
	private bool tripodDolly;
	private Vector3 dollyOffset;
	public GUIStyle tripodHintStyle;
	private blindGUIController GUIController;

	void Awake () {
		// Publishes this instance through the static cameraScript when the component wakes.
		cameraScript = this;
	}

	/// <summary>
	/// Mouse horizontal input is ignored for the first five frames in which player yaw control
	/// runs; Update counts this down.
	/// </summary>
	int doneStartup = 5;
	/// <summary>
	/// Runs once from Update after GodControl.initializing is false. The start yaw faces the level
	/// centre: a target at (0, H/2) in a level 20 wide gives Atan2(0, -10) = 180, minus 90 = 90
	/// degrees, which faces +X toward the centre.
	/// </summary>
	void LateStart () {
		vertexLitTeleportEffect = Shader.Find("Unlit/Texture");

		GUIController = (blindGUIController)GameObject.FindWithTag("GUI Controller").GetComponent(typeof(blindGUIController));
		
		dollyOffset = Vector3.zero;

		tripodMode = false;

		if (GodControl.endingLevel == 2) {
			// Uses the same facing formula, but aimed at the boss, then shifts it by 15 to 30
			// degrees to a random side.
			goalRot = Mathf.Atan2(GodControl.cBoss.transform.position.z - target.position.z, target.position.x - GodControl.cBoss.transform.position.x) *
				180/Mathf.PI - 90;
			if (Random.value < 0.5f)
				goalRot += Random.Range(15f, 30f);
			else
				goalRot -= Random.Range(15f, 30f);
		}
		else
			goalRot = Mathf.Atan2(GodControl.levelHeight/2f - target.position.z, target.position.x - GodControl.levelWidth/2f) *
				180/Mathf.PI - 90;

		bossAimOffset = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
		// A timer of 1 means no intro; Update runs the boss camera sequence only while it is below
		// 1, and the endingLevel 2 branch below sets it to 0.
		bossIntroTimer = 1;

		playerScript = (PlayerControl)GameObject.FindWithTag("Player").GetComponent(typeof(PlayerControl));
		shake = 0;
		shakeVelocity = Vector3.zero;
		shakeSpin = Vector3.zero;

		hasBleedSpun = false;

		goalIsoAngle = isoAngle;
		originalIsoAngle = isoAngle;

		cam.transform.rotation = Quaternion.Euler(isoAngle, 0, 0);
		// Puts the camera camDist back along its pitch: isoAngle 30 with camDist 10 gives local z
		// of about -8.66 and a world height of 5.
		float camFromWall = -Mathf.Cos(isoAngle * Mathf.PI/180) * camDist;
		cam.transform.localPosition = new Vector3(cam.transform.localPosition.x, cam.transform.localPosition.y, camFromWall);
		float camYDistance = Mathf.Sin(isoAngle * Mathf.PI/180) * camDist;
		cam.transform.position = new Vector3(cam.transform.position.x, camYDistance, cam.transform.position.z);

		transform.rotation = Quaternion.Euler(0, goalRot, 0);
		transform.position = target.position;
		float height = camHeight;
		transform.position = new Vector3(transform.position.x, height, transform.position.z);

		// Captured after the rig is placed, so these are the local offsets Update rebuilds around.
		camNeutralPosition = cam.transform.localPosition;
		camNeutralRotation = cam.transform.localEulerAngles;

		cam.transparencySortMode = TransparencySortMode.Perspective;

		if (LevelControl.gameType == "operation") {
			// Operations in fps mode swap to fpsCam and point GodControl.ssao at that camera's
			// component.
			if (ChallengeControl.selectedOperation.fpsMode) {
				cam.gameObject.SetActive(false);
				fpsCam.gameObject.SetActive(true);
				GodControl.ssao = (SSAOEffectDepthCutoff)fpsCam.gameObject.GetComponent(typeof(SSAOEffectDepthCutoff));
			}
		}

		if (GodControl.endingLevel == 2) {
			// The boss camera orbits a point one unit along the boss's negative right axis.
			bossPosition = GodControl.cBoss.transform.position - GodControl.cBoss.transform.right * 1;
			bossStartRotation = Quaternion.LookRotation(new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-0.5f, 0.5f), Random.Range(-1.0f, 1.0f)), Vector3.up);
			bossIntroTimer = 0;

			cam.gameObject.SetActive(false);
			bossCam.gameObject.SetActive(true);

			GodControl.ssao = (SSAOEffectDepthCutoff)bossCam.gameObject.GetComponent(typeof(SSAOEffectDepthCutoff));

			List<float> possibleRots;
			possibleRots = new List<float>();
			List<float> blockedPositions;
			blockedPositions = new List<float>();
			float checkAngle;
			Vector3 checkPos;
			RaycastHit[] hits;
			// Samples ten yaws spread evenly from 35 degrees left to 35 degrees right of the boss
			// yaw plus 180, about 7.8 degrees apart. Each test point is 7 units out at height 3
			// and casts 75 rays (a 5 by 3 by 5 grid around the boss point), counting hits on layer
			// mask 256 not tagged Permawall.
			int checkNumber = 10;
			for (int i=0 ; i<checkNumber ; i++) {
				checkAngle = GodControl.cBoss.transform.eulerAngles.y+180 + Mathf.Lerp(-35, 35, (float)i/(checkNumber-1));
				checkAngle *= Mathf.PI/180;
				possibleRots.Add(checkAngle);
				// x uses cos and z uses minus sin of the radian angle, the same placement Update
				// uses for the boss camera, so the chosen angle reproduces this test point.
				checkPos = new Vector3(bossPosition.x + Mathf.Cos(checkAngle)*7, 3, bossPosition.z - Mathf.Sin(checkAngle)*7);
				blockedPositions.Add(0);
				for (float x=-1 ; x<=1 ; x+=0.5f) {
					for (float y=0 ; y<=1 ; y+=0.5f) {
						for (float z=-1 ; z<=1 ; z+=0.5f) {
							hits = Physics.RaycastAll(checkPos, bossPosition + new Vector3(x, y, z) - checkPos, (bossPosition + new Vector3(x, y, z) - checkPos).magnitude, 256);
							for (int j=0 ; j<hits.Length ; j++) {
								if (hits[j].collider.tag != "Permawall")
									blockedPositions[i]++;
							}
						}
					}
				}
			}

			// Keeps the angle with the fewest counted hits; strict less-than makes the earliest
			// index win ties.
			float smallestValue = 999999;
			int smallestSpot = -1;
			for (int i=0 ; i<possibleRots.Count ; i++) {
				if (blockedPositions[i] < smallestValue) {
					smallestValue = blockedPositions[i];
					smallestSpot = i;
				}
			}

			// Stored in radians, as Update feeds it straight to Cos and Sin.
			bossCamRot = possibleRots[smallestSpot];
		}
	}

	/// <summary>
	/// Physics-rate spring step that only changes velocities; Update applies them with deltaTime.
	/// </summary>
	void FixedUpdate () {
		if (didLateStart) {
		// Unwraps the goal so the error lies in -180..180: goal 350 with yaw 10 becomes -10, a 20
		// degree turn the short way instead of 340.
		if (goalRot - transform.localEulerAngles.y > 180)
			goalRot -= 360;
		if (goalRot - transform.localEulerAngles.y < -180)
			goalRot += 360;
		
		// spin is a damped spring velocity in degrees per second: the error over spinDivisor is
		// added, spinDamp bleeds it off, and Update applies spin times deltaTime to the yaw.
		spin += (goalRot - transform.localEulerAngles.y) / spinDivisor;
		spin *= spinDamp;
		
		// dollyOffset is zero outside dolly mode, so the rig chases the target itself; in dolly
		// mode it keeps the captured offset from the target.
		velocities.x += (target.position.x - dollyOffset.x - transform.position.x) / movementDivisor;
		velocities.y += (target.position.z - dollyOffset.z - transform.position.z) / movementDivisor;
		velocities *= movementDamping;
		
		shakeVelocity += new Vector3(Random.Range(-shakeForce * shake, shakeForce * shake), 
																	Random.Range(-shakeForce * shake, shakeForce * shake), 
																	Random.Range(-shakeForce * shake, shakeForce * shake));
		shakeSpin += new Vector3(Random.Range(-shakeRotForce * shake, shakeRotForce * shake), 
																	Random.Range(-shakeRotForce * shake, shakeRotForce * shake), 
																	Random.Range(-shakeRotForce * shake, shakeRotForce * shake));
		
		float unsafeMulti = 1;
		// Idle wiggle is switched off while the player isn't spawned, is invisible or is
		// teleporting, unless endingLevel is 2; shake driven by the static shake value is not
		// gated.
		if ((!PlayerControl.spawned || PlayerControl.invisibility != 0 || PlayerControl.teleporting) && GodControl.endingLevel != 2)
			unsafeMulti = 0; 
		
		shakeVelocity += new Vector3(Random.Range(-wiggleForce, wiggleForce), 
																	Random.Range(-wiggleForce, wiggleForce), 
																	Random.Range(-wiggleForce, wiggleForce)) * unsafeMulti;
		
		shakeSpin += new Vector3(Random.Range(-wiggleRotForce, wiggleRotForce), 
																	Random.Range(-wiggleRotForce, wiggleRotForce), 
																	Random.Range(-wiggleRotForce, wiggleRotForce)) * unsafeMulti;
		
		// Pulls offsets back toward zero so shake oscillates around the neutral pose instead of
		// drifting.
		shakeVelocity -= shakeOffset * shakeCenterForce;
		shakeSpin -= shakeRot * shakeRotCenterForce;
		
		shakeVelocity *= shakeDamp;
		shakeSpin *= shakeRotDamp;
		
		shake *= shakeFalloff;
		
		// Sway uses the same player gating with no endingLevel exception.
		if (PlayerControl.spawned && PlayerControl.invisibility == 0 && !PlayerControl.teleporting)
			swayVelocity += Random.insideUnitSphere * swayForce;
		swayVelocity -= swayOffset * swayCenterForce;
		swayVelocity *= swayDamp;
		}
	}
	bool didLateStart = false;
	Vector3 bossPosition;
	float bossCamRot;
	[System.NonSerialized]
	public static float bossIntroTimer;
	Vector3 bossAimOffset;
	Quaternion bossStartRotation;
	float fpsCrouchTimer = 1;
	/// <summary>
	/// Latches once the tripod chord fires, so holding the keys toggles only once; it clears when
	/// both inputs are released, and while set it also blocks the raise key 8.
	/// </summary>
	bool sixOrEightHeld = false;

	bool showTripodHints;
	bool hittingTriggers = false;
	/// <summary>
	/// Before LateStart, Update only waits for GodControl.initializing to clear. After that it
	/// handles the tripod toggle, then either tripod controls or the normal follow camera. The
	/// tutorialCam copy at the end runs every frame either way.
	/// </summary>
	void Update () {
		if (!didLateStart) {
			if (!GodControl.initializing) {
				didLateStart = true;
				LateStart();
			}
		} else {
			bool startPressed = false;
			// amazonVersion uses joystick button 14 together with DropGadget in place of keys 6
			// and 8.
			if (AlphaVersionControl.amazonVersion) {
				if (!sixOrEightHeld) {
					if (Input.GetKey(KeyCode.JoystickButton14) && cInput.GetKey("DropGadget")) {
						startPressed = true;
						sixOrEightHeld = true;
					}
				} else if (!Input.GetKey(KeyCode.JoystickButton14) && !cInput.GetKey("DropGadget"))
					sixOrEightHeld = false;
			} else {
				if (!sixOrEightHeld) {
					if (Input.GetKey(KeyCode.Alpha6) && Input.GetKey(KeyCode.Alpha8)) {
						startPressed = true;
						sixOrEightHeld = true;
					}
				} else if (!Input.GetKey(KeyCode.Alpha6) && !Input.GetKey(KeyCode.Alpha8))
					sixOrEightHeld = false;
			}

			if (startPressed) {
				if (tripodMode) {
					// No pose restore is needed on exit: the normal branch rewrites the camera's
					// local pose every frame, and clearing dollyOffset makes following aim at the
					// player again.
					tripodMode = false;
					dollyOffset = Vector3.zero;
					GUIController.enabled = true;
				} else {
					tripodMode = true;
					showTripodHints = true;
					tripodTrackPlayer = false;
					tripodDolly = false;
					GUIController.enabled = false;
				}
			}

			if (tripodMode) {
				if (AlphaVersionControl.amazonVersion) {

					if (Input.GetAxis("Joy1 Axis 4") > 0) {
						// Axis 4 positive lowers and negative raises the camera in world Y, at up
						// to one unit per second.
						cam.transform.position = new Vector3(cam.transform.position.x, cam.transform.position.y - Mathf.Abs(Input.GetAxis("Joy1 Axis 4")) * Time.deltaTime, cam.transform.position.z);
					}
					if (Input.GetAxis("Joy1 Axis 4") < 0) {
						cam.transform.position = new Vector3(cam.transform.position.x, cam.transform.position.y + Mathf.Abs(Input.GetAxis("Joy1 Axis 4")) * Time.deltaTime, cam.transform.position.z);
					}

					// Trigger axes are analog, so hittingTriggers latches until axes 7 and 8 return
					// to exactly zero, giving one toggle per pull.
					if (!hittingTriggers) {
						if (Input.GetAxis("Joy1 Axis 8") > 0) {
							hittingTriggers = true;
							if (tripodTrackPlayer)
								tripodTrackPlayer = false;
							else
								tripodTrackPlayer = true;
						}

						if (Input.GetAxis("Joy1 Axis 7") > 0) {
							hittingTriggers = true;
							if (tripodDolly)
								tripodDolly = false;
							else {
								// Captures the current rig-to-target offset so the FixedUpdate
								// follow keeps that spacing and the camera travels with the player
								// without recentering.
								dollyOffset = target.position - transform.position;
								tripodDolly = true;
							}
						}
					} else if (Input.GetAxis("Joy1 Axis 7") == 0 && Input.GetAxis("Joy1 Axis 8") == 0)
						hittingTriggers = false;

					if (Input.GetKeyDown(KeyCode.JoystickButton13)) {
						if (showTripodHints)
							showTripodHints = false;
						else
							showTripodHints = true;
					}
				} else {
					// Keyboard raise and lower move the camera in world Y at one unit per second.
					if (Input.GetKey(KeyCode.Alpha7)) {
						cam.transform.position = new Vector3(cam.transform.position.x, cam.transform.position.y - 1 * Time.deltaTime, cam.transform.position.z);
					}
					if (Input.GetKey(KeyCode.Alpha8) && !sixOrEightHeld) {
						cam.transform.position = new Vector3(cam.transform.position.x, cam.transform.position.y + 1 * Time.deltaTime, cam.transform.position.z);
					}

					if (Input.GetKeyDown(KeyCode.Alpha9)) {
						if (tripodTrackPlayer)
							tripodTrackPlayer = false;
						else
							tripodTrackPlayer = true;
					}

					if (Input.GetKeyDown(KeyCode.Alpha0)) {
						if (tripodDolly)
							tripodDolly = false;
						else {
							dollyOffset = target.position - transform.position;
							tripodDolly = true;
						}
					}

					if (Input.GetKeyDown(KeyCode.Minus)) {
						if (showTripodHints)
							showTripodHints = false;
						else
							showTripodHints = true;
					}
				}
				// In tripod mode the rig moves only while dollying; otherwise it stays put.
				if (tripodDolly) {
					transform.position = new Vector3(transform.position.x + velocities.x * Time.deltaTime, transform.position.y, transform.position.z);
					transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + velocities.y * Time.deltaTime);
				}
				// Aims 1 unit above the target when crouching and 1.8 when standing, turning at a
				// slerp weight of 3 times deltaTime. goalRot copies the camera's heading so the
				// rig's yaw spring targets where the camera was turned.
				if (tripodTrackPlayer) {
					Vector3 tripodTargetPosition = target.position;
					if (PlayerControl.crouching) {
						tripodTargetPosition += Vector3.up;
					} else {
						tripodTargetPosition += Vector3.up * 1.8f;
					}
					cam.transform.rotation = Quaternion.Slerp(cam.transform.rotation, Quaternion.LookRotation(tripodTargetPosition - cam.transform.position, Vector3.up), 3 * Time.deltaTime);
					goalRot = cam.transform.eulerAngles.y;
				}
				// Clamping the step to 0.04 s stops a long frame, say 0.2 s, from moving the
				// offsets five times further. These offsets are not written to the camera in
				// tripod mode.
				shakeOffset += shakeVelocity * Mathf.Min(Time.deltaTime, 0.04f);
				shakeRot += shakeSpin * Mathf.Min(Time.deltaTime, 0.04f);
				swayOffset += swayVelocity * Mathf.Min(Time.deltaTime, 0.04f);
			} else {
				if (Camera.main != null)
				if (PlayerControl.teleporting) {
					if (Camera.main.renderingPath != RenderingPath.VertexLit)
						Camera.main.SetReplacementShader(teleportEffect, "RenderType");
					else
						Camera.main.SetReplacementShader(vertexLitTeleportEffect, "RenderType");
				} else
					Camera.main.ResetReplacementShader();

				bool crouching;
				if (PlayerControl.crouching)
					crouching = true;
				else
					crouching = false;

				// Crouch is ignored when endingLevel is 2 and BossControl.currentStage is 4.
				if (GodControl.endingLevel == 2 && BossControl.currentStage == 4)
					crouching = false;

				// crouchStatus ramps between 0 and 1 at crouchSmooth per second, so crouchSmooth 4
				// takes a quarter second.
				if (crouching) {
					crouchStatus += Time.deltaTime * crouchSmooth;
					if (crouchStatus > 1)
						crouchStatus = 1;
				} else {
					crouchStatus -= Time.deltaTime * crouchSmooth;
					if (crouchStatus <0)
						crouchStatus = 0;
				}

				float multi = crouchStatus;

				multi = crouchCurve.Evaluate(multi);

				// Crouching lowers the pitch: original 50, crouchPower 20 and a curve output of
				// 0.5 give 40 degrees.
				isoAngle = Mathf.Lerp(originalIsoAngle, originalIsoAngle - crouchPower, multi);

				camNeutralPosition.z = -Mathf.Cos(isoAngle * Mathf.PI/180) * camDist;
				// The camera also sinks by up to one unit as the crouch curve reaches 1.
				camNeutralPosition.y = Mathf.Sin(isoAngle * Mathf.PI/180) * camDist - 1 * multi;

				camNeutralRotation.x = isoAngle;

				shakeOffset += shakeVelocity * Mathf.Min(Time.deltaTime, 0.04f);
				shakeRot += shakeSpin * Mathf.Min(Time.deltaTime, 0.04f);

				swayOffset += swayVelocity * Mathf.Min(Time.deltaTime, 0.04f);

				// Final local pose is neutral plus shake plus sway.
				cam.transform.localPosition = camNeutralPosition + shakeOffset + swayOffset;
				cam.transform.localEulerAngles = camNeutralRotation + shakeRot;
			
				// Player yaw control runs only once any boss intro has finished; the joystick
				// Camera axis moves goalRot at joystickSpeed degrees per second.
				if (bossIntroTimer >= 1) {
					bool rotatingCam = false;
					goalRot += cInput.GetAxisRaw("Camera") * joystickSpeed * Time.deltaTime;

					if (rotatingCam) {
						rotateAccel += rotateSpeedUp * Time.deltaTime;
						if (rotateAccel > rotateMax)
							rotateAccel = rotateMax;
					} else
						rotateAccel = 1;
					
					// Wraps cRot into 0..3 by one step of 4 in each direction.
					if (cRot < 0)
						cRot += 4;
						
					if (cRot > 3)
						cRot -= 4;
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y + spin * Time.deltaTime, transform.localEulerAngles.z);
				
					float mouseSensitivityMulti = 1f;

					// Maps sensitivity -3..3 to a multiplier of 0.1..3, with 0 giving 1 and 1.5
					// giving 2; Mathf.Lerp clamps values beyond ±3.
					if (ControllerControl.mouseSensitivity < 0)
						mouseSensitivityMulti = Mathf.Lerp(1f, 0.1f, -ControllerControl.mouseSensitivity/3f);
					else
						mouseSensitivityMulti = Mathf.Lerp(1f, 3f, ControllerControl.mouseSensitivity/3f);
					
					if (doneStartup == 0) {
						// Mouse turns the rig directly and moves goalRot by the same amount, so
						// the spin spring does not pull back. Scaling by timeScale stops mouse
						// turning when time is frozen.
						transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y + Input.GetAxis("Mouse Horizontal") * mouseCameraForce * mouseSensitivityMulti * Time.timeScale, transform.localEulerAngles.z);
						goalRot += Input.GetAxis("Mouse Horizontal") * mouseCameraForce * mouseSensitivityMulti * Time.timeScale;
					} else
						doneStartup--;
				}
				// Applies the FixedUpdate follow velocity to world X and Z.
				transform.position = new Vector3(transform.position.x + velocities.x * Time.deltaTime, transform.position.y, transform.position.z);
				transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + velocities.y * Time.deltaTime);

				if (fpsCam.gameObject.activeSelf) {
					Vector3 fpsCamHead = PlayerControl.headLocation.position + Vector3.up * 0.1f;
					// The fps camera takes 40 percent of the shake offset horizontally and 12
					// percent vertically.
					Vector3 adjShakeOffset = shakeOffset * 0.4f;
					adjShakeOffset.y *= 0.3f;

					if (PlayerControl.crouching) {
						// fpsCrouchTimer runs from 1 when standing to 0 when crouched, at 2 per
						// second, so a full change takes half a second.
						fpsCrouchTimer -= Time.deltaTime * 2;
						if (fpsCrouchTimer < 0)
							fpsCrouchTimer = 0;
					} else {
						fpsCrouchTimer += Time.deltaTime * 2;
						if (fpsCrouchTimer > 1)
							fpsCrouchTimer = 1;
					}

					float sCrouchTimer = fpsCrouchTimer;
					// Smoothstep easing: 0.25 becomes about 0.156, giving an eye height of about
					// 0.96 above the elevator platform.
					sCrouchTimer = sCrouchTimer * sCrouchTimer * (3 - 2*sCrouchTimer);
					if (!PlayerControl.spawned) {
						fpsCamHead = transform.position - Vector3.up * 1;
						fpsCam.transform.localEulerAngles = new Vector3(30f, 0, 0);
					} else {
						fpsCam.transform.localEulerAngles = new Vector3(17f, 0, 0) + shakeRot;
						fpsCam.transform.position = fpsCamHead + adjShakeOffset;

						float y = ElevatorControl.platformPosition + Mathf.Lerp(0.8f, 1.8f, sCrouchTimer);
						fpsCam.transform.position = new Vector3(fpsCam.transform.position.x, y, fpsCam.transform.position.z);
					}
					
				}

				// Boss intro in three phases. Timer 0 to 0.25 takes 5 s, with a blend weight
				// fading from 0.5 to 0. From 0.25 to 0.5 takes 3.75 s on the pure orbit shot. From
				// 0.5 to 1 takes 6 s, easing into the main camera's pose.
				if (bossIntroTimer < 1) {
					// Orbit shot 7 units from the boss point at height 3, with shake magnified
					// five times.
					bossCam.transform.position = new Vector3(bossPosition.x + Mathf.Cos(bossCamRot)*7, 3, bossPosition.z - Mathf.Sin(bossCamRot)*7) + shakeOffset*5;
					bossCam.transform.rotation = Quaternion.LookRotation(bossPosition + bossAimOffset + new Vector3(0, 1, 0) - bossCam.transform.position, Vector3.up);

					float statusLerp;
					if (bossIntroTimer > 0.5f) {
						bossIntroTimer += Time.deltaTime/12;
						statusLerp = (bossIntroTimer - 0.5f)/0.5f;
						statusLerp = statusLerp * statusLerp * (3 - 2*statusLerp);
					} else if (bossIntroTimer < 0.25f) {
						bossIntroTimer += Time.deltaTime/20;
						statusLerp = 1 - bossIntroTimer/0.25f;
						if (statusLerp < 0)
							statusLerp = 0;
						if (statusLerp > 1)
							statusLerp = 1;

						// Example: a timer of 0.125 gives 0.5, then 0.354 after the power, 0.287
						// after smoothstep, and 0.143 after halving.
						statusLerp = Mathf.Pow(statusLerp, 1.5f);

						statusLerp = statusLerp * statusLerp * (3 - 2*statusLerp);
						statusLerp *= 0.5f;

					} else {
						bossIntroTimer += Time.deltaTime/15;
						statusLerp = 0;
					}
					// Until the player spawns, the intro holds at its start with a half blend.
					if (!PlayerControl.spawned) {
						bossIntroTimer = 0;
						statusLerp = 0.5f;
					}

					Vector3 focusPos = cam.transform.position;
					// During the first half the blend target is pulled 20 percent toward the level
					// centre and set to height 3.
					if (bossIntroTimer < 0.5f) {
						focusPos = Vector3.Lerp(focusPos, new Vector3(GodControl.levelWidth * 0.5f, 0, GodControl.levelHeight * 0.5f), 0.2f);
						focusPos.y = 3;
					}

					bossCam.transform.position = Vector3.Lerp(bossCam.transform.position, focusPos, statusLerp);

					// In the first quarter the rotation is pulled toward the random start
					// rotation, with a doubled weight reaching 1 at timer 0.
					if (bossIntroTimer < 0.25f)
						bossCam.transform.rotation = Quaternion.Slerp(bossCam.transform.rotation, bossStartRotation, statusLerp*2);
					else
						bossCam.transform.rotation = Quaternion.Slerp(bossCam.transform.rotation, cam.transform.rotation, statusLerp);

					// Hands back to the main camera and points GodControl.ssao at its component.
					if (bossIntroTimer >= 1) {
						bossCam.gameObject.SetActive(false);
						cam.gameObject.SetActive(true);

						GodControl.ssao = (SSAOEffectDepthCutoff)cam.gameObject.GetComponent(typeof(SSAOEffectDepthCutoff));
					}
				}
			}
		}

		if (Camera.main != null) {
			// tutorialCam mirrors whichever camera is currently main.
			tutorialCam.transform.position = Camera.main.transform.position;
			tutorialCam.transform.rotation = Camera.main.transform.rotation;
		}
	}

	void OnGUI () {
		if (tripodMode) {
			// Scales all tripod GUI around the screen centre by the overscan factor.
			Vector2 pivot = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
			GUIUtility.ScaleAroundPivot(Vector2.one * OverscanControl.smoothOverscan, pivot);

			if (showTripodHints) {
				// Font size follows screen height, 40 at 1080 lines: 720 gives (int)26.67 = 26.
				tripodHintStyle.fontSize = (int)(40f * Screen.height/1080f);
				string hintString = null;

				hintString = "TRIPOD MODE ENABLED\n\n" +
					"Hold 7 to lower the camera\n" +
					"Hold 8 to raise the camera\n" +
					"Press 9 to toggle look-at-player\n" +
					"Press 0 to toggle move-with-player\n" +
					"Press - to toggle these hints";

				GUI.Box(new Rect(0, 0, Screen.width, Screen.height), hintString, tripodHintStyle);
			}

			// Resets the GUI matrix so GUI drawn afterwards is not left scaled.
			GUI.matrix = Matrix4x4.identity;
		}
	}
}
