/*
 * Drops a block onto the tile under it and animates it settling. Until placed, each frame checks
 * that the hero is at least 0.9 units away and that no Guard or Thief stands on the tile. Once
 * both hold, it writes itself into GodControl.tileObjects and GodControl.map, enables its collider
 * and removes holograms on that tile. After that, the graphic eases down from height 4 to its rest
 * height while the light fades up. When GodControl.endingLevel is 2, a timer blinks the block,
 * spawns a teleport copy and clears high walls.
 */
using System;

using UnityEngine;



[Serializable]

public partial class BlockControl : MonoBehaviour
{
	public Transform myGraphic;

	public Light myLight;

	public float placementSmooth;

	public Transform hero;

	public GameObject teleportBlockPrefab;

	public AudioSource fallSound;

	private Vector2 myTile;

	private bool placed;

	private float bossDeleteTimer;

	private float targetIntensity;

	private bool doneLateEnable;

	private bool madeTeleport;

	/// <summary>
	/// Only clears the flag; the reset itself runs from the next Update, so every re-enable repeats
	/// LateEnable.
	/// </summary>
	public virtual void OnEnable()
	{
		doneLateEnable = false;
	}

	/// <summary>
	/// Takes the tile from the floored x and z of the position, e.g. (3.7, 0, 5.2) gives tile (3,
	/// 5); the collider stays off and the graphic sits at local height 4 until placement succeeds.
	/// </summary>
	public virtual void LateEnable()
	{
		myTile = new Vector2(Mathf.Floor(base.transform.position.x), Mathf.Floor(base.transform.position.z));
		this.gameObject.collider.enabled = false;
		bossDeleteTimer = 0f;
		madeTeleport = false;
		placed = false;
		myGraphic.renderer.material.color = Color.white;
		Vector3 localPosition = myGraphic.localPosition;
		localPosition.y = 4f;
		myGraphic.localPosition = localPosition;
	}

	public virtual void Start()
	{
		if (!(myLight == null))
		{
			targetIntensity = 0.8f;
			myLight.intensity = 0f;
		}
	}

