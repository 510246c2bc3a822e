/*
 * Holds a named option with value and title arrays, and a current selection starting at zero.
 */
using UnityEngine;
using System;

[System.Serializable]
public class VideoOption {
	public String name;
	public int[] values;
	public String[] titles;
	public int currentValue;
	public VideoOption(String optionName, int[] optionValues, String[] optionTitles) {
		name=optionName;
		values=optionValues;
		titles=optionTitles;
		currentValue=0;
	}
}
