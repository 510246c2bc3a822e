/*
 * Keeps its particles hidden for the first frame, then on the second Update destroys the object if
 * the level is no longer playing, otherwise shows the particles.
 */
using System;

using UnityEngine;



[Serializable]

public class MashyEffectControl : MonoBehaviour
{
	private int spawnFrame;

	public virtual void Start()
	{
		base.particleSystem.renderer.enabled = false;
	}

	public virtual void Update()
	{
		if (spawnFrame == 0)
		{
			spawnFrame++;
		}
		else if (spawnFrame == 1)
		{
			if (GodControl.levelStatus != "playing")
			{
				UnityEngine.Object.Destroy(this.gameObject);
				return;
			}
			spawnFrame++;
			base.particleSystem.renderer.enabled = true;
		}
	}

	public virtual void Main()
	{
	}
}
