using System;
using UnityEngine;

/// <summary>
/// A building edge at a corner pillar: the plane goes through the pillar itself, with myNormal
/// pointing back toward the building.
/// </summary>
[Serializable]
public class BuildingPillarControl : BuildingEdgeControl
{
	public override void Start()
	{
		myPosition = transform.position;
		base.Start();
	}
}
