using System;
using UnityEngine;

/// <summary>
/// The pause switch on a tracked game's pizazz object; a new run starts with it off.
/// </summary>
[Serializable]
public class PauseController : MonoBehaviour
{
	public bool isOn;
}
