using UnityEngine;
using System;

[Serializable]
public class RebinderControl : MonoBehaviour {
	
	//Text elements
	public blindGUIText titleDisplay;
	public blindGUIText primaryDisplay;
	public blindGUIText secondaryDisplay;
	
	//Action buttons
	public blindGUIButton primaryButton;
	public blindGUIButton secondaryButton;
	
	//The control to edit
	public string myControl;
	
	//The displayed title of the control
	public string myTitle;
	
	//The control index of the rebinder
	public int myIndex;
	
	[HideInInspector]
	public AudioSource buttonClickSound;
	
	//True if the player is editing a control
	private bool inputScanning;
	
	//True if this element should fade out and destroy itself
	private bool deleteMe;
	
	private float myDeltaTime;

	// Use this for initialization
	public virtual void Start () {
		
		// Stacks rebinders 60 units apart by index, starting at -40.
		titleDisplay.m_offset.y = -40 + 60 * myIndex;
		titleDisplay.m_text = myTitle;
		
		primaryButton.m_buttonClickDelegate = RebindKey;
		secondaryButton.m_buttonClickDelegate = RebindKey;
		
		primaryDisplay.m_text = cInput.GetText(myControl, 1);
		secondaryDisplay.m_text = cInput.GetText(myControl, 2);
	}
	
	public virtual void RebindKey (blindGUIButton sender)
	{
		//Play sound
		buttonClickSound.pitch = 1.75f;
		buttonClickSound.PlayOneShot(buttonClickSound.clip, AudioOptionsControl.soundsVolume);
		
		//Scan for keys
		if (!inputScanning && !cInput.scanning)
		{
			if (sender == primaryButton)
			{
				cInput.ChangeKey(myControl, 1, false, true, false, false, true);
			}
			else if (sender == secondaryButton)
			{
				cInput.ChangeKey(myControl, 2, false, false, true, true, false);
			}
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {
		
		//Used to skip input updating when loading or closing a single window
		if (cInput.scanning) inputScanning = true;
		// Stays in the scanning state until every mouse button is released, so the click that
		// ended a scan does not also press a button.
		if (inputScanning && !cInput.scanning && !Input.GetKey(KeyCode.Mouse0) && !Input.GetKey(KeyCode.Mouse1) && !Input.GetKey(KeyCode.Mouse2)) inputScanning = false;

		//Scale timing to in-game timing
		if (Application.loadedLevelName == "game")
		{
			myDeltaTime = GodControl.realDeltaTime;
		}
		else if (Application.loadedLevelName == "ending")
		{
			myDeltaTime = EndingCutsceneControl.realDeltaTime;
		}
		else
		{
			myDeltaTime = Time.deltaTime;
		}

		primaryDisplay.m_text = cInput.GetText(myControl, 1);
		secondaryDisplay.m_text = cInput.GetText(myControl, 2);

		//If the window needs to close
		if (OptionsMenuControl.controlsPage == -1)
		{
			deleteMe = true;
		}

		//Fade out the elements
		if (deleteMe)
		{
			// Only the title alpha is faded and checked; the object is destroyed once it reaches
			// zero.
			if (titleDisplay.m_alpha > 0)
			{
				titleDisplay.m_alpha -= myDeltaTime * 2f;
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}
	
	public virtual void Main () {}
}
