/*
 * On Awake, gives the lines mesh filter a mesh chosen at random from lineMeshes.
 */
using UnityEngine;

[System.Serializable]
public class ParkingLotControl : MonoBehaviour {
	public MeshFilter myLines;
	public Mesh[] lineMeshes;

	public ParkingLotControl () {}
	
	public void Awake () {
		myLines.mesh = lineMeshes[Random.Range(0,lineMeshes.Length)];
	}
}
