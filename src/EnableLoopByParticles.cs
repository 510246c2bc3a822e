/*
 * Mutes an audio source while a particle system's emission rate is zero and restores the volume
 * recorded in Start otherwise, so the loop is heard only while particles emit.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class EnableLoopByParticles : MonoBehaviour
{
    public AudioSource myAudioSource;
    public ParticleSystem myParticleSystem;
    private float startingVolume;

    public virtual void Start()
    {
        startingVolume = myAudioSource.volume;
    }

    public virtual void Update()
    {
        if (myParticleSystem.emissionRate == 0)
        {
            myAudioSource.volume = 0;
        }
        else
        {
            myAudioSource.volume = startingVolume;
        }
    }

    public virtual void Main()
    {
    }
}
