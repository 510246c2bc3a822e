/*
 * Runs a gate that calls PlayerControl.RemoveInventory when the player's head crosses it. On
 * ending level 3, Start turns off the beams, lights and top graphic, and Update then does nothing
 * because it keys off the first beam's renderer. Otherwise, once GodControl stops initializing,
 * each frame scrolls the beam texture, flickers its alpha and emits a flash when doFlash is set.
 * Once the head's x passes the gate's x, it bursts particles, shakes the camera, turns the visuals
 * off and plays the bang, and turning off the first beam keeps this from repeating.
 */
using UnityEngine;
using System;

[Serializable]
public class EndingGateControl : MonoBehaviour
{
	public ParticleSystem[] itemBlockedEffects;
	public Renderer[] beamGraphics;
	public Renderer topGraphic;
	public Light[] lights;
	public AudioSource bangSound;
	[NonSerialized]
	public static bool doFlash = false;
	
	public virtual void Start()
	{
		int i = 0;
		doFlash = false;
		if (GodControl.endingLevel == 3)
		{
			i = 0;
			for (; i < beamGraphics.Length; i++)
			{
				beamGraphics[i].enabled = false;
			}
			i = 0;
			for (; i < lights.Length; i++)
			{
				lights[i].enabled = false;
			}
			topGraphic.enabled = false;
		}
	}
	
	public virtual void Update()
	{
		if (!GodControl.initializing)
		{
			int i = 0;
			if (beamGraphics[0].enabled)
			{
				Color tint = new UnityEngine.Color(0, 0, 0, 0);
				Vector2 offset = beamGraphics[0].material.mainTextureOffset;
				offset.y = beamGraphics[0].material.mainTextureOffset.y + UnityEngine.Random.Range(0.5f, 1.5f) * Time.deltaTime;
				beamGraphics[0].material.mainTextureOffset = offset;
				// The alpha flicker stops while GodControl.paused is set, but the texture keeps
				// scrolling.
				if (!GodControl.paused)
				{
					tint = beamGraphics[0].material.GetColor("_TintColor");
					tint.a = UnityEngine.Random.Range(0.5f, 1f);
					beamGraphics[0].material.SetColor("_TintColor", tint);
				}
				if (doFlash)
				{
					i = 0;
					for (; i < itemBlockedEffects.Length; i++)
					{
						itemBlockedEffects[i].Emit(50);
						// Setting the emission rate to 0 leaves only the one-off burst.
						itemBlockedEffects[i].emissionRate = 0f;
					}
					CameraControl.shake += 1.5f;
					doFlash = false;
				}
				if (!(PlayerControl.headLocation.position.x <= transform.position.x))
				{
					itemBlockedEffects[0].transform.position = PlayerControl.headLocation.position;
					itemBlockedEffects[0].Emit(250);
					itemBlockedEffects[0].emissionRate = 0f;
					CameraControl.shake += 10f;
					i = 0;
					for (; i < beamGraphics.Length; i++)
					{
						beamGraphics[i].enabled = false;
					}
					i = 0;
					for (; i < lights.Length; i++)
					{
						lights[i].enabled = false;
					}
					topGraphic.enabled = false;
					PlayerControl.RemoveInventory();
					bangSound.Play();
				}
			}
		}
	}
	
	public virtual void Main()
	{
	}
	
	public EndingGateControl()
	{
	}
}
