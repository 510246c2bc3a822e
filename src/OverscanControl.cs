/*
 * Scales every blindGUILayer under this object to pull the interface in from the screen edges,
 * using one of three settings (1, 0.95 or 0.9). The setting is a static field that other code can
 * change through CycleOverscan. It is read from PlayerPrefs "Overscan" only when
 * AlphaVersionControl.amazonVersion is set. Update eases smoothOverscan toward the setting's scale
 * using unscaled real time and reapplies it to every layer each frame.
 */
using System;
using UnityEngine;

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

	/// <summary>
	/// Collected once in Start from the children of this instance.
	/// </summary>
	[NonSerialized]
	public static blindGUILayer[] layers;

	private float realDeltaTime;

	private float previousTime;

	public OverscanControl()
	{
	}

	public new virtual void ApplyOverscan()
	{
		int i = 0;
		for (i = 0; i < OverscanControl.layers.Length; i++)
		{
			OverscanControl.layers[i].m_horizontalAlign = blindGUIParentElement.HALIGN.Center;
			OverscanControl.layers[i].m_verticalAlign = blindGUIParentElement.VALIGN.Center;
			// All layers are centred, but layers tagged "Menu Pointer" keep their own scale.
			if (!OverscanControl.layers[i].gameObject.CompareTag("Menu Pointer"))
			{
				OverscanControl.layers[i].m_scale = OverscanControl.smoothOverscan;
			}
		}
	}

	/// <summary>
	/// Steps 0→1→2→0 and saves the result; Update then eases the scale to the new value.
	/// </summary>
	public static void CycleOverscan()
	{
		int setting = (int)OverscanControl.overscanSetting;
		setting++;
		if (setting > 2)
		{
			setting = 0;
		}
		OverscanControl.overscanSetting = (OverscanMode)setting;
		PlayerPrefs.SetInt("Overscan", setting);
	}

	public new virtual void Start()
	{
		OverscanControl.instance = this;
		OverscanControl.layers = OverscanControl.instance.GetComponentsInChildren<blindGUILayer>();
		previousTime = Time.realtimeSinceStartup;
		realDeltaTime = 0f;
		// Outside that build the setting is Off and PlayerPrefs is not read.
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
		// Start snaps straight to the target scale, so there is no easing on load.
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
		// realtimeSinceStartup keeps the easing running even when Time.timeScale is 0. The clamp
		// to maximumDeltaTime prevents a large jump after a stall.
		realDeltaTime = Time.realtimeSinceStartup - previousTime;
		realDeltaTime = Mathf.Clamp(realDeltaTime, 0f, Time.maximumDeltaTime);
		previousTime = Time.realtimeSinceStartup;
		float targetScale = 0f;
		switch (OverscanControl.overscanSetting)
		{
		case OverscanMode.Off:
			targetScale = 1f;
			break;
		case OverscanMode.Mild:
			targetScale = 0.95f;
			break;
		case OverscanMode.Heavy:
			targetScale = 0.9f;
			break;
		}
		// Lerp approaches the target a fraction at a time, so within 0.001 the value snaps to the
		// target to finish.
		if (!(Mathf.Abs(OverscanControl.smoothOverscan - targetScale) <= 0.001f))
		{
			OverscanControl.smoothOverscan = Mathf.Lerp(OverscanControl.smoothOverscan, targetScale, OverscanControl.cycleSmooth * realDeltaTime);
		}
		else
		{
			OverscanControl.smoothOverscan = targetScale;
		}
		ApplyOverscan();
	}

	public new virtual void Main()
	{
	}
}
