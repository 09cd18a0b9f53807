// The host's part that the engine's scenes and prefabs would do: the three levels and the prefabs,
// built in code with the inspector values the scripts read, and the boulder's contacts.
using System.Collections.Generic;
using UnityEngine;

public static class Levels
{
	static GameObject flameLine;
	static HashSet<Collider> touching = new HashSet<Collider>();

	public static void Register ()
	{
		// Build order gives Level Select index 0, Dungeon 1 index 1 and Dungeon 2 index 2;
		// LoadLevel by name looks the name up in this list, so this has to run before the first
		// load.
		Application.SetLevels(("Level Select", LevelSelect), ("Dungeon 1", Dungeon1), ("Dungeon 2", Dungeon2));

		// Engine.Prefab takes the stars out of the scene, so they get no frame messages and
		// FindObjectsOfType does not find them; components added afterwards still land on the
		// prefab, and Resources.Load with this path returns it.
		GameObject stars = Engine.Prefab(Make("Stun Particles", null, new Vector3()));
		stars.AddComponent<StunParticles>();
		Resources.Add("Stun Particles", stars);

		GameObject flame = Engine.Prefab(Make("Flame", null, new Vector3()));
		flame.AddComponent<ParticleSystem>();
		flame.AddComponent<BoxCollider>().isTrigger = true;
		flame.AddComponent<Flame>();

		// Flame Line is built live and made a prefab only at the end, because Engine.Prefab
		// removes only the children present when it is called; an Ignition Point made afterwards
		// would stay in the scene.
		flameLine = Make("Flame Line", null, new Vector3());
		flameLine.AddComponent<Rigidbody>();
		flameLine.AddComponent<BoxCollider>();
		FlameLine line = flameLine.AddComponent<FlameLine>();
		line.flame = flame;
		line.ignitionPoint = Make("Ignition Point", flameLine.transform, new Vector3(0, 0.5f, 0.5f)).transform;
		Engine.Prefab(flameLine);
	}

