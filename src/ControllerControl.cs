/*
 * Sets up the game's cInput key bindings and loads mouse sensitivity once per run. The static
 * doneSetup flag means only the first Start call among all instances does the work, and later
 * instances leave bindings and sensitivity untouched.
 */
using UnityEngine;

public class ControllerControl:MonoBehaviour {
	public static float mouseSensitivity;
	public static bool doneSetup;
	
	void Start (){
		if(!doneSetup){
			doneSetup = true;
			cInput.deadzone = 0.19f;
			cInput.ForbidKey(KeyCode.Alpha0);
			cInput.ForbidKey(KeyCode.Alpha1);
			cInput.ForbidKey(KeyCode.Alpha2);
			cInput.ForbidKey(KeyCode.Alpha3);
			cInput.ForbidKey(KeyCode.Alpha4);
			cInput.ForbidKey(KeyCode.Alpha5);
			cInput.ForbidKey(KeyCode.Alpha6);
			cInput.ForbidKey(KeyCode.Alpha7);
			cInput.ForbidKey(KeyCode.Alpha8);
			cInput.ForbidKey(KeyCode.Alpha9);
	
			cInput.SetKey("MoveLeft", "A");
			cInput.SetKey("MoveRight", "D");
			// Each SetAxis pairs two keys named just above, negative key first, so Horizontal
			// reads MoveLeft as negative and MoveRight as positive.
			cInput.SetAxis("Horizontal", "MoveLeft", "MoveRight", 5);
			cInput.SetKey("MoveUp", "W");
			cInput.SetKey("MoveDown", "S");
			cInput.SetAxis("Vertical", "MoveDown", "MoveUp", 5);
			cInput.SetKey("Steal", "Space");
			cInput.SetKey("Crouch", "LeftShift");
			cInput.SetKey("UseGadget", "Mouse0");
			cInput.SetKey("DropGadget", "F");
			cInput.SetKey("CameraLeft", "Z");
			cInput.SetKey("CameraRight", "C");
			cInput.SetAxis("Camera", "CameraLeft", "CameraRight");
			cInput.SetKey("Next Gadget", "E");
			cInput.SetKey("Previous Gadget", "Q");
			cInput.SetKey("Pause", "P");
			cInput.SetKey("Fullscreen", "M");
			
			// A stored setting wins; otherwise sensitivity falls back to 0.
			if(JSONPlayerPrefs.HasKey("Mouse Sensitivity"))
				mouseSensitivity = JSONPlayerPrefs.GetFloat("Mouse Sensitivity");
			else
				mouseSensitivity = 0;
		}
	}
	

}
