/// <summary>
/// Bomb that is thrown off the player's motion, bounces on the floor, burns a fuse and then breaks
/// tiles, chains nearby bombs, knocks out enemies and hurts the player.
/// </summary>
[System.Serializable]
public class BombControl : UnityEngine.MonoBehaviour
{
	public float upForce;
	
	public float speedMult;
	
	public float timerDuration;
	
	public UnityEngine.GameObject explosionPrefab;
	
	public float maxSpeed;
	
	public bool chained;
	
	public UnityEngine.GameObject enemySmashyEffect;
	
	public UnityEngine.GameObject spawnEffect;
	
	/// <summary>
	/// Set elsewhere; LateEnable and the blast read its velocity and position, so it must be
	/// assigned before any bomb spawns.
	/// </summary>
	[System.NonSerialized]
	public static UnityEngine.Rigidbody hero;
	
	private float timer;
	
	private bool frozen;
	
	private UnityEngine.Vector3 oldVelocity;
	
	private int spawnFrame;
	
	private bool doneLateEnable;
	
	/// <summary>
	/// Shared by every bomb for chaining; entries can go null when a bomb object is destroyed, and
	/// those are pruned during a blast scan.
	/// </summary>
	[System.NonSerialized]
	public static System.Collections.Generic.List<UnityEngine.Transform> allBombs;
	
	public virtual void  OnEnable()
	{
		doneLateEnable = false;
		spawnFrame = 0;
		chained = false;
	}
	
	/// <summary>
	/// Run from the first Update instead of OnEnable so that hero and this rigidbody are ready when
	/// a pooled bomb is reused; it resets the fuse and throw each time.
	/// </summary>
	public virtual void  LateEnable()
	{
		frozen = false;
		timer = timerDuration;
		UnityEngine.Vector2 vector2;
		vector2 = (UnityEngine.Random.insideUnitCircle * 0.5f);
		float velX = 0f;
		UnityEngine.Quaternion quat = new UnityEngine.Quaternion();
		// Throw at twice the hero's horizontal speed plus up to 0.5 of random jitter, e.g. hero x
		// 3 gives 6 plus or minus 0.5.
		velX = (hero.velocity.x * 2f + vector2.x);
		UnityEngine.Vector3 velocity;
		velocity = ((UnityEngine.Component)this).rigidbody.velocity;
		velocity.x = velX;
		((UnityEngine.Component)this).rigidbody.velocity = velocity;
		float velZ;
		velZ = (hero.velocity.z * 2f + vector2.y);
		velocity = ((UnityEngine.Component)this).rigidbody.velocity;
		velocity.z = velZ;
		((UnityEngine.Component)this).rigidbody.velocity = velocity;
		float velY;
		velY = upForce;
		velocity = ((UnityEngine.Component)this).rigidbody.velocity;
		velocity.y = velY;
		((UnityEngine.Component)this).rigidbody.velocity = velocity;
		if (!((object)BombControl.allBombs != null))
		{
			BombControl.allBombs = (new System.Collections.Generic.List<UnityEngine.Transform>());
		}
		BombControl.allBombs.Add(((UnityEngine.Component)this).transform);
		((UnityEngine.Component)this).renderer.enabled = false;
		float f;
		f = UnityEngine.Random.value;
		((UnityEngine.Component)this).renderer.material.color = (new UnityEngine.Color(1, f, f, 1));
		float scale;
		// Spawn puff strength follows throw speed: 10 or more gives full scale, under 1 gives none
		// and points it straight down.
		scale = this.rigidbody.velocity.magnitude / 10f;
		if (scale > 1f)
		{
			scale = 1f;
		}
		if (scale < 0.1f)
		{
			scale = 0;
		}
		if (scale > 0)
		{
			quat = UnityEngine.Quaternion.LookRotation(((UnityEngine.Component)this).rigidbody.velocity);
		}
		else
		{
			quat = UnityEngine.Quaternion.identity * UnityEngine.Quaternion.FromToRotation(UnityEngine.Vector3.up, (-UnityEngine.Vector3.up));
		}
		UnityEngine.ParticleSystem particleEffect;
		particleEffect = ParticleGod.Instantiate(spawnEffect, ((UnityEngine.Component)this).transform.position + (((UnityEngine.Component)this).rigidbody.velocity * UnityEngine.Time.deltaTime * 1f), quat).particleSystem;
		particleEffect.startSpeed = 25f * scale;
	}
	
