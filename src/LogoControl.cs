using System;
using UnityEngine;

/// <summary>
/// Holds whether the run may be saved and quit from its first floor. GodControl sets it once the
/// first floor's palette is tinted; a level started while it is set stops before generation.
/// </summary>
[Serializable]
public class LogoControl : MonoBehaviour
{
	[NonSerialized]
	public static bool allowSaveAndQuit;
}
