/*
 * Draws a flickering, jittered line from this object toward targetOffset, then fades and destroys
 * itself. Each frame while time runs, it follows transform1 and, when transform2 is also set, aims
 * at transform2 with the far end at world height 1. Energy drains at 1.5 per second unless
 * PlayerControl.freebieTeleport is set, and its last 0.75 drives width and visibility.
 */
using UnityEngine;

[System.Serializable]
public class LineConnectorControl : MonoBehaviour
{
    public LineRenderer myRenderer;
    public int numberOfPoints;
    public float startingEnergy;
    public float jitter;
    public Vector3 targetOffset;
    public Transform transform1;
    public Transform transform2;
    private bool started;
    private float energy;

    public virtual void Start()
    {
        started = false;
        energy = startingEnergy;
        myRenderer.SetVertexCount(numberOfPoints);
    }

    public virtual void Update()
    {
        if (Time.timeScale != 0f)
        {
            started = true;
            if ((transform1 != null) && (transform2 != null))
            {
                this.transform.position = transform1.position;
                targetOffset = transform2.position - this.transform.position;
                targetOffset.y = 1 - this.transform.position.y;
            }
            else if ((transform1 != null))
            {
                // With only transform1 set, the offset shrinks by the distance the anchor moved,
                // so the far end stays fixed in world space.
                targetOffset -= transform1.position - this.transform.position;
                this.transform.position = transform1.position;
            }
            if (!PlayerControl.freebieTeleport)
                energy -= Time.deltaTime * 1.5f;
            int i;
            float jitterScale;
            Vector3 localPos;
            float fade;
            for (i = 0; i < numberOfPoints; i += 1)
            {
                // Points split targetOffset evenly. Jitter is zero at both ends and peaks in the
                // middle; with 5 points the jitter scales are 0, 0.5, 1, 0.5 and 0.
                localPos = Vector3.Lerp(Vector3.zero, targetOffset, ((float)i + 0f) / (numberOfPoints - 1));
                jitterScale = 1 - Mathf.Abs(i - (numberOfPoints - 1) / (float)2) / ((numberOfPoints - 1) / (float)2);
                myRenderer.SetPosition(i, localPos + Random.insideUnitSphere * jitter * jitterScale);
            }
            // fade is energy/0.75, clamped and smoothed. Energy 0.375 gives fade 0.5, which means
            // half width and a line shown on about half of frames.
            fade = energy / 0.75f;
            if (fade > 1)
                fade = 1;
            if (fade < 0)
                fade = 0;
            fade = 3 * fade * fade - 2 * fade * fade * fade;
            myRenderer.SetWidth(0.1f * fade, 0.02f * fade);
            if (Random.value < fade)
                myRenderer.enabled = true;
            else
                myRenderer.enabled = false;
            if (energy < 0)
                Destroy(gameObject);
        }
    }
}
