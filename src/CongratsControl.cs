/*
 * Requests the menu transition when any key is pressed.
 */
using UnityEngine;

[System.Serializable]public class CongratsControl : MonoBehaviour {

	public blindGUIText congratsText;
	
	public void Start () {
	
	}
	
	public void Update () {
	
		if (Input.anyKeyDown) {
		
			// Presses made while a fade is still visible are ignored, not queued.
			if (TransitionControl.transitionAlpha <= 0) {
				
				TransitionControl.transitionAction = "menu";
				
			}
		
		}
	
	}
	
	public void Main () {
	
	}
	
}
