using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneComposer
{
	/// <summary>
	/// The prefabs the play scripts load by path from Resources, with the parts the scripts read
	/// from their instances. A path not listed here is a blank prefab (or clip, or texture).
	/// Effects live for a second (ParticleKiller), so the pool takes them back.
	/// </summary>
	static UnityEngine.Object Resource(string path)
	{
		List<Component> outer = made;
		made = new List<Component>();
		GameObject prefab = null;
		switch (path)
		{
			// a laser's beam: its drawn part is a child, stretched to the beam's length
			case "Laser Beam":
				prefab = Prefab(path);
				Mesh(Obj("Beam", prefab.transform));
				break;
			// the crackling line from the hero or a sentry to what it teleports or tags
			case "Line Connector":
				prefab = Prefab(path, typeof(LineConnectorControl), typeof(LineRenderer));
				LineConnectorControl line = prefab.GetComponent<LineConnectorControl>();
				line.myRenderer = prefab.GetComponent<LineRenderer>();
				line.numberOfPoints = 5;
				line.startingEnergy = 1f;
				line.jitter = 0.1f;
				break;
			// the streak of a sentry's shot
			case "Line of Sight Indicator":
				prefab = Prefab(path, typeof(LoSIndicatorControl));
				Mesh(prefab);
				break;
			// effects whose particles are recoloured or switched by the script that makes them
			case "Thief Attack":
			case "Thief Attack (Elevator)":
			case "Super Floor Particle Effect":
				prefab = Prefab(path, typeof(ParticleSystem), typeof(ParticleKiller));
				prefab.GetComponent<ParticleKiller>().killTime = 1f;
				break;
			// the hero's end: flashes about him for two and a half seconds (it lives three)
			case "Hero Death":
				prefab = Prefab(path, typeof(PlayerDeathControl), typeof(ParticleKiller));
				prefab.GetComponent<PlayerDeathControl>().myFlash = Mesh(Obj("Flash", prefab.transform)).transform;
				prefab.GetComponent<ParticleKiller>().killTime = 3f;
				break;
			case "MuzzleFlashEffect":
			case "Bullet Hit Effect":
			case "Bullet Hit Player Effect":
			case "Enemy Crushed":
			case "Super Sphere":
			case "Teleport Blocked":
			case "Invisible Poof":
			case "Player Damage Sparks":
			case "Spotlight Flash":
			case "Enemy Explode":
			case "Stun Trap Flash":
			case "Vacuum Break":
				prefab = Prefab(path, typeof(ParticleKiller));
				prefab.GetComponent<ParticleKiller>().killTime = 1f;
				break;
			// the flash along a sliding wall's beam when its end moves (drawn; it follows the beam for a second)
			case "Sliding Wall Super Flash":
				prefab = Prefab(path, typeof(SuperFlashControl));
				Mesh(prefab);
				break;
			// the broken mower's shreds, popping about it for its second and a half
			case "Mower Shredding Effect":
				prefab = Prefab(path, typeof(ParticleKiller));
				prefab.GetComponent<ParticleKiller>().killTime = 1.5f;
				Add<MowerPopControl>(Mesh(Obj("Pop", prefab.transform)).gameObject);
				break;
			// the oven's blast out of its door (the prefab's z): a trigger two tiles long that burns the hero in its
			// first quarter second, and the flaming shells drawn in it
			case "Oven Attack":
				prefab = Prefab(path, typeof(OvenAttackControl));
				OvenAttackControl attack = prefab.GetComponent<OvenAttackControl>();
				BoxCollider blast = Add<BoxCollider>(prefab);
				blast.isTrigger = true;
				blast.center = new Vector3(0f, 0.75f, 1f);
				blast.size = new Vector3(1.5f, 1.5f, 2f);
				attack.shellContainer = Obj("Shells", prefab.transform).transform;
				for (int i = 1; i <= 3; i++) Mesh(Obj("Shell " + i, attack.shellContainer));
				break;
		}
		for (int i = 0; i < made.Count; i++) Inspector(made[i]);
		made = outer;
		return prefab;
	}
}
