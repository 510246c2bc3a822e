/*
 * On Awake, tilts each window by a random angle on each axis, within plus or minus the current
 * building's windowJitter, or a random 0 to 4 degrees when there is no building.
 */
using UnityEngine;

[System.Serializable]
public class ExteriorWallControl : MonoBehaviour {
	public Transform[] windows;
	public float jitterStrength;

	public ExteriorWallControl () {}
		
	public void Awake () {
		if (LevelControl.cBuilding != null) {
			jitterStrength = LevelControl.cBuilding.windowJitter;
		} else {
			jitterStrength = Random.Range(0f,4f);
		}
	
		for (int i=0; i<windows.Length; i++) {
			windows[i].localEulerAngles += new Vector3(Random.Range(-jitterStrength,jitterStrength),Random.Range(-jitterStrength,jitterStrength),Random.Range(-jitterStrength,jitterStrength));
		}
	
	}
}
