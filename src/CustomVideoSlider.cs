using System;
using UnityEngine;

[Serializable]
public class CustomVideoSlider {
	
	public string name;
		
	public float minValue;
		
	public float maxValue;

	public float currentValue;
	
	public bool percentage;
	
	public bool forceInteger;
	
	//Sliders have four display elements: the name display, the value display, the bar and the handle.
	public blindGUIText titleDisplay;
	public blindGUIText valueDisplay;
	public blindGUITexturedContainer barDisplay;
	public blindGUIButton handle;
	
	public SliderControl sliderScript;

	public bool roundToTenth;

	public bool multiplier;

	[System.NonSerialized] public SubMenuItem mySubItem;

	//Function for instantly importing slider display elements
	public virtual void Setup ()
	{
		if (mySubItem != null) sliderScript = (SliderControl)mySubItem.gameObject.GetComponent(typeof(SliderControl));
		titleDisplay = sliderScript.titleDisplay;
		valueDisplay = sliderScript.valueDisplay;
		barDisplay = sliderScript.barDisplay;
		handle = sliderScript.handle;
	}
}
