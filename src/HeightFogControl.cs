/*
 * Gives the fog child a world height of fogHeight by dividing out this object's y scale, then puts
 * its centre at local y -0.5 and raises it by half that world height. For example, a parent y
 * scale of 4 with fogHeight 2 gives a local y scale of 0.5.
 */
using UnityEngine;

[System.Serializable]
public class HeightFogControl : MonoBehaviour {
	public Transform myFog;
	public float fogHeight;

	public HeightFogControl () {}

	public void Start () {
		float temp = (1f/transform.localScale.y)*fogHeight;
		Vector3 scale = myFog.localScale;
		scale.y = temp;
		myFog.localScale = scale;
		temp = -.5f;
		Vector3 localPos = myFog.localPosition;
		localPos.y = temp;
		myFog.localPosition = localPos;
		temp = myFog.position.y+myFog.localScale.y*transform.localScale.y/2;
		Vector3 pos = myFog.position;
		pos.y = temp;
		myFog.position = pos;
	}
}
