/*
 * Serializable settings for one displayed text line: its position, color, layout flags and effect
 * flags.
 */
using UnityEngine;

[System.Serializable]public class TextLine {

	public blindGUIText myDisplay;
	public string text;
	public float myPosition;
	public Color myColor;
	public bool centered;
	public bool ascii;
	
	public bool knockKnock;
	public bool ringRing;
	public bool bookShake;
	public bool endingMessage;
	
	public float introTimer;
	public bool shakeOscillator;

}
