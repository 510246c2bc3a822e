/*
 * Animates a flickering bulb flash that resets each time it is enabled. On the first LateUpdate it
 * shows at a fixed size. After that it jitters its size and mirroring and fades its tint to black
 * until it hides itself.
 */
using System;
using UnityEngine;

[Serializable]
public class OvenBulbControl : MonoBehaviour
{
	private int counter;

	private Color startTint;

	private bool hasStartTint;

	public OvenBulbControl()
	{
	}

	public virtual void OnEnable()
	{
		counter = 0;
		// The original tint is captured on the first enable only, so later re-enables restore it
		// after a previous fade.
		if (!hasStartTint)
		{
			startTint = renderer.material.GetColor("_TintColor");
			hasStartTint = true;
		}
		renderer.material.SetColor("_TintColor", startTint);
		renderer.enabled = true;
	}

	public virtual void LateUpdate()
	{
		Vector3 scale;
		if (counter == 0)
		{
			scale = transform.localScale;
			scale.y = 120f;
			transform.localScale = scale;
		}
		else
		{
			float y = UnityEngine.Random.Range(50f, 150f);
			scale = transform.localScale;
			scale.y = y;
			transform.localScale = scale;
		}
		scale = transform.localScale;
		// z copies y so the flash stays proportional. The random sign flips below mirror it for
		// variety.
		scale.z = scale.y;
		transform.localScale = scale;
		if (!(UnityEngine.Random.value >= 0.5f))
		{
			scale = transform.localScale;
			scale.y = -scale.y;
			transform.localScale = scale;
		}
		if (!(UnityEngine.Random.value >= 0.5f))
		{
			scale = transform.localScale;
			scale.z = -scale.z;
			transform.localScale = scale;
		}
		if (counter > 0)
		{
			// The fade runs from the second frame on. At 60 fps each frame keeps about two thirds
			// of the colour, so a red of 1 drops below 0.05 after about eight frames. The renderer
			// is then disabled.
			renderer.material.SetColor("_TintColor", Color.Lerp(renderer.material.GetColor("_TintColor"), Color.black, 20f * Time.deltaTime));
			if (!(renderer.material.GetColor("_TintColor").r >= 0.05f))
			{
				renderer.enabled = false;
			}
		}
		counter++;
	}

	public virtual void Main()
	{
	}
}
