/*
 * Makes the object flicker into view at random spots seven times over 1.5 seconds. Start picks
 * each pop's moment as a random fraction of that length. Update shows the object only on frames
 * where a pop fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MowerPopControl : MonoBehaviour
{
	private List<float> popTimes;

	private int numPops = 7;

	private float animLength = 1.5f;

	private float timer;

	public MowerPopControl()
	{
	}

	public virtual void Start()
	{
		int i = default(int);
		popTimes = new List<float>();
		i = 0;
		for (; i < numPops; i++)
		{
			popTimes.Add(UnityEngine.Random.value);
		}
	}

	public virtual void Update()
	{
		int i = default(int);
		timer += Time.deltaTime;
		// The object is hidden by default each frame and is shown again only if a pop fires below.
		renderer.enabled = false;
		i = 0;
		for (; i < popTimes.Count; i++)
		{
			// Pops with timer/1.5 past their fraction are removed. The index is stepped back so
			// the next entry is not skipped. If several fire in one frame, the last position wins.
			if (!(timer / animLength <= popTimes[i]))
			{
				popTimes.RemoveAt(i);
				i--;
				transform.localPosition = UnityEngine.Random.insideUnitSphere;
				renderer.enabled = true;
				CameraControl.shake += 2f;
			}
		}
	}

	public virtual void Main()
	{
	}
}
