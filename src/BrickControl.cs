/*
 * Animates one brick of a progress display, with its behaviour chosen by the mode string. Building
 * and multiplier bricks grow in width from a fixed left edge, and bonus bricks grow in height; as
 * each fill lands, it adds value to the shared StatScreenControl tallies and shakes. A flip of
 * StatScreenControl.brickSwitch makes every brick snap to full size and then shrink vertically
 * until it is destroyed.
 */
using UnityEngine;

[System.Serializable]
public class BrickControl : MonoBehaviour {
	/*
	Currently valid modes:
	building
	bonus
	multiplier
	starter
	*/
	public string mode;
	public float value;
	public string bonusName;
	public blindGUITexturedContainer myBrick;
	public GameObject bonusPopup;
	
	
	static public blindGUILayer progressLayer;
	
	private float fillTimer = 0;
	private float startSize;
	private float startPosition;
	private float startMultiplier = 1;
	private bool hasTicked = false;
	
	private bool shakeOscillator = false;
	private float shake = 0;
	
	private bool brickSwitch;
	
	private bool deleteMe = false;
	private float deleteTimer;
	
	public void Start() {
		
		// Only a brick that finds the static layer still null looks it up by name; later bricks
		// reuse it.
		if (progressLayer == null) { // static
			progressLayer = (blindGUILayer)GameObject.Find("Progress Bar Layer").GetComponent(typeof(blindGUILayer));
		}
		
		// Update compares the shared switch against this recorded value to detect a flip.
		brickSwitch = StatScreenControl.brickSwitch;
		
		if (mode == "building") {
			startSize = myBrick.m_size.x;
			// startPosition is the left edge, so resizing in Update keeps that edge fixed while
			// the brick grows to the right.
			startPosition = myBrick.m_offset.x - myBrick.m_size.x * 0.5f;
			
			myBrick.m_size.x = 0;
		} else if (mode == "bonus") {
			startSize = myBrick.m_size.y;
			myBrick.m_size.y = 0;
		} else if (mode == "multiplier") {
			startSize = myBrick.m_size.x;
			startPosition = myBrick.m_offset.x - myBrick.m_size.x * 0.5f;
			startMultiplier = StatScreenControl.displayMultiplier;
			
			myBrick.m_size.x = 0;
		} else if (mode == "starter") {
			myBrick.m_alpha = 0.5f;
			startSize = myBrick.m_size.x;
		}
	}
	
