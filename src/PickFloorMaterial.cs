/*
 * Gives this object's renderer a new bump-mapped specular material, then picks one random floor
 * texture and its matching normal map from the object tagged "God". The choice is limited to six
 * indices tied to the static furniture set. Both arrays are read with the same index, so their
 * entries must stay paired.
 */
using System;
using UnityEngine;

[Serializable]
public class PickFloorMaterial : MonoBehaviour
{
	public void Start()
	{
		if (renderer != null)
		{
			renderer.material = new Material(Shader.Find("Bumped Specular"));
			GodControl godControl = (GodControl)GameObject.FindWithTag("God").GetComponent(typeof(GodControl));
			int[] set1Floors = new int[]
			{
				0,
				1,
				6,
				7,
				10,
				11
			};
			int[] set2Floors = new int[]
			{
				2,
				3,
				4,
				5,
				8,
				9
			};
			int[] set3Floors = new int[]
			{
				12,
				13,
				14,
				15,
				16,
				17
			};
			int floorIndex = 0;
			// If the furniture set is not 1, 2 or 3, floorIndex stays 0 and the first texture is
			// used.
			if (GodControl.furnitureSet == 1)
			{
				// Random.Range with int bounds excludes the upper bound, so each of the six
				// entries can be picked.
				floorIndex = set1Floors[UnityEngine.Random.Range(0, set1Floors.Length)];
			}
			else if (GodControl.furnitureSet == 2)
			{
				floorIndex = set2Floors[UnityEngine.Random.Range(0, set2Floors.Length)];
			}
			else if (GodControl.furnitureSet == 3)
			{
				floorIndex = set3Floors[UnityEngine.Random.Range(0, set3Floors.Length)];
			}
			renderer.material.mainTexture = godControl.floorTextures[floorIndex];
			renderer.material.SetTexture("_BumpMap",godControl.floorNormals[floorIndex]);
		}
	}

	public PickFloorMaterial() {}
}
