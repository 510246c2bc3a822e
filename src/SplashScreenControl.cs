/*
 * Plays a randomized splash before loading the "game" level. It chooses one of three intro
 * families (two GUI scissor blades, a hammer and nail, or a physics nunchuck) and one variant
 * within that family, each different from the last choice stored in JSONPlayerPrefs, and builds
 * the studio name from a prefix and a suffix in the same way. Start makes every choice and spawns
 * the props. Update advances the shared introTimer and animates the scissors and the hammer, and
 * FixedUpdate moves the nunchuck handles and applies the spring for one scissor variant. Update
 * sets the flashing flag and OnGUI reads it to draw a full-screen flash, along with the fade-in
 * and the fade-out. At fadeOutTimer 7.5, or sooner after any key press, the scene restores the
 * physics settings and loads "game".
 */
using UnityEngine;
using System.Collections.Generic;



[System.Serializable]
public class SplashScreenControl : MonoBehaviour
{

	public blindGUITexturedContainer scissorFront;
	public blindGUITexturedContainer scissorBack;

	public GameObject hammerPrefab;
	public GameObject nailPrefab;
	public GameObject nailSpherePrefab;

	public GameObject nunchuckPrefab;

	public Texture loadingAnimTexture;
	public blindGUIText studioDisplay;
	public blindGUITexturedContainer backgroundGradient;

	/// <summary>
	/// Only elements 0 and 1 are read, as the closed and open blade angles, so each array needs at
	/// least two entries.
	/// </summary>
	public float[] scissorFrontAngles;
	public float[] scissorBackAngles;

	public blindGUILayer scissorsLayer;
	public blindGUILayer backgroundLayer;

    public AnimationCurve snipCurve;

    public GUIStyle flashStyle;
    public GUIStyle fadeInStyle;
    public GUIStyle fadeOutStyle;

	public Color scissorsBackgroundColor;
	public Color hammerBackgroundColor;

	public AnimationCurve hammerSwingArcCurve;
	public AnimationCurve hammerRecoilCurve;

	
	/// <summary>
	/// Both arrays need at least two non-empty entries: Start picks an index that skips the
	/// previous one and reads the first or last character of the entry.
	/// </summary>
	public string[] prefixes;
	public string[] suffixes;
	
	/// <summary>
	/// Blade positions in snip cycles; SetScissorAngles uses only the fractional part, so 1.3 looks
	/// the same as 0.3.
	/// </summary>
	float scissorAngle1;
	float scissorAngle2; 

	string introType;
	/// <summary>
	/// hasFlashed makes a flash last one frame: the first frame past the trigger sets flashing, and
	/// every later frame clears it.
	/// </summary>
	bool hasFlashed;
	bool flashing;
	
	/// <summary>
	/// fadeInTimer drives the 1.5 second fade-in, and fadeOutTimer drives the fade-out from 6 and
	/// the level load at 7.5.
	/// </summary>
	float fadeInTimer;
	float fadeOutTimer;



	/// <summary>
	/// Index of the variant within introType; SetScissorAngles and OnGUI also branch on it.
	/// </summary>
	int currentIntro;
	int currentSuffix;
	int currentPrefix;


	bool fadeOutRush;

	/// <summary>
	/// Seconds from the start before a variant's motion begins.
	/// </summary>
	float stallTime;

	float animLength;
	float spin;
	
	float introTimer;
	float stallTime2;
	
	float startAngle;
	
	int previousIntro = -1;
	int previousPrefix = -1;
	int previousSuffix = -1;

	Transform hammer;
	Transform nail;
	Transform nailSphere;
	Vector3 hammerStartPosition;
	Vector3 nailStartPosition;
	Vector3 hammerBackswingPosition;
	Vector3 hammerBackswingRotation;
	Vector3 hammerStrikePosition;
	Vector3 hammerStrikeRotation;
	Vector3 hammerRecoilPosition;
	Vector3 hammerRecoilRotation;
	float hammerSpins;
	/// <summary>
	/// Raises both the strike point and the nail's final height by the same amount, so the hammer
	/// still meets the nail.
	/// </summary>
	float depthSubtractor;
	
	
	int lastScissorIntro;
	int lastHammerIntro;
	int lastNunchuckIntro;
	
	#region Hammer Specifics
	/// <summary>
	/// Fractions of animLength, in random order, at which the nail drops one step; each is removed
	/// once passed.
	/// </summary>
	List<float> flashPoints;
	float hammerShake;
	int numFlashes;
	/// <summary>
	/// Total distance the nail sinks, in world units.
	/// </summary>
	float nailSetPosition = 3.9f;
	#endregion
	
	#region Nunchuck specifics
	
	Transform nunchuckMainHandle;
	Transform nunchuckSecondHandle;
	
