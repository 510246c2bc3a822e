/*
 * Turns a floating tooltip toward the main camera and applies its alpha to the text, symbol and
 * outline materials. Other code sets alpha; Update clamps it to 0–1 and rewrites material colours
 * only when it changed since the last frame.
 */
using System;
using UnityEngine;

[Serializable]
public class TooltipTextControl : MonoBehaviour
{
	public TextMesh myText;

	public Renderer myOutline;

	public Material textMaterial;

	public Material outlineMaterial;

	public Material symbolMaterial;

	public float turnSmooth;

	[HideInInspector]
	public float alpha;

	private float oldAlpha;

	[HideInInspector]
	public bool containsSymbol;

	public TooltipTextControl()
	{
	}

	public new virtual void OnEnable()
	{
		alpha = 0f;
		oldAlpha = 0f;
	}

	public new virtual void Start()
	{
		// A render queue of 10000 makes these materials draw after lower-queued geometry.
		textMaterial.renderQueue = 10000;
		symbolMaterial.renderQueue = 10000;
		outlineMaterial.renderQueue = 10000;
	}

	public new virtual void Update()
	{
		if (GodControl.initializing)
		{
			return;
		}
		if (Camera.main != null)
		{
			// Each frame, rotates by a turnSmooth·deltaTime fraction toward facing along the
			// camera-to-tooltip direction.
			base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.LookRotation(base.transform.position - Camera.main.transform.position), turnSmooth * Time.deltaTime);
		}
		alpha = Mathf.Clamp01(alpha);
		if (oldAlpha != alpha)
		{
			Color color = myText.renderer.material.color;
			color.a = alpha;
			myText.renderer.material.color = color;
			Color symbolColor = myText.renderer.materials[1].color;
			// The text renderer's second material holds the symbol, which stays hidden unless
			// containsSymbol is set.
			if (!containsSymbol)
			{
				symbolColor.a = 0f;
			}
			else
			{
				symbolColor.a = alpha;
			}
			myText.renderer.materials[1].color = symbolColor;
			Color outlineColor = myOutline.renderer.material.color;
			outlineColor.a = alpha;
			myOutline.renderer.material.color = outlineColor;
		}
		oldAlpha = alpha;
	}

	public new virtual void Main()
	{
	}
}
