/*
 * Keeps BossControl.playerInsideOven in step with whether a Player-tagged collider is inside this
 * trigger.
 */
using System;
using UnityEngine;

[Serializable]
public class OvenTriggerControl : MonoBehaviour
{
	public OvenTriggerControl()
	{
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			BossControl.playerInsideOven = true;
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
		{
			BossControl.playerInsideOven = false;
		}
	}

	public virtual void Main()
	{
	}
}
