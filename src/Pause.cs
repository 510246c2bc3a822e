using System;
using UnityEngine;

/// <summary>
/// The pause screen, on the first child of the scene's "Pauser". A new run resets it: its
/// first-time hints count from 0 again and it sets itself up anew.
/// </summary>
[Serializable]
public class Pause : MonoBehaviour
{
	public int firstTimers;
	public bool initialized;
}
