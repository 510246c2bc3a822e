/*
 * Each time the object is enabled, gives its audio source a random pitch between minPitch and
 * maxPitch.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class RandomPitchControl : MonoBehaviour
{
    public AudioSource myAudioSource;
    public float minPitch;
    public float maxPitch;

    public virtual void OnEnable()
    {
        myAudioSource.pitch = UnityEngine.Random.Range(minPitch, maxPitch);
    }

    public virtual void Main()
    {
    }
}
