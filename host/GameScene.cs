/*
 * Builds the playable scene from code, step by step. It first sets which physics layers ignore
 * each other. It then creates the inactive Prefabs holder, which every Prefab call parents under,
 * so Build must set it before any other builder runs. Managers and Music stay inactive until all
 * their fields and children are filled in, so their startup code sees complete data. Levels use
 * Box, Child and Enemy for their colliders and markers, and animated prefabs get clips of timed
 * events through Clip.
 */
using System;
using UnityEngine;
using Prime31;
using Tiled2Unity;

/// <summary>
/// Builds, in code, the smallest scene the scripts need: what Unity's scene and prefab files hold.
/// Prefabs sit under an inactive holder, so they never wake and their copies start active.
/// Build into an empty scene (a fresh start, or after Simulation.Reset).
/// </summary>
public static class GameScene {
	/// <summary>
	/// Each level picks its music module from index / 4, so indexes 0 to 17 give 0 to 4 before the
	/// clamp in Level.
	/// </summary>
	const int levelCount = 18;
	/// <summary>
	/// Module 0 is used only by Music, which gives it no intro or outro and a silent loop; levels
	/// never pick it because Level adds 1 to the index.
	/// </summary>
	static readonly string[] musicModules = { "None", "Intro", "Sewer", "Caves", "Boss" };

	/// <summary>
	/// Set once at the start of Build and read by every Prefab call.
	/// </summary>
	static Transform prefabs;

	public static void Build() {
		// The layer matrix: 8 player, 9 its shots, 10 level triggers for the player, 11 enemies.
		Physics2D.IgnoreLayerCollision(8, 9, true);
		Physics2D.IgnoreLayerCollision(9, 9, true);
		Physics2D.IgnoreLayerCollision(9, 10, true);
		Physics2D.IgnoreLayerCollision(10, 11, true);
		// Deactivated right after creation, before Player() adds the first prefab, so no prefab
		// component ever runs on this holder.
		prefabs = New("Prefabs").transform;
		prefabs.gameObject.SetActive(false);

		var playerPrefab = Player();
		var respawn = Prefab("Player Respawn", typeof(PlayerRespawn));
		// Both events fall inside the 0.6 s length that Clip gives every clip: Respawn at 0.3 s,
		// then SelfDestruct at 0.5 s.
		Clip(respawn, null, Event("Respawn", 0.3f), Event("SelfDestruct", 0.5f));
		var peer = Prefab("Peer", typeof(SpriteRenderer), typeof(PeerAI));
		// PeerAI gets the Head child's transform as flip, not the Peer root.
		peer.GetComponent<PeerAI>().flip = Child(peer, "Head").transform;
		var droplet = Prefab("Droplet", typeof(SpriteRenderer), typeof(PooledObject), typeof(Droplet), typeof(TimeOut));
		var noHeart = Prefab("NoHeart", typeof(SpriteRenderer), typeof(PooledObject));

		var managers = New("Managers");
		managers.SetActive(false);
		var global = managers.AddComponent<Global>();
		// Order matters: Gun is index 0 and Knife index 1, and Global.NextWeapon(-1) tries index 0
		// first and wraps with Com.Loop.
		global.weapons = new WeaponWrapper[] {
			Weapon("Gun", WeaponList.Gun, Gun()),
			Weapon("Knife", WeaponList.Knife, Knife())
		};
		var objects = managers.AddComponent<ObjectManager>();
		// Placeholders find these by their string name, as the level's "Player" spawn does.
		objects.importObjects = new ImportObject[] {
			Named("Player", playerPrefab), Named("Player Respawn", respawn), Named("Peer", peer),
			Named("Droplet", droplet), Named("NoHeart", noHeart)
		};
		managers.AddComponent<LevelStats>();
		managers.AddComponent<LevelTimer>().text = Child(managers, "Timer").AddComponent<TextMesh>();
		managers.AddComponent<LevelAlerts>().text = Child(managers, "Alerts").AddComponent<TextMesh>();
		managers.AddComponent<LevelTransition>().overlay = Child(managers, "Transition").AddComponent<SpriteRenderer>();
		var menus = managers.AddComponent<MELTENEXMenu.MenuManager>();
		// Only the first menu, Game Menu, stays active.
		menus.menus = new GameObject[] { Child(managers, "Game Menu"), Inactive(Child(managers, "Empty Menu")), Inactive(Child(managers, "Epilogue Menu")) };
		managers.AddComponent<WelnedexKongregate>();

		// Music is built before Audio so that audio.sync can reference its SyncAudioSources.
		var music = Music();
		var audio = New("Audio").AddComponent<AudioHandler>();
		audio.gameVolume = new AudioHandler.AudioVolume { label = "GameVolume" };
		audio.musicVolume = new AudioHandler.AudioVolume { label = "MusicVolume" };
		audio.sync = music;
		// An empty array, not null, so code that loops over it finds no sources.
		audio.otherGameSources = new AudioSource[0];

		var levels = New("Levels");
		var manager = levels.AddComponent<LevelManager>();
		manager.levels = new GameObject[levelCount];
		for (int i = 0; i < levelCount; i++)
			manager.levels[i] = Level(levels, i);
		// Three backgrounds, matching Level's index % 3 (0 to 2).
		manager.backgrounds = new GameObject[3];
		for (int i = 0; i < manager.backgrounds.Length; i++)
			manager.backgrounds[i] = Inactive(Child(levels, "Background " + i));
		manager.cutscenes = new GameObject[3];
		for (int i = 0; i < manager.cutscenes.Length; i++)
			manager.cutscenes[i] = Inactive(Child(levels, "Cutscene " + i));

		// Activated last, once every field above is set.
		managers.SetActive(true);
		// Sent with an empty user string, and DontRequireReceiver keeps this from failing when no
		// component on Managers has the handler.
		managers.SendMessage("OnKongregateAPILoaded", "", SendMessageOptions.DontRequireReceiver);
	}

