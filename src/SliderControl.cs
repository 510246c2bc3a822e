/*
 * Holds references to a slider's title, value text, bar and handle for other code to set; it has
 * no behaviour of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class SliderControl : MonoBehaviour
{
	public blindGUIText titleDisplay;

	public blindGUIText valueDisplay;

	public blindGUITexturedContainer barDisplay;

	public blindGUIButton handle;

	public SliderControl()
	{
	}

	public new virtual void Main()
	{
	}
}