	/// <summary>
	/// Global physics values saved in Start and put back just before "game" loads.
	/// </summary>
	int startingPhysicsIterations;
	
	Vector3 startingGravity;
	
	/// <summary>
	/// Handle distance at spawn, used as the maximum separation in FixedUpdate.
	/// </summary>
	float chainLength;
	
	Vector3 nunchuckStartingPosition;
	
	float nunchuckShake;
	#endregion

    [System.NonSerialized]
    public static bool performingPreload = false;

	public virtual void Start()
	{

		
		// Introduction type setting
		if(JSONPlayerPrefs.HasKey("last_intro_type"))
		{
			// Random.Range(0,2) gives 0 or 1, and stepping past the stored value skips it: with
			// last type 1, 0 stays 0 and 1 becomes 2, so the family always changes.
			int i = JSONPlayerPrefs.GetInt("last_intro_type");
			int j = Random.Range(0,2);
			if(j >= i) j++;
			JSONPlayerPrefs.SetInt("last_intro_type",j);
			if(j == 0) introType = "scissors";
			else if(j ==1) introType = "hammer";
			else if(j == 2) introType = "nunchucks";
		}
		else
		{
			// With no stored type, any of the three families can come up, because the integer
			// overload excludes 3.
			int i = Random.Range(0,3);
			if(i == 0) introType = "scissors";
			else if(i ==1) introType = "hammer";
			else if(i == 2) introType = "nunchucks";
			JSONPlayerPrefs.SetInt("last_intro_type",i);
		}
		// Sets Unity's legacy cursor lock.
		Screen.lockCursor = true;
		
		if(!JSONPlayerPrefs.HasKey("Last Prefix"))
		{
			previousPrefix = Random.Range(0,prefixes.Length);
			previousSuffix = Random.Range(0,suffixes.Length);
		}
		else
		{
			previousPrefix = JSONPlayerPrefs.GetInt("Last Prefix");
			previousSuffix = JSONPlayerPrefs.GetInt("Last Suffix");
		}
		
		int attemptCount = 0;
		while(true)
		{
			// Picks an index other than the previous one: with 5 prefixes and previous 2,
			// Range(0,4) gives 0 to 3, and 2 and 3 step to 3 and 4.
			currentPrefix = Random.Range(0,prefixes.Length-1);
			if(currentPrefix >= previousPrefix) currentPrefix++;
			
			currentSuffix = Random.Range(0,suffixes.Length-1);
			if(currentSuffix >= previousSuffix) currentSuffix++;
			
			// Compares the prefix's last character with the suffix's first as exact characters. A
			// match forces a new pick unless the prefix ends in an uppercase A, E, I, O or U.
			// After 20 tries the last pick is kept.
			string prefixLetter = prefixes[currentPrefix].Substring(prefixes[currentPrefix].Length-1,1);
			
			string suffixLetter = suffixes[currentSuffix].Substring(0,1);
			attemptCount++;
			
			if(prefixLetter != suffixLetter || prefixLetter == "A" || prefixLetter == "E" || prefixLetter == "I" || prefixLetter == "O" || prefixLetter == "U" || attemptCount >= 20) break;
		}
		
		JSONPlayerPrefs.SetInt("Last Prefix",currentPrefix);
		JSONPlayerPrefs.SetInt("Last Suffix",currentSuffix);
		
		// Words are joined with double spaces.
		studioDisplay.m_text = prefixes[currentPrefix] + "  " + suffixes[currentSuffix] + "  game";
		
		if(introType == "scissors")
		{

			Camera.main.backgroundColor = scissorsBackgroundColor;

			backgroundLayer.m_alpha = 1;
			scissorsLayer.m_alpha = 1;
			
			if(JSONPlayerPrefs.HasKey("last_scissor_intro"))
			{
				lastScissorIntro = JSONPlayerPrefs.GetInt("last_scissor_intro");
				// Gives 0 to 6 without the last scissor variant, the same skip pattern as the
				// family choice.
				currentIntro = Random.Range(0,6);
				if(currentIntro >= lastScissorIntro) currentIntro++;
			}
			else
			{
				currentIntro = Random.Range(0,7);
			}
			JSONPlayerPrefs.SetInt("last_scissor_intro",currentIntro);
			
			if(currentIntro == 0)
			{
				startAngle = Random.Range(0.07f,0.2f);
				stallTime = Random.Range(1.5f,4.5f);
						
			}
			else if(currentIntro == 1)
			{
				startAngle = Random.Range(0.07f,0.2f);
				stallTime = Random.Range(1.5f,3f);
			}
			else if(currentIntro == 2)
			{
				startAngle = Random.Range(0.07f,0.2f);
				stallTime = Random.Range(2.5f,4.5f);
			}
			else if(currentIntro ==3)
			{
				// spin is the angular speed that FixedUpdate builds up for variant 3.
				spin = 0;
				startAngle = Random.Range(0.07f,0.15f);
				stallTime = Random.Range(1.5f,4.5f);
				
			}
			else if(currentIntro ==4)
			{
				startAngle = Random.Range(0.07f,0.15f);
				stallTime = Random.Range(1.5f,4.5f);
			}
			else if(currentIntro == 5)
			{
				startAngle = Random.Range(0.07f,0.15f);
				stallTime = Random.Range(1.5f,3.5f);
			}
			else if(currentIntro == 6)
			{
				startAngle = Random.Range(0.07f,0.15f);
				stallTime = Random.Range(1.5f,3f);
			}
		}
		else if(introType == "hammer")
		{

			Camera.main.backgroundColor = hammerBackgroundColor;

			if(JSONPlayerPrefs.HasKey("last_hammer_intro"))
			{
				lastHammerIntro = JSONPlayerPrefs.GetInt("last_hammer_intro");
				// Gives 0 to 3 without the last hammer variant.
				currentIntro = Random.Range(0,3);
				if(currentIntro >= lastHammerIntro) currentIntro++;
			}
			else
			{
				currentIntro = Random.Range(0,4);
			}
			JSONPlayerPrefs.SetInt("last_hammer_intro",currentIntro);
			
			if(currentIntro == 0)
			{
				stallTime = Random.Range(1f,4f);
				animLength = Random.Range(1f,3f);
				flashPoints = new List<float>();
				// The integer overload gives 2 to 4 flashes.
				numFlashes = Random.Range(2,5);
				for(int i= 0;i<numFlashes;i++) flashPoints.Add(Random.value);
			}
			else if(currentIntro == 1)
			{
				stallTime = Random.Range(2f,4f);
				animLength = Random.Range(2f,4f);
				// The integer overload gives 1 to 9 whole turns.
				hammerSpins = Random.Range(1,10);
			}
			else if(currentIntro == 2)
			{
				stallTime = Random.Range(1f,3f);
				// The hold at the top of the backswing ends between 0 and 1 second after the
				// wind-up.
				stallTime2 = Random.Range(stallTime,stallTime+1);
				animLength = Random.Range(0.4f,0.6f);
				
				hammerBackswingPosition = new Vector3(-3.391839f,0.8280423f,0);
				hammerBackswingRotation = new Vector3(-55.77214f,-90,90);
				
				hammerStrikePosition = new Vector3(0.07320416f,0.5915444f,0);
				hammerStrikeRotation = new Vector3(7.948029f,90,-90);
				
				depthSubtractor = Random.Range(0f,2f);
				hammerStrikePosition.y += depthSubtractor;
				
				// The recoil target is a random point at radius 2 whose height is replaced with
				// 0.5 to 1.5, measured from the strike point.
				hammerRecoilPosition = Random.onUnitSphere*2;
				hammerRecoilPosition.y = Random.Range(0.5f,1.5f);
				hammerRecoilPosition += hammerStrikePosition;
				
				// Adds up to ±40 degrees of yaw and ±60 degrees of roll to the strike pose.
				hammerRecoilRotation = hammerStrikeRotation + new Vector3(0,Random.Range(-1f,1f),Random.Range(-1.5f,1.5f))*Random.Range(20f,40);
			}
			else if(currentIntro == 3)
			{
				stallTime = Random.Range(1f,4f);
				animLength = Random.Range(1f,2f);
				
				hammerStrikePosition = new Vector3(0.07320416f,0.5915444f,0);
				hammerStrikeRotation = new Vector3(7.948029f,90,-90);
				
				depthSubtractor = Random.Range(0f,2f);
				hammerStrikePosition.y += depthSubtractor;
				
				hammerRecoilPosition = Random.onUnitSphere*2;
				hammerRecoilPosition.y = Random.Range(0.5f,1.5f);
				hammerRecoilPosition += hammerStrikePosition;
				
				hammerRecoilRotation = hammerStrikeRotation + new Vector3(0,Random.Range(-1f,1f),Random.Range(-1.5f,1.5f))*Random.Range(20f,40);
				
				// The integer overload with (2,3) always gives 2.
				hammerSpins = Random.Range(2,3);
			}
			
			// Every hammer variant spawns all three props, and the start positions come from where
			// the prefabs place them.
			hammer = (Instantiate(hammerPrefab) as GameObject).transform;
			nail = (Instantiate(nailPrefab) as GameObject).transform;
			nailSphere = (Instantiate(nailSpherePrefab) as GameObject).transform;
			
			hammerStartPosition = hammer.position;
			nailStartPosition = nail.position;
			
		}
		else if(introType == "nunchucks")
		{
			
			startingGravity = Physics.gravity;
			// Gravity and solver iterations are global physics settings; the originals are stored
			// first so they can be put back when the game level loads.
			Physics.gravity = new Vector3(0,-11,0);
			
			startingPhysicsIterations = Physics.solverIterationCount;
			Physics.solverIterationCount = 80;
			
			Instantiate(nunchuckPrefab);
			
			// The nunchuck prefab must contain objects with these exact names; if GameObject.Find
			// returns null, reading .transform throws.
			nunchuckMainHandle = GameObject.Find("Nunchuck Handle").transform;
			nunchuckSecondHandle = GameObject.Find("Nunchuck Handle 2").transform;
			chainLength = (nunchuckMainHandle.position- nunchuckSecondHandle.position).magnitude;
			
			nunchuckStartingPosition = nunchuckMainHandle.position;
			
			if(JSONPlayerPrefs.HasKey("last_nunchuck_intro"))
			{
				lastNunchuckIntro = JSONPlayerPrefs.GetInt("last_nunchuck_intro");
				// Gives 0 to 4 without the last nunchuck variant.
				currentIntro = Random.Range(0,4);
				if(currentIntro >= lastNunchuckIntro) currentIntro++;
			}
			else
			{
				currentIntro = Random.Range(0,5);
			}
			JSONPlayerPrefs.SetInt("last_nunchuck_intro",currentIntro);
		}
	}

