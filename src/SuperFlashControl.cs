/*
 * A pooled flash effect that lives for one second. It starts from a per-enable reset in Update,
 * then either pins itself to one side of myTarget or stays at its starting point. It jitters,
 * flickers out, and is returned to ParticleGod's pool. It is frozen while the game is paused or
 * the player is teleporting.
 */
using UnityEngine;

[System.Serializable]
public class SuperFlashControl : MonoBehaviour
{
    public Transform myTarget;
    public int myDirection;

    private float timer;
    private Vector3 startPosition;
    bool oscillator;
    private bool doneLateEnable;

    public void OnEnable()
    {
        // Clearing the flag lets a pooled instance run its setup again each time it is reused.
        doneLateEnable = false;
    }

    public void LateEnable()
    {
        startPosition = transform.position;
        timer = 0;
        oscillator = false;
        // Re-shows the renderer, which the flicker may have hidden before the flash was pooled.
        renderer.enabled = true;
    }

    public void Update()
    {
        if (!doneLateEnable)
        {
            doneLateEnable = true;
            LateEnable();
        }

        float a;

        if (PlayerControl.teleporting == false && GodControl.paused == false)
        {
            timer += Time.deltaTime;
            a = 1 - timer;
            Vector2 offset = renderer.material.mainTextureOffset;
            offset.x = Random.value;
            renderer.material.mainTextureOffset = offset;
            if (myTarget != null)
            {
                // The flash sits half the target's x scale along its right axis, with the side
                // chosen by myDirection's sign: direction 1 and scale 4 place it 2 units to the
                // right.
                transform.position = myTarget.TransformPoint(Vector3.zero) + (float)myDirection * myTarget.right * myTarget.localScale.x / 2.0f;

                float trl = myTarget.localScale.x;

                Vector3 vs = transform.localScale;
                vs.x = trl;
                transform.localScale = vs;
            }
            else
                transform.position = startPosition;
            // Every other frame the flash is raised by 1 - timer, which shrinks to zero over the
            // first second.
            if (oscillator)
            {
                oscillator = false;
                transform.position += new Vector3(0, 1 * a, 0);
            }
            else
                oscillator = true;
            if (timer > 0.5f)
            {
                // The chance of hiding rises from 0 to 1 between 0.5 s and 1 s, so the flash
                // flickers out before it is released.
                a = (timer - 0.5f) / 0.5f;
                if (Random.value < a)
                    renderer.enabled = false;
                else
                    renderer.enabled = true;
            }
            // The prefab taken from PooledParticleControl tells ParticleGod which pool to return
            // the flash to.
            if (timer > 1)
                ParticleGod.Destroy(gameObject, ((PooledParticleControl)GetComponent(typeof(PooledParticleControl))).myPrefab);
        }
    }
}
