using System;
using UnityEngine;

/// <summary>
/// A pad of the sequence objective. mode "red" marks the pad to step on next, "off" a pad already
/// stepped on; any other mode is a pad still waiting. The pad's materials and lights show the mode.
/// </summary>
[Serializable]
public class SequencePadControl : MonoBehaviour
{
	public string mode = "on";

	private string shownMode;

	public virtual void Update()
	{
		if (mode == shownMode)
		{
			return;
		}
		shownMode = mode;
		Color color = Color.white;
		if (mode == "red")
		{
			color = Color.red;
		}
		else if (mode == "off")
		{
			color = Color.gray;
		}
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].material.color = color;
		}
		Light[] lights = GetComponentsInChildren<Light>();
		for (int i = 0; i < lights.Length; i++)
		{
			lights[i].color = color;
			lights[i].enabled = mode != "off";
		}
	}
}
