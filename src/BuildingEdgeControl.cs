using System;
using UnityEngine;

/// <summary>
/// On a building edge (the facades along one side of the floor) and on the ceiling containers.
/// The plane through myPosition with myNormal pointing into the building splits inside from
/// outside: while the main camera is on the outside, the renderers use fadeMaterial so the floor
/// can be seen through them, otherwise solidMaterial.
/// </summary>
[Serializable]
public class BuildingEdgeControl : MonoBehaviour
{
	[NonSerialized]
	public Material solidMaterial;

	[NonSerialized]
	public Material fadeMaterial;

	[NonSerialized]
	public Vector3 myNormal;

	[NonSerialized]
	public Vector3 myPosition;

	private bool faded;

	public virtual void Start()
	{
		faded = !IsFaded();
	}

	public virtual void Update()
	{
		if (IsFaded() == faded)
		{
			return;
		}
		faded = !faded;
		// Renderers are looked up on each change, since the children are combined after the
		// component is added.
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].material = faded ? fadeMaterial : solidMaterial;
		}
	}

	public virtual bool IsFaded()
	{
		if (Camera.main == null)
		{
			return false;
		}
		return Vector3.Dot(Camera.main.transform.position - myPosition, myNormal) < 0f;
	}
}
