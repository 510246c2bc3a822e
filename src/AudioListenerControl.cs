/*
 * Each frame, copies the main camera's rotation onto this object and sets the global listener
 * volume: silent while paused, otherwise scaled by one minus the transition alpha, 0.5 and the
 * sounds option.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class AudioListenerControl : MonoBehaviour
{
    public AudioListener myAudioListener;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        if (UnityEngine.Camera.main != null)
        {
            transform.rotation = UnityEngine.Camera.main.transform.rotation;
        }

        if (GodControl.paused)
        {
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = Mathf.Clamp01(1 - TransitionControl.transitionAlpha) * 0.5f * AudioOptionsControl.soundsVolume;
        }
    }

    public virtual void Main()
    {
    }
}
