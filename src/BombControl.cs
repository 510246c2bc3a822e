/// <summary>
/// Drives a pooled, timed bomb. On its first Update it is thrown using the hero's velocity and
/// added to the shared allBombs list. It is shown a frame later, but only while the level is
/// playing, and then counts down and explodes. The explosion breaks nearby tiles, chains bombs
/// within two units, shakes the camera, disables enemies in reach and damages the hero, then hands
/// the object back to ParticleGod. Pausing or teleporting freezes it, and FixedUpdate keeps it
/// bouncing on a floor at height 0.15.
/// </summary>
[System.Serializable]
public class BombControl : UnityEngine.MonoBehaviour
{
	public float upForce;
	
	public float speedMult;
	
	public float timerDuration;
	
	public UnityEngine.GameObject explosionPrefab;
	
	public float maxSpeed;
	
	/// <summary>
	/// Set by an exploding neighbour within two units, which makes this fuse burn five times
	/// faster; cleared on each enable.
	/// </summary>
	public bool chained;
	
	public UnityEngine.GameObject enemySmashyEffect;
	
	public UnityEngine.GameObject spawnEffect;
	
	[System.NonSerialized]
	public static UnityEngine.Rigidbody hero;
	
	/// <summary>
	/// Seconds left on the fuse, reset to timerDuration in LateEnable.
	/// </summary>
	private float timer;
	
	private bool frozen;
	
	/// <summary>
	/// Velocity saved when freezing, so the throw resumes unchanged on thaw.
	/// </summary>
	private UnityEngine.Vector3 oldVelocity;
	
	/// <summary>
	/// 0 means just enabled, 1 means waiting to be shown, and 2 means live; it advances once per
	/// Update.
	/// </summary>
	private int spawnFrame;
	
	private bool doneLateEnable;
	
	/// <summary>
	/// Transforms of registered bombs, shared by all instances and created lazily; read when
	/// chaining explosions.
	/// </summary>
	[System.NonSerialized]
	public static System.Collections.Generic.List<UnityEngine.Transform> allBombs;
	
	/// <summary>
	/// Resets per-use state so a reused bomb starts fresh; the rest of setup waits for LateEnable
	/// on the first Update.
	/// </summary>
	public virtual void  OnEnable()
	{
		doneLateEnable = false;
		spawnFrame = 0;
		chained = false;
	}
	
