using System;
using UnityEngine;

/// <summary>
/// Spawns one object on demand, as set up in its fields: method "create2d" makes a flat object
/// named after the texture given in prefab; any other method instantiates the prefab loaded
/// from Resources. The object is placed at position, rotation and scale, under the object named
/// parent (made if the scene has none).
/// </summary>
[Serializable]
public class SpawnPrefab : MonoBehaviour
{
	public string method;
	public string parent;
	public string prefab;
	public Vector3 position;
	public Quaternion rotation;
	public Vector3 scale;

	public virtual void SpawnNow()
	{
		GameObject spawned;
		if (method == "create2d")
		{
			spawned = new GameObject();
			spawned.name = prefab;
			spawned.transform.position = position;
			spawned.transform.rotation = rotation;
		}
		else
		{
			spawned = (GameObject) Instantiate(Resources.Load(prefab), position, rotation);
		}
		spawned.transform.localScale = scale;
		GameObject parentObject = GameObject.Find(parent);
		if (parentObject == null)
		{
			parentObject = new GameObject();
			parentObject.name = parent;
		}
		spawned.transform.parent = parentObject.transform;
	}
}