	public virtual void SetScissorAngles()
	{
		
		// Turns the fraction of scissorAngle1 into a blend between the two blade angles. For
		// example, 0.1 gives 0.9 of the way to the second angle. The blend is then folded and
		// smoothstepped to slide the blade: 0.9 folds to 0.8, which smoothsteps to 0.896 and gives
		// offset −10.4. Half a cycle slides the blade fully to −100.
		float subangle = 1- (scissorAngle1-Mathf.Floor(scissorAngle1));
		scissorFront.m_angle = Mathf.Lerp(scissorFrontAngles[0],scissorFrontAngles[1],subangle);
		subangle = Mathf.Abs(subangle-0.5f)*2;
		subangle = 3*subangle*subangle-2*subangle*subangle*subangle;
		// The blades slide only while both angles match; variant 6 drives the offsets itself.
		if(scissorAngle1 == scissorAngle2 && currentIntro != 6) scissorFront.m_offset.x = Mathf.Lerp(-100,0,subangle);
		
		subangle = 1- (scissorAngle2-Mathf.Floor(scissorAngle2));
		
		scissorBack.m_angle = Mathf.Lerp(scissorBackAngles[0],scissorBackAngles[1],subangle);
		subangle = Mathf.Abs(subangle-0.5f)*2;
		subangle = 3*subangle*subangle-2*subangle*subangle*subangle;
		if(scissorAngle1 == scissorAngle2 && currentIntro != 6) scissorBack.m_offset.x = Mathf.Lerp(-100,0,subangle);
		
	}

