/*
 * Draws a full-screen flash box whose opacity is a public static value, so it can be set from
 * anywhere; this component fades it to zero at fadeSpeed per second.
 */
using System;
using UnityEngine;

[Serializable]
public class TeleportFlashControl : MonoBehaviour
{
	public float fadeSpeed;

	public GUIStyle flashStyle;

	[NonSerialized]
	public static float flashAlpha;

	public void OnEnable()
	{
		// Enabling cancels any flash already under way.
		flashAlpha = 0f;
	}

	public void Update()
	{
		if (flashAlpha > 0f)
		{
			flashAlpha -= Time.deltaTime * fadeSpeed;
			if (flashAlpha < 0f)
			{
				flashAlpha = 0f;
			}
		}
	}

	public void OnGUI()
	{
		if (flashAlpha > 0f)
		{
			GUI.depth = 1;
			// Only the alpha of the current GUI colour is replaced.
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, flashAlpha);
			GUI.Box(new Rect(0f, 0f, Screen.width, Screen.height), string.Empty, flashStyle);
		}
	}
}
