/*
 * Shows the assigned renderer only while PlayerControl.teleporting is set; it is hidden at start
 * and checked every frame.
 */
using UnityEngine;

[System.Serializable]
public class LaserTeleportControl : MonoBehaviour
{
    public Renderer myTeleportPlane;

    public virtual void Start()
    {
        myTeleportPlane.enabled = false;
    }

    public virtual void Update()
    {
        myTeleportPlane.enabled = PlayerControl.teleporting;
    }
}
