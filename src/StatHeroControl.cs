using System;
using UnityEngine;

/// <summary>
/// Sits on the scene's "staticHeroName" and holds the items the hero starts with. GodControl
/// copies them into GodControl.staticItems and then clears them.
/// </summary>
[Serializable]
public class StatHeroControl : MonoBehaviour
{
	public string[] items = new string[0];
}
