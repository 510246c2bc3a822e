/*
 * Briefly shows the object's renderer and light after it is enabled, then turns them off: Update
 * re-enables them every frame, and LateUpdate switches them off once timer reaches zero.
 */
using UnityEngine;

public class FlashKiller:MonoBehaviour {
	public int timer = 0;
	public bool hideFirstFrame = false;
	bool stalled = false;
	
	void OnEnable(){
		stalled = false;
		timer = 0;
		if(hideFirstFrame){
			if(renderer != null)
				renderer.enabled = false;
			if(light != null)
				light.enabled = false;
		} else {
			if(renderer != null)
				renderer.enabled = true;
			if(light != null)
				light.enabled = true;
		}
	}
	
	void Update(){
		if(hideFirstFrame)
			hideFirstFrame = false;
		else {
			if(renderer != null)
				renderer.enabled = true;
			if(light != null)
				light.enabled = true;
		}
	}
	
	void LateUpdate (){
		if(timer == 0){
			// Skips the first zero-timer LateUpdate so the components stay on through that frame.
			if(!stalled){
				stalled = true;
				return;
			} 
			if(renderer != null)
				renderer.enabled = false;
			if(light != null)
				light.enabled = false;
		} else
			timer--;
	}
	
}
