/*
 * Shows a bonus text that widens in, flashes, shakes with a sound at a set moment, then fades and
 * destroys itself. startTimer starts at −1 and advances 2.5 units per second, so the text appears
 * after 0.4 s, the jolt comes at 1 (or 1.5), and the fade runs from 10 to 12.5. For the scanner
 * and multiplier bonuses it first shows the old value and switches to the new one at the jolt.
 */
using UnityEngine;

[System.Serializable]
public class BonusControl : MonoBehaviour
{
	public string myText;
	public blindGUIText textDisplay;
	public Color startColor;
	public Color flashColor;
	public Color endColor;
	public float startPosition;

	float startTimer = -1;
	bool shakeOscillator = true;
	float shake;
	bool changeText;
	string finalText;

	public virtual void Start()
	{
		((blindGUILayer)transform.parent.GetComponent(typeof(blindGUILayer))).UpdateLayout();
		
		if (myText == "+1 scanner")
		{
			myText = "scanners: " + (PlayerControl.scanners - 1);
			finalText = "scanners: " + PlayerControl.scanners;
			changeText = true;
		}
		
		else if (myText == "+0.5 multiplier")
		{
			// Rounds to one decimal; for example, a multiplier of 2.04 becomes 2, so the text
			// reads "multiplier: x1.5" and then "multiplier: x2".
			float displayMult = Mathf.Round(LevelControl.cCampaign.multiplier*10)/10;
			
			myText = "multiplier: x" + (displayMult - 0.5f);
			finalText = "multiplier: x" + displayMult;
			changeText = true;
		}
		
		textDisplay.m_text = myText;
		
		textDisplay.m_alpha = 0;
	}

	public virtual void Update()
	{
		// The shake offset is applied only on alternate frames and not while the game is paused.
		if (shakeOscillator && Time.timeScale != 0)
		{
			shakeOscillator = false;
			textDisplay.m_offset.y = startPosition - shake*15;
		}
		
		else
		{
			shakeOscillator = true;
			textDisplay.m_offset.y = startPosition;
		}
		
		shake -= Time.deltaTime;
		if (shake < 0)
			shake = 0;
		
		float progress = default(float);
		
		progress = startTimer;
		if (progress > 1)
			progress = 1;
		
		if (progress < 0)
		{
			progress = 0;
			textDisplay.m_alpha = 0;
		}
			
		else
			textDisplay.m_alpha = 1;
		
		// Cubic ease on width; startTimer 0.5 gives 0.125 × 800 = 100.
		progress = Mathf.Pow(progress, 3);
		textDisplay.m_size.x = 800*progress;
		
		if (changeText)
		{
			if (!(startTimer >= 1.5f))
				textDisplay.m_fontColor = startColor;
		
			else if (!(startTimer >= 3))
			{
				progress = (startTimer - 1.5f)/1.5f;
				
				if (progress > 1)
					progress = 1;
				
				if (progress < 0)
					progress = 0;
				
				textDisplay.m_fontColor = Color.Lerp(flashColor, endColor, progress);
			}
		
			else
				textDisplay.m_fontColor = endColor;
		}
		
		else
		{
			if (!(startTimer >= 1))
				textDisplay.m_fontColor = startColor;
		
			else if (!(startTimer >= 3))
			{
				progress = (startTimer - 1)/2;
				
				if (progress > 1)
					progress = 1;
				
				if (progress < 0)
					progress = 0;
				
				textDisplay.m_fontColor = Color.Lerp(flashColor, endColor, progress);
			}
		
			else
				textDisplay.m_fontColor = endColor;
		}
		
		if (!(startTimer <= 10))
		{
			// Fades from startTimer 10 to 12.5; for example, 11.25 gives an alpha of 0.5.
			progress = 1 - (startTimer - 10)/2.5f;
				
			if (progress > 1)
				progress = 1;
				
			if (progress < 0)
				progress = 0;
				
			textDisplay.m_alpha = progress;
		}
		
		if (changeText)
		{
			// True only on the frame whose coming advance carries startTimer across 1.5, so the
			// swap, shake and sound happen once.
			if (!(startTimer >= 1.5f) && !(startTimer + Time.deltaTime*2.5f < 1.5f))
			{
				shake = 1;
				textDisplay.m_text = finalText;
				GodControl.myScript.bonusSound.Play();
			}
		}
		
		else if (!(startTimer >= 1) && !(startTimer + Time.deltaTime*2.5f < 1))
		{
			shake = 1;
			GodControl.myScript.bonusSound.Play();
		}
		
		startTimer += Time.deltaTime*2.5f;
		
		// Removes the object only after the fade has reached zero.
		if (!(textDisplay.m_alpha > 0) && !(startTimer <= 10))
			UnityEngine.Object.Destroy(gameObject);
	}
}
