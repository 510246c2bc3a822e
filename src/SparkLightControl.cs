/*
 * Drives a light's intensity and a spark system's emission rate from one animation curve on a
 * seven-times-slowed clock. The light is kept off whenever the "lighting" video option is below 3.
 */
using System;
using UnityEngine;

[Serializable]
public class SparkLightControl : MonoBehaviour
{
	public Light myLight;

	public ParticleSystem mySparks;

	public AnimationCurve lightCurve;

	private float timer;

	public void Start()
	{
		if (VideoOptionsControl.GetValue("lighting") < 3)
		{
			myLight.enabled = false;
		}
	}

	public void Update()
	{
		// Checked every frame, so a change to the option takes effect at once.
		if (VideoOptionsControl.GetValue("lighting") < 3)
		{
			myLight.enabled = false;
		}
		else
		{
			myLight.enabled = true;
		}
		timer += Time.deltaTime / 7f;
		myLight.intensity = lightCurve.Evaluate(timer);
		// A curve value of 1 gives 60 particles per second.
		mySparks.emissionRate = lightCurve.Evaluate(timer) * 60f;
	}

	public SparkLightControl() {}
}
