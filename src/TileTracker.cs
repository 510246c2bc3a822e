using System;
using UnityEngine;

/// <summary>
/// Added to every obstacle, pickup and placed gadget box when it is spawned: the tiles it covers,
/// the points it is worth when stolen or smashed, and whether it is the story pedestal.
/// </summary>
[Serializable]
public class TileTracker : MonoBehaviour
{
	[NonSerialized]
	public Vector2[] tiles;

	[NonSerialized]
	public float value;

	[NonSerialized]
	public bool storyPedestal;
}
