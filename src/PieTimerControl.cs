/*
 * Draws a circular timer from myValue (0 to 1) using two rotating half-disc fills and a mask. It
 * redraws every frame unless PlayerControl.dead is set. The first Update after each enable
 * refreshes this object's layer layout.
 */
using System;
using UnityEngine;

[Serializable]
public class PieTimerControl : MonoBehaviour
{
	public blindGUITexturedContainer filler1;

	public blindGUITexturedContainer filler2;

	public blindGUITexturedContainer mask;

	public float myValue;

	private bool doneLateEnable;

	public PieTimerControl()
	{
		myValue = 1f;
	}

	public new virtual void OnEnable()
	{
		doneLateEnable = false;
	}

	public new virtual void LateEnable()
	{
		((blindGUILayer)gameObject.GetComponent(typeof(blindGUILayer))).UpdateLayout();
	}

	public new virtual void UpdateGraphic()
	{
		if (myValue > 1f)
		{
			myValue = 1f;
		}
		if (myValue < 0f)
		{
			myValue = 0f;
		}
		// Above half, the mask hides and filler1 rotates, so 0.75 gives (1 − 0.5)·180 + 180 = 270.
		// At or below half, filler2 rotates instead, so 0.25 gives 180 − 90 = 90.
		if (myValue > 0.5f)
		{
			mask.m_alpha = 0f;
			filler1.m_alpha = 1f;
			filler2.m_angle = 0f;
			filler1.m_angle = (1f - (myValue - 0.5f) * 2f) * 180f + 180f;
		}
		else
		{
			mask.m_alpha = 1f;
			filler1.m_alpha = 0f;
			filler2.m_angle = 180f - myValue * 360f;
		}
	}

	public new virtual void Update()
	{
		if (!doneLateEnable)
		{
			doneLateEnable = true;
			LateEnable();
		}
		if (gameObject != null && !PlayerControl.dead)
		{
			UpdateGraphic();
		}
	}

	public new virtual void Main()
	{
	}
}