	public virtual void  FixedUpdate()
	{
		// Manual floor at 0.15: each touch reverses vertical speed at a fifth and keeps 96% of
		// horizontal speed, so bounces die out.
		if (((UnityEngine.Component)this).rigidbody.position.y < 0.15f)
		{
			float posY = 0f;
			posY = 0.15f;
			UnityEngine.Vector3 position;
			position = ((UnityEngine.Component)this).rigidbody.position;
			position.y = posY;
			((UnityEngine.Component)this).rigidbody.position = position;
			float velY = 0f;
			velY = ((UnityEngine.Component)this).rigidbody.velocity.y * -0.2f;
			UnityEngine.Vector3 velocity;
			velocity = ((UnityEngine.Component)this).rigidbody.velocity;
			velocity.y = velY;
			((UnityEngine.Component)this).rigidbody.velocity = velocity;
			float velX = 0f;
			velX = ((UnityEngine.Component)this).rigidbody.velocity.x * 0.96f;
			velocity = ((UnityEngine.Component)this).rigidbody.velocity;
			velocity.x = velX;
			((UnityEngine.Component)this).rigidbody.velocity = velocity;
			float velZ = 0f;
			velZ = ((UnityEngine.Component)this).rigidbody.velocity.z * 0.96f;
			velocity = ((UnityEngine.Component)this).rigidbody.velocity;
			velocity.z = velZ;
			((UnityEngine.Component)this).rigidbody.velocity = velocity;
		}
	}
	
