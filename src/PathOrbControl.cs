/*
 * Stores Pathfinding.orbTicker at Start and destroys its object once that shared value changes.
 */
using UnityEngine;

[System.Serializable]
public class PathOrbControl : MonoBehaviour {
	public bool ticker;

	public PathOrbControl () {}

	public void Start () {
		ticker = Pathfinding.orbTicker;
	}
	
	public void Update () {
		if (ticker != Pathfinding.orbTicker) Destroy(gameObject);
	}
}
