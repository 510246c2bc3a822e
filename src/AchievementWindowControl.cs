/*
 * Animates one achievement popup from a progress value between 0 and 1 that is written into timer.
 * The popup slides in during the first tenth, holds, and then slides out and fades during the last
 * tenth. It jolts and flashes once when timer crosses 0.11. The text is copied on the first Update
 * instead of OnEnable, because Unity runs OnEnable during instantiation, before the caller has set
 * myTitle and myDescription.
 */
using UnityEngine;

[System.Serializable]
public class AchievementWindowControl : MonoBehaviour
{
	public string myTitle;
	public string myDescription;
	public float timer;
	public float oldTimer;
	public blindGUITexturedContainer myFlash;
	public blindGUIText myTitleDisplay;
	public blindGUIText myDescriptionDisplay;
	public blindGUITexturedContainer myWindow;
	public float shake;
	
	float startingY;
	bool shakeOscillator;
	bool doneLateEnable;

	public virtual void OnEnable()
	{
		doneLateEnable = false;
		// Parks the window off screen so it does not show at its laid-out position before the
		// first Update.
		myWindow.m_offset.x = -500;
	}

	public virtual void LateEnable()
	{
		myTitleDisplay.m_text = "!! " + myTitle + " !!";
		myDescriptionDisplay.m_text = myDescription;
		myFlash.m_alpha = 0;
		myWindow.m_alpha = 1;
		startingY = myWindow.m_offset.y;
		timer = 0;
		oldTimer = 0;
		shake = 0;
		shakeOscillator = false;
	}

	public virtual void Update()
	{
		if (!doneLateEnable)
		{
			doneLateEnable = true;
			LateEnable();
		}
		
		float amount = default(float);
		
		if (!(timer >= 0.1f))
		{
			amount = timer/0.1f;
			// Smoothstep easing (3t²−2t³); for example, timer 0.05 gives t = 0.5, which eases to
			// 0.5 and an x offset of −250.
			amount = 3*amount*amount - 2*amount*amount*amount;
			
			myWindow.m_offset.x = Mathf.Lerp(-500, 0, amount);
		}
		
		else if (!(timer <= 0.9f))
		{
			amount = (timer - 0.9f)/0.1f;
			amount = 3*amount*amount - 2*amount*amount*amount;
			
			myWindow.m_offset.x = Mathf.Lerp(0, -500, amount);
			myWindow.m_alpha = 1 - amount;
		}
		
		else
			myWindow.m_offset.x = 0;
		
		float shakeDamp = 0.11f;
		if (oldTimer < shakeDamp && timer >= shakeDamp)
			shake = 1;
		
		// Alternates each frame between the resting height and a drop of shake×30, which gives a
		// jitter that dies out as shake shrinks by 5% per frame.
		if (shakeOscillator)
		{
			shakeOscillator = false;
			myWindow.m_offset.y = startingY;
		}
		
		else
		{
			shakeOscillator = true;
			myWindow.m_offset.y = startingY - shake*30;
		}
		
		myFlash.m_alpha = shake;
		
		shake *= 0.95f;
		
		oldTimer = timer;
	}
}