	public virtual void  LateEnable()
	{
		frozen = false;
		timer = timerDuration;
		// Up to 0.5 units of random horizontal spread is added to twice the hero's velocity, so
		// bombs land ahead of a moving hero.
		UnityEngine.Vector2 jitter = (UnityEngine.Random.insideUnitCircle * 0.5f);
		UnityEngine.Quaternion quat = new UnityEngine.Quaternion();
		float velX = (hero.velocity.x * 2f + jitter.x);
		UnityEngine.Vector3 velocity = rigidbody.velocity;
		velocity.x = velX;
		rigidbody.velocity = velocity;
		float velZ = (hero.velocity.z * 2f + jitter.y);
		velocity = rigidbody.velocity;
		velocity.z = velZ;
		rigidbody.velocity = velocity;
		float velY = upForce;
		velocity = rigidbody.velocity;
		velocity.y = velY;
		rigidbody.velocity = velocity;
		if (!(BombControl.allBombs != null))
		{
			BombControl.allBombs = (new System.Collections.Generic.List<UnityEngine.Transform>());
		}
		BombControl.allBombs.Add(transform);
		// Stays hidden until the spawnFrame 1 step in Update confirms the level is still playing.
		renderer.enabled = false;
		float f = UnityEngine.Random.value;
		renderer.material.color = (new UnityEngine.Color(1, f, f, 1));
		// The spawn effect's strength follows throw speed: speed 5 gives scale 0.5 and startSpeed
		// 12.5; speeds above 10 cap at 1, and speeds below 1 give 0.
		float scale = this.rigidbody.velocity.magnitude / 10f;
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
			quat = UnityEngine.Quaternion.LookRotation(rigidbody.velocity);
		}
		else
		{
			// With no speed to look along, the effect is turned to point straight down.
			quat = UnityEngine.Quaternion.identity * UnityEngine.Quaternion.FromToRotation(UnityEngine.Vector3.up, (-UnityEngine.Vector3.up));
		}
		UnityEngine.ParticleSystem particleEffect = ParticleGod.Instantiate(spawnEffect, transform.position + (rigidbody.velocity * UnityEngine.Time.deltaTime * 1f), quat).particleSystem;
		particleEffect.startSpeed = 25f * scale;
	}
	
	public virtual void  FixedUpdate()
	{
		// Floor handled by hand: the bomb is clamped to 0.15, keeps 20% of its vertical speed
		// reversed, and loses 4% of its horizontal speed per physics step.
		if (rigidbody.position.y < 0.15f)
		{
			float posY = 0.15f;
			UnityEngine.Vector3 position = rigidbody.position;
			position.y = posY;
			rigidbody.position = position;
			float velY = rigidbody.velocity.y * -0.2f;
			UnityEngine.Vector3 velocity = rigidbody.velocity;
			velocity.y = velY;
			rigidbody.velocity = velocity;
			float velX = rigidbody.velocity.x * 0.96f;
			velocity = rigidbody.velocity;
			velocity.x = velX;
			rigidbody.velocity = velocity;
			float velZ = rigidbody.velocity.z * 0.96f;
			velocity = rigidbody.velocity;
			velocity.z = velZ;
			rigidbody.velocity = velocity;
		}
	}
	
	public virtual void  Update()
	{
		if (!this.doneLateEnable)
		{
			this.doneLateEnable = true;
			this.LateEnable();
		}
		if (this.spawnFrame == 0)
		{
			this.spawnFrame = (this.spawnFrame + 1);
		}
		else
		{
		if (this.spawnFrame == 1)
		{
			// A bomb spawned after the level stops playing goes straight back to the pool without
			// being shown.
			if (GodControl.levelStatus != "playing")
			{
				ParticleGod.Destroy(gameObject, ((PooledParticleControl)GetComponent(typeof(PooledParticleControl))).myPrefab);
			}
			else
			{
				renderer.enabled = true;
				this.spawnFrame = (this.spawnFrame + 1);
			}
		}
		else
		{
		int tx;
		int ty;
		// While teleporting or paused, the else branch freezes the bomb; this branch thaws it and
		// burns the fuse.
		if (!PlayerControl.teleporting && !GodControl.paused)
		{
			if (this.frozen)
			{
				this.frozen = false;
				rigidbody.velocity = this.oldVelocity;
				rigidbody.useGravity = true;
			}
			float f = UnityEngine.Random.value;
			renderer.material.color = (new UnityEngine.Color(1, f, f, 1));
			if (!this.chained)
			{
				this.timer -= UnityEngine.Time.deltaTime;
			}
			else
			{
				this.timer -= UnityEngine.Time.deltaTime * 5f;
			}
			if (this.timer <= 0)
			{
				float distMult;
				UnityEngine.Transform enemy;
				UnityEngine.RaycastHit hit;
				UnityEngine.Vector3 pos;
				// Tiles in the 5x5 block around the bomb's cell break when their centre lies
				// within 2 units horizontally.
				UnityEngine.Vector2 target = (new UnityEngine.Vector2(UnityEngine.Mathf.FloorToInt(transform.position.x), UnityEngine.Mathf.FloorToInt(transform.position.z)));
				tx = ((int)(target.x - 2));
				while (tx <= target.x + 2)
				{
					ty = ((int)(target.y - 2));
					while (ty <= target.y + 2)
					{
						if (!((new UnityEngine.Vector2(transform.position.x, transform.position.z) - new UnityEngine.Vector2(tx + 0.5f, ty + 0.5f)).magnitude >= 2f))
						{
							GodControl.BreakTile(new UnityEngine.Vector2(tx, ty));
						}
						ty++;
					}
					tx++;
				}
				// The bomb removes itself first, so the chain scan below skips it.
				BombControl.allBombs.RemoveAt(BombControl.allBombs.IndexOf(transform));
				tx = 0;
				// Destroyed entries are pruned, and tx-- keeps the index on the shifted item;
				// bombs within 2 units are chained.
				while (tx < BombControl.allBombs.Count)
				{
					if (BombControl.allBombs[tx] != null)
					{
						if (!((transform.position - BombControl.allBombs[tx].position).sqrMagnitude >= 4f))
						{
							((BombControl)BombControl.allBombs[tx].GetComponent(typeof(BombControl))).chained = true;
						}
					}
					else
					{
						BombControl.allBombs.RemoveAt(tx);
						tx--;
					}
					tx++;
				}
				// Shake falls off linearly over 10 units: a hero 4 units away gives distMult 0.6
				// and adds 2.35.
				distMult = 1f - (transform.position - BombControl.hero.transform.position).magnitude / 10f;
				if (distMult < 0)
				{
					distMult = 0;
				}
				if (distMult > 1)
				{
					distMult = 1;
				}
				CameraControl.shake += (0.25f + distMult * 3.5f);
				ParticleGod.Instantiate(this.explosionPrefab, transform.position + UnityEngine.Vector3.up * 0.5f, UnityEngine.Quaternion.identity);
				enemy = null;
				hit = new UnityEngine.RaycastHit();
				pos = new UnityEngine.Vector3();
				tx = 0;
				while (tx < GodControl.untaggedEnemies.Count)
				{
					enemy = GodControl.untaggedEnemies[tx];
					if (enemy != null)
					{
						// Spotlights are hit by horizontal distance scaled by their size, only
						// when the bomb is no higher than 2, and with no line-of-sight test.
						if (enemy.gameObject.name == "Spotlight(Clone)")
						{
							if (!(transform.position.y > 2f))
							{
								if (!((new UnityEngine.Vector2(transform.position.x, transform.position.z) - new UnityEngine.Vector2(enemy.position.x, enemy.position.z)).magnitude >= 2.1f * enemy.localScale.x))
								{
									pos = enemy.transform.position;
									pos.y = 1f;
									ParticleGod.Instantiate(this.enemySmashyEffect, pos, UnityEngine.Quaternion.Euler(-90, 0, 0));
									enemy.gameObject.SetActive(false);
								}
							}
						}
						else
						{
							// Other enemies must be within 2 units and either unobstructed, or the
							// linecast must first hit the enemy or its direct child.
							if (!((enemy.position - transform.position).sqrMagnitude >= 4f))
							{
								if (!UnityEngine.Physics.Linecast(transform.position, enemy.position, out hit))
								{
									pos = enemy.transform.position;
									pos.y = 1f;
									ParticleGod.Instantiate(this.enemySmashyEffect, pos, UnityEngine.Quaternion.Euler(-90, 0, 0));
									enemy.gameObject.SetActive(false);
								}
								else
								{
									if ((((UnityEngine.Object)hit.transform == (UnityEngine.Object)enemy) || ((UnityEngine.Object)hit.transform.parent == (UnityEngine.Object)enemy)))
									{
										pos = enemy.transform.position;
										pos.y = 1f;
										ParticleGod.Instantiate(this.enemySmashyEffect, pos, UnityEngine.Quaternion.Euler(-90, 0, 0));
										enemy.gameObject.SetActive(false);
									}
								}
							}
						}
					}
					tx++;
				}
				// The hero is hurt under the same reach and line-of-sight rule, unless invisible
				// or the level is no longer playing.
				if (GodControl.levelStatus == "playing" && PlayerControl.invisibility == 0)
				{
					if (!((BombControl.hero.transform.position - transform.position).sqrMagnitude >= 4f))
					{
						if (!UnityEngine.Physics.Linecast(transform.position, BombControl.hero.transform.position, out hit))
						{
							// Damage scales with horizontal distance: at 1 unit distMult is 0.5,
							// which removes 0.25 health and adds 2.5 shake.
							distMult = 1f - (new UnityEngine.Vector2(transform.position.x, transform.position.z) - new UnityEngine.Vector2(BombControl.hero.transform.position.x, BombControl.hero.transform.position.z)).magnitude / 2f;
							PlayerControl.health -= 0.5f * distMult;
							CameraControl.shake += 5f * distMult;
						}
						else
						{
							if ((((UnityEngine.Object)hit.transform == (UnityEngine.Object)BombControl.hero.transform) || ((UnityEngine.Object)hit.transform.parent == (UnityEngine.Object)BombControl.hero.transform)))
							{
								distMult = 1f - (new UnityEngine.Vector2(transform.position.x, transform.position.z) - new UnityEngine.Vector2(BombControl.hero.transform.position.x, BombControl.hero.transform.position.z)).magnitude / 2f;
								PlayerControl.health -= 0.5f * distMult;
								CameraControl.shake += 5f * distMult;
							}
						}
					}
				}
				// Hands the bomb back to the pool using its PooledParticleControl prefab
				// reference.
				ParticleGod.Destroy(gameObject, ((PooledParticleControl)GetComponent(typeof(PooledParticleControl))).myPrefab);
			}
		}
		else
		{
			if (!this.frozen)
			{
				this.frozen = true;
				// Velocity is captured only on the first frozen frame; later frames just keep it
				// zeroed.
				this.oldVelocity = rigidbody.velocity;
				rigidbody.useGravity = false;
			}
			rigidbody.velocity = UnityEngine.Vector3.zero;
		}
		}
		}
	}
}
