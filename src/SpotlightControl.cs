/*
 * A roaming spotlight hazard: it drifts between random points in the level, and when the player
 * stays inside its beam it locks onto the player's position, charges for two seconds, and then
 * fires. Setup is deferred to the first Update after GodControl.initializing clears, and
 * FixedUpdate does nothing until then. All instances share a static list, so a firing spotlight
 * can switch nearby ones into super mode, which makes them scroll faster, resize randomly, charge
 * faster and hit twice as hard. During the boss's final stage every spotlight fades out and
 * destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SpotlightControl : MonoBehaviour
{
    public float wanderPower;
    public float trackingPower;
    public float damping;
    public float trackingDamping;
    public float damagePerHit;
    public Renderer myRenderer;
    public Color attackColor;
    public Texture superTexture;
    public bool superMode;
    public Color lightColorMultiplier;
    public Light deferredLight;
    public AudioSource chargeSound;
    public AudioSource attackSound;

    private Transform hero;
    /// <summary>
    /// Minus one marks the idle wander state; any other value is the seconds left in a charge.
    /// </summary>
    private float attackTimer = -1;
    private Vector3 playerPosition;
    private Vector3 wanderPosition;
    private float wanderTimer;
    private bool hasHitPlayer;
    private float goalSize = 1.0f;
    /// <summary>
    /// Alpha of the material tint as authored, which the tint fades toward; attacks can only start
    /// once it has been reached.
    /// </summary>
    private float targetCutoff;
    private bool didLateStart;

    [System.NonSerialized]
    public static GameObject playerDamageEffect;
    [System.NonSerialized]
    public static GameObject flashEffect;
    [System.NonSerialized]
    public static List<SpotlightControl> allSpotlights;

    public void LateStart()
    {
        // The first spotlight to start creates the shared list and loads the shared effect
        // prefabs; later ones reuse them.
        if (allSpotlights == null)
            allSpotlights = new List<SpotlightControl>();
        allSpotlights.Add(this);

        if (playerDamageEffect == null)
        {
            playerDamageEffect = Resources.Load("Player Damage Sparks") as GameObject;
            flashEffect = Resources.Load("Spotlight Flash") as GameObject;
        }

        // Needs an object tagged Player to exist, otherwise .transform throws.
        hero = GameObject.FindWithTag("Player").transform;

        // Wander targets are random points on the XZ plane within the level's width and height,
        // with y fixed at 0.
        wanderPosition = new Vector3(Random.Range(0.0f, GodControl.levelWidth), 0.0f, Random.Range(0.0f, GodControl.levelHeight));
        wanderTimer = Random.Range(0.5f, 4.0f);

        // A random horizontal texture offset keeps spotlights from scrolling in step.
        Vector2 startOffset = myRenderer.material.mainTextureOffset;
        startOffset.x = Random.value;
        myRenderer.material.mainTextureOffset = startOffset;

        // The authored alpha becomes the fade target and the tint starts at alpha 0, so each
        // spotlight fades in and cannot attack until the fade is nearly done.
        Color startColor = myRenderer.material.GetColor("_TintColor");
        targetCutoff = startColor.a;
        myRenderer.material.SetColor("_TintColor", new Color(startColor.r, startColor.g, startColor.b, 0.0f));
    }

    public void Update()
    {
        if (!didLateStart)
        {
            if (!GodControl.initializing)
            {
                didLateStart = true;
                LateStart();
            }
        }
        else
        {
            if (VideoOptionsControl.maxLighting == false)
                deferredLight.enabled = false;
            else
                deferredLight.enabled = true;
        }
    }

    public void FixedUpdate()
    {
        if (!didLateStart) return;

        // Assigned only to zero the renderer's local y further down.
        int coll;
        bool spin = true;
        // Turning spin off makes the tint fade to zero, and the end of FixedUpdate destroys the
        // object once alpha drops below 0.01.
        if (GodControl.endingLevel == 2 && BossControl.currentStage == 3)
            spin = false;

        // Both branches start from the current material colour.
        Color newColor = myRenderer.material.GetColor("_TintColor");

        if (spin)
        {
            newColor.a = Mathf.Lerp(newColor.a, targetCutoff, 0.75f * Time.deltaTime);
        }
        else
            newColor.a = Mathf.Lerp(newColor.a, 0, 0.75f * Time.deltaTime);

        myRenderer.material.SetColor("_TintColor", newColor);

        if (!myRenderer.enabled)
            myRenderer.enabled = true;

        if (superMode == true)
        {
            // In the alpha version super mode is switched off at once, so converted spotlights
            // revert.
            if (AlphaVersionControl.alphaVersion == true)
                superMode = false;
            else
                myRenderer.material.mainTexture = superTexture;
        }

        float dist = 0;
        if (!PlayerControl.teleporting)
        {
            if (superMode == false)
                myRenderer.material.mainTextureOffset = new Vector2(myRenderer.material.mainTextureOffset.x - Time.deltaTime * 0.4f, myRenderer.material.mainTextureOffset.y);
            else
                myRenderer.material.mainTextureOffset = new Vector2(myRenderer.material.mainTextureOffset.x - Time.deltaTime * 0.7f, myRenderer.material.mainTextureOffset.y);

            if (superMode)
            {
                if (Random.value < 0.015f)
                    goalSize = Random.Range(0.8f, 1.5f);

                // x and z both follow x toward goalSize, so the beam stays round and y keeps its
                // scale.
                float newScale = Mathf.Lerp(transform.localScale.x, goalSize, 4.0f * Time.deltaTime);

                Vector3 ls = transform.localScale;
                ls.z = newScale;
                transform.localScale = ls;

                float xScale = newScale;

                Vector3 ls2 = transform.localScale;
                ls2.x = xScale;
                transform.localScale = ls2;
            }

            // Lerp clamps t, so scale 0.8 or less gives intensity 1, 1.5 or more gives 2.5, and
            // 1.15 gives 1.75.
            deferredLight.intensity = Mathf.Lerp(1.0f, 2.5f, (transform.localScale.x - 0.8f) / 0.7f);
            deferredLight.color = myRenderer.material.GetColor("_TintColor") * lightColorMultiplier * 1.5f;

            if (attackTimer == -1)
            {
                myRenderer.transform.localPosition = Vector3.zero;
                // While idle the tint is reset to mid grey, keeping alpha, which clears the colour
                // left by an attack.
                myRenderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, myRenderer.material.GetColor("_TintColor").a));

                wanderTimer -= Time.deltaTime;
                if (wanderTimer < 0.0f)
                {
                    wanderPosition = new Vector3(Random.Range(0.0f, GodControl.levelWidth), 0.0f, Random.Range(0.0f, GodControl.levelHeight));
                    wanderTimer = Random.Range(0.5f, 4.0f);
                }

                if (superMode == false)
                    rigidbody.velocity += (wanderPosition - transform.position) * wanderPower;
                else
                {
                    rigidbody.velocity += (wanderPosition - transform.position) * wanderPower * 1.6f;
                    myRenderer.transform.localPosition = (Random.insideUnitSphere * 0.045f);
                }

                // Only x and z are damped here; y velocity is not damped while wandering.
                float newRigidbodyX = rigidbody.velocity.x * damping;

                Vector3 rv = rigidbody.velocity;
                rv.x = newRigidbodyX;
                rigidbody.velocity = rv;

                float newRigidbodyZ = rigidbody.velocity.z * damping;

                Vector3 rv2 = rigidbody.velocity;
                rv2.z = newRigidbodyZ;
                rigidbody.velocity = rv2;

                dist = (transform.position - hero.position).magnitude;
                if (PlayerControl.spawned && PlayerControl.health > 0 && PlayerControl.invisibility == 0 && GodControl.levelStatus == "playing")
                {
                    // The beam radius is 2.1 times the x scale, so 2.1 units at scale 1.
                    if (dist < 2.1f * transform.localScale.x)
                    {
                        // Within 0.05 of the target alpha, so a spotlight still fading in cannot
                        // start a charge.
                        if (Mathf.Abs(myRenderer.material.GetColor("_TintColor").a - targetCutoff) < 0.05f)
                        {
                            attackTimer = 2.0f;
                            // The position is captured once, so the light homes in on where the
                            // player stood when the charge began, not where the player goes
                            // afterwards.
                            playerPosition = hero.position;
                            hasHitPlayer = true;

                            chargeSound.Play();
                        }
                    }
                }
            }
            else
            {
                rigidbody.velocity += (playerPosition - transform.position) * trackingPower;
                rigidbody.velocity *= trackingDamping;

                if (superMode == false)
                {
                    attackTimer -= Time.deltaTime;
                    // Shake grows as (1 - t/2)^2.5: zero at t = 2, about 0.18 at t = 1, and 1 at t
                    // = 0, scaled here by 0.15.
                    myRenderer.transform.localPosition = (Random.insideUnitSphere * Mathf.Pow(1 - attackTimer / 2.0f, 2.5f)) * 0.15f;
                }
                else
                {
                    // At 1.25 times the speed, a super charge lasts 2 / 1.25 = 1.6 seconds.
                    attackTimer -= Time.deltaTime * 1.25f;
                    myRenderer.transform.localPosition = (Random.insideUnitSphere * Mathf.Pow(1 - attackTimer / 2.0f, 2.5f)) * 0.25f;
                }

                coll = 0;

                Vector3 mlp = myRenderer.transform.localPosition;
                mlp.y = coll;
                myRenderer.transform.localPosition = mlp;

                if (superMode == true)
                    newColor = Color.Lerp(attackColor, Color.white, attackTimer / 2);
                else
                    newColor = Color.Lerp(attackColor, new Color(0.5f, 0.5f, 0.5f, 1), attackTimer / 2);

                newColor.a = myRenderer.material.GetColor("_TintColor").a;
                myRenderer.material.SetColor("_TintColor", newColor);

                if (attackTimer <= 0)
                {
                    // Distance is measured again at release, so a player who has left the beam
                    // during the charge takes no damage.
                    dist = (transform.position - hero.position).magnitude;

                    Transform flashTransform = ParticleGod.Instantiate(flashEffect, transform.position, Quaternion.Euler(-90.0f, 0.0f, 0.0f)).transform;

                    // The flash's x and y scale is 60 times the spotlight's x scale.
                    float yScale = transform.localScale.x * 60;

                    Vector3 ls4 = flashTransform.localScale;
                    ls4.y = yScale;
                    flashTransform.localScale = ls4;

                    float xScale2 = yScale;

                    Vector3 ls5 = flashTransform.localScale;
                    ls5.x = xScale2;
                    flashTransform.localScale = ls5;

                    attackSound.Play();

                    if (PlayerControl.spawned && PlayerControl.health > 0 && PlayerControl.invisibility == 0 && GodControl.levelStatus == "playing")
                    {
                        if (dist < 2.1f * transform.localScale.x)
                        {
                            ParticleGod.Instantiate(playerDamageEffect, hero.position + new Vector3(0, 1, 0), Quaternion.identity);

                            if (superMode == false)
                            {
                                // Damage is damagePerHit plus a random amount between -0.05 and
                                // 0.05; super mode doubles the base and the camera shake.
                                PlayerControl.health -= (damagePerHit + Random.Range(-0.05f, 0.05f));
                                CameraControl.shake += 5;
                            }
                            else
                            {
                                PlayerControl.health -= (damagePerHit * 2 + Random.Range(-0.05f, 0.05f));
                                CameraControl.shake += 10f;
                            }
                        }
                    }

                    // Destroyed spotlights compare equal to null in Unity and are pruned here; i--
                    // keeps the entry that moved into slot i from being skipped.
                    for (int i = 0; i < allSpotlights.Count; i++)
                    {
                        if (allSpotlights[i] != null)
                        {
                            if (allSpotlights[i] != this)
                            {
                                dist = (allSpotlights[i].transform.position - transform.position).magnitude;
                                // Two lights interact when the distance between them is under 2.1
                                // times the sum of their x scales.
                                if (dist < 2.1f * (transform.localScale.x + allSpotlights[i].transform.localScale.x))
                                {
                                    if (allSpotlights[i].superMode == false)
                                    {
                                        allSpotlights[i].superMode = true;

                                        // The converted light drops to 0.01 on x and z, then grows
                                        // back toward goalSize through the lerp in its own
                                        // super-mode step.
                                        float zSize = 0.01f;

                                        Vector3 vs = allSpotlights[i].transform.localScale;
                                        vs.z = zSize;
                                        allSpotlights[i].transform.localScale = vs;

                                        float xSize = zSize;

                                        Vector3 vs3 = allSpotlights[i].transform.localScale;
                                        vs3.x = xSize;
                                        allSpotlights[i].transform.localScale = vs3;
                                    }
                                }
                            }
                        }
                        else
                        {
                            allSpotlights.RemoveAt(i);
                            i--;
                        }
                    }
                    // Returning to the idle sentinel restarts wandering on the next fixed step.
                    attackTimer = -1;
                }
            }

            if (PlayerControl.spawned)
            {
                // The music is told the pace is rising when the player is within the beam radius
                // plus 4 units.
                if ((transform.position - hero.position).magnitude < 2.1f * transform.localScale.x + 4.0f)
                    MusicControl.ReportIntensity(0.2f * Time.deltaTime, 0.4f);
            }
        }
        else
            rigidbody.velocity = Vector3.zero;

        if (spin == false)
        {
            if (myRenderer.material.GetColor("_TintColor").a < 0.01f)
                Destroy(gameObject);
        }
    }
}
