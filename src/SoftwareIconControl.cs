/*
 * Fades in a row of clickable icons one after another, each sliding from a shared start point to
 * its own slot 220 units apart. Clicking an icon opens the URL at that icon's index. Start must
 * wire the buttons before any click arrives, and URLs needs at least as many entries as icons.
 */
using System;
using UnityEngine;

[Serializable]
public class SoftwareIconControl : MonoBehaviour
{
	public blindGUITexturedContainer[] icons;

	public string[] URLs;

	public float startDelay;

	public float fadeInterval;

	public float fadeDuration;

	private float fadeTimer;

	private blindGUIButton[] iconButtons;

	public void Start()
	{
		int i;
		iconButtons = new blindGUIButton[icons.Length];
		for (i = 0; i < icons.Length; i++)
		{
			icons[i].m_alpha = 0f;
			// Every icon starts at the rightmost slot offset; with 3 icons that is (3-1)/2*220 =
			// 220.
			icons[i].m_offset.x = ((float)icons.Length - 1f) / 2f * 220f;
			iconButtons[i] = (blindGUIButton)icons[i].gameObject.GetComponentInChildren(typeof(blindGUIButton));
			iconButtons[i].m_buttonClickDelegate = IconClick;
		}
	}

	public void IconClick(blindGUIButton sender)
	{
		int i;
		for (i = 0; i < iconButtons.Length; i++)
		{
			if (sender == iconButtons[i])
			{
				Application.OpenURL(URLs[i]);
			}
		}
	}

	public void Update()
	{
		int i;
		fadeTimer += Time.deltaTime;
		float fade;
		for (i = 0; i < icons.Length; i++)
		{
			// Each later icon starts later by i^1.5 times fadeInterval: icon 0 at startDelay, icon
			// 1 after one interval, icon 2 after about 2.83.
			fade = (fadeTimer - startDelay - Mathf.Pow((float)i, 1.5f) * fadeInterval) / fadeDuration;

			if (!(fade >= 0))
				fade = 0f;
			if (!(fade <= 1f))
				fade = 1f;
			// Smoothstep eases the clamped 0–1 value at both ends.
			fade = 3f * fade * fade - 2f * fade * fade * fade;
			icons[i].m_alpha = fade;
			// Final slots are centred on zero: with 3 icons they are -220, 0 and 220.
			icons[i].m_offset.x = Mathf.Lerp(((float)icons.Length - 1f) / 2f * 220f, 0f - ((float)icons.Length - 1f) / 2f * 220f + (float)i * 220f, fade);
		}
	}

	public SoftwareIconControl() {}
}
