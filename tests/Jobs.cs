// One test for each job of JOBS.md, run through the scripts as the example's levels join them,
// then the rules those jobs rest on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests read and write static state shared across the whole run: the events list, Time.timeScale,
/// the input axes and the loaded level. That is why the assembly turns off parallel test runs and
/// why each test starts with Load.
/// </summary>
public class Jobs
{
	Game game;
	HUD hud;
	Boulder boulder;
	/// <summary>
	/// This aliases the static list GA.API.Design.events, so Load's Clear empties the one list that
	/// every analytics call appends to.
	/// </summary>
	List<string> events = GA.API.Design.events;

	void Load (string level)
	{
		Levels.Register();
		// Axes are zeroed before loading because an earlier test may have left Horizontal or
		// Vertical held.
		Input.SetAxis("Horizontal", 0);
		Input.SetAxis("Vertical", 0);
		Application.LoadLevel(level);
		Engine.Frame();
		// Time scale is reset after the first frame of the new level, since earlier tests leave it
		// at 0, 10 or 1000.
		Time.timeScale = 1;
		// Clearing here drops every event logged before this point, including the previous test's
		// events and those of the loading frame.
		events.Clear();
		Engine.Frame();
		game = Object.FindObjectOfType<Game>();
		hud = Object.FindObjectOfType<HUD>();
		boulder = Object.FindObjectOfType<Boulder>();
	}

	// Dungeon 1 once the countdown is over.
	void Play ()
	{
		Load("Dungeon 1");
		Assert.True(RunUntil(() => game.gameIsPlaying, 5));
	}

	static bool RunUntil (System.Func<bool> done, float seconds)
	{
		// The frame budget is seconds divided by Time.fixedDeltaTime, so with a step of 0.02 a
		// five-second wait allows up to 250 frames. done is checked before each frame and once
		// more after the loop, so a condition that already holds costs no frame.
		for (int i = 0; i < seconds / Time.fixedDeltaTime && !done(); i++)
			Engine.Frame();
		return done();
	}

	static void Run (float seconds)
	{
		// A condition that never holds makes RunUntil spend its whole budget, so Run advances a
		// fixed number of frames for the given seconds.
		RunUntil(() => false, seconds);
	}

	static Enemy Find (Enemy.EnemyType type)
	{
		// First throws InvalidOperationException when the level has no enemy of that type, so a
		// test fails here rather than on a null later.
		return Object.FindObjectsOfType<Enemy>().First(e => e.type == type);
	}

	void Place (Vector3 position)
	{
		boulder.transform.position = position;
		// Velocity is zeroed so that earlier motion doesn't carry the boulder away from the placed
		// point.
		boulder.rigidbody.velocity = new Vector3();
	}

	// Keeps the boulder at that offset from the enemy until the enemy plays that animation.
	void Near (Enemy e, float x, float z, string animation)
	{
		Assert.True(RunUntil(() =>
		{
			// Placing inside the predicate re-pins the boulder before every frame, so the enemy
			// sees it at the same offset even while the enemy moves.
			Place(e.transform.position + new Vector3(x, 0.5f, z));
			return e.mesh.animation.playing == animation;
		}, 4));
	}

	void Squash (Enemy e)
	{
		// The frame between setting the velocity and sending the message lets scripts see the
		// boulder moving at 5 along z. SlowTouchOfTheSquashTriggerOnlyTurnsTheColliderOn sends the
		// same message at speed 1 and gets no squash.
		boulder.rigidbody.velocity = new Vector3(0, 0, 5);
		Engine.Frame();
		// SendMessage calls OnTriggerStay directly on the squash collider's object, without
		// waiting for physics to overlap the two.
		e.squashCollider.gameObject.SendMessage("OnTriggerStay", boulder.collider);
	}

	void Collide (Collider other, Vector3 velocity, Vector3 normal)
	{
		boulder.rigidbody.velocity = velocity;
		// The contact is judged at the velocity set one frame before the message. The frame after
		// the message lets sounds and camera moves start before the caller checks them.
		Engine.Frame();
		boulder.gameObject.SendMessage("OnCollisionEnter", new Collision(other, velocity, normal));
		Engine.Frame();
	}

