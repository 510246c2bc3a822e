using System;
using UnityEngine;

/// <summary>
/// Shrinks every GUI layer toward the centre so the interface stays inside a television's visible
/// area.
/// </summary>
[Serializable]
public class OverscanControl : MonoBehaviour
{
	[NonSerialized]
	public static OverscanMode overscanSetting;

	[NonSerialized]
	public static float cycleSmooth = 6f;

	[NonSerialized]
	public static float smoothOverscan = 1f;

	[NonSerialized]
	public static OverscanControl instance;

	[NonSerialized]
	public static blindGUILayer[] layers;

	private float realDeltaTime;

	private float previousTime;

	public OverscanControl()
	{
	}

	/// <summary>
	/// Centre alignment makes the scale shrink around the middle of the screen. The "Menu Pointer"
	/// layer keeps its scale.
	/// </summary>
	public new virtual void ApplyOverscan()
	{
		int num = 0;
		for (num = 0; num < OverscanControl.layers.Length; num++)
		{
			OverscanControl.layers[num].m_horizontalAlign = blindGUIParentElement.HALIGN.Center;
			OverscanControl.layers[num].m_verticalAlign = blindGUIParentElement.VALIGN.Center;
			if (!OverscanControl.layers[num].gameObject.CompareTag("Menu Pointer"))
			{
				OverscanControl.layers[num].m_scale = OverscanControl.smoothOverscan;
			}
		}
	}

	/// <summary>
	/// Steps Off, Mild, Heavy and back to Off, then saves the choice.
	/// </summary>
	public static void CycleOverscan()
	{
		int num = (int)OverscanControl.overscanSetting;
		num++;
		if (num > 2)
		{
			num = 0;
		}
		OverscanControl.overscanSetting = (OverscanMode)num;
		PlayerPrefs.SetInt("Overscan", num);
	}

	public new virtual void Start()
	{
		OverscanControl.instance = this;
		OverscanControl.layers = OverscanControl.instance.GetComponentsInChildren<blindGUILayer>();
		previousTime = Time.realtimeSinceStartup;
		realDeltaTime = 0f;
		// Only amazonVersion builds read or store the setting, defaulting to Heavy; every other
		// build is fixed at Off.
		if (AlphaVersionControl.amazonVersion)
		{
			if (!PlayerPrefs.HasKey("Overscan"))
			{
				OverscanControl.overscanSetting = OverscanMode.Heavy;
				PlayerPrefs.SetInt("Overscan", 2);
			}
			else
			{
				OverscanControl.overscanSetting = (OverscanMode)PlayerPrefs.GetInt("Overscan");
			}
		}
		else
		{
			OverscanControl.overscanSetting = OverscanMode.Off;
		}
		// Starts at the target scale so nothing animates on load.
		switch (OverscanControl.overscanSetting)
		{
		case OverscanMode.Off:
			OverscanControl.smoothOverscan = 1f;
			break;
		case OverscanMode.Mild:
			OverscanControl.smoothOverscan = 0.95f;
			break;
		case OverscanMode.Heavy:
			OverscanControl.smoothOverscan = 0.9f;
			break;
		}
	}

	public new virtual void Update()
	{
		// Uses unscaled real time so the transition still runs while Time.timeScale is 0, clamped
		// to avoid a jump after a stall.
		realDeltaTime = Time.realtimeSinceStartup - previousTime;
		realDeltaTime = Mathf.Clamp(realDeltaTime, 0f, Time.maximumDeltaTime);
		previousTime = Time.realtimeSinceStartup;
		float num = 0f;
		switch (OverscanControl.overscanSetting)
		{
		case OverscanMode.Off:
			num = 1f;
			break;
		case OverscanMode.Mild:
			num = 0.95f;
			break;
		case OverscanMode.Heavy:
			num = 0.9f;
			break;
		}
		// Within 0.001 of the target it snaps exactly, ending the Lerp's endless approach.
		if (!(Mathf.Abs(OverscanControl.smoothOverscan - num) <= 0.001f))
		{
			OverscanControl.smoothOverscan = Mathf.Lerp(OverscanControl.smoothOverscan, num, OverscanControl.cycleSmooth * realDeltaTime);
		}
		else
		{
			OverscanControl.smoothOverscan = num;
		}
		ApplyOverscan();
	}

	public new virtual void Main()
	{
	}
}
