/*
 * Drives gameplay objects through a simulated Unity scene: placeholders, pooling and its
 * callbacks, timeouts and timed values, contact-driven components, visual effects and debug tools.
 * Each test resets the scene through TestScene, builds objects with the helpers below, advances
 * time with Simulation.Run and then checks state. Most objects are created inactive, so fields can
 * be set before Awake and OnEnable run, and several assertions depend on that order. Frame counts
 * are chosen against a 60 frames per second clock, which the FPS text check in DebugTools
 * confirms, so 30 frames is half a second.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Tiled2Unity;
using static OnPhysicsInteraction;
using static OnPhysicsInteraction.ActionPer;
using static TimeoutEffect;
using RenlaDex.GBCamera;

public class ObjectTests {
	// Counts reactions and pool removals.
	public class Probe : OnPhysicsInteraction, ObjectPoolCallbacks.IOnRemovedFromPool {
		public ActionPer per;
		public int count, removed;
		public override ActionPer actionPer => per;
		/// <summary>
		/// FixedTimestep probes react on Stay, so they count on every physics step while
		/// overlapping. All other modes react once per Enter.
		/// </summary>
		public override InteractionTiming interactionTiming => per == FixedTimestep ? InteractionTiming.Stay : InteractionTiming.Enter;
		public override void Action() { count++; }
		public void OnRemovedFromPool() { removed++; }
	}

	// Inactive when asked, so fields can be set before it wakes.
	static GameObject Go(bool on, params Type[] types) {
		var go = new GameObject("Go");
		// Deactivating before AddComponent defers each added component's Awake until the object is
		// switched on.
		go.SetActive(on);
		foreach (var t in types) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// The listed components are added first, so T's Awake can already find them, as with
	/// Add&lt;Dropper&gt;(typeof(SpriteRenderer)).
	/// </summary>
	static T Add<T>(params Type[] before) where T : Component { return Go(true, before).AddComponent<T>(); }

	static string Output(Action run) {
		var old = Console.Out;
		var w = new StringWriter();
		// Console output is redirected to the StringWriter only while run executes, so log lines
		// can be asserted as a string.
		Console.SetOut(w);
		run();
		Console.SetOut(old);
		return w.ToString();
	}

	static void Run(int frames) { Simulation.Run(frames); }
	static Sprite Spr() { return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero); }
	static Vector3 V(float x, float y) { return new Vector3(x, y, 0); }
	/// <summary>
	/// Rounds to one decimal and maps the angle into (-180, 180]. For example 345 becomes -15,
	/// which lets the swing check compare against ±15.
	/// </summary>
	static float Z(Component c) { float z = Mathf.Round(c.transform.eulerAngles.z * 10) / 10; return z > 180 ? z - 360 : z; }
	/// <summary>
	/// The trailing true is what separates these creations from the three-argument call in the pool
	/// test. Objects made here come back from the pool after DestroyObject.
	/// </summary>
	static GameObject Make(GameObject prefab, Vector3 at) { return ObjectManager.CreateObject(prefab, at, default(Quaternion), true); }

	[Fact]
	public void CreatedObjects() {
		TestScene.Game();
		var parent = ObjectManager.CommonParent;
		var player = TestScene.Player;
		Assert.True(player.transform.parent == parent && player.transform.position == V(3, -9.5f));
		// A placeholder makes its object on each enable, flipped.
		var place = Go(false);
		new GameObject("Marker").transform.parent = place.transform;
		var ph = place.AddComponent<ObjectPlaceholder>();
		ph.objectName = "Peer";
		ph.flipX = true;
		// Enabling, disabling and enabling again makes two peers. Each one takes the flipX
		// setting, so its localScale.x is -1.
		place.SetActive(true);
		place.SetActive(false);
		place.SetActive(true);
		Assert.False(place.transform.GetChild(0).gameObject.activeSelf);
		var peers = parent.GetComponentsInChildren<PeerAI>();
		Assert.Equal(2, peers.Length);
		Assert.All(peers, p => Assert.Equal(-1, p.transform.localScale.x));
		// A Dropper fills up and drips.
		var d = Add<Dropper>(typeof(SpriteRenderer));
		d.sprites = new[] { Spr(), Spr(), Spr() };
		// The query is lazy, so the 600 frames only run when Count() enumerates it on the next
		// line. Enumerating seen a second time would run another 600 frames.
		var seen = Enumerable.Range(0, 600).Select(i => { Run(1); return d.GetComponent<SpriteRenderer>().sprite; }).Distinct();
		Assert.Equal(3, seen.Count());
		Assert.NotEmpty(parent.GetComponentsInChildren<Droplet>(true));
		// A dead player leaves its jump effect and drops its gun.
		TestScene.Hold(3, 0, "Jump");
		var jump = parent.GetComponentsInChildren<Transform>().First(t => t.name.StartsWith("Jump Effect"));
		Assert.Equal(player.transform, jump.parent);
		// Ten damage kills the player. After one frame its Unity object compares equal to null,
		// the jump effect is moved to the common parent and a gun drop appears.
		player.GetComponent<Platformer>().Hurt(10);
		Run(1);
		Assert.True(player == null);
		Assert.Equal(parent, jump.parent);
		Assert.Contains(parent.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("Gun Drop"));
		// The dropper would drip again during the frame.
		d.gameObject.SetActive(false);
		ObjectManager.CleanUpObjects();
		Run(1);
		Assert.Equal(0, parent.childCount);
	}

	[Fact]
	public void PoolCallbacks_RandomizersAndDoubleReturn() {
		TestScene.Empty();
		var prefab = Go(false, typeof(PooledObject), typeof(Rigidbody2D), typeof(Rigidbody2DRandomize), typeof(SpriteRandomize), typeof(TransformRandomize), typeof(Probe));
		// Parenting under an inactive object keeps the prefab inactive in the hierarchy even after
		// SetActive(true), so its own components never run, while its clones start active.
		prefab.transform.parent = Go(false).transform;
		prefab.SetActive(true);
		var sprite = Spr();
		prefab.GetComponent<SpriteRandomize>().sprites = new[] { sprite };
		// Not pooled: at its pose, destroyed on removal.
		var plain = ObjectManager.CreateObject(prefab, V(1, 1), Quaternion.Euler(0, 0, 90));
		Assert.True(plain.transform.position == V(1, 1) && Z(plain.transform) == 90);
		ObjectManager.DestroyObject(plain);
		var a = Make(prefab, Vector3.zero);
		var body = a.GetComponent<Rigidbody2D>();
		var r = a.GetComponent<SpriteRenderer>();
		var probe = a.GetComponent<Probe>();
		Run(1);
		Assert.True(probe.removed == 0 && body.angularVelocity != 0 && r.sprite == sprite);
		// Returning the same object twice leaves it inactive and pooled rather than destroyed, and
		// the second return does not break reuse.
		ObjectManager.DestroyObject(a);
		ObjectManager.DestroyObject(a);
		Assert.False(a.activeSelf);
		// Clearing these values shows that reuse runs the randomizers again on the pooled
		// instance.
		r.sprite = null;
		body.angularVelocity = 0;
		Assert.Same(a, Make(prefab, V(9, 0)));
		Assert.True(a.activeSelf && probe.removed == 1 && body.angularVelocity != 0 && r.sprite == sprite);
		// The lower bound proves TransformRandomize offset the spawn, and the upper bound keeps
		// that offset under 0.5.
		Assert.InRange(Vector3.Distance(a.transform.position, V(9, 0)), 0.0001f, 0.5f);
		// The single pooled instance is now in use, so a second request builds a new object.
		Assert.NotSame(a, Make(prefab, Vector3.zero));
		Assert.True(plain == null);
	}

	[Fact]
	public void Timeouts() {
		TestScene.Empty();
		var tos = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			tos[i] = Go(false, typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(RotateZ));
			var t = tos[i].AddComponent<TimeOut>();
			t.time = 0.5f;
			// Modes 0, 1 and 2 are checked below as destroyed, disabled, and left as a corpse:
			// RotateZ and the collider are off, the body is kinematic and the object is
			// reparented.
			t.onTimeout = (TimeOut.OnTimeout)i;
			tos[i].SetActive(true);
		}
		var tc = Add<TimeoutComponent>(typeof(RotateZ));
		tc.component = tc.GetComponent<RotateZ>();
		tc.time = 0.5f;
		var ps = Add<TimeoutParticles>().GetComponent<ParticleSystem>();
		ps.loop = false;
		ps.duration = ps.startLifetime = 0.5f;
		var phys = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			phys[i] = Go(false, typeof(TimeoutPhysics));
			phys[i].transform.position = V(0.03f, 0.04f);
			// Lock, then Destroy.
			phys[i].GetComponent<TimeoutPhysics>().onTimeout = (TimeoutPhysics.OnTimeout)(2 - 2 * i);
			phys[i].GetComponent<Rigidbody2D>().gravityScale = 0;
			phys[i].SetActive(true);
		}
		// 28 frames is about 0.467 s, just under the 0.5 s timeouts. The next 5 frames bring the
		// total to 0.55 s, past them.
		Run(28);
		Assert.True(tos[0] != null && tos[1].activeSelf && tc.component.enabled && phys[1] != null);
		Run(5);
		Assert.True(tos[0] == null && phys[1] == null);
		Assert.False(tos[1].activeSelf || tc.component.enabled);
		var corpse = tos[2];
		Assert.False(corpse.GetComponent<RotateZ>().enabled || corpse.GetComponent<BoxCollider2D>().enabled);
		Assert.True(corpse.GetComponent<Rigidbody2D>().isKinematic && corpse.transform.parent == ObjectManager.CommonParent);
		// Locking snaps to a 1/16 grid. 0.03 / 0.0625 = 0.48 rounds to 0, and 0.04 / 0.0625 = 0.64
		// rounds to 1, giving 0.0625.
		Assert.True(phys[0].GetComponent<Rigidbody2D>().isKinematic && phys[0].transform.position == V(0, 0.0625f));
		// Reactivation restarts the disabled timeout. It is still active 25 frames later and off
		// after 35.
		tos[1].SetActive(true);
		Run(25);
		Assert.True(tos[1].activeSelf && ps != null);
		Run(10);
		Assert.True(!tos[1].activeSelf && ps == null);
	}

	[Fact]
	public void TimeoutEffects_TimedFlagAndVariables() {
		TestScene.Empty();
		Func<TimeoutEffectLabel, TimeOut.OnTimeout, TimeOut> timeout = (label, onTimeout) => {
			var go = Go(false, typeof(SpriteRenderer), typeof(TimeOut));
			go.GetComponent<TimeOut>().timeoutEffect = label;
			go.GetComponent<TimeOut>().onTimeout = onTimeout;
			go.SetActive(true);
			return go.GetComponent<TimeOut>();
		};
		// One second each: the blink speeds up toward the end, the fade starts halfway.
		var blink = timeout(TimeoutEffectLabel.Blink, TimeOut.OnTimeout.Destroy);
		var fade = timeout(TimeoutEffectLabel.Fade, TimeOut.OnTimeout.Disable);
		var r = blink.GetComponent<SpriteRenderer>();
		var alpha = fade.GetComponent<SpriteRenderer>();
		// Blink toggles are counted per 15-frame quarter: i / 15 gives 0 to 3 for i up to 58.
		int[] flips = new int[4];
		bool last = true;
		for (int i = 0; i < 59; i++) {
			Run(1);
			if (r.enabled != last) flips[i / 15]++;
			last = r.enabled;
			if (i == 28) Assert.Equal(1, alpha.color.a);
			// Frame 45 is 0.75 s, halfway through a fade running from 0.5 s to 1 s, so alpha is
			// about 0.5.
			if (i == 44) Assert.Equal(0.5f, alpha.color.a, 1);
		}
		Assert.True(flips[3] > flips[1] + 2);
		Run(2);
		Assert.True(blink == null);
		Assert.False(fade.gameObject.activeSelf);
		var flag = new TimedFlag { duration = 0.5f };
		Assert.False(flag);
		flag.Flag();
		Run(20);
		// Flagging again restarts the window. Checked 40 frames after the first flag it is still
		// true, and 52 frames after, which is 32 frames or about 0.53 s past the second flag, it
		// is false.
		flag.Flag();
		Run(20);
		Assert.True(flag);
		Run(12);
		Assert.False(flag);
		var f = new TimedFloat();
		var b = new TimedBool();
		var v = new TimedVector3();
		f.Schedule(0, 10, 1);
		b.Schedule(true, false, 1);
		// The start time one second ahead keeps v at its start value until then. At frame 61 about
		// 1/60 s of the 1 s run has passed, so x is 2 × 0.0167 ≈ 0.033.
		v.Schedule(Vector3.zero, Vector3.one * 2, 1, Time.time + 1);
		Run(30);
		Assert.Equal(5, f, 1);
		Assert.True(b && v.Evaluate() == Vector3.zero);
		Run(31);
		Assert.True(f == 10 && !b);
		Assert.Equal(0.033f, v.Evaluate().x, 2);
		// -1 (the defaults) keeps the duration and starts now.
		f.Schedule(10, 20);
		Run(30);
		Assert.Equal(15, f, 1);
	}

	static Probe P(ActionPer per) {
		// The probe is added while the box is inactive, so per is already set when its Awake and
		// OnEnable run.
		var p = Box(0, true).AddComponent<Probe>();
		p.per = per;
		p.gameObject.SetActive(true);
		return p;
	}

	// A trigger box, or a solid one with a kinematic body.
	static GameObject Box(float at, bool trigger) {
		var go = Go(false, typeof(BoxCollider2D));
		go.transform.position = V(at, at);
		go.GetComponent<BoxCollider2D>().isTrigger = trigger;
		if (!trigger)
			go.AddComponent<Rigidbody2D>().isKinematic = true;
		return go;
	}

	[Fact]
	public void ContactComponents() {
		TestScene.Empty();
		// Frame mode: a contact before the first update is missed.
		var ps = new[] { P(Frame), P(Interaction), P(Enable), P(Awake), P(Start), P(FixedTimestep) };
		var mover = Box(0, false);
		mover.SetActive(true);
		Run(3);
		// Per the order of ps, Frame misses the first contact, the once-per-event modes count one,
		// and FixedTimestep counts every step it stays in contact.
		Assert.Equal(new[] { 0, 1, 1, 1, 1, 2 }, ps.Select(p => p.count));
		// Toggling each probe's object runs OnEnable again without running Awake or Start.
		foreach (var p in ps) {
			p.gameObject.SetActive(false);
			p.gameObject.SetActive(true);
		}
		mover.transform.position = Vector3.right * 5;
		Run(1);
		mover.transform.position = Vector3.zero;
		Run(1);
		// After moving the box away and back, Interaction and Enable count a second time, Frame
		// catches this contact, and Awake and Start stay at one.
		Assert.Equal(new[] { 1, 2, 2, 1, 1 }, ps.Take(5).Select(p => p.count));
		ps[1].gameObject.SendMessage("OnCollisionEnter", new Collision());
		Assert.Equal(3, ps[1].count);
		// OnTrigger and OnCollision take their kind of contact only.
		var on = Go(true, typeof(OnTrigger), typeof(OnCollision));
		on.SendMessage("OnCollisionEnter2D", null);
		Assert.True(on.GetComponent<OnTrigger>().isActive && !on.GetComponent<OnCollision>().isActive);
		on.SendMessage("OnTriggerEnter2D", null);
		Assert.False(on.GetComponent<OnTrigger>().isActive);
		// DestroyTrigger removes what enters; AnimSelfDestruct goes at its clip's event.
		Box(-10, true).AddComponent<DestroyTrigger>().gameObject.SetActive(true);
		var victim = Box(-10, false);
		victim.SetActive(true);
		var anim = Go(false, typeof(AnimSelfDestruct));
		// The clip's event fires at 0.2 s. The object still exists after 11 frames (0.183 s) and
		// is gone after 13 frames (0.217 s).
		anim.AddComponent<Animator>().defaultClip = new AnimationClip { length = 0.5f, events = new[] { new AnimationEvent("SelfDestruct", 0.2f) } };
		anim.SetActive(true);
		Run(11);
		Assert.True(victim == null && anim != null);
		Run(2);
		Assert.True(anim == null);
	}

	[Fact]
	public void Effects() {
		TestScene.Empty();
		var mat = new Material((Shader)null);
		var sprite = Spr();
		var glow = Add<SpriteRenderer>().transform;
		glow.GetComponent<SpriteRenderer>().sprite = sprite;
		var sparks = Add<ParticleSystem>(typeof(ParticleSystemRenderer)).transform;
		glow.gameObject.AddComponent<BloomCheat>().material = sparks.gameObject.AddComponent<BloomCheat>().material = mat;
		var cut = Add<FadeCutout>(typeof(SpriteRenderer));
		cut.GetComponent<SpriteAdvanced>().flash = true;
		var fader = Add<FadeMaterials>();
		fader._materials = new[] { mat };
		fader._fadeAmountPerSecond = 3;
		fader.StartCoroutine(fader.FadeIn());
		var swing = Go(true, typeof(Swinger)).transform;
		var wobble = Go(true, typeof(WobbleRandomly)).transform;
		var rz = Go(true, typeof(RotateZ)).transform;
		var rot = Add<Rotate>();
		rot._rotationAxis = Vector3.forward;
		rot._rotationSpeed = 45;
		var parent = Go(true).transform;
		parent.position = V(1.03f, 2);
		var snap = Go(false, typeof(SnapChildToGrid)).transform;
		snap.parent = parent;
		snap.gameObject.SetActive(true);
		var screen = Add<ColliderToScreen>();
		screen.originalCollider = Add<Collider>();
		var tile = Go(false, typeof(TileAnimator), typeof(TiledInitialShaderProperties), typeof(ImportBehaviour));
		var mesh = tile.AddComponent<MeshRenderer>();
		var ta = tile.GetComponent<TileAnimator>();
		ta.StartTime = 0.11f;
		ta.Duration = 0.1f;
		// 0.25 s is 15 frames, so the mesh shows for frames 7 to 12 of each cycle: 7/60 ≈ 0.117 s
		// to 12/60 = 0.2 s, matching the window from 0.11 s to 0.21 s.
		ta.TotalAnimationTime = 0.25f;
		tile.GetComponent<TiledInitialShaderProperties>().InitialOpacity = 0.5f;
		tile.SetActive(true);
		// InitialOpacity is written into the _Color alpha as soon as the tile is enabled.
		Assert.Equal(0.5f, mesh.material.GetColor("_Color").a);
		bool[] shown = null;
		string log = Output(() => shown = Enumerable.Range(0, 30).Select(i => { Run(1); return mesh.enabled; }).ToArray());
		Assert.Contains("ImportBehaviour based on '' left in scene", log);
		Assert.Equal(Enumerable.Range(1, 30).Select(i => i % 15 >= 7 && i % 15 <= 12), shown);
		// Rotate at 45 degrees per second over 30 frames (0.5 s) gives 22.5.
		Assert.True(Z(rz) == 10 && Z(rot) == 22.5f);
		var copy = glow.GetChild(0).GetComponent<SpriteRenderer>();
		Assert.True(copy.sprite == sprite && copy.material == mat && copy.transform.localScale == Vector3.one * 2);
		var pcopy = sparks.GetChild(0);
		Assert.True(pcopy.GetComponent<ParticleSystem>().startSize == 2 && pcopy.GetComponent<ParticleSystemRenderer>().material == mat);
		var block = new MaterialPropertyBlock();
		cut.GetComponent<SpriteRenderer>().GetPropertyBlock(block);
		Assert.Equal(0.505f, block.GetFloat(Shader.PropertyToID("_Cutoff")), 2);
		Assert.True(block.GetFloat(Shader.PropertyToID("_Flash")) == 1 && mat.GetFloat("_Fade") == 1);
		fader.StartCoroutine(fader.FadeOut());
		Run(10);
		Assert.Equal(0.45f, mat.GetFloat("_Fade"), 2);
		// The snapped child stays put until its parent moves more than 1/16.
		Assert.Equal(V(1, 2), snap.position);
		parent.position += Vector3.right * 0.02f;
		Run(1);
		Assert.Equal(V(1, 2), snap.position);
		parent.position += Vector3.right * 0.1f;
		Run(1);
		Assert.Equal(V(1.125f, 2), snap.position);
		Assert.True(screen._cloneCollider != null && screen._cloneCollider != screen.originalCollider);
		var swung = Enumerable.Range(0, 380).Select(i => { Run(1); return Mathf.Round(Z(swing)); }).ToList();
		Assert.True(swung.Max() == 15 && swung.Min() == -15);
		Assert.InRange(wobble.localPosition.x, -6, 6);
		Assert.NotEqual(0, wobble.localPosition.x);
		// Each BloomCheat adds exactly one copy, and the particle copy gets no copy of its own.
		Assert.True(glow.childCount + sparks.childCount + sparks.GetChild(0).childCount == 2);
	}

	[Fact]
	public void DebugTools() {
		TestScene.Empty();
		// MarkAsStable is called until the state reports stable, so the debug components below
		// take their stable path.
		while (!MyTime.isGameStateStable)
			MyTime.MarkAsStable();
		var stats = Add<PerformanceStats>();
		var texts = Enumerable.Range(0, 5).Select(i => Add<TextMesh>()).ToArray();
		stats.fpsText = texts[0];
		stats.memoryText = texts[1];
		stats.minFpsText = texts[2];
		stats.maxMemoryText = texts[3];
		stats.fixedFpsText = texts[4];
		var fr = Add<TargetFramerate>();
		fr.targetFramerate = 30;
		fr.timeScale = 0.5f;
		var frame = Add<SpriteRenderer>(typeof(TestFrame));
		Run(1);
		Assert.False(stats.gameObject.activeSelf);
		Assert.True(Application.targetFrameRate == 30 && Time.timeScale == 0.5f);
		// The time scale set by TargetFramerate is reset so later frame timings run at normal
		// speed.
		Time.timeScale = 1;
		var move = Add<TestMove>().transform;
		stats.gameObject.SetActive(true);
		Input.SetKey(KeyCode.F1, true);
		Input.SetKey(KeyCode.Keypad3, true);
		Run(1);
		Assert.True(frame.enabled && texts.All(t => t.gameObject.activeSelf));
		Assert.Contains("Visible for 1 frames.", Output(() => Run(1)));
		Assert.False(frame.enabled);
		Run(60);
		// The memory text fields are empty, which leaves the doubled separators in the joined
		// string.
		Assert.Equal("FPS: 60.0||Min FPS: 60.0||Fixed FPS: 60", string.Join("|", texts.Select(t => t.text)));
		float x = move.position.x;
		Assert.InRange(x, 4.5f, 5f);
		Input.SetKey(KeyCode.F1, false);
		Run(1);
		Input.SetKey(KeyCode.F1, true);
		Run(1);
		Assert.False(texts.Any(t => t.gameObject.activeSelf));
		Assert.True(move.position.x < x);
		var test = Add<Test>();
		test.bools = new[] { true, false, true };
		test.BoolToNum();
		// Index 0 is the least significant bit: true, false, true gives 1 + 4 = 5, and 6 = 2 + 4
		// gives false, true, true.
		Assert.Equal(5, test.numeral);
		test.numeral = 6;
		test.NumToBool();
		Assert.Equal(new[] { false, true, true }, test.bools);
	}
}