	[Fact]
	public void LevelSelectLoadsADungeon ()
	{
		Load("Level Select");
		Object.FindObjectOfType<LevelSelectUI>().Level2();
		// Level2 logs the dungeon-start event, and the load shows in loadedLevelName after the
		// next frame.
		Engine.Frame();
		Assert.Equal("Dungeon 2", Application.loadedLevelName);
		Assert.Contains("Buttons:Dungeon Start:Dungeon 2", events);
	}

	[Fact]
	public void RoundStartCountsTheEnemiesAndCountsDownToGo ()
	{
		Load("Dungeon 2");
		// Dungeon 2 starts with two ghosts and one each of orc, dragon and zombie, as the HUD
		// counters read right after loading.
		Assert.Equal(new[] { "2", "1", "1", "1" }, new[] { hud.ghostScore.text, hud.orcScore.text, hud.dragonScore.text, hud.zombieScore.text });
		var seen = new List<(string text, string clip, float time)>();
		while (!game.gameIsPlaying)
		{
			Engine.Frame();
			// A step is recorded only when the countdown label is showing and its text differs
			// from the last one recorded. This gives one entry per step, holding the clip and the
			// time at which it first appeared.
			if (hud.countdownTimer.enabled && (seen.Count == 0 || seen[^1].text != hud.countdownTimer.text))
				seen.Add((hud.countdownTimer.text, hud.audio.clip.name, Time.time));
		}
		Assert.Equal(new[] { "3", "2", "1", "GO!" }, seen.Select(s => s.text));
		Assert.Equal(new[] { "countdown", "countdown", "countdown", "air horn" }, seen.Select(s => s.clip));
		for (int i = 1; i < seen.Count; i++)
			Assert.InRange(seen[i].time - seen[i - 1].time, 0.99f, 1.03f);
		Assert.True(hud.audio.isPlaying);
	}

	[Fact]
	public void ClockShowsMinutesAndSecondsAndEndsTheRoundAfterAnHour ()
	{
		Play();
		Time.timeScale = 10;
		// At timeScale 10, 6.25 seconds of Run is expected to show 62 game seconds, which reads as
		// 01:02.
		Run(6.25f);
		Assert.Equal("01:02", hud.timer.text);
		// The boulder is parked at (-28, 0.5, -28) before the clock runs at 1000 times speed.
		// Exactly one event with the game-over-time prefix may be logged.
		Place(new Vector3(-28, 0.5f, -28));
		Time.timeScale = 1000;
		Run(4);
		Assert.Equal("Game Over", hud.gameOver.text);
		Assert.Single(events, e => e.StartsWith("Game Over Time:1:"));
	}

	[Fact]
	public void RollingFollowsTheInputAndReportsThirtyUnitsOnce ()
	{
		Load("Dungeon 2");
		// The axis is held before the countdown ends. After one second the boulder must have moved
		// 4 to 6 units along -x and kept its z.
		Input.SetAxis("Horizontal", -1);
		Assert.True(RunUntil(() => game.gameIsPlaying, 5));
		Vector3 start = boulder.transform.position;
		Run(1);
		Assert.InRange(start.x - boulder.transform.position.x, 4, 6);
		Assert.Equal(start.z, boulder.transform.position.z);
		Assert.Equal(0.4f, boulder.audio.volume);
		Assert.DoesNotContain("Boulder Travelled:30 Meters", events);
		// After three seconds in all, the thirty-unit event must be present exactly once, not
		// repeated on later frames.
		Run(2);
		Assert.Single(events, e => e == "Boulder Travelled:30 Meters");
		// Lifting the boulder one unit must silence the rolling sound.
		boulder.transform.position += new Vector3(0, 1, 0);
		Engine.Frame();
		Assert.Equal(0, boulder.audio.volume);
	}

