using System;
using UnityEngine;

/// <summary>
/// Turns off shadow casting on every renderer of this object and its children.
/// </summary>
[Serializable]
public class NoCastShadows : MonoBehaviour
{
	public virtual void Start()
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].castShadows = false;
		}
	}
}