	/// <summary>
	/// Every GameObject adds itself to the scene when constructed, so whatever Make returns is live
	/// until passed to Engine.Prefab. The parent is set before the local position so that the
	/// position is read relative to that parent.
	/// </summary>
	static GameObject Make (string name, Transform parent, Vector3 localPosition, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	static T Widget<T> (string name, Transform parent) where T : Component, new()
	{
		return Make(name, parent, new Vector3()).AddComponent<T>();
	}

	static AudioClip Clip (string name)
	{
		return new AudioClip { name = name };
	}

	/// <summary>
	/// The box's center stays zero, so position is its middle, and size is the full extent on each
	/// axis; Contacts measures against half of it. A size of (60, 1, 60) at y -0.5 spans y -1 to 0.
	/// </summary>
	static BoxCollider Box (string name, Vector3 position, Vector3 size, bool isTrigger, string tag = "Untagged")
	{
		BoxCollider box = Make(name, null, position, tag).AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = isTrigger;
		return box;
	}

	/// <summary>
	/// Camera.main finds only the camera tagged MainCamera. From the origin, unrotated, with
	/// orthographicSize 3 on an 800 by 600 screen, Top Left at (-2, 1.5, 5) projects to viewport
	/// (0.25, 0.75) and Bottom Right to (0.75, 0.25).
	/// </summary>
	static void LevelSelect ()
	{
		Make("Level Select UI", null, new Vector3()).AddComponent<LevelSelectUI>();
		Camera main = Make("Main Camera", null, new Vector3(), "MainCamera").AddComponent<Camera>();
		main.orthographic = true;
		main.orthographicSize = 3;
		GameObject viewport = Make("Viewport Camera", null, new Vector3());
		viewport.AddComponent<Camera>().orthographic = true;
		UIViewport ui = viewport.AddComponent<UIViewport>();
		ui.topLeft = Make("Top Left", null, new Vector3(-2, 1.5f, 5)).transform;
		ui.bottomRight = Make("Bottom Right", null, new Vector3(2, -1.5f, 5)).transform;
	}

	static void Dungeon1 ()
	{
		// A start height of 0.5 puts the boulder's centre half a unit above the floor's top face
		// at y 0, inside the 0.55 reach that Contacts uses, so the floor counts as touched from
		// the first call.
		Dungeon(new Vector3(0, 0.5f, 0));
		MakeEnemy(Enemy.EnemyType.Ghost, new Vector3(0, 0, 8));
		MakeEnemy(Enemy.EnemyType.Orc, new Vector3(8, 0, 12));
		MakeEnemy(Enemy.EnemyType.Zombie, new Vector3(-8, 0, 14));
		MakeEnemy(Enemy.EnemyType.Dragon, new Vector3(0, 0, 20));
		Traps(new Vector3(12, 0, -6), new Vector3(-12, 0, -6), new Vector3(0, 0, 4));
	}

	static void Dungeon2 ()
	{
		Dungeon(new Vector3(20, 0.5f, -20));
		MakeEnemy(Enemy.EnemyType.Ghost, new Vector3(10, 0, -10));
		MakeEnemy(Enemy.EnemyType.Ghost, new Vector3(-10, 0, -10));
		MakeEnemy(Enemy.EnemyType.Orc, new Vector3(-15, 0, 10));
		MakeEnemy(Enemy.EnemyType.Zombie, new Vector3(15, 0, 10));
		MakeEnemy(Enemy.EnemyType.Dragon, new Vector3(0, 0, 15));
		Traps(new Vector3(0, 0, -15), new Vector3(10, 0, 0), new Vector3(-20, 0, -20));
	}

	// The floor, the walls, the boulder, the camera rig, the game and its HUD.
	static void Dungeon (Vector3 start)
	{
		// The floor is 60 by 60 with its top face at y 0, and the four walls stand on its edges at
		// ±30, 2 high and 1 thick.
		Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(60, 1, 60), false, "Floor");
		Box("Wall", new Vector3(0, 1, 30), new Vector3(60, 2, 1), false, "Wall Collider");
		Box("Wall", new Vector3(0, 1, -30), new Vector3(60, 2, 1), false, "Wall Collider");
		Box("Wall", new Vector3(30, 1, 0), new Vector3(1, 2, 60), false, "Wall Collider");
		Box("Wall", new Vector3(-30, 1, 0), new Vector3(1, 2, 60), false, "Wall Collider");

		GameObject ball = Make("Boulder", null, start, "Player");
		ball.AddComponent<Rigidbody>().mass = 1000;
		// A plain Collider rather than a BoxCollider, so Contacts, which scans BoxColliders only,
		// never tests the boulder against itself.
		ball.AddComponent<Collider>();
		ball.AddComponent<AudioSource>();
		Boulder boulder = ball.AddComponent<Boulder>();
		boulder.rend = ball.AddComponent<Renderer>();
		boulder.rollSound = Clip("roll");
		boulder.smallHit = Clip("small hit");
		boulder.medHit = Clip("medium hit");
		boulder.floorDrop = Clip("floor drop");
		boulder.damaged = Clip("damaged");
		boulder.firstFall = Clip("first fall");

		GameObject rig = Make("Camera Rig", null, new Vector3());
		rig.AddComponent<CameraControl>().target = ball.transform;
		// Euler(60, 0, 0) turns forward (0, 0, 1) into (0, -0.866, 0.5), so from 12 up and 6 back
		// the camera looks down and meets the ground about 0.9 units ahead of the rig's origin.
		GameObject eye = Make("Main Camera", rig.transform, new Vector3(0, 12, -6), "MainCamera");
		eye.transform.localRotation = Quaternion.Euler(60, 0, 0);
		eye.AddComponent<Camera>();

		GameObject manager = Make("Game", null, new Vector3());
		Game game = manager.AddComponent<Game>();
		game.music = manager.AddComponent<AudioSource>();
		game.lowPassFilter = manager.AddComponent<AudioLowPassFilter>();

		GameObject ui = Make("HUD", null, new Vector3());
		ui.AddComponent<AudioSource>();
		HUD hud = ui.AddComponent<HUD>();
		Transform t = ui.transform;
		hud.uiCamera = Widget<UICamera>("UI Camera", t);
		hud.ghostScore = Widget<UILabel>("Ghost Score", t);
		hud.orcScore = Widget<UILabel>("Orc Score", t);
		hud.dragonScore = Widget<UILabel>("Dragon Score", t);
		hud.zombieScore = Widget<UILabel>("Zombie Score", t);
		hud.health = Widget<UIProgressBar>("Health Bar", t);
		hud.health.foregroundWidget = Widget<UISprite>("Foreground", hud.health.transform);
		hud.timer = Widget<UILabel>("Timer", t);
		hud.gameOver = Widget<UILabel>("Game Over", t);
		hud.countdownTimer = Widget<UILabel>("Countdown", t);
		hud.gameOverTimer = Widget<UILabel>("Game Over Timer", t);
		hud.tempNextLevelName = Widget<UILabel>("Next Level", t);
		hud.paused = Make("Paused", t, new Vector3());
		hud.gameOverButtons = Make("Game Over Buttons", t, new Vector3());
		hud.pausedButtons = Make("Paused Buttons", t, new Vector3());
		hud.winButtons = Make("Win Buttons", t, new Vector3());
		hud.hurt = Widget<UISprite>("Hurt", t);
		hud.arrowRotation = Make("Arrow Rotation", t, new Vector3()).transform;
		hud.arrow = Widget<UISprite>("Arrow", hud.arrowRotation);
		hud.countdownSound = Clip("countdown");
		hud.airHorn = Clip("air horn");
		// Inactive objects are left out of the live scene, so these three groups get no messages
		// and are not found by FindObjectsOfType until SetActive(true) is called on them.
		foreach (GameObject buttons in new[] { hud.gameOverButtons, hud.pausedButtons, hud.winButtons })
			buttons.SetActive(false);
	}