	public virtual void Update()
	{

		fadeInTimer += Time.deltaTime;
		
		// After a key press the fade-out runs at double speed, so it takes 0.75 seconds instead of
		// 1.5.
		if(fadeOutRush) fadeOutTimer += Time.deltaTime*2;
		else fadeOutTimer += Time.deltaTime;
		
		if(introType == "scissors")
		{
	     	if(currentIntro == 0)
			{
				//1	Constant and slow, then instantly flash and words fly off screen
				if(introTimer < stallTime)
				{
					scissorAngle1 = startAngle;
					scissorAngle2 = startAngle;
				}
				else
				{

					// Squaring makes the close accelerate, and the value passes 1 a quarter second
					// after stallTime. From then on the text, blades and gradient are hidden.
					float subangle = (introTimer-stallTime)*4;
					subangle = Mathf.Pow(subangle,2);
					
					if(subangle > 1)
					{
						studioDisplay.m_alpha = 0;
						if(!hasFlashed)
						{
							hasFlashed = true;
							flashing = true;
						}
						else flashing = false;
						subangle = 1;

						scissorBack.m_alpha = 0;
						scissorFront.m_alpha = 0;
						backgroundGradient.m_alpha = 0;
					}
					subangle = 3*subangle*subangle-2*subangle*subangle*subangle;
					
					scissorAngle1 = scissorAngle2 = Mathf.Lerp(startAngle,0,subangle);
				}
			}
			else if(currentIntro == 1)
			{
				//2	Marching
				if(introTimer < stallTime)
				{
					scissorAngle1 = startAngle;
					scissorAngle2 = startAngle;
				}
				else
				{
					// Jitter strength rises linearly from 0 to a peak 1.5 seconds after stallTime
					// and falls back to 0 at 3 seconds. For example, at 0.75 seconds it is 0.5,
					// which stays 0.5 after smoothstep, so each blade gets its own random jitter
					// of up to 0.02 per frame.
					float subangle = 1-Mathf.Abs(1.5f - (introTimer - stallTime))/1.5f;
					if(subangle > 1) subangle = 1;
					if(subangle < 0) subangle = 0;
					subangle = 3*subangle*subangle-2*subangle*subangle*subangle;
					
					scissorAngle1 = startAngle + Random.value*Mathf.Lerp(0,0.04f,subangle);
					scissorAngle2 = startAngle + Random.value*Mathf.Lerp(0,0.04f,subangle);
				}
			}
			else if(currentIntro == 2)
			{
				//3	Rush start speeding up with hard flash	
				
				if(introTimer < stallTime)
				{
					scissorAngle1 = startAngle;
					scissorAngle2 = startAngle;
				}
				else if(introTimer < stallTime + 3)
				{
					// Speed grows with the cube of progress: at 1.5 seconds in, 0.125 times 8
					// makes one snip cycle per second, and at 3 seconds it reaches 8.
					float subangle = (introTimer-stallTime)/3;
					if(subangle > 1) subangle = 1;
					if(subangle < 0) subangle = 0;
					subangle = Mathf.Pow(subangle,3);
					
					scissorAngle1 += subangle*8*Time.deltaTime;
					scissorAngle2 += subangle*8*Time.deltaTime;
				}
				else
				{
					if(!hasFlashed)
					{
						hasFlashed = true;
						flashing = true;
					}
					else flashing = false;
					
					scissorAngle1 = 0;
					scissorAngle2 = 0;
				}
			}
			else if(currentIntro == 3)
			{	
				//4	Constant and increasing
				
				if(introTimer < stallTime)
				{
					scissorAngle1 = startAngle;
					scissorAngle2 = startAngle;
				}
				else
				{
					// Only the front blade turns, by the speed that FixedUpdate updates, so the
					// angles differ and the blade offsets stay put.
					scissorAngle1 += spin*Time.deltaTime;
				}
			}
			else if(currentIntro == 4)
			{
				if(introTimer < stallTime)
				{
					scissorAngle1 = startAngle;
					scissorAngle2 = startAngle;
				}
				else
				{
					flashing = false;
					// Triggers on a frame with probability deltaTime, about once per second. Each
					// trigger opens the blades apart by the same random amount either side of a
					// new startAngle and flashes at partial alpha.
					if(Random.value < Time.deltaTime)
					{
						flashing = true;
						startAngle = Random.Range(0f,0.15f);
						float valueRand = Random.value;
						scissorAngle1 = startAngle + valueRand;
						scissorAngle2 = startAngle - valueRand;
					}
				}
			}
			else if(currentIntro == 5)
			{
				if(introTimer < stallTime)
				{
					scissorAngle1 = startAngle;
					scissorAngle2 = startAngle;
				}
				else
				{
					float subangle = introTimer-stallTime;
					if(subangle > 1) subangle = 1;
					if(subangle < 0)subangle = 0;
					
	           	// Within the first second after stallTime, |sin| to the fifth power gives two
	           	// sharp pulses, at 0.25 and 0.75 seconds, so the blades snip shut twice and then
	           	// rest open.
	           	subangle = subangle*Mathf.PI*2;
	           	subangle = Mathf.Abs( Mathf.Sin(subangle));
	           	subangle = Mathf.Pow(subangle,5);
					
					scissorAngle1 = scissorAngle2 = Mathf.Lerp(startAngle,0,subangle);
				}
			}
			else if(currentIntro == 6)
			{
				if(introTimer < stallTime)
				{
					scissorAngle1 = startAngle;
					scissorAngle2 = startAngle;
				}
				else
				{
					float subangle = introTimer-stallTime;
					if(subangle > 0.5)
					{
						// After half a second both blades slide right with a speed that grows with
						// time.
						scissorFront.m_offset.x += (subangle-0.5f)*4000*Time.deltaTime;
						scissorBack.m_offset.x += (subangle-0.5f)*4000*Time.deltaTime;
					}
					
					subangle = snipCurve.Evaluate(subangle);
					
					scissorAngle1 = scissorAngle2 = startAngle*subangle;
				}
			}
			
			SetScissorAngles();
			
		}
		else if(introType == "hammer")
		{
			if(currentIntro == 0)
			{
				if(introTimer > stallTime)
				{
					flashing = false;
					float subtime = (introTimer-stallTime)/animLength;
					// Every flash point passed this frame is handled, and i-- keeps the loop on
					// the element that RemoveAt shifted down. Each point lowers the nail by one
					// equal share of nailSetPosition, so with 3 flashes it drops 1.3 each time.
					for(int i = 0;i < flashPoints.Count;i++)
					{
						if(subtime > flashPoints[i])
						{
							flashPoints.RemoveAt(i);
							flashing = true;
							Vector3 nailPosition = nail.position;
							nailPosition.y = nail.position.y-nailSetPosition/numFlashes;
							nail.position = nailPosition;
							i--;
							hammerShake = 1;
						}
					}
					// The shake radius starts at 1.5 after each hit and shrinks by 8% per frame.
					hammer.position = hammerStartPosition + Random.insideUnitSphere*hammerShake*1.5f;
					hammerShake *= 0.92f;
				}
			}
			else if(currentIntro == 1)
			{
				if(introTimer > stallTime)
				{
					float t = (introTimer-stallTime)/animLength;
					if(t > 1) t = 1;
					if(t < 0)t = 0;
					// Smoothstepped progress sets the nail's depth and the number of turns (t2).
					// The second t forms a triangle that peaks halfway, lifting the hammer by up
					// to 0.5 and jittering it by up to ±0.3, and then setting it back down.
					t = 3*t*t-2*t*t*t;
					float t2 = t;
					Vector3 nailPosition = nail.position;
					nailPosition.y = nailStartPosition.y- Mathf.Lerp(0,nailSetPosition,t);
					nail.position = nailPosition;
					
					t = 1 - Mathf.Abs(((introTimer-stallTime)/animLength)-0.5f)*2;
					if(t > 1) t = 1;
					if(t < 0)t = 0;
					t = 3*t*t-2*t*t*t;
					
					hammer.position = hammerStartPosition + new Vector3(Random.Range(-0.3f,0.3f)*t, Mathf.Lerp(0,0.5f,t) ,Random.Range(-0.3f,0.3f)*t);
					hammer.eulerAngles = new Vector3(-90,Mathf.Lerp(0,360*hammerSpins,t2),0);
				}
			}
			else if(currentIntro == 2)
			{
				if(introTimer < stallTime)
				{
					// Wind-up: during the stall the hammer eases from its spawn pose to the
					// backswing pose.
					float t = introTimer / stallTime;
					t = 3*t*t - 2*t*t*t;
					hammer.position = Vector3.Lerp(hammerStartPosition,hammerBackswingPosition,t);
					hammer.rotation = Quaternion.Slerp(hammerPrefab.transform.rotation,Quaternion.Euler(hammerBackswingRotation),t);
				}
				else if(introTimer < stallTime2) 
				{
					hammer.position = (hammerBackswingPosition);
					hammer.rotation = Quaternion.Euler(hammerBackswingRotation);
				}
				else if(introTimer < stallTime2 + animLength)
				{
					// The cubic ease-in makes the swing accelerate into the strike. The arc curve
					// adds up to 2.5 units of lift along the way.
					float t = (introTimer-stallTime2)/animLength;
					t = Mathf.Pow(t,3);
					hammer.position = Vector3.Lerp(hammerBackswingPosition,hammerStrikePosition,t);
					hammer.rotation = Quaternion.Slerp(Quaternion.Euler(hammerBackswingRotation),Quaternion.Euler(hammerStrikeRotation),t);
					
					t = (introTimer-stallTime2)/animLength;
					t = Mathf.Pow(t,1.5f);
					t = hammerSwingArcCurve.Evaluate(t);
					hammer.position += new Vector3(0,2.5f,0)*t;
				}
				else
				{
					if(!hasFlashed)
					{
						hasFlashed = true;
						flashing = true;
					}
					else flashing = false;
					
					// On impact the nail snaps to its full depth, less depthSubtractor.
					float yPos = nailStartPosition.y - nailSetPosition + depthSubtractor;
					Vector3 nailPosition = nail.transform.position;
					nailPosition.y = yPos;
					nail.transform.position = nailPosition;
					
					// The recoil runs over 0.5 seconds. The shake radius shrinks from 0.2 to 0 as
					// the curve moves the hammer toward its recoil pose.
					float t = (introTimer - (stallTime2 + animLength))/0.5f;
					if(t > 1) t = 1;
					if(t < 0)t = 0;
					
					Vector3 shakeVector = Random.insideUnitSphere*(1-t);
					
					t = hammerRecoilCurve.Evaluate(t);
					
					hammer.position = Vector3.Lerp(hammerStrikePosition,hammerRecoilPosition,t) + shakeVector*0.2f;
					hammer.rotation = Quaternion.Slerp(Quaternion.Euler(hammerStrikeRotation),Quaternion.Euler(hammerRecoilRotation),t);
				}
			}
			else if(currentIntro == 3)
			{
				if(introTimer > stallTime && introTimer < stallTime + animLength)
				{
					float t = (introTimer - stallTime)/animLength;
					if(t < 0) t = 0;
					if(t > 1) t = 1;
					t = Mathf.Pow(t,3);
					hammer.position = Vector3.Lerp(hammerStartPosition,hammerStrikePosition,t);
					// Pitch runs from −90 to the strike pitch plus two full turns, so the hammer
					// flips while it flies in.
					hammer.rotation = Quaternion.Euler(Mathf.Lerp(-90,hammerStrikeRotation.x+360*hammerSpins,t),90,-90);
				}
				else if(introTimer > stallTime + animLength)
				{
					if(!hasFlashed)
					{
						hasFlashed = true;
						flashing = true;
					}
					else flashing = false;
					
					float yPos = nailStartPosition.y - nailSetPosition + depthSubtractor;
					Vector3 nailPosition = nail.transform.position;
					nailPosition.y = yPos;
					nail.transform.position = nailPosition;
					
					float t = (introTimer-(stallTime+animLength))/0.5f;
					if(t > 1) t = 1;
					if(t<0)t = 0;
					
					Vector3 shakeVector = Random.insideUnitSphere*(1-t);
					
					t = hammerRecoilCurve.Evaluate(t);
					
					hammer.position = Vector3.Lerp(hammerStrikePosition,hammerRecoilPosition,t) + shakeVector*0.2f;
					hammer.rotation = Quaternion.Slerp(Quaternion.Euler(hammerStrikeRotation),Quaternion.Euler(hammerRecoilRotation),t);
				}
				
				
			}
		}
		else if(introType == "nunchucks")
		{
			if(currentIntro == 2)
			{
				if(introTimer > 5)
				{
					if(!hasFlashed)
					{
						hasFlashed = true;
						flashing = true;
					}
					else flashing = false;
				}
			}
		}
		
		// Lerp clamps, so the text grows from 0.8 to full size over 7.5 seconds and then stays at
		// 1.
		studioDisplay.m_scale = Mathf.Lerp(0.8f,1,introTimer/7.5f);
		
		// introTimer is advanced after the animation code has run, so each frame animates with the
		// time value from the frame before.
		introTimer += Time.deltaTime;
		
		if(Input.anyKeyDown)
		{
			fadeOutRush = true;
			// A key press jumps the fade-out straight to its start at 6 seconds.
			if(fadeOutTimer < 6) fadeOutTimer = 6;
		}
		
		if(fadeOutTimer > 7.5f) 
		{
			// This block runs on every frame until the level switch takes effect.
			performingPreload = true;
			if(introType == "nunchucks")
			{
				Physics.gravity = startingGravity;
				Physics.solverIterationCount = startingPhysicsIterations;
			}
			Application.LoadLevel("game");
		}
	}

