/*
 * Holds two flags on a doodad object; Start does nothing.
 */
using UnityEngine;

[System.Serializable]
public class DoodadControl : MonoBehaviour {
	public bool checkTile, smallDoodad;

	public DoodadControl () {}

	public void Start () {
	}
}