	static void Traps (Vector3 spikesAt, Vector3 spikeAttackAt, Vector3 healthAt)
	{
		BoxCollider spikes = Box("Spikes", spikesAt, new Vector3(2, 1, 2), true);
		spikes.gameObject.AddComponent<AudioSource>();
		Spikes trap = spikes.gameObject.AddComponent<Spikes>();
		trap.spikeAnimator = spikes.gameObject.AddComponent<Animator>();
		trap.renderer = spikes.gameObject.AddComponent<Renderer>();

		Box("Spike Attack", spikeAttackAt, new Vector3(2, 1, 2), true).gameObject.AddComponent<SpikeAttack>();

		BoxCollider health = Box("Health Plus", healthAt, new Vector3(1, 1, 1), true, "Health");
		health.gameObject.AddComponent<AudioSource>();
		health.gameObject.AddComponent<HealthPlus>().meshRenderer = health.gameObject.AddComponent<Renderer>();
	}

	// Squash and stun speeds, ranges (squared, as Enemy measures them) and clips for each type.
	static Enemy MakeEnemy (Enemy.EnemyType type, Vector3 position)
	{
		string n = type.ToString().ToLower();
		GameObject go = Make(type.ToString(), null, position, "Enemy");
		BoxCollider col = go.AddComponent<BoxCollider>();
		// With center raised by 1, the 1 by 2 by 1 box spans y 0 to 2 over an enemy standing at y
		// 0; Contacts adds center to the position.
		col.size = new Vector3(1, 2, 1);
		col.center = new Vector3(0, 1, 0);
		go.AddComponent<NavMeshAgent>().speed = type == Enemy.EnemyType.Ghost ? 1.5f : 1;
		go.AddComponent<AudioSource>();
		Enemy e = go.AddComponent<Enemy>();
		e.type = type;
		e.mesh = Make(n + " mesh", go.transform, new Vector3()).transform;
		e.mesh.gameObject.AddComponent<Animation>();
		e.idle = new AnimationClip { name = n + "_idle", length = 1 };
		e.dizzy = new AnimationClip { name = n + "_dizzy", length = 1 };
		e.die = new AnimationClip { name = n + "_die", length = 1 };
		e.scared = new AnimationClip { name = n + "_scared", length = 1 };
		e.attackSound = Clip(n + " attack");
		e.dieSound = Clip(n + " die");
		e.fleeSound = Clip(n + " flee");
		e.speedToStun = 2;
		e.speedToSquash = 4;
		switch (type)
		{
			case Enemy.EnemyType.Ghost:
				e.attack = new AnimationClip { name = "ghost_attack", length = 1 };
				// Read as squared distances, 16 stands for 4 units, 144 for 12 and 9 for 3.
				e.fleeRange = 16;
				break;
			case Enemy.EnemyType.Orc:
				e.attack = new AnimationClip { name = "orc_attack_repeatedly", length = 1.958333f };
				e.maxAttackRange = 16;
				e.attackDamage = 4;
				break;
			case Enemy.EnemyType.Zombie:
				e.attack = new AnimationClip { name = "zombie_bite", length = 1.25f };
				e.maxAttackRange = 16;
				e.attackDamage = 5;
				break;
			case Enemy.EnemyType.Dragon:
				e.attack = new AnimationClip { name = "dragon_laugh", length = 1.5f };
				e.rangedAttacker = true;
				e.rotateOnSquash = true;
				e.minAttackRange = 9;
				e.maxAttackRange = 144;
				// Every dragon shares the one Flame Line prefab built in Register, so Register
				// must have run before this level is built, or projectile is null.
				e.projectile = flameLine;
				break;
		}
		return e;
	}

