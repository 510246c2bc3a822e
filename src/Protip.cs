/*
 * Holds a tip's name and text, and reports whether the tip is available.
 */
using System;
using UnityEngine;

[Serializable]
public class Protip
{
	public string name;

	public string text;

	public Protip(string myName, string myText)
	{
		name = myName;
		text = myText;
	}

	/// <summary>
	/// Virtual, so subclasses may replace it; here it returns true for any name, including null,
	/// because every branch reaches the same return.
	/// </summary>
	public virtual bool CheckAvailability()
	{
		string text = name;
		if (text == "Superbomb")
		{
		}
		else
		{
			if (!(text == "Forbidden Technique") && !(text == "Early Advice") && !(text == "Hidden Strength") && !(text == "Pain-Point Averted") && !(text == "Max Points") && !(text == "Five Flavors") && !(text == "Golden Boxes") && !(text == "The B-Sides"))
			{
			}
		}
		return true;
	}
}
