using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GuardControl : MonoBehaviour {
	public Transform bodyGraphic; //the visual child of this object that should spin around constantly
	
	public float brownianForce; //how much the body can wander off by itself
	public float brownianElasticDivisor; //how much the will allow the body graphic to move (smaller divisor, the smaller offset the body can have)
	public float brownianDamping; //how much the body wants to stop wandering
	public float brownianLookSmooth; //how smoothly the body should snap towards its facing direction;
	
	public float movementAccel; //how quickly the guard can travel normally
	public float aggroMovementAccel; //how fast the guard can move after he's aggro'd
	public float movementDamping; //how fast the guard is slowed down towards a stop if he doesn't move
	public float rotationSmooth; //how smooth the guard should turn around to interpolate a goal direction
	
	public float spinDivisor; //the divisor of the spin towards the tile we want to be
	public float spinAggroDivisor; //divisor to use when the angle of movement is really steep (going up or left in the iso space)
	public float spinDamp; //the decay of the spin force
	
	public float turretSmooth; //how quickly the turret goes to the target
	public float bombChance; //chance to throw a bomb 
	public float lineOfSightAngle; //the angle of vision
	public float farLOSAngle; //the angle of vision when the player is far away. This is mostly for the next level
	public float shootGunChance; //chance to shoot at the player after he reaches their last known location
	public float gunFireRate; //number of seconds between shotgun blasts
	public float accuracyMult; //the mult of how accurate the gun is.
	public float maxAccuracyDist; //how far away the player can get before getting the worst accuracy
	public float gunDamage; //amount to damage player when he's hit
	public float hologramSoundDistance; //distance from the hologram to play a sound
	public float hologramSoundChance; //chance to play the hologram sound if the player is in range
	public float touchDist; //distance from which they'll be continually spotted and shot at
	
	public float lineOfSightDist; //distance from which they'll be able to see the player
	public float lineOfSightTheftMult; //progress mult to distance
	public float LOSSmooth; //smooth to reach the progress mult to distance
	
	public Transform upperTurret; //the head of the upper guard
	public Transform lowerTurret; //the head of the lower guard
	public Transform[] lineOfSightPlanes; //prefabs of the planes for the player height
	public Renderer[] lineOfSightPlanes2; //prefabs of the planes for the player height
	
	public float spottedCounterDamping; //the damping on the spotted counter
	public float spottedThreshold; //the spotted counter amount that will actually spot the player
	public float overdriveTime; //amount of time before the guard can stop chasing after spotting the player
	public float colorSmooth; //smoothing between color changes for the lineOfSightPlanes ring
	public int iconSize;
	
	public float questionMarkTime; //amount of seconds that the player should be allowed to be gone before going to icon's last location
	
	public int losLines; //the amount of lines the line of sight below the player should have
	
	public GameObject muzzleFlashEffect;
	public GameObject bloodEffect;
	public GameObject sightLine; //the line that spans from the guard to the player
	public GameObject bombPrefab; //the prefab to instantiate for the bomb toss
	public GameObject lineOfSightIndicatorPrefab; //the thing to spawn when the player is detected
	public Material losIndicatorMaterial; //the line of sight material for shots
	public ParticleSystem stunnedEffect;
	public ParticleSystem stunnedSparks;
	public Light alertLight;
	public AudioSource transformSound;
	
	public GUIStyle normalIconStyle; //the style for the normal color of the icon
	public GUIStyle warningIconStyle; //the style for the icon when he gets a visual
	
	public Color losNormalColor;
	public Color losInRangeColor;
	public Color losAlertColor;
	
	public Color barNormalColor;
	public Color barOverdriveColor;
	public Renderer barRenderer;
	
	[HideInInspector]
	public float questionMarkTimer; //an internal timer that will determine when to clear the question mark
	[HideInInspector]
	public float spottedCounter; //an internal counter that increments when the player is directly visible
	
	//Variables for levelisimo-------------------------------------------------------------------------------------
	[HideInInspector]
	public Vector2I cTile; //the current tile we're at
	[HideInInspector]
	public Vector2I goalTile; //the tile we're trying to go to
	[HideInInspector]
	public string cState = "patrol"; //the current state we are in
	[HideInInspector]
	public List<Vector2I> cPath = new List<Vector2I>(); //the current path we're taking
	[HideInInspector]
	public Vector2 movementVelocity = Vector2.zero; //the velocity of our current movement
	[HideInInspector]
	public float goalRot; //the rotation we're trying to get to
	
	private Vector3 brownianOffset = Vector3.zero; //an offset of the body that makes it move off to the side
	private Vector3 brownianVelocity = Vector3.zero; //the velocity that is going to affect brownianOffset
	[HideInInspector]
	public Transform hero; //the player
	private Vector2 iconPosition; //the position of the icon on the screen
	private Transform[] mySightLines; //the sight lines to show the player how far I can see
	private float spin; //the rotation spin that the body will try to get to
	private Vector3 lastSightPoint; //the point that was the most recent and obvious for the line of sight
	private Vector3 lastSpottedPosition; //the point that we actually did see the player at
	private float originalLineOfSightDist;
	
	private Vector2I lastTile; //the tile we were at last frame
	private Vector2I secondToLastTile; //the tile we were at the frame before
	
	[HideInInspector]
	public float stunTimer; //this is how long we've been stunned for
	[HideInInspector]
	public float overdriveTimer; //this is how long we've been overdriving for
	[HideInInspector]
	public bool hasSpottedPlayer; //this is whether or not we've spotted the player and that he's not been v.clean
	
	private Vector2 turretTarget;
	
	private bool confined; //set to throw bombs instead of going to random spots
	
	private GodControl godScript;
	
	private int alertLightTimer;
	
	private float shootTimer; //this is how long we've been shooting for -- if this guy is going to shoot at the player this stores the time
	
	private int crushed; //0 = not crushed; 1 = crushed, playing animation; 2 = crushed, actually death
	
	private Vector2 lastPlayerDirection;
	[HideInInspector]
	public bool pathSearching;
	
	private Vector2I rememberedPlayerPosition;
	
	private int investigationCount;
	private float animDir = 1;
	
	private float endingTimer;
	
	[System.NonSerialized]
	public static GameObject losIndicatorPrivate;
	[System.NonSerialized]
	public static GameObject muzzleFlashPrivate;
	[System.NonSerialized]
	public static GameObject bulletHitEffect;
	[System.NonSerialized]
	public static GameObject bulletHitPlayerEffect;
	[System.NonSerialized]
	public static GameObject tagLinePrefab;
	[System.NonSerialized]
	public static GameObject crushedEffect;
	
	private bool didLateStart;
	
	/// <summary>
	/// The effect prefabs are static, so only the first guard to start loads them and every later
	/// guard reuses the same references.
	/// </summary>
	public virtual void Start(){
		if(losIndicatorPrivate==null){
			losIndicatorPrivate = Resources.Load("Line of Sight Indicator") as GameObject;
			muzzleFlashPrivate = Resources.Load("MuzzleFlashEffect") as GameObject;
			bulletHitEffect = Resources.Load("Bullet Hit Effect") as GameObject;
			bulletHitPlayerEffect = Resources.Load("Bullet Hit Player Effect") as GameObject;
			tagLinePrefab = Resources.Load("Line Connector") as GameObject;
			crushedEffect = Resources.Load("Enemy Crushed") as GameObject;
		}
		
		// The animation starts at speed 0 and is only driven forward once the player is spotted,
		// so the transform pose stays frozen until then.
		bodyGraphic.animation.clip = bodyGraphic.animation["ArmatureAction"].clip;
		bodyGraphic.animation["ArmatureAction"].wrapMode = WrapMode.Loop;
		bodyGraphic.animation["ArmatureAction"].speed = 0;
		
		// On ending level 3 the transform animation plays at 0.35 of normal speed.
		if(GodControl.endingLevel==3)animDir = 0.35f;
	}
	
	/// <summary>
	/// This is called once from Update, on the first frame where GodControl.initializing is false,
	/// so that the God object and the map exist first.
	/// </summary>
	public virtual void LateStart(){
		
		TutorialControl.ShowTutorial("guard", transform);
		
		godScript = (GodControl)GameObject.FindWithTag("God").GetComponent(typeof(GodControl));

		lastTile = new Vector2I(
			(int)Mathf.Floor(transform.position.x),
			(int)Mathf.Floor(transform.position.z)
		);
		
		secondToLastTile = lastTile;
		
		originalLineOfSightDist = lineOfSightDist;
		
		// The turret starts aimed at a random point within 5 units of the guard.
		turretTarget = new Vector2(transform.position.x,transform.position.z) + Random.insideUnitCircle * 5;
		
		stunTimer = 0;
		overdriveTimer = 0;
		
		pathSearching = false;

		if(GodControl.endingLevel!=3)goalRot = transform.localEulerAngles.y + 180;
		else goalRot = 0;

		questionMarkTimer = 0;
	}
	
	public virtual void FixedUpdate(){
		// Nothing runs until LateStart has been called from Update.
		if(didLateStart){
			if(!(PlayerControl.teleporting)){
				if(crushed==0){
					// This is a damped spring. A random kick is added each step, the pull back is
					// offset divided by brownianElasticDivisor, and then the velocity is scaled by
					// brownianDamping.
					brownianVelocity.x += Random.Range(-brownianForce,brownianForce);
					brownianVelocity.y += Random.Range(-brownianForce,brownianForce);
					brownianVelocity.z += Random.Range(-brownianForce,brownianForce);
					
					brownianVelocity -= brownianOffset / brownianElasticDivisor;
					brownianVelocity *= brownianDamping;
					
					if(stunTimer == 0){
						stunnedEffect.enableEmission = false;
						stunnedSparks.enableEmission = false;
						
						if(cPath.Count>0){
							// These lines clamp the next waypoint into the level bounds so
							// that the map lookups stay in range.
							if(cPath[0].x < 0)cPath = new List<Vector2I>(new Vector2I[]{new Vector2I(0,cPath[0].y)});
							if(cPath[0].x >= GodControl.levelWidth)cPath = new List<Vector2I>(new Vector2I[]{new Vector2I(GodControl.levelWidth-1,cPath[0].y)});
							if(cPath[0].y < 0)cPath = new List<Vector2I>(new Vector2I[]{new Vector2I(cPath[0].x,0)});
							if(cPath[0].y >= GodControl.levelHeight)cPath = new List<Vector2I>(new Vector2I[]{new Vector2I(cPath[0].x,GodControl.levelHeight-1)});
							// If the next path tile is no longer "air" (for example an obstacle
							// was moved onto it), the path is dropped and the guard steps back to
							// the tile it came from.
							if(GodControl.map[cPath[0].x,cPath[0].y]!="air"){
								cPath = new List<Vector2I>();
								cTile = new Vector2I(
									(int)Mathf.Floor(transform.position.x),
									(int)Mathf.Floor(transform.position.z)
								);
								
								lastTile = new Vector2I(
									(int)Mathf.Floor(lastTile.x),
									(int)Mathf.Floor(lastTile.y)
								);
								
								// The step-back tile is queued only when it differs from the
								// current tile, and lastTile rolls back one more step.
								if(lastTile!=cTile){
									cPath.Add(lastTile);
									lastTile = secondToLastTile;
								}
								
								movementVelocity = Vector3.zero;
							}else{
								
								float _hor = Mathf.Floor((float)cPath[0].x) + 0.5f - transform.position.x;
								float _ver = Mathf.Floor((float)cPath[0].y) + 0.5f - transform.position.z;
								
								// A waypoint counts as reached within 0.3 units of the tile
								// centre. Comparing squared distances avoids a square root.
								if(_hor*_hor + _ver*_ver < 0.3f*0.3f){
									secondToLastTile = lastTile;
									lastTile = cPath[0];
									cPath.RemoveAt(0);
									
									
									// The facing angle uses a negated x difference, which matches
									// the flipped atan2 used for the hero at the chase heading.
									if(cPath.Count > 0 && overdriveTimer == 0)goalRot = Mathf.Atan2(cPath[0].y - cTile.y,cTile.x - cPath[0].x) * 180 / Mathf.PI;
								}else{
									
									float heading = Mathf.Atan2(_ver,_hor);
									
									if(overdriveTimer == 0 && !hasSpottedPlayer){
										float theftProgress;
										
										if(GodControl.totalObstacles * godScript.burglaryGoal>0){
											// Patrol speed scales with theft progress. For
											// example, 3 stolen out of 10 with a goal of 0.5 gives
											// 0.6, so the speed is 60% of the way to aggro speed.
											// Lerp clamps values above 1.
											theftProgress = GodControl.stolenObstacles / (GodControl.totalObstacles * godScript.burglaryGoal);
										}else{
											theftProgress = 0;
										}
										
										movementVelocity.x += Mathf.Cos(heading) * Mathf.Lerp(movementAccel,aggroMovementAccel,theftProgress) * Time.deltaTime;
										movementVelocity.y += Mathf.Sin(heading) * Mathf.Lerp(movementAccel,aggroMovementAccel,theftProgress) * Time.deltaTime;
									}else{
										movementVelocity.x += Mathf.Cos(heading) * aggroMovementAccel * Time.deltaTime;
										movementVelocity.y += Mathf.Sin(heading) * aggroMovementAccel * Time.deltaTime;
										
										// The overdrive countdown only ticks while the guard is
										// moving toward a waypoint.
										overdriveTimer -= Time.deltaTime;
										if(overdriveTimer < 0)overdriveTimer = 0;
									}
									
									movementVelocity*=movementDamping;
								}
							}
						}
						
						if(!(overdriveTimer<=0)){
							if(!(PlayerControl.teleporting) && CheckLineOfSight(hero) && PlayerControl.invisibility == 0){
								goalRot = Mathf.Atan2(hero.position.z - transform.position.z,transform.position.x - hero.position.x) * 180 / Mathf.PI;
							}else{
								// Without a clear view during overdrive, the guard keeps turning
								// 20 degrees past its current heading, so it sweeps around looking
								// for the player.
								goalRot = transform.localEulerAngles.y + 20;
							}
						}
						
						
						
						bool forceBombs = false;
						if(LevelControl.gameType=="operation" && ChallengeControl.selectedOperation.teleportFestival)forceBombs=true;
						
						if(overdriveTimer>0 || hasSpottedPlayer || forceBombs){
							float flingChance;
							
							// These are per-second chances of flinging an obstacle: 0.4 while only
							// spotted, 0.2 while overdriving, and 1 on teleport-festival
							// operations. Comparing Random.value with rate*deltaTime spreads that
							// chance across steps.
							if(overdriveTimer <= 0)flingChance = 0.4f;
							else flingChance = 0.2f;
							
							if(forceBombs)flingChance=1;
							
							if(!(PlayerControl.teleporting) && Random.value < flingChance * Time.deltaTime){
								bool attackTile = true;
								
								List<Vector2I> choices = new List<Vector2I>();
								choices.Add(new Vector2I(1,0));
								choices.Add(new Vector2I(-1,0));
								choices.Add(new Vector2I(0,1));
								choices.Add(new Vector2I(0,-1));
								
								// The four neighbours are tried in random order without repeats
								// until one obstacle moves or all four fail.
								while(attackTile && choices.Count>0){
									Vector2I targetTile = new Vector2I(
										(int)Mathf.Floor(transform.position.x),
										(int)Mathf.Floor(transform.position.z)
									);
									
									int choiceIndex = Random.Range(0,choices.Count);
									
									targetTile += choices[choiceIndex];
									
									choices.RemoveAt(choiceIndex);
									
									if(GodControl.MoveObstacle(new Vector2(targetTile.x,targetTile.y))){
										LineConnectorControl connector = (LineConnectorControl)ParticleGod.Instantiate(tagLinePrefab,transform.position,Quaternion.identity).GetComponent(typeof(LineConnectorControl));
									
										// The line connector's target is the flung tile's centre
										// at height 1, relative to the guard.
										connector.targetOffset = new Vector3(targetTile.x + 0.5f, 1, targetTile.y + 0.5f) - transform.position;
										
										connector.targetOffset.y = 1 - transform.position.y;
										
										connector.transform1 = transform;
										
										attackTile = false;
										confined = false;
									}else attackTile = true;
								}
							}
							
							// The turret picks a new random aim point about 1.5 times per second.
							if(Random.value < Time.deltaTime*1.5f){
								turretTarget = new Vector2(transform.position.x,transform.position.z) + Random.insideUnitCircle * 5;
							}
						}
						
						
						
						if(goalRot != null){
							float ft = transform.localEulerAngles.y + 180;
							
							while(goalRot + 90 - ft > 180)ft+=360;
							while(goalRot + 90 - ft < -180)ft-=360;
							
							if(overdriveTimer==0)spin += (goalRot + 90 - ft)/spinDivisor;
							else spin += (goalRot + 90 - ft)/spinAggroDivisor;

							// The spin decays each step, so it settles instead of oscillating
							// forever.
							spin *= spinDamp;
						}
						
						Color thisColor = losNormalColor;
						
						Transform specialTarget = null;
						
						if(specialTarget == null){
							// The player is ignored when below -0.5 in height. In chair mode the
							// turret only wanders.
							if(hero.position.y > -0.5f || PlayerControl.chairMode){
								if(PlayerControl.spawned && !PlayerControl.chairMode){
									float x = hero.position.x - transform.position.x;
									float z = hero.position.z - transform.position.z;
									
									float dirmagSqrd = x*x+z*z;
									
									// Inside touchDist the counter gains 2 per step regardless of
									// angle or walls.
									if(dirmagSqrd < touchDist*touchDist){
										spottedCounter += 2;
									}
									
									// This is the hero's bearing relative to the guard's facing,
									// wrapped into -pi..pi so it can be compared against plus or
									// minus lineOfSightAngle.
									float _an = Mathf.Atan2(z,x) - Mathf.PI / 2 + transform.localEulerAngles.y * Mathf.PI / 180;
									
									if(_an > Mathf.PI)_an -= 2*Mathf.PI;
									if(_an < -Mathf.PI)_an += 2*Mathf.PI;
									
									if(_an > -lineOfSightAngle*Mathf.PI/180 && _an < lineOfSightAngle*Mathf.PI/180){
										if(CheckLineOfSight(hero) && PlayerControl.invisibility == 0){
											float mag = (hero.position - transform.position).magnitude / 20;
											// A visible hero adds 2 at point-blank range, falling
											// toward 0.5 at 20 units. For example, at 10 units it
											// adds 1.25. Lerp clamps anything beyond 20 units to
											// 0.5.
											spottedCounter+=Mathf.Lerp(2,0.5f,mag);
											
											if(spottedCounter > spottedThreshold)turretTarget = new Vector2(lastSightPoint.x,lastSightPoint.z);
											else{
												// Below the threshold, the turret glances at the
												// player more often the faster the guard is moving.
												if(Random.value < 0.0666f * Time.deltaTime * movementVelocity.magnitude){
													turretTarget = new Vector2(lastSightPoint.x,lastSightPoint.z);
												}
											}
										}
									}
								}else{
									if(Random.value < 0.125f * Time.deltaTime){
										turretTarget = new Vector2(transform.position.x,transform.position.z) + Random.insideUnitCircle * 5;
									}
								}
							}else{
								if(Random.value < 0.125f * Time.deltaTime){
									turretTarget = new Vector2(transform.position.x,transform.position.z) + Random.insideUnitCircle * 5;
								}
							}
						}
						
						// The counter decays multiplicatively, so brief sightings fade unless they
						// are refreshed every step.
						spottedCounter *= spottedCounterDamping;
						
						if(spottedCounter > spottedThreshold && PlayerControl.invisibility == 0){
							// The transform sound plays only while the animation is still at its
							// start, so it sounds once per alert.
							if(bodyGraphic.animation["ArmatureAction"].normalizedTime==0){
								transformSound.Play();
								TutorialControl.CloseTutorial("guard");
							}
							MusicControl.extraIntensity = 1f;
							bodyGraphic.animation["ArmatureAction"].speed = 1.5f * animDir;
							
							thisColor = losAlertColor;
							
							hasSpottedPlayer = true;
							// Each spotted step refills overdrive to its full duration.
							overdriveTimer = overdriveTime;
							
							if(!(PlayerControl.dead) && GodControl.levelStatus=="playing" && PlayerControl.spawned){
								if(cPath.Count == 0){
									if(!pathSearching && GodControl.endingLevel!=3) Pathfinding.FastPath (
										cTile,
										new Vector2I((int)hero.position.x,(int)hero.position.z),
										this
									);
								}else{
									// A new chase path is requested only when the current path
									// doesn't already end on the hero's tile. The pathSearching
									// flag prevents overlapping requests.
									if(!pathSearching)if(cPath[cPath.Count - 1] != new Vector2I((int)Mathf.Floor(hero.position.x),(int)Mathf.Floor(hero.position.z))){
										Pathfinding.FastPath (
											cTile,
											new Vector2I((int)hero.position.x,(int)hero.position.z),
											this
										);
									}
								}
								
								float sightInacuracy = (lastSightPoint - (Vector3)new Vector2(transform.position.x,transform.position.z)).magnitude;
								
								if(sightInacuracy > maxAccuracyDist) sightInacuracy = maxAccuracyDist;
								
								sightInacuracy /= maxAccuracyDist;
								
								if(GodControl.endingLevel==3){
									if(endingTimer==0)VoiceoverControl.PlayEntry(7, 0);
									
									endingTimer+=Time.deltaTime;
									// On ending level 3, being spotted for a total of 10 seconds
									// triggers the victory ending.
									if(endingTimer > 10){
										LevelControl.cCampaign.victory = true;
										TransitionControl.transitionAction = "ending";
									}
									
									// This makes the animation bounce between its start and 20% of
									// its length.
									if(bodyGraphic.animation["ArmatureAction"].normalizedTime > 0.2f)animDir = -1.5f;
									if(bodyGraphic.animation["ArmatureAction"].normalizedTime < 0)animDir = 1.5f;
								}
								
								// Shooting stops once the transform animation passes 70% and never
								// happens on ending level 3.
								if(!(bodyGraphic.animation["ArmatureAction"].normalizedTime > 0.7f) && GodControl.endingLevel!=3){
									shootTimer += Time.deltaTime;
									// A long frame can fire several shots, so the fire rate holds
									// regardless of frame rate.
									while(shootTimer >= gunFireRate){
										shootTimer-=gunFireRate;

										Vector3 gunPosition;
										
										// The upper turret fires when the sight point is above
										// height 1, otherwise the lower one.
										if(lastSightPoint.y > 1) gunPosition = new Vector3(upperTurret.position.x,upperTurret.position.y,upperTurret.position.z);
										else gunPosition = new Vector3(lowerTurret.position.x,lowerTurret.position.y,lowerTurret.position.z);
										
										//Looking Randomized for when these point somewhere the player left
										float gunAngle = Mathf.Atan2(lastSightPoint.z - gunPosition.z,gunPosition.x - lastSightPoint.x) * 180 / Mathf.PI + 180f;
										// The spread is plus or minus 4 degrees. The direction
										// uses cos and -sin because the angle was built with a
										// flipped x axis.
										gunAngle += Random.Range(-4f,4f);
										
										RaycastHit hit;
										if(Physics.Raycast(gunPosition, new Vector3(Mathf.Cos(gunAngle*Mathf.PI/180),0,-Mathf.Sin(gunAngle*Mathf.PI/180)), out hit,Mathf.Infinity)){
											PlayerControl.takingFireTimer = 1f;
											
											GameObject tracer = null;
											if(losIndicatorPrivate!=null)tracer = ParticleGod.Instantiate(losIndicatorPrivate,gunPosition,Quaternion.Euler(0,gunAngle,0));
											if(muzzleFlashPrivate!=null)ParticleGod.Instantiate(muzzleFlashPrivate, gunPosition, Quaternion.Euler(0,gunAngle+90,0));
											
											if(hit.transform.tag == "PlayerTrap"){
												TrapControl trap = (TrapControl)hit.transform.GetComponent(typeof(TrapControl));
												trap.hitTimer = 1;
												trap.hitVector = hit.point - trap.transform.position;
											}
											
											// Hitting the hero
											if(hit.transform.tag == "Player" || (new Vector3(gunPosition.x,0,gunPosition.z) - hero.position).magnitude < 0.4f){
												// Damage varies between 75% and 125% of gunDamage.
												PlayerControl.health -= gunDamage * Random.Range(0.75f,1.25f);
												
												CameraControl.shake += 1.5f;
												
												PlayerControl.characterArtVelocity += (new Vector3(hero.position.x,0,hero.position.z) - new Vector3(transform.position.x,0,transform.position.z)).normalized * 5;
												
												ParticleGod.Instantiate(bulletHitPlayerEffect,new Vector3(hero.position.x,hit.point.y,hero.position.z),Quaternion.Euler(0,gunAngle-90,180));
											}else{
												ParticleGod.Instantiate(bulletHitEffect,hit.point,Quaternion.Euler(0,gunAngle-90,180));
											
												float bulletHitDist = (hit.point - hero.position).magnitude;
												// A near miss shakes the camera more the closer it
												// lands, up to 4 units away. For example, at 1 unit
												// the shake adds 1.125.
												if(bulletHitDist < 4)CameraControl.shake += 1.5f*(4-bulletHitDist) / 4;
											}
											
											float guardDistance = (gunPosition-hit.point).magnitude;
											
											Vector3 tracerScale = tracer.transform.localScale;
											// The tracer is stretched along x to the hit distance.
											tracerScale.x = guardDistance;
											tracerScale.z = 0.05f;
											tracer.transform.localScale = tracerScale;
										}
									}
								}
							}
						}
					}
				}else{
					// While stunned, sparks are emitted one at a time each step.
					if(!stunnedEffect.enableEmission){
						stunnedEffect.Emit(1);
						stunnedSparks.Emit(1);
					}
				}
			}else{
				// While the player teleports, detection and the shot cadence reset.
				spottedCounter = 0;
				shootTimer = 0;
			}
		}
	}
	
	public virtual void Update(){
		if(!didLateStart){
			if(!GodControl.initializing){
				didLateStart = true;
				LateStart();
			}
		}else{
			if(crushed == 0){
				if(hasSpottedPlayer){
					//Flashing
					if(Time.deltaTime!=0){
						alertLightTimer++;
						
						int flashFrames = 5;
						
						if(alertLightTimer == flashFrames || alertLightTimer == flashFrames*2 || alertLightTimer == flashFrames*3)alertLight.enabled = true;
						else alertLight.enabled = false;
						
						if(alertLightTimer==flashFrames*4)alertLightTimer=0;
					}
				}
				
				// Sight range eases toward the original range scaled by progress. For example,
				// with an original range of 6, a mult of 1.5 and progress 0.5, it approaches 7.5.
				lineOfSightDist = Mathf.Lerp(lineOfSightDist,originalLineOfSightDist*(1+(lineOfSightTheftMult-1)*GodControl.progressNormalized),LOSSmooth * Time.deltaTime);
				
				brownianOffset += brownianVelocity * Time.deltaTime;
				
				bodyGraphic.localPosition = brownianOffset;
				
				bodyGraphic.localRotation = Quaternion.Slerp( bodyGraphic.localRotation,Quaternion.LookRotation(brownianOffset+new Vector3(1,0,0)), brownianLookSmooth * Time.deltaTime);

				transform.Rotate(new Vector3(0,spin * Time.deltaTime,0));
				
				if(!(overdriveTimer <= 0))MusicControl.ReportIntensity(0.6f,0.6f);
				
				if(stunTimer == 0){
					if(
						PlayerControl.spawned &&
						!PlayerControl.chairMode &&
						!PlayerControl.teleporting &&
						CheckLineOfSight(hero)
					) MusicControl.ReportIntensity(0.3f * Time.deltaTime,0.6f);
					
					cTile = new Vector2I(
						(int)Mathf.Floor(transform.position.x),
						(int)Mathf.Floor(transform.position.z)
					);
					
					if(cPath.Count > 0){
						if(goalTile == null)goalTile = cPath[0];
					}else{
						if(!pathSearching)if(cState=="patrol" && GodControl.endingLevel!=3){
							int pathLength = 0;
							
							if(investigationCount==0){
								// Random.Range with int arguments excludes the maximum, so patrol
								// lengths are 15 to 21 tiles.
								pathLength = Random.Range(15,22);
								
								cPath = Pathfinding.FindPath(cTile,new Vector2I(-10,-10),pathLength);
								
								// A patrol shorter than 6 tiles marks the guard as confined.
								if(cPath.Count < pathLength && cPath.Count < 6)confined = true;
								
								if(cPath.Count > 0){
									if(overdriveTimer == 0)goalRot = Mathf.Atan2(cPath[0].y - cTile.y,cPath[0].x - cTile.x) * 180 / Mathf.PI;
								}
								else goalRot = 90 * Random.Range(0,4);
							}else{
								// Each empty-path moment uses up one investigation around the
								// remembered spot before the guard returns to random patrols.
								investigationCount--;
								
								if(cTile == rememberedPlayerPosition){
									pathLength = Random.Range(4,12);
									
									cPath = Pathfinding.FindPathDirection(cTile,new Vector2I(-10,-10),pathLength,rememberedPlayerPosition,lastPlayerDirection);
								}else{
									Pathfinding.FastPath (
										cTile,
										rememberedPlayerPosition,
										this
									);
								}
							}
						}else{
							goalRot = 0;
						}
					}
					
					if(goalTile != null){
						Vector2 forward = new Vector2(transform.position.x,transform.position.z) + movementVelocity * Time.deltaTime;
						
						// The guard only moves if the next position stays inside the level and on
						// "air". Otherwise the path is dropped.
						if(!(forward.x <= 0) && !(forward.x >= GodControl.levelWidth) && !(forward.y <= 0) && !(forward.y >= GodControl.levelHeight)){
							if(GodControl.map[(int)forward.x,(int)forward.y] == "air"){
								transform.position = new Vector3(
									transform.position.x + movementVelocity.x * Time.deltaTime,
									transform.position.y,
									transform.position.z + movementVelocity.y * Time.deltaTime
								);
							}else cPath = new List<Vector2I>();
						}else cPath = new List<Vector2I>();
					}
					
					if(overdriveTimer > 0  || hasSpottedPlayer){
						Vector3 upperLookDirection = (new Vector3(turretTarget.x,upperTurret.position.y,turretTarget.y) - upperTurret.position).normalized;
						Vector3 lowerLookDirection = (new Vector3(turretTarget.x,lowerTurret.position.y,turretTarget.y) - lowerTurret.position).normalized;
						
						upperTurret.rotation = Quaternion.Lerp(upperTurret.rotation,Quaternion.LookRotation(upperLookDirection), turretSmooth * Time.deltaTime);
						lowerTurret.rotation = Quaternion.Lerp(lowerTurret.rotation,Quaternion.LookRotation(lowerLookDirection), turretSmooth * Time.deltaTime);
					}
				
					if(questionMarkTimer > 0){
						questionMarkTimer -= Time.deltaTime;
						
						if(questionMarkTimer < 0)questionMarkTimer = 0;
					}
					
					// The icon is kept at least two icon sizes away from every screen edge.
					if(iconPosition.x < iconSize*2)iconPosition.x = iconSize*2;
					if(iconPosition.x > Screen.width - iconSize*2)iconPosition.x = Screen.width - iconSize*2;
					if(iconPosition.y < iconSize*2)iconPosition.y = iconSize*2;
					if(iconPosition.y > Screen.height - iconSize*2)iconPosition.y = Screen.height - iconSize*2;
				}else{
					stunTimer -= Time.deltaTime;
					if(stunTimer < 0)stunTimer = 0;
				}
				
				//if standing on them
				if(GodControl.map[(int)Mathf.Floor(transform.position.x), (int)Mathf.Floor(transform.position.z)]=="player"){
					// A crushed guard drops to ground level. It is removed on the next frame, when
					// crushed reaches 2.
					crushed = 1;
					Vector3 crushedPosition = transform.position;
					crushedPosition.y = 0;
					transform.position = crushedPosition;
				}
			}else{
				bodyGraphic.animation["ArmatureAction"].speed = 0;
			}
			
			iconPosition = Camera.main.WorldToScreenPoint(transform.position + new Vector3(0,2,0));
			
			// The y value is flipped because GUI coordinates start at the top of the screen.
			iconPosition.y = Screen.height - iconPosition.y;
			
			if(crushed>0){
				if(crushed==2){
					UnlockControl.UnlockOperation("SQUAD: Sentry + Spotlight");
					
					if(LevelControl.gameType=="campaign" || LevelControl.gameType == "operation"){
						LevelControl.cCampaign.bonuses++;
						
						string[] bonusMessage = new string[8]{"revenge","justice","vengeance","judgement","retribution","schadenfreude", "punishment","retaliation"};
						
						InterfaceControl.MakeBonus("BONUS:  " + bonusMessage[Random.Range(0,bonusMessage.Length)]);
					}
					
					CameraControl.shake+=8;
					
					ParticleGod.Instantiate(crushedEffect,bodyGraphic.position,Quaternion.Euler(-90,0,0));
					
					gameObject.SetActive(false);
				}
				
				crushed++;
			}
		}
	}
	
	public virtual bool CheckLineOfSight(Transform tar){
		Vector3 rayDir = Vector3.zero;
		Vector3 startRay = Vector3.zero;
		Vector3 endRay = Vector3.zero;
		
		if(PlayerControl.crouching && tar.gameObject.tag=="Player"){
			startRay = new Vector3(transform.position.x,0.5f,transform.position.z);
			endRay = tar.position + new Vector3(0,0.5f,0);
		}else{
			startRay = new Vector3(transform.position.x,1.5f,transform.position.z);
			endRay = tar.position + new Vector3(0,1.5f,0);
		}
		
		// The endpoint is jittered by up to 0.15, which also scatters the recorded sight point
		// used for aiming.
		endRay += new Vector3(Random.Range(-0.15f,0.15f),0,Random.Range(-0.15f,0.15f));
		
		// The sight point is stored even when the ray is blocked.
		lastSightPoint = endRay;
		
		rayDir = endRay - startRay;
		// The ray stops 0.15 units short of the endpoint.
		rayDir = rayDir.normalized * (rayDir.magnitude - 0.15f);

		bool unseen = false;
		
		// Layer 14 is checked with a thin ray and layer 8 with a 0.1 radius sphere, so near-misses
		// past obstacles also block sight.
		if(Physics.Raycast(startRay,rayDir, rayDir.magnitude, 1<<14)){ // it hits a wall
			unseen = true;
		}else if(Physics.SphereCast(new Ray(startRay,rayDir), 0.1f, rayDir.magnitude, 1<<8)){ // it hits an obstacle
			unseen = true;
		}else{ // it hits, directly, our player
			if(spottedCounter > spottedThreshold){
				lastSpottedPosition = endRay;
				rememberedPlayerPosition = new Vector2I( (int)Mathf.Floor(endRay.x),(int)Mathf.Floor(endRay.z) );
				lastPlayerDirection = PlayerControl.movementDirection;
				
				// Each confirmed sighting sets 1, 3 or 5 investigation rounds.
				investigationCount = 1 + Random.Range(0,3) * 2;
			}
			
			unseen = false;
		}

		return !unseen;
	}
}
