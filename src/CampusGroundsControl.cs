using System;
using UnityEngine;

/// <summary>
/// On the GodControl object: lays the campus around the level's ground tile, a square of campus
/// tiles campusRadius tiles out on each side of the centre, each a random tile of campusTiles
/// turned a random quarter (their CampusTileControl then spawns the doodads).
/// </summary>
[Serializable]
public class CampusGroundsControl : MonoBehaviour
{
	public GameObject[] campusTiles;

	public float tileSize;

	public int campusRadius;

	public virtual void SpawnCampus(Transform parent, Vector3 center)
	{
		int x;
		int z;
		Transform tile;
		for (x = -campusRadius; x <= campusRadius; x++)
		{
			for (z = -campusRadius; z <= campusRadius; z++)
			{
				// The centre is the level's own ground tile.
				if (x == 0 && z == 0)
				{
					continue;
				}
				tile = ((GameObject)Instantiate(campusTiles[UnityEngine.Random.Range(0, campusTiles.Length)], center + new Vector3(x * tileSize, 0f, z * tileSize), Quaternion.Euler(-90f, UnityEngine.Random.Range(0, 4) * 90, 0f))).transform;
				tile.parent = parent;
			}
		}
	}
}
