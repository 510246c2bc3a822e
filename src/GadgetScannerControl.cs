using System;
using UnityEngine;

/// <summary>
/// On gadget boxes and upgrade pickups. A scanned (activated) box shows what it holds: its
/// scanDisplay is shown while activated and hidden otherwise.
/// </summary>
[Serializable]
public class GadgetScannerControl : MonoBehaviour
{
	public GameObject scanDisplay;

	[NonSerialized]
	public bool activated;

	public virtual void Update()
	{
		if (scanDisplay.activeSelf != activated)
		{
			scanDisplay.SetActive(activated);
		}
	}
}