	// ==============================
	// Prefabs.
	// ==============================

	static GameObject Player() {
		var player = Prefab("Player", typeof(BoxCollider2D), typeof(Platformer), typeof(ActorAnimator), typeof(SpriteRenderer), typeof(Shooter));
		player.tag = "Player";
		player.layer = 8;
		player.GetComponent<Rigidbody2D>().isKinematic = true;
		player.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 1f);
		var platformer = player.GetComponent<Platformer>();
		platformer.health = 3;
		// A player death takes only the ace away.
		platformer.countsTowardsPacifist = false;
		platformer.jumpEffect = Effect("Jump Effect");
		platformer.landEffect = Effect("Land Effect");
		platformer.deathObject = Prefab("Player Death", typeof(DelayedRespawn));
		var anchor = Child(player, "Gun Anchor");
		// Placed 0.25 right of centre, which is the right edge of the 0.5-wide collider.
		anchor.transform.localPosition = new Vector3(0.25f, 0, 0);
		player.GetComponent<Shooter>().gunAnchor = anchor.transform;
		var bar = Child(player, "Healthbar");
		bar.AddComponent<SpriteRenderer>();
		bar.AddComponent<Healthbar>().sprites = Sprites(4);

		// The camera comes with each player and sets its own world position every frame; the
		// player's focal point is the player itself.
		player.AddComponent<PlayerFocalPoint>();
		var cam = Child(player, "Player Camera");
		cam.tag = "Player Camera";
		cam.AddComponent<CameraController>();
		var view = Child(cam, "Main Camera");
		view.tag = "MainCamera";
		var main = view.AddComponent<Camera>();
		// A 256×144 target is 16 by 9 units at the 16 pixels per unit used by Extensions.Snap.
		main.targetTexture = new RenderTexture(256, 144, 0);
		view.AddComponent<Screenshake>();
		var settings = cam.AddComponent<PlayerCameraSettings>();
		settings.mainCamera = main;
		settings.lightingOverlay = Child(cam, "Lighting");
		settings.lightingLevels = new GameObject[] { Child(settings.lightingOverlay, "Light 0"), Child(settings.lightingOverlay, "Light 1") };
		settings.screenEffects = Child(cam, "Screen Effects").AddComponent<Camera>();
		settings.dust = Child(cam, "Dust").AddComponent<ParticleSystem>();
		return player;
	}

	static GameObject Gun() {
		var gun = Prefab("Gun", typeof(Gun), typeof(SpriteRenderer));
		var script = gun.GetComponent<Gun>();
		script.firerate = 0.2f;
		script.actorPush = -0.5f;
		script.bullet = Prefab("Bullet", typeof(Rigidbody2D), typeof(Bullet), typeof(DamageBox), typeof(BoxCollider2D));
		// Shots, shells and gun drops all use layer 9, which ignores layers 8, 9 and 10. They pass
		// through the player, each other and level triggers, but can hit enemies on 11 and level
		// boxes on layer 0.
		script.bullet.layer = 9;
		script.bullet.GetComponent<Rigidbody2D>().gravityScale = 0;
		script.bullet.GetComponent<BoxCollider2D>().isTrigger = true;
		script.bullet.GetComponent<BoxCollider2D>().size = new Vector2(0.25f, 0.25f);
		script.bullet.GetComponent<DamageBox>().damage = 1;
		script.bullet.GetComponent<Bullet>().bulletPoof = Effect("Bullet Poof");
		script.shell = Prefab("Shell", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(TimeOut));
		script.shell.layer = 9;
		script.shell.GetComponent<BoxCollider2D>().isTrigger = true;
		script.physObject = Prefab("Gun Drop", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer));
		script.physObject.layer = 9;
		// On the UseWeapon trigger, the Bullet event fires at once and Shell follows 0.05 s later.
		Clip(gun, "UseWeapon", Event("Bullet", 0), Event("Shell", 0.05f));
		return gun;
	}

	static GameObject Knife() {
		var knife = Prefab("Knife", typeof(Melee), typeof(SpriteRenderer));
		var script = knife.GetComponent<Melee>();
		script.firerate = 0.3f;
		script.screenKick = 0;
		script.swish = Prefab("Swish", typeof(Rigidbody2D), typeof(MeleeHit), typeof(DamageBox), typeof(BoxCollider2D), typeof(PooledObject), typeof(TimeOut));
		script.swish.layer = 9;
		script.swish.GetComponent<Rigidbody2D>().isKinematic = true;
		script.swish.GetComponent<BoxCollider2D>().isTrigger = true;
		// Kept off the ground, which it would hit and poof on at once.
		script.swish.GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);
		script.swish.GetComponent<DamageBox>().damage = 1;
		// The swish lasts 0.15 s, half the knife's 0.3 s fire rate.
		script.swish.GetComponent<TimeOut>().time = 0.15f;
		script.swish.GetComponent<MeleeHit>().poofObj = Effect("Swish Poof");
		Clip(knife, "UseWeapon", Event("SwishRight", 0));
		return knife;
	}

	/// <summary>A one-shot effect whose clip removes it.</summary>
	static GameObject Effect(string name) {
		var effect = Prefab(name, typeof(SpriteRenderer), typeof(AnimSelfDestruct));
		// SelfDestruct runs at 0.2 s, well before the 0.6 s clip ends.
		Clip(effect, null, Event("SelfDestruct", 0.2f));
		return effect;
	}

	// ==============================
	// Levels.
	// ==============================

	static GameObject Level(GameObject parent, int index) {
		var level = Inactive(Child(parent, "Level " + index));
		var map = level.AddComponent<TiledMap>();
		// 40×12 tiles fit the colliders below. The ground spans x 0 to 40 and y −12 to −10. The
		// walls sit just outside x 0 and x 40 and span y −11 to 1.
		map.NumTilesWide = 40;
		map.NumTilesHigh = 12;
		var script = level.AddComponent<Level>();
		script.background = index % 3;
		// Index 5 gives 5 / 4 = 1 and module 2, Sewer. Index 17 gives 4, which Min clamps to 3,
		// giving module 4, Boss. Indexes 0 to 3 get Intro.
		script.music = musicModules[1 + Math.Min(index / 4, musicModules.Length - 2)];
		// Levels 0 to 6 are fully lit; levels 7 and up get half light.
		script.ambientLight = index < 7 ? 1f : 0.5f;

		Box(level, "Ground", new Vector2(20, -11), new Vector2(40, 2), false);
		Box(level, "Left Wall", new Vector2(-0.5f, -5), new Vector2(1, 12), false);
		Box(level, "Right Wall", new Vector2(40.5f, -5), new Vector2(1, 12), false);
		var spawn = Child(level, "Player Spawn");
		// At y −9.5 the player's 1-high collider rests its bottom on the ground's top at y −10.
		spawn.transform.position = new Vector3(3, -9.5f, 0);
		Child(spawn, "Marker");
		spawn.AddComponent<ObjectPlaceholder>().objectName = "Player";

		// Checkpoint, Spikes and Level End are triggers on layer 10, which ignores layers 9 and
		// 11, so shots and enemies pass through them.
		var checkpoint = Box(level, "Checkpoint", new Vector2(12, -9), new Vector2(1, 2), true, 10).AddComponent<Checkpoint>();
		checkpoint.activatedObj = Child(checkpoint.gameObject, "On");
		checkpoint.deactivatedObj = Child(checkpoint.gameObject, "Off");
		// The spikes span y −10 to −9.5, sitting on the ground.
		Box(level, "Spikes", new Vector2(26, -9.75f), new Vector2(1, 0.5f), true, 10).AddComponent<DamageBox>().damage = 1;
		Enemy(level, new Vector2(20, -9.5f));
		Box(level, "Level End", new Vector2(38, -8), new Vector2(1, 4), true, 10).AddComponent<LevelEnd>();
		return level;
	}

	static void Enemy(GameObject level, Vector2 position) {
		var enemy = Child(level, "Enemy");
		enemy.transform.position = position;
		enemy.layer = 11;
		enemy.AddComponent<BoxCollider2D>().size = new Vector2(0.75f, 1);
		var script = enemy.AddComponent<EnemyAI>();
		script.health = 2;
		script.deathObject = Effect("Enemy Death");
		enemy.GetComponent<Rigidbody2D>().isKinematic = true;
		enemy.AddComponent<SpriteRenderer>();
		enemy.AddComponent<ActorAnimator>();
		// Box sets a world position, so the hurt box is centred on the enemy. It is 0.1 taller
		// than the enemy's own collider and shares its layer 11.
		Box(enemy, "Hurt Box", position, new Vector2(1, 1.1f), true, 11).AddComponent<DamageBox>().damage = 1;
	}

	static GameObject Box(GameObject parent, string name, Vector2 position, Vector2 size, bool trigger, int layer = 0) {
		var box = Child(parent, name);
		box.layer = layer;
		// Set after parenting, so the given coordinates are world coordinates, whatever the
		// parent's position.
		box.transform.position = position;
		var collider = box.AddComponent<BoxCollider2D>();
		collider.size = size;
		collider.isTrigger = trigger;
		return box;
	}

	// ==============================
	// Music.
	// ==============================

	static SyncAudioSources Music() {
		var music = New("Music");
		music.tag = "Music";
		music.SetActive(false);
		var sync = music.AddComponent<SyncAudioSources>();
		sync.sources = new AudioSource[] { music.AddComponent<AudioSource>(), music.AddComponent<AudioSource>() };
		var manager = music.AddComponent<MusicManager>();
		manager.sync = sync;
		manager.modules = new MusicManager.MusicModule[musicModules.Length];
		for (int i = 0; i < musicModules.Length; i++) {
			// Only module 0 ignores the beat. For it the loop's frequency is 330 × 0 = 0, which is
			// silence.
			var module = new MusicManager.MusicModule { name = musicModules[i], ignoreBeat = i == 0 };
			// For Sewer (i = 2), the intro is 440 Hz, the loop 660 Hz and the outro 220 Hz. The
			// intro and outro get 1 breakpoint each and the loop gets 2.
			module.intro = Part(i == 0 ? null : Tone(musicModules[i] + " Intro", 220 * i), 1);
			module.loop = Part(Tone(musicModules[i] + " Loop", 330 * i), 2);
			module.outro = Part(i == 0 ? null : Tone(musicModules[i] + " Outro", 110 * i), 1);
			manager.modules[i] = module;
		}
		music.AddComponent<Beat>().sync = sync;
		music.SetActive(true);
		return sync;
	}

	static MusicManager.MusicModuleClip Part(AudioClip clip, int breakpoints) {
		return new MusicManager.MusicModuleClip { clip = clip, breakpoints = breakpoints };
	}

	/// <summary>A tone one music frame long plus the trimmed edges; frequency 0 is silence.</summary>
	static AudioClip Tone(string name, float frequency) {
		// One music frame, plus an edge buffer on each side.
		int samples = MusicUtil.frameLengthSamples + 2 * MusicUtil.edgeBufferSamples;
		var data = new float[samples];
		for (int i = 0; i < samples; i++)
			data[i] = 0.25f * Mathf.Sin(2 * Mathf.PI * frequency * i / MusicUtil.frequency);
		// One channel, not streamed, with the same length as the data written next.
		var clip = AudioClip.Create(name, samples, 1, MusicUtil.frequency, false);
		clip.SetData(data, 0);
		return clip;
	}

	// ==============================
	// Helpers.
	// ==============================

	static GameObject New(string name) { return new GameObject(name); }

	static GameObject Child(GameObject parent, string name) {
		var child = new GameObject(name);
		// Passing false keeps the local transform, so a new child starts at its parent's origin.
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	static GameObject Inactive(GameObject go) {
		go.SetActive(false);
		return go;
	}

	static GameObject Prefab(string name, params Type[] components) {
		var prefab = New(name);
		prefab.transform.SetParent(prefabs, false);
		foreach (var type in components)
			prefab.AddComponent(type);
		return prefab;
	}

	static ImportObject Named(string name, GameObject prefab) {
		return new ImportObject { _string = name, _object = prefab };
	}

	/// <summary>Unlocked from the start (levelUnlockIndex -1).</summary>
	static WeaponWrapper Weapon(string name, WeaponList weapon, GameObject prefab) {
		return new WeaponWrapper { name = name, weapon = weapon, obj = prefab };
	}

	static Sprite[] Sprites(int count) {
		var sprites = new Sprite[count];
		for (int i = 0; i < count; i++)
			sprites[i] = Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f));
		return sprites;
	}

	static AnimationEvent Event(string function, float time) { return new AnimationEvent(function, time); }

	/// <summary>Binds a clip of events to a trigger, or to the object's default clip when the trigger is null.</summary>
	static void Clip(GameObject go, string trigger, params AnimationEvent[] events) {
		// Reuses an existing Animator, so several Clip calls on one object share it.
		var animator = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
		// Every clip lasts 0.6 s; names read like "Gun UseWeapon" or "Player Respawn Default".
		var clip = new AnimationClip { name = go.name + " " + (trigger ?? "Default"), length = 0.6f, events = events };
		if (trigger == null)
			animator.defaultClip = clip;
		else
			animator.clips[trigger] = clip;
	}
}
