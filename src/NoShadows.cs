using System;
using UnityEngine;

/// <summary>
/// Turns off shadow receiving on every renderer of this object and its children.
/// </summary>
[Serializable]
public class NoShadows : MonoBehaviour
{
	public virtual void Start()
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].receiveShadows = false;
		}
	}
}
