// Stand-in for the blindGUI package's text elements (blindGUIText, blindGUITextField); nothing is drawn. A text field
// takes the keys typed (Input.inputString) once clicked.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A line or block of text.</summary>
public class blindGUIText : blindGUIParentElement
{
	public string m_text = string.Empty;
	public Color m_fontColor = Color.white;

	/// <summary>
	/// For the host's screen print: every text on a live, active object, enabled, whose own alpha
	/// and every parent element's alpha are above zero.
	/// </summary>
	public static IEnumerable<blindGUIText> Visible()
	{
		foreach (GameObject go in Engine.Objects)
		{
			blindGUIText text = go.GetComponent(typeof(blindGUIText)) as blindGUIText;
			if (text == null || !text.enabled) continue;
			bool shown = true;
			for (Transform t = go.transform; t != null && shown; t = t.parent)
			{
				if (!t.gameObject.activeSelf) shown = false;
				blindGUIParentElement e = t.GetComponent(typeof(blindGUIParentElement)) as blindGUIParentElement;
				if (e != null && e.m_alpha <= 0f) shown = false;
			}
			if (shown) yield return text;
		}
	}
}

/// <summary>A text the player can type into.</summary>
public class blindGUITextField : blindGUIText
{
	/// <summary>The field the last mouse click went to, which the keys typed go into; null after a click elsewhere.</summary>
	public static blindGUITextField focused;

	/// <summary>Printable keys add their character at the end, Backspace takes the last one off.</summary>
	void Update()
	{
		if (focused != this) return;
		foreach (char c in Input.inputString)
		{
			if (c != '\b') m_text += c;
			else if (m_text.Length > 0) m_text = m_text.Substring(0, m_text.Length - 1);
		}
	}
}
