/*
 * Fills a campus tile with background props. Each child tagged "BG Doodad" is a marker: a prefab
 * from the doodads array is spawned at its position, parented to the tile, rotated by its rotation
 * type, scaled if allowed, and then the marker is destroyed. One to three doodad entries are drawn
 * per tile and handed out in turn across the markers. Afterwards a CombineChildren component is
 * added and this script removes itself, so the work runs only once.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BGDoodad {
	public GameObject prefab;
	public BGDoodadRotationType rotationType;
	public bool allowScaling;
}

[System.Serializable]
public class CampusTileControl : MonoBehaviour {
	public BGDoodad[] doodads;

	public CampusTileControl () {}

	public void Start () {
		Transform[] rawDoodadTransforms;
		List<Transform> doodadTransforms = new List<Transform>();
		rawDoodadTransforms = gameObject.GetComponentsInChildren<Transform>();
		for (int i=0; i<rawDoodadTransforms.Length; i++) {
			if (rawDoodadTransforms[i].CompareTag("BG Doodad")) doodadTransforms.Add(rawDoodadTransforms[i]);
		}
		// Integer Random.Range excludes its maximum, so count is 1 to 3; ind starts at a random
		// entry, so the cycle need not begin at the first one.
		int count = Random.Range(1,4);
		BGDoodad[] randomList = new BGDoodad[count];
		int ind = Random.Range(0,count);
		for (int i=0; i<randomList.Length; i++) {
			// Picks are made with replacement, so the same entry can fill several slots.
			randomList[i] = doodads[Random.Range(0,doodads.Length)];
		}

		// Drawn once per tile, so every scaled clone on it matches: x multiplies a clone's x and y
		// scale by 0.75 to 1.5, and y multiplies its z scale by 0.75 to 1.25.
		Vector2 scaleRange = new Vector2(Random.Range(0.75f,1.5f),Random.Range(0.75f,1.25f));
		bool successfulSpawn = true;		
		for (int i=0; i<doodadTransforms.Count; i++) {
			successfulSpawn = true;
			if (successfulSpawn) {
				GameObject myPrefab = randomList[ind].prefab;
				GameObject clone = (GameObject)Instantiate(myPrefab,doodadTransforms[i].position,Quaternion.identity);
				clone.transform.parent = transform;
				BGDoodadRotationType rotationType = randomList[ind].rotationType;
				if (rotationType == BGDoodadRotationType.AimAtCenter) {
					// Yaw in degrees from the tile position to the marker in the XZ plane, with z
					// negated; a marker 1 unit along +z gives atan2(-1,0), which is -90.
					float angle = Mathf.Atan2(-(doodadTransforms[i].position.z-transform.position.z),doodadTransforms[i].position.x-transform.position.x)*180/Mathf.PI;
					clone.transform.rotation = Quaternion.Euler(-90,angle,0);
				}
				else if (rotationType == BGDoodadRotationType.RandomCardinal) clone.transform.rotation = Quaternion.Euler(-90,Random.Range(0,4)*90,0);
				else if (rotationType == BGDoodadRotationType.RandomCardinalOrDiagonal) clone.transform.rotation = Quaternion.Euler(-90,Random.Range(0,8)*45,0);
				else if (rotationType == BGDoodadRotationType.Random) clone.transform.rotation = Quaternion.Euler(-90,Random.value*360,0);
				if (randomList[ind].allowScaling) {
					Vector3 scale = clone.transform.localScale;
					scale.x = scale.x * scaleRange.x;
					scale.y = scale.y * scaleRange.x;
					scale.z = scale.z * scaleRange.y;
					clone.transform.localScale = scale;
				}
				ind++;
				if (ind >= count) ind = 0;
			}
			DestroyImmediate(doodadTransforms[i].gameObject);
		}
		gameObject.AddComponent(typeof(CombineChildren));
		Destroy(this);
	}
}