	public void Update () {
		if (!deleteMe) {
			// The offset alternates each frame between zero and shake times -15, so the brick
			// jitters while shake decays to zero over one second.
			if (shakeOscillator) {
				shakeOscillator = false;
				myBrick.m_offset.y = 0;
			} else {
				shakeOscillator = true;
				
				myBrick.m_offset.y = shake * -15;
			}
			
			if (shake > 0) {
				shake -= Time.deltaTime;
				if (shake < 0) shake = 0;
			}
			
			if (mode == "building") {
				if (fillTimer < 1) {
					// The fill takes about a third of a second; the value is added on the frame
					// fillTimer passes 1, and only once, since the block is then skipped.
					fillTimer += Time.deltaTime * 3;
					
					float t = fillTimer;
					if (t < 0) t = 0;
					if (t > 1) {
						t = 1;
					
						StatScreenControl.buildingShake = 1;
						
						StatScreenControl.displayBuildings += value;
						StatScreenControl.BuildingPing();
						
						shake = 1;
					}
					
					// Cubic easing starts slowly: at t 0.5 the width is 0.125 of startSize.
					t = Mathf.Pow(t, 3);
					myBrick.m_size.x = t * startSize;
					// Re-centre on the fixed left edge: with startPosition 100 and width 40, the
					// offset x is 120.
					myBrick.m_offset.x = startPosition + myBrick.m_size.x * 0.5f;
				}
			} else if (mode == "bonus") {
				if (fillTimer < 1) {
					fillTimer += Time.deltaTime * 6;
					
					float t = fillTimer;
					if (t < 0) t = 0;
					if (t > 1) {
						t = 1;
						
						// Do the bonus name thing now!
						shake = 1;
						
						// The popup sits 80 units lower in y than the brick, and its z is derived
						// from the brick's x offset plus 1000.
						if (bonusName != null) {
							GameObject g = (GameObject)GameObject.Instantiate(bonusPopup, Vector3.zero, Quaternion.identity);
							g.transform.parent = progressLayer.transform;
							
							blindGUIText q = (blindGUIText)g.GetComponent(typeof(blindGUIText));
							q.m_text = bonusName.ToUpper();
							
							q.m_offset = myBrick.m_offset - Vector2.up * 80;
							q.z = (int)(myBrick.m_offset.x + 1000);
							
							progressLayer.UpdateLayout();
						}
					}
					
					// Bonus value is counted once, partway into the fill, with hasTicked guarding
					// against repeats.
					if (t > 0.4f) {
						if (!hasTicked) {
							hasTicked = true;
							StatScreenControl.bonusShake = 1;
							
							StatScreenControl.displayBonuses += value;
							StatScreenControl.BonusPing();
						}
					}
					
					t = Mathf.Pow(t, 3);
					myBrick.m_size.y = t * startSize;
				}
			} else if (mode == "multiplier") {
				if (fillTimer < 1) {
					
					// The loop starts only on the first frame, while fillTimer is still exactly 0.
					if (fillTimer == 0) StatScreenControl.StartMultiplierLoop();
					
					float t = fillTimer;
					// Smoothstep eases both ends; the loop receives the eased value from before
					// this frame's advance, scaled by half the brick width over 1196.
					t = 3f * t*t - 2f*t*t*t;
					
					StatScreenControl.UpdateMultiplierLoop(t * 0.5f * startSize / 1196f);
					
					// At 0.6 per second the fill takes about 1.7 seconds.
					fillTimer += Time.deltaTime * 0.6f;
					
					t = fillTimer;
					if (t < 0) t = 0;
					if (t >= 1) {
						StatScreenControl.StopMultiplierLoop();
					
						t = 1; // NO UNDERSHOOT
						StatScreenControl.multiplierShake = 1;
						shake = 1;
						
						// UPDATE THE MULTIPLIER VALUE
						StatScreenControl.displayMultiplier = value;
					}
					
					t = 3f * t*t - 2f*t*t*t;
					myBrick.m_size.x = t * startSize;
					myBrick.m_offset.x = startPosition + myBrick.m_size.x * 0.5f;
				}
			}
			
			// A flip of the shared switch since Start tells every existing brick to finish
			// instantly, adding its value if the fill has not yet, and start shrinking away.
			if (StatScreenControl.brickSwitch != brickSwitch) { // DELETE ME!
				if (mode == "building") {
					// A fill that has not passed 1 has not added its value yet, so it is added
					// here.
					if (fillTimer <= 1) StatScreenControl.displayBuildings += value;
					myBrick.m_size.x = startSize;
					myBrick.m_offset.x = startPosition + myBrick.m_size.x * 0.5f;
					
					// A negative deleteTimer holds the brick at full height for up to a second,
					// staggering the shrinking bricks.
					deleteTimer = Random.Range(-1.0f,0f);
				} else if (mode == "bonus") {
					if (!hasTicked) StatScreenControl.displayBonuses += value;
					myBrick.m_size.y = startSize;
					deleteTimer = Random.Range(-0.5f,0f);
				} else if (mode == "multiplier") {
					if (fillTimer < 1) StatScreenControl.StopMultiplierLoop();
					
					// Only a multiplier brick that changes the displayed value gets a delay and a
					// shake.
					if (StatScreenControl.displayMultiplier != value) {
						StatScreenControl.displayMultiplier = value;
						StatScreenControl.multiplierShake = 1;
						deleteTimer = Random.Range(-0.2f,0f);
					}
				
					myBrick.m_size.x = startSize;
					myBrick.m_offset.x = startPosition + myBrick.m_size.x * 0.5f;
				} else if (mode == "starter") {
					deleteTimer = Random.Range(-0.2f,0f);
				}
				
				deleteMe = true;
				
				myBrick.m_offset.y = 0;
				
				// From here on, startSize and startPosition hold the height and the bottom edge
				// used by the shrink.
				startSize = myBrick.m_size.y;
				startPosition = myBrick.m_offset.y + myBrick.m_size.y * 0.5f;
			}
		} else {
			// t stays 1 while deleteTimer is negative, then falls to 0 as it goes from 0 to 1;
			// cubed, the height at timer 0.5 is 0.125 of full.
			float t = 1 - deleteTimer;
			if (t < 0) t = 0;
			if (t > 1) t = 1;
					
			t = Mathf.Pow(t, 3);
			myBrick.m_size.y = startSize * t;
			myBrick.m_offset.y = startPosition - myBrick.m_size.y * 0.5f;
			
			if (deleteTimer >= 1) Destroy(this.gameObject);
			
			deleteTimer += Time.deltaTime;
		}
	}
}