	public virtual void Update()
	{
		if (!doneLateEnable)
		{
			doneLateEnable = true;
			LateEnable();
		}
		int i = default(int);
		float blink = default(float);
		Transform hologram = null;
		Transform enemy = null;
		Vector2 tile = default(Vector2);
		float restHeight = default(float);
		bool canPlace = true;
		float dx = default(float);
		float dz = default(float);
		GameObject teleportBlock = default(GameObject);
		MeshFilter meshFilter = default(MeshFilter);
		Mesh mesh = default(Mesh);
		MeshFilter[] teleportFilters = default(MeshFilter[]);
		float height;
		Vector3 position;
		if (!placed)
		{
			dx = hero.position.x - base.transform.position.x;
			dz = hero.position.z - base.transform.position.z;
			// 0.81 is 0.9 squared, so the horizontal distance is compared without a square root;
			// e.g. dx = dz = 0.6 gives 0.72 and the block keeps waiting.
			if (!(dx * dx + dz * dz >= 0.81f))
			{
				canPlace = false;
			}
			for (i = 0; i < GodControl.enemies.Count; i++)
			{
				enemy = GodControl.enemies[i];
				if (enemy.tag == "Guard" || enemy.tag == "Thief")
				{
					float enemyX = Mathf.Floor(enemy.position.x);
					Vector3 enemyPosition = enemy.position;
					tile = new Vector2(enemyX, Mathf.Floor(enemyPosition.z));
					if (tile == myTile)
					{
						canPlace = false;
					}
				}
			}
			// Placement is retried every frame until both checks pass.
			if (canPlace)
			{
				GodControl.tileObjects[(int)myTile.x, (int)myTile.y, 0] = base.gameObject;
				placed = true;
				fallSound.Play();
				this.gameObject.collider.enabled = true;
				// Graphics tagged PlacedBlock mark the tile as a high wall and any other block
				// marks it as a gadget; the ending-level cleanup below clears only high walls.
				if (myGraphic.tag == "PlacedBlock")
				{
					GodControl.map[(int)myTile.x, (int)myTile.y] = "high wall";
				}
				else
				{
					GodControl.map[(int)myTile.x, (int)myTile.y] = "gadget";
				}
				for (i = 0; i < GodControl.holograms.Count; i++)
				{
					hologram = GodControl.holograms[i];
					float hologramX = Mathf.Floor(hologram.position.x);
					Vector3 hologramPosition = hologram.position;
					tile = new Vector2(hologramX, Mathf.Floor(hologramPosition.z));
					if (tile == myTile)
					{
						GodControl.DestroyHologram(hologram);
					}
				}
			}
		}
		else
		{
			if (myGraphic.tag == "PlacedBlock")
			{
				restHeight = 1f;
			}
			else
			{
				restHeight = 0.5f;
			}
			// Lerp by placementSmooth * deltaTime closes a fixed share of the gap each frame, so
			// the fall slows near rest and is snapped once within 0.05.
			height = Mathf.Lerp(myGraphic.position.y, restHeight, placementSmooth * Time.deltaTime);
			position = myGraphic.position;
			position.y = height;
			myGraphic.position = position;
			if (myLight != null)
			{
				myLight.intensity = Mathf.Lerp(myLight.intensity, targetIntensity, placementSmooth * Time.deltaTime);
			}
			if (!(Mathf.Abs(myGraphic.position.y - restHeight) >= 0.05f))
			{
				position = myGraphic.position;
				position.y = restHeight;
				myGraphic.position = position;
				// FinalPlaceAnimation runs on every frame the graphic is at rest, except during
				// ending level 2.
				if (GodControl.endingLevel != 2)
				{
					FinalPlaceAnimation();
				}
			}
		}
		if (GodControl.endingLevel == 2)
		{
			bossDeleteTimer += Time.deltaTime;
			if (!(bossDeleteTimer <= 5f))
			{
				// Seconds 5 to 7 map onto blink 0 to 1 and the power term speeds the flicker up;
				// from 7 s blink stays 1, giving sin(10 + 7^2.5) ≈ sin(139.6) > 0, so the block is
				// left black.
				blink = (bossDeleteTimer - 5f) / 2f;
				if (!(blink <= 1f))
				{
					blink = 1f;
				}
				if (!(blink >= 0f))
				{
					blink = 0f;
				}
				blink = Mathf.Sin(blink * 10f + Mathf.Pow(blink * 7f, 2.5f));
				if (!(blink <= 0f))
				{
					myGraphic.renderer.material.color = Color.black;
				}
				else
				{
					myGraphic.renderer.material.color = Color.white;
				}
			}
			if (!(bossDeleteTimer <= 7f))
			{
				// After 7 s the teleport copy is made once; only high-wall blocks are then
				// cleared and returned to the pool.
				if (!madeTeleport)
				{
					madeTeleport = true;
					teleportBlock = (GameObject)UnityEngine.Object.Instantiate(teleportBlockPrefab, myGraphic.position, myGraphic.rotation);
					meshFilter = (MeshFilter)myGraphic.GetComponent(typeof(MeshFilter));
					mesh = meshFilter.mesh;
					teleportFilters = teleportBlock.GetComponentsInChildren<MeshFilter>();
					for (i = 0; i < teleportFilters.Length; i++)
					{
						teleportFilters[i].mesh = mesh;
						teleportFilters[i].gameObject.transform.localScale = meshFilter.transform.localScale;
					}
				}
				if (GodControl.map[(int)myTile.x, (int)myTile.y] == "high wall")
				{
					GodControl.map[(int)myTile.x, (int)myTile.y] = "air";
					GodControl.tileObjects[(int)myTile.x, (int)myTile.y, 0] = null;
					ParticleGod.Destroy(base.gameObject, ((PooledParticleControl)GetComponent(typeof(PooledParticleControl))).myPrefab);
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