	public virtual void  Update()
	{
		if (!this.doneLateEnable)
		{
			this.doneLateEnable = true;
			this.LateEnable();
		}
		// Frame 0 waits; frame 1 either discards the bomb if the level is no longer playing or
		// shows it; only later frames run the fuse.
		if (this.spawnFrame == 0)
		{
			this.spawnFrame = (this.spawnFrame + 1);
		}
		else
		{
		if (this.spawnFrame == 1)
		{
			if (GodControl.levelStatus != "playing")
			{
				ParticleGod.Destroy(((UnityEngine.Component)this).gameObject, ((PooledParticleControl)((UnityEngine.Component)this).GetComponent(typeof(PooledParticleControl))).myPrefab);
			}
			else
			{
				((UnityEngine.Component)this).renderer.enabled = true;
				this.spawnFrame = (this.spawnFrame + 1);
			}
		}
		else
		{
		int tx;
		int ty;
		// While teleporting or paused the bomb is frozen and its velocity is kept, so it resumes
		// with the same motion.
		if (!PlayerControl.teleporting && !GodControl.paused)
		{
			if (this.frozen)
			{
				this.frozen = false;
				((UnityEngine.Component)this).rigidbody.velocity = this.oldVelocity;
				((UnityEngine.Component)this).rigidbody.useGravity = true;
			}
			float f;
			f = UnityEngine.Random.value;
			((UnityEngine.Component)this).renderer.material.color = (new UnityEngine.Color(1, f, f, 1));
			if (!this.chained)
			{
				this.timer -= UnityEngine.Time.deltaTime;
			}
			else
			{
				// A bomb chained by a nearby blast burns its fuse five times as fast.
				this.timer -= UnityEngine.Time.deltaTime * 5f;
			}
			if (this.timer <= 0)
			{
				UnityEngine.Vector2 target;
				float distMult;
				UnityEngine.Transform n;
				UnityEngine.RaycastHit hit;
				UnityEngine.Vector3 pos;
				// Break every tile whose centre is within 2 units in the floor plane, scanning the
				// 5 by 5 cells around the bomb's cell.
				target = (new UnityEngine.Vector2(UnityEngine.Mathf.FloorToInt(((UnityEngine.Component)this).transform.position.x), UnityEngine.Mathf.FloorToInt(((UnityEngine.Component)this).transform.position.z)));
				tx = ((int)(target.x - 2));
				while (tx <= target.x + 2)
				{
					ty = ((int)(target.y - 2));
					while (ty <= target.y + 2)
					{
						if (!((new UnityEngine.Vector2(((UnityEngine.Component)this).transform.position.x, ((UnityEngine.Component)this).transform.position.z) - new UnityEngine.Vector2(tx + 0.5f, ty + 0.5f)).magnitude >= 2f))
						{
							GodControl.BreakTile(new UnityEngine.Vector2(((int)tx), ((int)ty)));
						}
						ty++;
					}
					tx++;
				}
				// Removed before the chain scan so the bomb does not chain itself; IndexOf must
				// find it, which LateEnable ensures.
				BombControl.allBombs.RemoveAt(BombControl.allBombs.IndexOf(((UnityEngine.Component)this).transform));
				tx = 0;
				while (tx < BombControl.allBombs.Count)
				{
					if (BombControl.allBombs[tx] != null)
					{
						if (!((((UnityEngine.Component)this).transform.position - BombControl.allBombs[tx].position).sqrMagnitude >= 4f))
						{
							((BombControl)((UnityEngine.Component)BombControl.allBombs[tx]).GetComponent(typeof(BombControl))).chained = true;
						}
					}
					else
					{
						BombControl.allBombs.RemoveAt(tx);
						// Step back so the element moved into this slot is not skipped.
						tx--;
					}
					tx++;
				}
				// Shake grows as the hero gets closer: 0.25 at 10 or more units, 3.75 at the bomb.
				distMult = 1f - (((UnityEngine.Component)this).transform.position - ((UnityEngine.Component)BombControl.hero).transform.position).magnitude / 10f;
				if (distMult < 0)
				{
					distMult = 0;
				}
				if (distMult > 1)
				{
					distMult = 1;
				}
				CameraControl.shake += (0.25f + distMult * 3.5f);
				ParticleGod.Instantiate(this.explosionPrefab, ((UnityEngine.Component)this).transform.position + UnityEngine.Vector3.up * 0.5f, UnityEngine.Quaternion.identity);
				n = null;
				hit = new UnityEngine.RaycastHit();
				pos = new UnityEngine.Vector3();
				tx = 0;
				while (tx < GodControl.untaggedEnemies.Count)
				{
					n = GodControl.untaggedEnemies[tx];
					if (n != null)
					{
						if (((UnityEngine.Object)((UnityEngine.Component)n).gameObject).name == "Spotlight(Clone)")
						{
							// Spotlights are hit only by low bombs, over a flat radius of 2.1
							// times their scale and without a line-of-sight check.
							if (!(((UnityEngine.Component)this).transform.position.y > 2f))
							{
								if (!((new UnityEngine.Vector2(((UnityEngine.Component)this).transform.position.x, ((UnityEngine.Component)this).transform.position.z) - new UnityEngine.Vector2(n.position.x, n.position.z)).magnitude >= 2.1f * n.localScale.x))
								{
									pos = ((UnityEngine.Component)n).transform.position;
									pos.y = 1f;
									ParticleGod.Instantiate(this.enemySmashyEffect, pos, UnityEngine.Quaternion.Euler(-90, 0, 0));
									((UnityEngine.Component)n).gameObject.SetActive(false);
								}
							}
						}
						else
						{
							if (!((n.position - ((UnityEngine.Component)this).transform.position).sqrMagnitude >= 4f))
							{
								// Other enemies within 2 units go down if nothing lies between
								// them and the bomb, or the first hit is the enemy or a direct
								// child of it.
								if (!UnityEngine.Physics.Linecast(((UnityEngine.Component)this).transform.position, n.position, out hit))
								{
									pos = ((UnityEngine.Component)n).transform.position;
									pos.y = 1f;
									ParticleGod.Instantiate(this.enemySmashyEffect, pos, UnityEngine.Quaternion.Euler(-90, 0, 0));
									((UnityEngine.Component)n).gameObject.SetActive(false);
								}
								else
								{
									if ((((UnityEngine.Object)hit.transform == (UnityEngine.Object)n) || ((UnityEngine.Object)hit.transform.parent == (UnityEngine.Object)n)))
									{
										pos = ((UnityEngine.Component)n).transform.position;
										pos.y = 1f;
										ParticleGod.Instantiate(this.enemySmashyEffect, pos, UnityEngine.Quaternion.Euler(-90, 0, 0));
										((UnityEngine.Component)n).gameObject.SetActive(false);
									}
								}
							}
						}
					}
					tx++;
				}
				// Player damage needs the same range and sight rules; at 1 unit flat distance
				// distMult is 0.5, taking 0.25 health and adding 2.5 shake.
				if (GodControl.levelStatus == "playing" && PlayerControl.invisibility == 0)
				{
					if (!((((UnityEngine.Component)BombControl.hero).transform.position - ((UnityEngine.Component)this).transform.position).sqrMagnitude >= 4f))
					{
						if (!UnityEngine.Physics.Linecast(((UnityEngine.Component)this).transform.position, ((UnityEngine.Component)BombControl.hero).transform.position, out hit))
						{
							distMult = 1f - (new UnityEngine.Vector2(((UnityEngine.Component)this).transform.position.x, ((UnityEngine.Component)this).transform.position.z) - new UnityEngine.Vector2(((UnityEngine.Component)BombControl.hero).transform.position.x, ((UnityEngine.Component)BombControl.hero).transform.position.z)).magnitude / 2f;
							PlayerControl.health -= 0.5f * distMult;
							CameraControl.shake += 5f * distMult;
						}
						else
						{
							if ((((UnityEngine.Object)hit.transform == (UnityEngine.Object)((UnityEngine.Component)BombControl.hero).transform) || ((UnityEngine.Object)hit.transform.parent == (UnityEngine.Object)((UnityEngine.Component)BombControl.hero).transform)))
							{
								distMult = 1f - (new UnityEngine.Vector2(((UnityEngine.Component)this).transform.position.x, ((UnityEngine.Component)this).transform.position.z) - new UnityEngine.Vector2(((UnityEngine.Component)BombControl.hero).transform.position.x, ((UnityEngine.Component)BombControl.hero).transform.position.z)).magnitude / 2f;
								PlayerControl.health -= 0.5f * distMult;
								CameraControl.shake += 5f * distMult;
							}
						}
					}
				}
				// Returned to the pool under its own prefab rather than destroyed, so the next use
				// starts with OnEnable again.
				ParticleGod.Destroy(((UnityEngine.Component)this).gameObject, ((PooledParticleControl)((UnityEngine.Component)this).GetComponent(typeof(PooledParticleControl))).myPrefab);
			}
		}
		else
		{
			if (!this.frozen)
			{
				this.frozen = true;
				this.oldVelocity = ((UnityEngine.Component)this).rigidbody.velocity;
				((UnityEngine.Component)this).rigidbody.useGravity = false;
			}
			((UnityEngine.Component)this).rigidbody.velocity = UnityEngine.Vector3.zero;
		}
		}
		}
	}
}
