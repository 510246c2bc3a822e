using System;
using UnityEngine;

/// <summary>
/// The interface on a tracked game's stat object; its pizazz is put back at the origin when a
/// run starts.
/// </summary>
[Serializable]
public class UserInterfaceControl : MonoBehaviour
{
	public Component pizazz;
}
