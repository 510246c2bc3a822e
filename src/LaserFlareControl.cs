/*
 * Flickers the attached lens flare with a random brightness from 1 to 2 on every unpaused frame.
 */
using UnityEngine;

[System.Serializable]
public class LaserFlareControl : MonoBehaviour
{
    private LensFlare myFlare;

    public virtual void Start()
    {
        myFlare = (LensFlare)gameObject.GetComponent(typeof(LensFlare));
    }

    public virtual void Update()
    {
        if (!GodControl.paused)
            myFlare.brightness = Random.Range(1f, 2f);
    }
}