	public virtual void FixedUpdate()
	{
		
		if(introType == "scissors")
		{
			if(currentIntro == 3 && introTimer >= stallTime)
			{
				// Acts as a damped spring that pulls the front blade toward 0.25. While the blade
				// is below 0.25 the push is capped at 0.03 per step, and above it the pull back is
				// not capped. Speed loses 3% per step.
				spin += Mathf.Min((0.25f-scissorAngle1)*0.3f,0.03f);
				spin *= 0.97f;
	        }
	    }
	     else if(introType == "nunchucks")
		{
			if(currentIntro == 0)
			{
				// The turn rate ramps from 0 to 4 degrees per physics step over 5 seconds and
				// keeps growing after that, because Lerp is unclamped.
				nunchuckMainHandle.RotateAround(new Vector3(4,-1,0),Vector3.forward,Mathf.Lerp(0,4,introTimer/5));
			}
			else if(currentIntro == 1)
			{
				// Swings the handle ±3 units sideways and rolls it ±15 degrees on different
				// periods.
				nunchuckMainHandle.position = nunchuckStartingPosition + Vector3.right*Mathf.Sin(introTimer*2)*3;
				
				nunchuckMainHandle.eulerAngles = new Vector3(-30,0,Mathf.Cos(introTimer*1.5f)*15);
			}
			else if(currentIntro == 2)
			{
				
				Vector3 handlePosition = nunchuckMainHandle.position;
				// The handle is pinned to the camera's x and pitched to −90 each step before it
				// spins.
				handlePosition.x = Camera.main.transform.position.x;
				nunchuckMainHandle.position = handlePosition;
				
				Vector3 handleAngles = nunchuckMainHandle.localEulerAngles;
				handleAngles.x = -90;
				nunchuckMainHandle.localEulerAngles = handleAngles;
				
				if(introTimer < 5)
				{
					// The spin rate rises to 10 degrees per step at 4.5 seconds. At 5 seconds the
					// spin stops and the shake fades over about 29 steps, at 0.035 per step.
					nunchuckMainHandle.Rotate(0,Mathf.Lerp(0,10,Mathf.Pow(introTimer/4.5f,1.5f)),0);
					nunchuckShake = 1;
				}
				else
				{
					nunchuckShake -= 0.035f;
					if(nunchuckShake < 0) nunchuckShake = 0;
					nunchuckMainHandle.position = new Vector3(Camera.main.transform.position.x,nunchuckStartingPosition.y,nunchuckStartingPosition.z) + Random.insideUnitSphere*nunchuckShake*0.65f;
				}
				
			}
			else if(currentIntro == 3)
			{
				// Perlin noise, roughly 0 to 1, is centred to give about ±22.5 degrees of yaw and
				// roll, and it slides the handle up to 5 units left of its start.
				nunchuckMainHandle.eulerAngles = new Vector3(-45, (Mathf.PerlinNoise(10,introTimer*0.27f) - 0.5f)*45, (Mathf.PerlinNoise(introTimer*0.12f,introTimer*0.94f) - 0.5f)*45);
				
				nunchuckMainHandle.position = nunchuckStartingPosition - Vector3.right*Mathf.PerlinNoise(introTimer*0.73f,43+introTimer*0.86f)*5;
			}
			else if(currentIntro == 4)
			{
				// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the speed ramps up
				// to 160 degrees per second over 3 seconds.
				nunchuckMainHandle.RotateAround(Vector3.zero,new Vector3(Mathf.PI,1,0),Mathf.Lerp(0,160,introTimer/3)*Time.deltaTime);
				
			}
			
			
			// Keeps the chain from stretching. If the second handle is farther away than
			// chainLength, it is pulled back along the same direction: with chainLength 2 and
			// distance 3 it moves to distance 2. A closer handle is left alone.
			Vector3 diff = nunchuckSecondHandle.position - nunchuckMainHandle.position;
			if(diff.magnitude > chainLength)
			{
				
				nunchuckSecondHandle.position = nunchuckMainHandle.position + diff.normalized*chainLength;
			}
			
		}
	}
		
