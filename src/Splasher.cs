using System;
using UnityEngine;

/// <summary>
/// The splash card that covers the level while it is set up. status runs "started" (set by
/// GodControl), "fadedin" once faded in, "fadingout" (set by GodControl, or by the card itself
/// after holdTime), and "ended" once faded out. firstSplash stays true until the first scene
/// with a splash card closes.
/// </summary>
[Serializable]
public class Splasher : MonoBehaviour
{
	[NonSerialized]
	public static string status = "";

	[NonSerialized]
	public static bool firstSplash = true;

	public float fadeTime = 0.5f;
	public float holdTime = 2f;

	private float alpha;
	private float heldTime;

	public virtual void Update()
	{
		if (status == "started")
		{
			alpha += Time.deltaTime / fadeTime;
			if (alpha >= 1)
			{
				alpha = 1;
				heldTime = 0;
				status = "fadedin";
			}
		}
		else if (status == "fadedin")
		{
			heldTime += Time.deltaTime;
			if (heldTime >= holdTime)
			{
				status = "fadingout";
			}
		}
		else if (status == "fadingout")
		{
			alpha -= Time.deltaTime / fadeTime;
			if (alpha <= 0)
			{
				alpha = 0;
				status = "ended";
			}
		}
	}

	public virtual void OnDestroy()
	{
		firstSplash = false;
	}
}