	// Delivers the boulder's contacts as the physics would: a trigger gets enter, stay and exit, a
	// solid collider an OnCollisionEnter on both sides, with the boulder's real velocity.
	public static void Contacts (Boulder boulder)
	{
		Vector3 p = boulder.transform.position;
		foreach (BoxCollider c in Object.FindObjectsOfType<BoxCollider>())
		{
			// Each box is taken as axis-aligned, at its transform's position plus center with half
			// of size on either side; the transform's rotation and scale are not applied. For the
			// floor, centre (0, -0.5, 0) and half (30, 0.5, 30) give closest (0, 0, 0) for a
			// boulder at (0, 0.5, 0), at distance 0.5.
			Vector3 centre = c.transform.position + c.center;
			Vector3 half = c.size / 2;
			Vector3 closest = new Vector3(Mathf.Clamp(p.x, centre.x - half.x, centre.x + half.x),
				Mathf.Clamp(p.y, centre.y - half.y, centre.y + half.y), Mathf.Clamp(p.z, centre.z - half.z, centre.z + half.z));
			bool inside = c.enabled && (p - closest).magnitude < 0.55f;
			bool was = touching.Contains(c);
			// Triggers hear only on their own object: the first call in reach gives enter, later
			// ones stay, and the first call out of reach gives exit. A solid box fires once on
			// entering and not again until the boulder has left its reach.
			if (c.isTrigger && (inside || was))
				c.gameObject.SendMessage(!inside ? "OnTriggerExit" : was ? "OnTriggerStay" : "OnTriggerEnter", boulder.collider);
			else if (inside && !was)
			{
				// Relative velocity is the boulder's velocity minus the other's rigidbody
				// velocity, or minus its agent's velocity when it has no rigidbody, or minus zero.
				// A boulder at (5, 0, 0) meeting an orc walking at (-1, 0, 0) gives (6, 0, 0). If
				// the boulder's centre is inside the box, the normal comes out zero.
				NavMeshAgent agent = c.GetComponent<NavMeshAgent>();
				Vector3 v = boulder.rigidbody.velocity - (c.rigidbody != null ? c.rigidbody.velocity : agent != null ? agent.velocity : new Vector3());
				boulder.gameObject.SendMessage("OnCollisionEnter", new Collision(c, v, (p - closest).normalized));
				c.gameObject.SendMessage("OnCollisionEnter", new Collision(boulder.collider, -v, (closest - p).normalized));
			}
			// The set is updated after the messages, so each call compares against the previous
			// call's state.
			if (inside)
				touching.Add(c);
			else
				touching.Remove(c);
		}
	}
}
