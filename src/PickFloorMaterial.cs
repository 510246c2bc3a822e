using System;
using UnityEngine;

[Serializable]
public class PickFloorMaterial : MonoBehaviour
{
	public void Start()
	{
		// Only objects with a renderer get a floor; others keep their material untouched.
		if (renderer != null)
		{
			renderer.material = new Material(Shader.Find("Bumped Specular"));
			GodControl godControl = (GodControl)GameObject.FindWithTag("God").GetComponent(typeof(GodControl));
			int[] array = new int[]
			{
				0,
				1,
				6,
				7,
				10,
				11
			};
			int[] array2 = new int[]
			{
				2,
				3,
				4,
				5,
				8,
				9
			};
			int[] array3 = new int[]
			{
				12,
				13,
				14,
				15,
				16,
				17
			};
			// Any furniture set other than 1, 2 or 3 falls back to texture index 0, so
			// floorTextures and floorNormals need at least 18 entries and matching order.
			int num = 0;
			if (GodControl.furnitureSet == 1)
			{
				num = array[UnityEngine.Random.Range(0, array.Length)];
			}
			else if (GodControl.furnitureSet == 2)
			{
				num = array2[UnityEngine.Random.Range(0, array2.Length)];
			}
			else if (GodControl.furnitureSet == 3)
			{
				num = array3[UnityEngine.Random.Range(0, array3.Length)];
			}
			renderer.material.mainTexture = godControl.floorTextures[num];
			renderer.material.SetTexture("_BumpMap",godControl.floorNormals[num]);
		}
	}

	public PickFloorMaterial() {}
}
