/*
 * Returns its object to the ParticleGod pool about a sixtieth of a second of real time after being
 * enabled, using the prefab recorded on its PooledParticleControl.
 */
using UnityEngine;

[System.Serializable]
public class LoSIndicatorControl : MonoBehaviour
{
    public Material losIndicatorMaterial;
    public float scrollSpeed;
    private float counter;

    public virtual void OnEnable()
    {
        counter = Time.realtimeSinceStartup;
    }

    public virtual void Update()
    {
        if (Time.realtimeSinceStartup > counter + 1.0f / 60f)
            ParticleGod.Destroy(gameObject, ((PooledParticleControl)GetComponent(typeof(PooledParticleControl))).myPrefab);
    }
}
