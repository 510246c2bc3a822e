using System;
using UnityEngine;

/// <summary>
/// Sits beside GodControl. Once GodControl.AwakeCoroutine has the splash up, the palette tinted
/// and the containers made, Generate starts the level build (GodControl's LevelBuildRoutine, which
/// runs BuildLevel) on that GodControl.
/// </summary>
[Serializable]
public class PreassetizeGod : MonoBehaviour
{
	public virtual void Generate()
	{
		GodControl god = (GodControl) GetComponent(typeof(GodControl));
		god.StartCoroutine(new GodControl.LevelBuildRoutine(god).GetEnumerator());
	}
}