	public virtual void OnGUI()
	{
		// A lower depth draws in front of other OnGUI scripts.
		GUI.depth = -1;

		float t;
		Color guiColor;

		if(fadeInTimer < 1.5f)
		{
			t = fadeInTimer/1.5f;
			// The black overlay fades from opaque to clear over 1.5 seconds with smoothstep. The
			// alpha is then reset so the draws that follow are not tinted.
			t = 3*t*t-2*t*t*t;
			float alpha = 1-t;
			guiColor = GUI.color;
			guiColor.a = alpha;
			GUI.color = guiColor;
			GUI.Box(new Rect(0,0,Screen.width,Screen.height),string.Empty,fadeInStyle);
			guiColor = GUI.color;
			guiColor.a = 1;
			GUI.color = guiColor;
		}

		if(flashing)
		{
			// Variant 4's frequent glitch flashes use 0.4 alpha. No other family reaches this
			// branch, because hammer variants stop at 3 and nunchucks only flash in variant 2.
			if(currentIntro == 4)
			{
				guiColor = GUI.color;
				guiColor.a = 0.4f;
				GUI.color = guiColor;
			}
			GUI.Box(new Rect(0,0,Screen.width,Screen.height),string.Empty,flashStyle);
			guiColor = GUI.color;
			guiColor.a = 1;
			GUI.color = guiColor;
		}
		
		if(fadeOutTimer > 6)
		{
			// The cover fades in from fadeOutTimer 6 to 7.5 and is scaled around the screen centre
			// by the overscan factor.
			t = (fadeOutTimer - 6)/1.5f;
			if(t > 1) t = 1;
			if(t <0) t = 0;
			t = 3*t*t-2*t*t*t;
			
			float alpha = t;
			guiColor = GUI.color;
			guiColor.a = alpha;
			GUI.color = guiColor;
			
			Vector2 pivot = new Vector2(Screen.width*0.5f, Screen.height*0.5f);
		    GUIUtility.ScaleAroundPivot(Vector2 .one * OverscanControl.smoothOverscan, pivot);
			
			
		
			// Text size and padding scale with screen height against 1080: at 720 pixels high, the
			// font size is 46, the left padding 23 and the bottom padding 16.
			fadeOutStyle.fontSize = (int)(70*Screen.height/1080f);
			fadeOutStyle.padding.left = (int)(35*Screen.height/1080f);
			fadeOutStyle.padding.bottom = (int)(25*Screen.height/1080f);
			
			GUI.Box(new Rect(0,0,Screen.width,Screen.height),"Initializing...",fadeOutStyle);
			
			Rect rect = new Rect(0, 0.875f, 0.0625f, 0.125f);
			float animSize = Mathf.Min(Screen.height * 0.2f, 256);
			
			// Hands the loading text and the target level to TransitionControl.
			TransitionControl.loadingText = "Initializing...";
			
			alpha = 1;
			guiColor = GUI.color;
			guiColor.a = alpha;
			GUI.color = guiColor;
			// Resets the alpha and the matrix so later GUI draws are not faded or scaled.
			GUI.matrix = Matrix4x4.identity;
			
			TransitionControl.transitionAction = "game";
        }
	}
}
