using System;
using UnityEngine;

/// <summary>
/// Sits on the scene's "Ad Toggler"; GodControl switches it off when a level starts.
/// </summary>
[Serializable]
public class DamageAdsToggler : MonoBehaviour
{
}
