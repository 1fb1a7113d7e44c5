using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests {
	static Platformer P { get { return TestScene.Player.GetComponent<Platformer>(); } }
	static Weapon W { get { return P.GetComponentInChildren<Weapon>(); } }

	static int Count(string name) {
		return Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith(name));
	}

	static Transform Find(string name) {
		return Object.FindObjectsOfType<Transform>().First(t => t.name == name);
	}

	static void RunUntil(Func<bool> done, int frames) {
		for (int i = 0; i < frames && !done(); i++)
			Simulation.Run(1);
		Assert.True(done(), "not reached in " + frames + " frames");
	}

	static GameObject Box(string name, float x, float y, bool trigger, params Type[] components) {
		var go = TestScene.New(name, typeof(BoxCollider2D));
		go.transform.position = new Vector3(x, y, 0);
		go.GetComponent<BoxCollider2D>().isTrigger = trigger;
		foreach (var c in components)
			go.AddComponent(c);
		return go;
	}

	static void Lift(float dy) { P.transform.position += Vector3.up * dy; }

	[Fact]
	public void RunsJumpsTurnsAndFalls() {
		TestScene.Game(frames: 10);
		var p = P;
		TestScene.Hold(30, 1);
		Assert.Equal(8, p.velocity.x, 2);
		Assert.InRange(p.transform.position.x, 6.9f, 7.1f);
		Simulation.Run(1);
		Assert.Equal(8 - 20 * 8 / 60f, p.velocity.x, 2);
		Simulation.Run(2);
		Assert.Equal(0, p.velocity.x, 2);
		TestScene.Hold(1, -1);
		Assert.True(p.FlipX);
		// A held jump rises about jumpHeight, a tapped one about half; both leave the effects.
		float y = p.transform.position.y, top = y;
		Input.SetButton("Jump", true);
		Simulation.Run(1);
		Assert.Equal(1, Count("Jump Effect"));
		RunUntil(() => { top = Mathf.Max(top, p.transform.position.y); return p.velocity.y < 0; }, 60);
		Input.SetButton("Jump", false);
		Assert.InRange(top - y, 2.8f, 3.2f);
		RunUntil(() => p.isGrounded, 60);
		Assert.Equal(1, Count("Land Effect"));
		Simulation.Run(20);
		TestScene.Hold(1, 0, "Jump");
		top = y;
		RunUntil(() => { top = Mathf.Max(top, p.transform.position.y); return p.isGrounded; }, 60);
		Assert.InRange(top - y, 1.3f, 1.7f);
		// A short hop lands without the effect.
		Simulation.Run(20);
		Lift(0.1f);
		Simulation.Run(10);
		Assert.Equal(0, Count("Land Effect"));
		// In the air the player turns only once forward speed is below 2.
		TestScene.Hold(10, 1);
		TestScene.Hold(1, 1, "Jump");
		TestScene.Hold(1, -1);
		Assert.False(p.FlipX);
		TestScene.Hold(15, -1);
		Assert.True(p.FlipX);
		Lift(20);
		Simulation.Run(40);
		Assert.Equal(-16, p.velocity.y, 2);
		// Idle: no turn in the first eight beats, then one each beat.
		RunUntil(() => p.isGrounded, 120);
		Simulation.Run(10);
		int start = Simulation.frameCount, first = -1, turns = 0;
		bool facing = p.FlipX;
		for (int i = 0; i < 400; i++) {
			Simulation.Run(1);
			if (p.FlipX != facing) {
				facing = p.FlipX;
				turns++;
				if (first < 0) first = Simulation.frameCount;
			}
		}
		Assert.InRange(first - start, 7 * 30, 9 * 30);
		Assert.InRange(turns, 4, 6);
	}

	[Fact]
	public void CoyoteTimeEnds() {
		TestScene.Game(frames: 10);
		var p = P;
		// Off the ground, a jump is allowed one frame later but not two (0.033 s > 0.03 s).
		Lift(2);
		Simulation.Run(1);
		TestScene.Hold(1, 0, "Jump");
		Assert.True(p.velocity.y > 10);
		RunUntil(() => p.isGrounded, 120);
		Simulation.Run(5);
		Lift(2);
		Simulation.Run(2);
		TestScene.Hold(1, 0, "Jump");
		Assert.True(p.velocity.y < 0);
	}

	[Fact]
	public void FiresAndChangesWeapons() {
		TestScene.Game(frames: 10);
		var p = P;
		var gun = Assert.IsType<Gun>(W);
		gun.spread = 0;
		gun.multi = 3;
		gun.multiAngle = 5;
		// Recoil in the air: the push back is halved; the screen is kicked.
		Lift(3);
		TestScene.Hold(1, 0, "Fire");
		Assert.Equal(-0.25f, p.velocity.x, 3);
		var bullets = Object.FindObjectsOfType<Bullet>();
		Assert.Equal(3, bullets.Length);
		Assert.Equal(3, bullets.Select(b => b.transform.up.y).Distinct().Count());
		Assert.All(bullets, b => Assert.Equal(20, b.GetComponent<Rigidbody2D>().velocity.magnitude, 2));
		Simulation.Run(1);
		Assert.True(GameObject.FindWithTag("MainCamera").transform.localPosition.x < 0);
		Simulation.Run(3);
		Assert.Equal(1, Count("Shell"));
		// Bullets that hit the level leave a poof and go.
		RunUntil(() => Count("Bullet(") == 0, 150);
		Assert.True(Count("Bullet Poof") > 0);
		// Held Fire repeats only for an automatic weapon (the enemy, out of the way).
		Object.Destroy(Object.FindObjectOfType<EnemyAI>().gameObject);
		gun.multi = 1;
		TestScene.Hold(40, 0, "Fire");
		Assert.Equal(1, Count("Bullet("));
		gun.automatic = true;
		TestScene.Hold(30, 0, "Fire");
		Assert.Equal(4, Count("Bullet("));
		// A bullet slower than 1 unit a second goes.
		RunUntil(() => Count("Bullet Poof") == 0, 30);
		Object.FindObjectOfType<Bullet>().GetComponent<Rigidbody2D>().velocity = Vector2.right * 0.5f;
		Simulation.Run(1);
		Assert.Equal(3, Count("Bullet("));
		Assert.Equal(1, Count("Bullet Poof"));
		// The knife's swish appears in front, each time, and gives a short invincibility.
		TestScene.Hold(1, 0, "ChangeWeapon");
		Assert.IsType<Melee>(W);
		for (int i = 0; i < 2; i++) {
			TestScene.Hold(1, 0, "Fire");
			Assert.True(p.Invincible);
			Simulation.Run(2);
			float ahead = Object.FindObjectOfType<MeleeHit>().transform.position.x - p.transform.position.x;
			Assert.InRange(ahead, 0.2f, 0.6f);
			Simulation.Run(30);
			Assert.False(p.Invincible);
		}
		TestScene.Hold(1, 0, "ChangeWeapon");
		Assert.IsType<Gun>(W);
	}

	static Global Build(int knifeLevel) {
		TestScene.Empty();
		GameScene.Build();
		Global.Instance.weapons[1].levelUnlockIndex = knifeLevel;
		Simulation.Run(10);
		return Global.Instance;
	}

	[Fact]
	public void LockedWeaponsAreSkippedUntilTheirLevel() {
		var global = Build(0);
		var gun = W;
		Assert.IsType<Gun>(gun);
		TestScene.Hold(1, 0, "ChangeWeapon");
		Assert.Same(gun, W);
		LevelManager.ChangeLevel(1);
		RunUntil(() => LevelManager.levelIndex == 1 && !LevelManager.loading && TestScene.Player != null, 300);
		Assert.True(global.weapons[1].Unlocked);
		Assert.IsType<Gun>(W);
		TestScene.Hold(1, 0, "ChangeWeapon");
		Assert.IsType<Melee>(W);
	}

	[Fact]
	public void PickupUnlocksAndEquipsOnce() {
		var global = Build(5);
		Assert.False(global.weapons[1].Unlocked);
		for (int i = 0; i < 2; i++) {
			var pickup = Box("Pickup", 3, -9.5f, true, typeof(WeaponUnlock));
			pickup.GetComponent<WeaponUnlock>().weapon = WeaponList.Knife;
			Simulation.Run(2);
			Assert.True(pickup == null);
			Assert.True(global.weapons[1].Unlocked);
			Assert.IsType<Melee>(W);
			Assert.Single(P.GetComponentsInChildren<Weapon>());
		}
	}

	[Fact]
	public void DamageKillsAndDeathFreezes() {
		TestScene.Game(frames: 10);
		var p = P;
		// A bullet kills the enemy: pacifist lost, death object, one freeze frame.
		var enemy = Object.FindObjectOfType<EnemyAI>();
		enemy.health = 1;
		((Gun)W).spread = 0;
		Assert.True(LevelStats.isCurrentlyPacifying);
		TestScene.Hold(1, 0, "Fire");
		RunUntil(() => enemy == null, 120);
		Assert.Equal(0, Time.timeScale);
		Simulation.Run(1);
		Assert.Equal(1, Time.timeScale);
		Assert.False(LevelStats.isCurrentlyPacifying);
		Assert.True(Count("Enemy Death") > 0);
		// The knife's hit hurts and leaves its poof.
		var target = Box("Target", 4.2f, -9.5f, false, typeof(Object));
		target.GetComponent<Rigidbody2D>().isKinematic = true;
		var obj = target.GetComponent<Object>();
		obj.health = 3;
		TestScene.Hold(1, 0, "ChangeWeapon");
		TestScene.Hold(1, 0, "Fire");
		RunUntil(() => obj.health < 3, 10);
		Assert.Equal(2, obj.health);
		Assert.Equal(1, Count("Swish Poof"));
		Assert.Null(Object.FindObjectOfType<MeleeHit>());
		Simulation.Run(10);
		// Spikes hurt; the healthbar shows it and blinks; after 0.5 s they hurt again.
		var bar = p.GetComponentInChildren<Healthbar>();
		var sprite = bar.GetComponent<SpriteRenderer>();
		p.transform.position = new Vector3(26, -9.5f, 0);
		Simulation.Run(2);
		Assert.Equal(2, p.health);
		Assert.Same(bar.sprites[2], sprite.sprite);
		bool on = sprite.enabled;
		Simulation.Run(7);
		Assert.NotEqual(on, sprite.enabled);
		Simulation.Run(25);
		Assert.Equal(1, p.health);
		// Godmode: the spikes hurt again once the window ends, but not in godmode.
		GameSettings.IsGodmode = true;
		Simulation.Run(31);
		Assert.Equal(1, p.health);
		// Health past the last sprite shows that sprite, and the blinking ends.
		p.health = 4.5f;
		Simulation.Run(70);
		Assert.True(sprite.enabled && sprite.sprite == bar.sprites[3]);
		Simulation.Run(1);
		Assert.True(sprite.enabled);
		p.health = 1;
		GameSettings.IsGodmode = false;
		// Death: ace lost, death object with the player's facing and place.
		Assert.True(LevelStats.isCurrentlyAcing);
		p.FlipX = true;
		p.Hurt(1);
		Assert.False(LevelStats.isCurrentlyAcing);
		var death = Object.FindObjectOfType<DelayedRespawn>().transform;
		Assert.Equal(-1, death.localScale.x);
		Assert.Equal(26, death.position.x, 1);
	}

	[Fact]
	public void BoxPlayerCheckBreaksBlockOnGrid() {
		TestScene.Game(frames: 10);
		var block = TestScene.New("Block", typeof(DestructibleBlock));
		block.GetComponent<Rigidbody2D>().isKinematic = true;
		block.transform.position = new Vector3(5.03f, -8.98f, 0);
		block.GetComponent<Object>().deathObject = TestScene.New("Rubble");
		// Clear of the ground: only the player's entry breaks the block.
		var check = Box("Check", 4.5f, -9.25f, true, typeof(BoxPlayerCheck));
		check.transform.parent = block.transform;
		Simulation.Run(10);
		Assert.False(block == null);
		TestScene.Hold(15, 1);
		Assert.True(block == null);
		Assert.Equal(new Vector3(5, -9, 0), Find("Rubble(Clone)").position);
	}

	[Fact]
	public void InvincibilityWindowsOverlap() {
		TestScene.Game(frames: 10);
		var p = P;
		p.StartInvincibility(1);
		Simulation.Run(12);
		p.Hurt(1);
		Assert.Equal(3, p.health);
		// A shorter window does not cut the longer one.
		p.StartInvincibility(0.1f);
		Simulation.Run(30);
		Assert.True(p.Invincible);
		Simulation.Run(20);
		Assert.False(p.Invincible);
		p.Hurt(1);
		Assert.Equal(2, p.health);
		// A longer window extends the 0.5 s one.
		p.StartInvincibility(2);
		Simulation.Run(45);
		Assert.True(p.Invincible);
	}

	[Fact]
	public void CheckpointsRespawnThePlayer() {
		TestScene.Game(frames: 10);
		Assert.Equal(new Vector3(3, -9.5f, 0), Checkpoint.respawnPosition);
		var go = new GameObject("Checkpoint 2");
		go.SetActive(false);
		go.layer = 10;
		go.transform.position = new Vector3(8, -9, 0);
		go.AddComponent<BoxCollider2D>().isTrigger = true;
		var second = go.AddComponent<Checkpoint>();
		second.activatedObj = new GameObject("On");
		second.deactivatedObj = new GameObject("Off");
		go.SetActive(true);
		TestScene.Hold(50, 1);
		Assert.True(second.activated && second.activatedObj.activeSelf);
		Assert.Equal(go.transform.position, Checkpoint.respawnPosition);
		TestScene.Hold(30, 1);
		Assert.True(Checkpoint.lastCheckpoint.activated && Checkpoint.lastCheckpoint != second);
		Assert.Equal(new Vector3(12, -9, 0), Checkpoint.respawnPosition);
		Assert.True(!second.activated && second.deactivatedObj.activeSelf && !second.activatedObj.activeSelf);
		float died = P.transform.position.x;
		P.Hurt(3);
		Simulation.Run(29);
		Assert.Equal(0, Count("Player Respawn"));
		Simulation.Run(3);
		Assert.Equal(Checkpoint.respawnPosition, Find("Player Respawn(Clone)").position);
		RunUntil(() => Count("Player(") == 1, 40);
		Simulation.Run(1);
		Assert.Equal(3, P.health);
		Assert.IsType<Gun>(W);
		Assert.Equal(12, P.transform.position.x, 2);
		Simulation.Run(15);
		Assert.Equal(0, Count("Player Respawn"));
		// The dropped gun lies where the player died and doesn't stop the new one.
		TestScene.Hold(30, 1);
		Assert.True(P.transform.position.x > died + 1);
		// SpawnPoint moves the tagged object onto itself.
		var spawn = new GameObject("Spawn");
		spawn.SetActive(false);
		spawn.transform.position = new Vector3(6, -8, 0);
		spawn.AddComponent<SpawnPoint>().tag = "Player";
		spawn.SetActive(true);
		Assert.Equal(new Vector3(6, -8, 0), TestScene.Player.transform.position);
	}

	[Fact]
	public void RespawnAfterALevelChangeIsAtTheNewLevelsStart() {
		TestScene.Game(frames: 10);
		TestScene.Hold(80, 1);
		Assert.Equal(new Vector3(12, -9, 0), Checkpoint.respawnPosition);
		P.transform.position = new Vector3(38, -9.5f, 0);
		RunUntil(() => LevelManager.levelIndex == 1 && !LevelManager.loading && P != null, 300);
		Assert.Equal(new Vector3(3, -9.5f, 0), Checkpoint.respawnPosition);
		P.Hurt(3);
		Simulation.Run(40);
		RunUntil(() => Count("Player(") == 1, 40);
		Assert.Equal(3, P.transform.position.x, 2);
	}
}
