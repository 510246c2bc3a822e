/*
 * Drives a trap's visuals, with state reset on the first Update after each enable. It gives the
 * trap a random tumbling spin, shows a shield facing hitVector while the public hitTimer is
 * positive, ties the hum pitch to spin speed, and swaps the shield emission colour every frame.
 * The "Stun Trap Flash" resource is loaded once into a static shared by all traps.
 */
using UnityEngine;

[System.Serializable]
public class TrapControl : MonoBehaviour
{
	public float spinForce;
	public float spinDamp;
	public Vector3 hitVector;
	public float hitTimer;
	public Transform myShield;
	public float killTimer;
	public AudioSource humSound;
	
	[System.NonSerialized]
	public static GameObject explodeEffect;
	float spinner;
	Color shieldColor;
	Vector3 velocities;
	bool doneLateEnable;

	public virtual void Awake()
	{
		shieldColor = myShield.renderer.material.GetColor("_Emission");
		
		if (explodeEffect == null)
			explodeEffect = Resources.Load("Stun Trap Flash") as GameObject;
	}

	public virtual void OnEnable()
	{
		doneLateEnable = false;
		killTimer = 0;
	}

	public virtual void LateEnable()
	{
		spinner = 0;
		hitTimer = 0;
		velocities = Vector3.zero;
		myShield.renderer.material.SetFloat("_Cutoff", 1);
	}

	public virtual void FixedUpdate()
	{
		// Random kicks are damped each physics step; with spinDamp below 1 the spin speed stays
		// bounded.
		velocities += Random.insideUnitSphere*spinForce;
		velocities *= spinDamp;
	}

	public virtual void Update()
	{
		if (!doneLateEnable)
		{
			doneLateEnable = true;
			LateEnable();
		}
		
		if (!(PlayerControl.teleporting))
		{
			// Rotation and killTimer freeze while the player is teleporting; the shield spin keeps
			// running.
			transform.Rotate(velocities*Time.deltaTime);
			killTimer += Time.deltaTime;
		}
		
		spinner += Time.deltaTime*300;
		
		if (!(hitTimer <= 0))
		{
			// Yaw comes from hitVector via atan2(−z, x) in degrees plus 90, and roll from spinner,
			// which rises 300° per second.
			myShield.rotation = Quaternion.Euler(0, Mathf.Atan2(-hitVector.z, hitVector.x)*180/Mathf.PI + 90, spinner);
			
			float alpha = hitTimer;
			
			// Maps hitTimer 1 to a cutoff of 0.5, 0.5 to 0.875 and 0 to 1, so the shield fades as
			// hitTimer falls by 3 per second.
			alpha = 1 - Mathf.Pow(hitTimer, 2);
			alpha = 0.5f + alpha*0.5f;
			
			myShield.renderer.material.SetFloat("_Cutoff", alpha);
			
			hitTimer -= Time.deltaTime*3;
			
			if (hitTimer < 0)
				hitTimer = 0;
		}
	
		float totalSpeed = 0;
		
		totalSpeed += Mathf.Abs(velocities.x);
		totalSpeed += Mathf.Abs(velocities.y);
		totalSpeed += Mathf.Abs(velocities.z);
		
		// The sum of absolute components maps 0 to 900 onto a pitch of 0.5 to 1.25 (450 gives
		// 0.875), and Lerp clamps sums above 900. The result is eased toward by 7×deltaTime per
		// frame.
		humSound.pitch = Mathf.Lerp(humSound.pitch, Mathf.Lerp(0.5f, 1.25f, totalSpeed/900), 7.0f*Time.deltaTime);
		
		// Swaps between the stored emission colour and white every frame, which makes the shield
		// flicker.
		if (myShield.renderer.material.GetColor("_Emission") == shieldColor)
			myShield.renderer.material.SetColor("_Emission", Color.white);
			
		else
			myShield.renderer.material.SetColor("_Emission", shieldColor);
	}
}
