using System;
using UnityEngine;

/// <summary>
/// The three wallpaper colours picked with the level palette (0: offset hue, 1: base, 2: other
/// offset).
/// </summary>
[Serializable]
public class WallpaperControl : MonoBehaviour
{
	[NonSerialized]
	public static Color[] wallpaperColors = new Color[3];
}