	[Fact]
	public void BoulderContactsPlayTheirSoundsAndMoveTheCamera ()
	{
		Play();
		Transform eye = Camera.main.transform;
		Vector3 rest = eye.localPosition;
		BoxCollider[] colliders = Object.FindObjectsOfType<BoxCollider>();
		Collider wall = colliders.First(c => c.tag == "Wall Collider"), floor = colliders.First(c => c.tag == "Floor");
		// wallCollisionAudio is a private instance field of Boulder, so reflection is needed to
		// read it.
		AudioSource hit = (AudioSource)typeof(Boulder).GetField("wallCollisionAudio", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(boulder);

		// Motion along z against a wall normal along -x is a glancing contact: small hit at full
		// volume and no camera move.
		Collide(wall, new Vector3(0, 0, 5), new Vector3(-1, 0, 0));
		Assert.Equal(("small hit", 1f, true), (hit.clip.name, hit.volume, hit.isPlaying));
		Assert.Equal(rest, eye.localPosition);
		// The same velocity head-on against normal (0,0,-1) gives the medium hit and moves the
		// camera. After 0.3 s, a head-on hit at speed 2 falls back to the small hit at half
		// volume.
		Collide(wall, new Vector3(0, 0, 5), new Vector3(0, 0, -1));
		Assert.Equal("medium hit", hit.clip.name);
		Assert.NotEqual(rest, eye.localPosition);
		Run(0.3f);
		Collide(wall, new Vector3(0, 0, 2), new Vector3(0, 0, -1));
		Assert.Equal(("small hit", 0.5f), (hit.clip.name, hit.volume));

		// A floor contact at 0.5 along y starts the looping roll sound without moving the camera.
		// One at 2 moves the camera, which must be back at rest within 0.5 s.
		Collide(floor, new Vector3(0, 0.5f, 0), new Vector3(0, 1, 0));
		Assert.Equal(("roll", true, true), (boulder.audio.clip.name, boulder.audio.loop, boulder.audio.isPlaying));
		Assert.Equal(rest, eye.localPosition);
		Collide(floor, new Vector3(0, 2, 0), new Vector3(0, 1, 0));
		Assert.NotEqual(rest, eye.localPosition);
		Run(0.5f);
		Assert.Equal(rest, eye.localPosition);
	}

	[Fact]
	public void HitBetweenStunAndSquashSpeedStunsForStunTime ()
	{
		Play();
		Enemy orc = Find(Enemy.EnemyType.Orc);
		// A hit at speed 3 along x gives the dizzy animation, the die sound, a stopped
		// NavMeshAgent and stun particles parented to the orc, all of which end after 4.1 s.
		Collide(orc.collider, new Vector3(3, 0, 0), new Vector3(1, 0, 0));
		Assert.Equal("orc_dizzy", orc.mesh.animation.playing);
		Assert.Equal(("orc die", true), (orc.audio.clip.name, orc.audio.isPlaying));
		Assert.Equal(new Vector3(), orc.GetComponent<NavMeshAgent>().velocity);
		Assert.Same(orc.transform, Object.FindObjectOfType<StunParticles>().transform.parent);
		Run(4.1f);
		Assert.Equal("orc_idle", orc.mesh.animation.playing);
		Assert.Empty(Object.FindObjectsOfType<StunParticles>());

		Enemy dragon = Find(Enemy.EnemyType.Dragon);
		// A dragon stunned while the boulder sits 6 units behind it in z must not spawn a
		// FlameLine within four seconds.
		Near(dragon, 0, -6, "dragon_laugh");
		dragon.Hit(new Vector3(3, 0, 0));
		Assert.False(RunUntil(() => Object.FindObjectOfType<FlameLine>() != null, 4));
	}

	[Fact]
	public void HitBelowStunOrAboveSquashSpeedDoesNothing ()
	{
		Play();
		Enemy orc = Find(Enemy.EnemyType.Orc);
		// Speeds 1 and 5 lie on either side of the stun window. Neither may change the animation,
		// play a sound or spawn stun particles.
		foreach (float speed in new[] { 1f, 5f })
		{
			orc.Hit(new Vector3(speed, 0, 0));
			Engine.Frame();
			Assert.Equal("orc_idle", orc.mesh.animation.playing);
			Assert.False(orc.audio.isPlaying);
			Assert.Empty(Object.FindObjectsOfType<StunParticles>());
		}
	}

	[Fact]
	public void SquashFlattensTheEnemyAndLowersItsCount ()
	{
		Play();
		Enemy ghost = Find(Enemy.EnemyType.Ghost), dragon = Find(Enemy.EnemyType.Dragon);
		Squash(ghost);
		Assert.True(ghost.squashed);
		// The ghost is flattened along y, while the dragon, squashed through a collision with its
		// squash collider, is flattened along z.
		Assert.Equal(new Vector3(0.7f, 0.1f, 0.7f), ghost.mesh.localScale);
		Assert.Equal(("ghost_die", "ghost die"), (ghost.mesh.animation.playing, ghost.audio.clip.name));
		Assert.Equal("0", hud.ghostScore.text);
		Assert.False(hud.showArrow);

		Collide(dragon.squashCollider, new Vector3(0, 0, 5), new Vector3(0, 0, -1));
		Assert.Equal(new Vector3(0.7f, 0.7f, 0.1f), dragon.mesh.localScale);
		Assert.Equal("0", hud.dragonScore.text);
	}

	[Fact]
	public void SlowTouchOfTheSquashTriggerOnlyTurnsTheColliderOn ()
	{
		Play();
		Enemy orc = Find(Enemy.EnemyType.Orc);
		boulder.rigidbody.velocity = new Vector3(0, 0, 1);
		Engine.Frame();
		orc.squashCollider.gameObject.SendMessage("OnTriggerStay", boulder.collider);
		Assert.True(orc.collider.enabled);
		Assert.False(orc.squashed);
		Assert.Equal("1", hud.orcScore.text);
		orc.squashCollider.gameObject.SendMessage("OnTriggerExit", boulder.collider);
		Assert.False(orc.collider.enabled);
	}

	[Fact]
	public void SquashingTheLastEnemyWins ()
	{
		Play();
		foreach (Enemy e in Object.FindObjectsOfType<Enemy>())
			Squash(e);
		Assert.Equal("You win!", hud.gameOver.text);
		Assert.Equal(("Time: 00:00", true), (hud.gameOverTimer.text, hud.gameOverTimer.enabled));
		Assert.True(hud.winButtons.activeSelf);
		Assert.False(hud.pausedButtons.activeSelf);
		Assert.Equal("Level 2", hud.tempNextLevelName.text);
		// The last two events log the win time and the dungeon name.
		Assert.Equal(new[] { "Win Time:1:0", "Win:Dungeon 1" }, events.TakeLast(2));
		// After a win, Jump must neither pause the game nor hide the win buttons.
		Input.Press("Jump");
		Engine.Frame();
		Assert.True(hud.winButtons.activeSelf);
		Assert.False(game.paused);
	}

	[Fact]
	public void EnemiesWanderFleeAndAttackWithinTheirRanges ()
	{
		Play();
		Enemy ghost = Find(Enemy.EnemyType.Ghost), orc = Find(Enemy.EnemyType.Orc);
		NavMeshAgent agent = ghost.GetComponent<NavMeshAgent>();
		Assert.Equal("ghost_idle", ghost.mesh.animation.playing);
		// The ghost must start moving within 2.5 s and then stop again within 2 more seconds.
		Assert.True(RunUntil(() => agent.velocity != new Vector3(), 2.5f));
		Assert.True(RunUntil(() => agent.velocity == new Vector3(), 2));

		Near(ghost, 3, 0, "ghost_scared");
		Assert.Equal("ghost flee", ghost.audio.clip.name);
		// With the boulder 3 units along +x, the ghost's destination must lie at lower x, away
		// from the boulder.
		Assert.True(agent.destination.x < ghost.transform.position.x);
		Place(new Vector3(-28, 0.5f, -28));
		Assert.True(RunUntil(() => ghost.mesh.animation.playing == "ghost_idle", 1.5f));
		// Once the boulder leaves, the ghost's destination must stay within 3 units of it for
		// three seconds.
		Assert.False(RunUntil(() => (agent.destination - ghost.transform.position).magnitude > 3, 3));

		// At 1 unit the orc attacks with its attack sound, and it returns to idle in the frame
		// after the boulder is moved away.
		Near(orc, 1, 0, "orc_attack_repeatedly");
		Assert.Equal("orc attack", orc.audio.clip.name);
		Place(new Vector3(-28, 0.5f, -28));
		Engine.Frame();
		Assert.Equal("orc_idle", orc.mesh.animation.playing);
	}

	[Fact]
	public void MeleeHurtsOnTheAttacksBeatsOnlyWhenClose ()
	{
		Play();
		Enemy orc = Find(Enemy.EnemyType.Orc), zombie = Find(Enemy.EnemyType.Zombie);
		// A zombie biting from 3.8 units must leave health at 100 after a second.
		Near(zombie, 0, 3.8f, "zombie_bite");
		Run(1);
		Assert.Equal(100, game.health);
		Near(orc, 1, 0, "orc_attack_repeatedly");
		// The orc's first blow must land within 0.2 s, then one blow every 0.6 s: 100 to 96 to 92
		// to 88.
		foreach (float health in new[] { 96f, 92f, 88f })
		{
			Run(health == 96 ? 0.2f : 0.6f);
			Assert.Equal(health, game.health);
		}
		// The zombie at 1 unit must do nothing within 0.8 s, then bite once for 10 by 0.95 s,
		// taking health from 88 to 78.
		Near(zombie, 1, 0, "zombie_bite");
		Run(0.8f);
		Assert.Equal(88, game.health);
		Run(0.15f);
		Assert.Equal(78, game.health);
	}

	[Fact]
	public void DragonFireDropsFlamesThatBurnOnceAndDieOut ()
	{
		Play();
		Enemy dragon = Find(Enemy.EnemyType.Dragon);
		Near(dragon, 0, -6, "dragon_laugh");
		Assert.True(RunUntil(() => Object.FindObjectOfType<FlameLine>() != null, 0.4f));
		FlameLine line = Object.FindObjectOfType<FlameLine>();
		float from = line.transform.position.z;
		// After 1.1 s there must be 10 or 11 flames, and the line must have moved more than 3
		// units along +z.
		Run(1.1f);
		Flame[] flames = Object.FindObjectsOfType<Flame>();
		Assert.InRange(flames.Length, 10, 11);
		Assert.True(line.transform.position.z > from + 3);
		// Touching a flame costs 2 health and switches off that flame's collider.
		flames[0].gameObject.SendMessage("OnTriggerEnter", boulder.collider);
		Assert.Equal(98, game.health);
		Assert.False(flames[0].collider.enabled);
		// After 2.2 s more, no flame has been destroyed and the line is gone. An early flame must
		// have stopped emitting while the last one still emits.
		Run(2.2f);
		Assert.Equal(flames.Length, Object.FindObjectsOfType<Flame>().Length);
		Assert.Null(Object.FindObjectOfType<FlameLine>());
		Assert.Equal(0, flames[1].GetComponent<ParticleSystem>().emissionRate);
		Assert.NotEqual(0, flames[^1].GetComponent<ParticleSystem>().emissionRate);
	}

	[Fact]
	public void SpikesHurtEachCycleAndTheSpikeTrapOnEntry ()
	{
		Play();
		Spikes spikes = Object.FindObjectOfType<Spikes>();
		// Stay reports the boulder's contacts through Levels.Contacts before every frame of the
		// wait.
		void Stay (float seconds) => RunUntil(() => { Levels.Contacts(boulder); return false; }, seconds);
		Place(spikes.transform.position + new Vector3(0, 0.5f, 0));
		Stay(0.1f);
		Assert.True(spikes.spikeAnimator.GetBool("Attack"));
		// One cycle costs 8: health is 92 after the first second and 84 after the next 1.2 s. A
		// single contact report on the spike trap then costs 6, from 84 to 78.
		Stay(0.9f);
		Assert.Equal(92, game.health);
		Assert.False(spikes.spikeAnimator.GetBool("Attack"));
		Stay(1.2f);
		Assert.Equal(84, game.health);

		Place(Object.FindObjectOfType<SpikeAttack>().transform.position + new Vector3(0, 0.5f, 0));
		Levels.Contacts(boulder);
		Assert.Equal(78, game.health);
	}

	[Fact]
	public void HealthKeepsItsRangeColoursAndFlashes ()
	{
		Play();
		// -60 leaves 40 with the bar at 0.4, a yellow bar, a red hurt flash and the boulder's
		// self-illumination alpha at 0.6, compared to 4 places. -500 then clamps at 0.
		game.HealthChange(-60);
		Assert.Equal((40f, 0.4f), (game.health, hud.health.value));
		Assert.Equal(Color.yellow, hud.health.foregroundWidget.color);
		Assert.Equal(Color.red, hud.hurt.color);
		Assert.Equal(0.6f, boulder.rend.material.GetFloat("_SelfIllumAlpha"), 4);
		game.HealthChange(-500);
		Assert.Equal((0f, 0f), (game.health, hud.health.value));
		Assert.Equal(Color.red, hud.health.foregroundWidget.color);

		HealthPlus pickup = Object.FindObjectOfType<HealthPlus>();
		Place(pickup.transform.position + new Vector3(0, 0.5f, 0));
		// Contacts are reported twice with a frame between, yet health reaches only 20, so the
		// pickup counts once. The flash colour is compared ignoring alpha, and +500 clamps at 100.
		Levels.Contacts(boulder);
		Engine.Frame();
		Levels.Contacts(boulder);
		Assert.Equal(20, game.health);
		Assert.Equal(Color.red, hud.health.foregroundWidget.color);
		Assert.Equal(Color.green, hud.hurt.color with { a = 1 });
		Assert.False(pickup.meshRenderer.enabled);
		game.HealthChange(500);
		Assert.Equal((100f, 1f), (game.health, hud.health.value));
		Assert.Equal(Color.green, hud.health.foregroundWidget.color);
	}

	[Fact]
	public void NoHealthIsGameOver ()
	{
		Play();
		game.HealthChange(-100);
		// The game-over screen needs one frame after health reaches 0. Time is then stopped, and
		// the last three events give the death location, the time and the enemies left.
		Engine.Frame();
		Assert.Equal("Game Over", hud.gameOver.text);
		Assert.True(hud.gameOverButtons.activeSelf);
		Assert.False(hud.pausedButtons.activeSelf);
		Assert.Equal((0f, true, false), (Time.timeScale, game.paused, game.gameIsPlaying));
		Assert.Equal(new[] { "Death Location (0.0, 0.5, 0.0)", "Game Over Time:1:0", "Game Over Enemies Left:1:4" }, events.TakeLast(3));
		// Jump on the game-over screen must keep the pause overlay up and time stopped.
		Input.Press("Jump");
		Engine.Frame();
		Assert.True(hud.paused.activeSelf && hud.gameOverButtons.activeSelf);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void JumpPausesAndResumesAndThePausedClockStands ()
	{
		Play();
		Run(1.5f);
		Input.Press("Jump");
		Engine.Frame();
		// Pausing stops time and lowers the low-pass cutoff to 1000 Hz. Two seconds of frames must
		// leave the clock text unchanged, and a second Jump restores time 1 and 16000 Hz.
		Assert.Equal((0f, true, 1000f), (Time.timeScale, game.paused, game.lowPassFilter.cutoffFrequency));
		Assert.True(hud.paused.activeSelf && hud.pausedButtons.activeSelf);
		string clock = hud.timer.text;
		Run(2);
		Assert.Equal(clock, hud.timer.text);
		Input.Press("Jump");
		Engine.Frame();
		Assert.Equal((1f, false, 16000f), (Time.timeScale, game.paused, game.lowPassFilter.cutoffFrequency));
		Assert.False(hud.paused.activeSelf);
	}

	[Fact]
	public void MenuButtonsLoadTheirLevelsAndRunTimeAgain ()
	{
		Play();
		hud.Pause();
		// Retry from the paused state reloads the same dungeon with time running again. NewLevel
		// goes from Dungeon 1 to 2 and back, and the Pause button's own event is filtered out.
		hud.Retry();
		Engine.Frame();
		Assert.Equal(("Dungeon 1", 1f), (Application.loadedLevelName, Time.timeScale));
		hud.NewLevel();
		Engine.Frame();
		Assert.Equal("Dungeon 2", Application.loadedLevelName);
		hud.NewLevel();
		Engine.Frame();
		Assert.Equal("Dungeon 1", Application.loadedLevelName);
		hud.ToTitleScreen();
		Engine.Frame();
		Assert.Equal("Level Select", Application.loadedLevelName);
		Assert.Equal(new[] { "Buttons:Retry", "Buttons:Dungeon Start:Dungeon 2", "Buttons:Dungeon Start:Dungeon 1", "Buttons:To Title Screen" },
			events.Where(e => e.StartsWith("Buttons:") && e != "Buttons:Pause"));
	}

	[Fact]
	public void ArrowPointsToTheNearestEnemyAndHidesWhenOneIsInView ()
	{
		Play();
		Place(new Vector3(0, 0.5f, -25));
		// The arrow must stay hidden through 3.9 s and show within the next 0.2 s.
		Run(3.9f);
		Assert.False(hud.showArrow);
		Assert.True(RunUntil(() => hud.showArrow, 0.2f));
		Engine.Frame();
		Vector3 to = game.nearestEnemy.transform.position - boulder.transform.position;
		Vector3 pointing = hud.arrowRotation.rotation * Vector3.up;
		// The arrow's up vector on screen is compared with the world x-z direction to the nearest
		// enemy, with z mapped to screen y, and must match within 0.01.
		Assert.InRange((pointing - new Vector3(to.x, to.z, 0).normalized).magnitude, 0, 0.01f);
		// Placing the boulder 2 units short of the nearest enemy must hide the arrow by the next
		// frame.
		Place(game.nearestEnemy.transform.position + new Vector3(0, 0.5f, -2));
		Engine.Frame();
		Assert.False(hud.showArrow);
	}

	[Fact]
	public void CameraFollowsTheBoulderAtHeightZero ()
	{
		Play();
		Place(new Vector3(5, 0.5f, 7));
		Engine.Frame();
		// The camera rig must take the boulder's x and z but stay at height 0, not 0.5.
		Assert.Equal(new Vector3(5, 0, 7), Object.FindObjectOfType<CameraControl>().transform.position);
	}

	[Fact]
	public void StunStarsTurnAtTheirSpeed ()
	{
		Play();
		Find(Enemy.EnemyType.Orc).Hit(new Vector3(3, 0, 0));
		// Two frames run before the stars are read. One second must then turn their forward vector
		// by 44.5 to 45.5 degrees.
		Engine.Frame();
		Engine.Frame();
		Transform stars = Object.FindObjectOfType<StunParticles>().transform;
		Vector3 before = stars.rotation * Vector3.forward;
		Run(1);
		Assert.InRange(Vector3.Angle(before, stars.rotation * Vector3.forward), 44.5f, 45.5f);
	}

	[Fact]
	public void ViewportCameraCoversTheCorners ()
	{
		Load("Level Select");
		Camera viewport = Object.FindObjectOfType<UIViewport>().camera;
		// The viewport camera must cover the centre half of the screen with orthographic size 0.5.
		Assert.Equal(new Rect(0.25f, 0.25f, 0.5f, 0.5f), viewport.rect);
		Assert.Equal(0.5f, viewport.orthographicSize);
	}

	[Fact]
	public void TheBoulderWaitsForGo ()
	{
		Load("Dungeon 1");
		// Vertical is held during the countdown. After 4 s the game must not be playing and the
		// boulder must still be at the start, and one second later it must have moved along +z.
		Input.SetAxis("Vertical", 1);
		Run(4);
		Assert.False(game.gameIsPlaying);
		Assert.Equal(new Vector3(0, 0.5f, 0), boulder.transform.position);
		Run(1);
		Assert.True(boulder.transform.position.z > 0);
	}
}
