using System;
using UnityEngine;

/// <summary>
/// Sits beside GodControl and keeps the story floor's pedestal choices: which pedestal holds the
/// story, and which holds the key.
/// </summary>
[Serializable]
public class SerializePermawalls : MonoBehaviour
{
	public int storyPedestalIndex;
	public int keyPedestalIndex;
}
