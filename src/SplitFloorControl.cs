using System;
using UnityEngine;

/// <summary>
/// On the split-floor prefab laid under a wall tile: its corner panels, which the level build
/// hands out to the floor containers of the neighbouring rooms.
/// </summary>
[Serializable]
public class SplitFloorControl : MonoBehaviour
{
	public Transform[] floorPanels;
}
