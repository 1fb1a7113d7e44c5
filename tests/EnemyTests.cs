/*
 * Exercises enemy behaviours and the human colour tools through xUnit facts in a simulated scene.
 * Most tests start from TestScene.Game or TestScene.Empty, then build or find objects, advance
 * frames with Simulation.Run and assert on positions, scales, counts or colours. Helpers build
 * child objects, distinct blank sprites and tolerance checks, and count active Rigidbody2D objects
 * by name prefix so fired shots can be counted. Private members are reached through reflection
 * with the Private flags. The laser test changes the global layer collision matrix and restores it
 * only as its last step.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EnemyTests {
	/// <summary>
	/// Instance members that are not public; used to set PeerAI's private interest ranges and to
	/// call GenerateColors.Normalize.
	/// </summary>
	const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
	static readonly Color R = new Color(1, 0, 0), G = new Color(0, 1, 0), B = new Color(0, 0, 1);

	/// <summary>
	/// Passing false to SetParent keeps the new object's identity local transform, so the child
	/// sits at the parent's origin. Component types are added in the order given.
	/// </summary>
	static GameObject Child(GameObject parent, string name, params Type[] components) {
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		foreach (var type in components)
			go.AddComponent(type);
		return go;
	}

	/// <summary>
	/// Each sprite gets its own texture, so the sprites are distinct objects and Array.IndexOf or
	/// Contains can tell which alternative was picked.
	/// </summary>
	static Sprite[] Sprites(int count) {
		return Enumerable.Range(0, count).Select(i => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero)).ToArray();
	}

	/// <summary>
	/// The range is inclusive at both ends; for example, expected 2 with tolerance 0.05 accepts
	/// 1.95 through 2.05.
	/// </summary>
	static void Near(float expected, float actual, float tolerance) {
		Assert.InRange(actual, expected - tolerance, expected + tolerance);
	}

	/// <summary>
	/// FindObjectsOfType skips inactive objects, so an inactive template is not counted; only
	/// active bodies whose names start with the prefix are.
	/// </summary>
	static int Count(string name) {
		return UnityEngine.Object.FindObjectsOfType<Rigidbody2D>().Count(r => r.name.StartsWith(name));
	}

	[Fact]
	public void WalkerWalksTurnsAtWallsAndHoldsWhilePaused() {
		TestScene.Game();
		var enemy = UnityEngine.Object.FindObjectOfType<EnemyAI>();
		// Starting above the floor at x 20, the walker must land at y -9.5 within 60 frames and
		// cover about 2 units to the right.
		enemy.transform.position = new Vector3(20, -8, 0);
		Simulation.Run(60);
		Assert.Equal(-9.5f, enemy.transform.position.y, 2);
		Assert.Equal(22f, enemy.transform.position.x, 1);
		// After 600 more frames it has met a wall, turned to Direction -1 and is somewhere inside
		// the asserted band.
		Simulation.Run(600);
		Assert.Equal(-1, enemy.Direction);
		Assert.InRange(enemy.transform.position.x, 36f, 39.6f);
		// A 0.5 s pause lasts 30 frames at 60 a second. After 25 frames x is unchanged, and by
		// frame 45 the walker has moved more than 0.3 units left again.
		enemy.Pause(0.5f);
		float x = enemy.transform.position.x;
		Simulation.Run(25);
		Assert.Equal(x, enemy.transform.position.x);
		Simulation.Run(20);
		Assert.True(enemy.transform.position.x < x - 0.3f);
	}

	// The beam's layer 12 meets the player's layer only.
	static void Matrix(bool ignore) {
		// With ignore true, layer 12 ignores every layer but 8, itself included; with false, all
		// 32 pairs collide again.
		for (int i = 0; i < 32; i++)
			Physics2D.IgnoreLayerCollision(12, i, ignore && i != 8);
	}

	[Fact]
	public void LaserGunFiresWhileThePlayerStaysInTheBeam() {
		TestScene.Game();
		Matrix(true);
		var enemy = UnityEngine.Object.FindObjectOfType<EnemyAI>();
		enemy.FlipX = true;
		// The gun stays inactive until its bullet, animation clip and beam are in place, so its
		// components start up with the final setup when SetActive(true) runs.
		var go = Child(enemy.gameObject, "Enemy Gun");
		go.SetActive(false);
		var gun = go.AddComponent<Gun_Enemy>();
		gun.isPlayer = false;
		gun.firerate = 1;
		gun.spread = 0;
		// The bullet template is inactive, so Count sees only the fired copies.
		gun.bullet = TestScene.New("Shot", typeof(Rigidbody2D));
		gun.bullet.SetActive(false);
		// The UseWeapon clip lasts 0.2 s and raises the Bullet event at time 0, at the start of
		// each firing animation.
		go.AddComponent<Animator>().clips["UseWeapon"] = new AnimationClip { length = 0.2f, events = new[] { new AnimationEvent("Bullet", 0) } };
		var beam = Child(go, "Lazer", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Lazer));
		beam.layer = 12;
		beam.GetComponent<BoxCollider2D>().isTrigger = true;
		beam.GetComponent<BoxCollider2D>().size = new Vector2(1, 0.1f);
		// The beam's ray stops on layers 0 and 8. Layer 8 is the one Matrix leaves colliding with
		// layer 12.
		beam.GetComponent<Lazer>().layerMask = (1 << 0) | (1 << 8);
		go.SetActive(true);
		Simulation.Run(30);
		var player = TestScene.Player;
		float gunX = go.transform.position.x, x = enemy.transform.position.x;
		// To the player's right side, then to the left wall, then 50 out with nothing to hit.
		Assert.Equal(gunX - 3.25f, -beam.transform.lossyScale.x, 2);
		// The hit point is x 3.25. The beam's length, gunX - 3.25, shows as a negative x scale
		// because the beam points left, and its centre sits halfway; with gunX 10 that gives a
		// scale of -6.75 and a centre of 6.625.
		Assert.Equal((gunX + 3.25f) / 2, beam.transform.position.x, 2);
		int shown = 0;
		bool pushed = false;
		// Over 60 frames, the beam sprite must be visible on 10 to 50 of them and exactly two
		// shots must exist. The enemy must not move, and the player's Traction must stay at 1.
		for (int i = 0; i < 60; i++) {
			Simulation.Run(1);
			shown += beam.GetComponent<SpriteRenderer>().enabled ? 1 : 0;
			pushed |= player.GetComponent<Platformer>().Traction < 1;
		}
		Assert.InRange(shown, 10, 50);
		Assert.Equal(2, Count("Shot"));
		Assert.Equal(x, enemy.transform.position.x);
		Assert.False(pushed);
		// With the player gone, firing stops and the shot count holds for 30 frames. The enemy
		// walks on, and the beam length roughly equals the gun's x, so the beam now ends near x 0.
		player.SetActive(false);
		Simulation.Run(70);
		int shots = Count("Shot");
		Simulation.Run(30);
		Assert.Equal(shots, Count("Shot"));
		Assert.True(enemy.transform.position.x < x - 0.5f);
		Near(go.transform.position.x, -beam.transform.lossyScale.x, 0.05f);
		// With health 0, no further shots appear even after the player returns.
		enemy.health = 0;
		player.SetActive(true);
		Simulation.Run(30);
		Assert.Equal(shots, Count("Shot"));
		// A zero mask hits nothing, so within two frames the beam grows to its full 50 units.
		beam.GetComponent<Lazer>().layerMask = 0;
		Simulation.Run(2);
		Assert.Equal(50f, -beam.transform.lossyScale.x, 3);
		Matrix(false);
	}

	[Fact]
	public void FloaterBobsOnACosineFromItsX() {
		TestScene.Game();
		// Two floaters 1.5 apart are made kinematic, so physics does not move them and only
		// FloatAI sets their y.
		var floaters = new[] { 5f, 6.5f }.Select(x => {
			var go = Child(LevelManager.currentLevel.gameObject, "Floater", typeof(FloatAI));
			go.transform.position = new Vector3(x, -5, 0);
			go.GetComponent<Rigidbody2D>().isKinematic = true;
			var ai = go.GetComponent<FloatAI>();
			ai.magnitude = 0.5f;
			ai.speed = 2;
			return ai;
		}).ToArray();
		for (int i = 0; i < 8; i++) {
			Simulation.Run(17);
			foreach (var ai in floaters) {
				float x = ai.transform.position.x;
				// The expected y is -5 - 0.5·cos(2·RelativeTime - x): the start y is the centre
				// line, magnitude scales the swing, speed scales time and x shifts the phase. For
				// x 5 at RelativeTime 2.5 the cosine is cos 0 = 1, giving y -5.5.
				Near(-5 - Mathf.Cos(-x + 2 * Level.RelativeTime) * 0.5f, ai.transform.position.y, 0.03f);
			}
		}
	}

	[Fact]
	public void OnlookersFillTheirRangeAndWatchThePlayer() {
		TestScene.Game();
		// The spawner is given its range while inactive. Peers are found without running a frame,
		// so spawning happens on activation.
		var spawner = TestScene.New("Crowd");
		spawner.SetActive(false);
		spawner.transform.position = new Vector3(5, -9, 0);
		spawner.AddComponent<SpawnPeers>().range = 10;
		spawner.SetActive(true);
		var peers = UnityEngine.Object.FindObjectsOfType<PeerAI>().OrderBy(p => p.transform.position.x).ToArray();
		Assert.True(peers.Length >= 2);
		// The first peer sits 0.2 to 2.8 units past the spawner. The last stays within the range
		// of 10, with 1/32 of slack.
		Assert.InRange(peers[0].transform.position.x, 5.2f, 7.8f);
		Assert.True(peers.Last().transform.position.x < 14.5f + 1 / 32f);
		for (int i = 0; i < peers.Length; i++) {
			var p = peers[i].transform.position;
			Assert.Equal(-9.5f, p.y);
			// Every x lies on a 1/16 grid, so x·16 is a whole number; for example, 6.3125·16 =
			// 101.
			Assert.Equal(Mathf.Round(p.x * 16), p.x * 16);
			// Neighbouring peers must be 0.5 to 5.5 units apart, with one grid step of slack.
			if (i > 0)
				Assert.InRange(p.x - peers[i - 1].transform.position.x, 0.5f - 1 / 16f, 5.5f + 1 / 16f);
		}
		Simulation.Run(1);
		var peer = peers[0];
		// Shrinking the private ranges to 5 and 1 lets the player be placed inside the
		// full-interest zone and in the band outside it.
		peer.GetType().GetField("interestRange", Private).SetValue(peer, 5f);
		peer.GetType().GetField("fullInterestRange", Private).SetValue(peer, 1f);
		var player = TestScene.Player.transform;
		float px = peer.transform.position.x;
		// Near: the body turns; in the outer band only the head does.
		player.position = new Vector3(px - 0.5f, -9.5f, 0);
		Simulation.Run(1);
		// With the player 0.5 to the left, inside range 1, the whole body flips to x scale -1 and
		// the head child keeps its local scale of 1.
		Assert.Equal(-1f, peer.transform.localScale.x);
		Assert.Equal(1f, peer.flip.localScale.x);
		// With the player 3 to the right, in the 1 to 5 band, the body stays at -1. The head's
		// world scale becomes 1, so its local scale is -1, turning only the head to the right.
		player.position = new Vector3(px + 3, -9.5f, 0);
		Simulation.Run(1);
		Assert.Equal(-1f, peer.transform.localScale.x);
		Assert.Equal(1f, peer.flip.lossyScale.x);
		// Far: it looks around at random, within 8 s a look.
		player.position = new Vector3(30, -9.5f, 0);
		int looks = 0;
		// Summing the head's world scale and the body's local scale counts a change in either as
		// one look. At least two looks are needed over 1200 frames.
		var pose = peer.flip.lossyScale + peer.transform.localScale;
		for (int i = 0; i < 1200; i++) {
			Simulation.Run(1);
			looks += peer.flip.lossyScale + peer.transform.localScale != pose ? 1 : 0;
			pose = peer.flip.lossyScale + peer.transform.localScale;
		}
		Assert.True(looks >= 2);
	}

	[Fact]
	public void HumansTakeWeightedSkinAndHairPairs() {
		TestScene.Empty();
		// Each column is one pair: row 0 holds the skin colour and row 1 the hair colour.
		var texture = new Texture2D(3, 2);
		for (int i = 0; i < 3; i++) {
			texture.SetPixel(i, 0, new Color(0.3f * i, 0.5f, 0.2f));
			texture.SetPixel(i, 1, new Color(0.1f, 0.4f * i, 0.9f));
		}
		TestScene.New("Colors", typeof(HumanColorUtil)).GetComponent<HumanColorUtil>().texture = texture;
		HumanColorUtil.InitializeColors();
		Assert.Equal(new HumanColor(texture.GetPixel(2, 0), texture.GetPixel(2, 1)), HumanColorUtil.HumanColors[2]);
		var human = TestScene.New("Human");
		human.SetActive(false);
		var skin = Child(human, "Skin", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		var hair = Child(human, "Hair", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		// This grey is kept as a tint: the chosen skin colour is multiplied by it.
		skin.color = new Color(0.5f, 0.5f, 0.5f);
		var random = human.AddComponent<RandomHuman>();
		random.skin = skin;
		random.hair = hair;
		random.body = Child(human, "Body", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		random.bodyAlts = Sprites(4);
		random.hairAlts = Sprites(8);
		// This is the game's own global Object type, not UnityEngine.Object. Its deathObject is
		// used when Die is called.
		var body = human.AddComponent<global::Object>();
		var death = TestScene.New("Death");
		death.SetActive(false);
		var match = death.AddComponent<MatchHumanColor>();
		match.skin = Child(death, "Skin", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		match.skin.color = new Color(1, 0, 1);
		body.deathObject = death;
		human.SetActive(true);
		Simulation.Run(1);
		// The index of the chosen body sprite sets the height. Skin and hair rise by index/16, so
		// index 3 lifts them 0.1875.
		int height = Array.IndexOf(random.bodyAlts, random.body.sprite);
		Assert.InRange(height, 0, 3);
		Assert.Equal(height / 16f, skin.transform.localPosition.y);
		Assert.Equal(height / 16f, hair.transform.localPosition.y);
		Assert.Contains(hair.sprite, random.hairAlts);
		// A magnitude of 1 accepts either facing.
		Assert.Equal(1f, Mathf.Abs(human.transform.localScale.x));
		var pair = random.Color;
		Assert.Contains(pair, HumanColorUtil.HumanColors);
		Assert.Equal(pair.skin * new Color(0.5f, 0.5f, 0.5f), skin.color);
		Assert.Equal(pair.hair, hair.color);
		body.Die();
		// The death template is inactive, so the single MatchHumanColor found is the active copy
		// made by Die. That copy carries the same pair, tinted by its own magenta skin.
		var copy = UnityEngine.Object.FindObjectsOfType<MatchHumanColor>().Single();
		Assert.Equal(pair, copy.Color);
		Assert.Equal(pair.skin * new Color(1, 0, 1), copy.skin.color);
	}

	[Fact]
	public void ColourChartsRunHueAlongXAndBrightnessUpY() {
		TestScene.Empty();
		var charts = TestScene.New("Charts", typeof(GenerateColors)).GetComponent<GenerateColors>();
		var t = charts.texture = new Texture2D(12, 5);
		charts.GenerateHB();
		// Each generator runs on the same 12 by 5 texture after GenerateHB.
		foreach (Action generate in new Action[] { charts.GenerateByPixel, charts.GenerateByGamma, charts.GenerateByLinearIteration, charts.GenerateByGammaIteration }) {
			t.SetPixel(0, 0, R); // each method must paint the bottom row black again
			generate();
			for (int x = 0; x < t.width; x++) {
				// The bottom row must be black, and each row brighter than the one below. The hue
				// of row 2 must equal x/12 modulo whole turns within 0.03; column 4, for example,
				// should be 1/3 (green).
				Assert.True(Sum(t.GetPixel(x, 0)) < 1e-3f);
				for (int y = 1; y < t.height; y++)
					Assert.True(Sum(t.GetPixel(x, y)) > Sum(t.GetPixel(x, y - 1)));
				float hue = Hue(t.GetPixel(x, 2)) - x / 12f;
				Assert.True(Mathf.Abs(hue - Mathf.Round(hue)) < 0.03f, generate.Method.Name + " " + x);
			}
		}
		// Test is only required to run without throwing.
		charts.Test();
	}

	static float Sum(Color c) { return c.r + c.g + c.b; }

	/// <summary>
	/// Returns the hue as a fraction of a turn by the max-minus-min sector formula, so (0, 1, 0)
	/// gives 2/6 = 1/3. A red-dominant colour with g &lt; b gives a negative value, which the
	/// caller handles by comparing against the nearest whole number.
	/// </summary>
	static float Hue(Color c) {
		float max = Mathf.Max(c.r, c.g, c.b), d = max - Mathf.Min(c.r, Mathf.Min(c.g, c.b));
		float h = max == c.r ? (c.g - c.b) / d : max == c.g ? 2 + (c.b - c.r) / d : 4 + (c.r - c.g) / d;
		return h / 6;
	}

	[Fact]
	public void HistoryWeightedPicksSpreadAndRarelyRepeat() {
		// Over 4000 picks from four indices, each index must come up 850 to 1150 times.
		// Back-to-back repeats must stay between 1 and 600, whereas independent uniform picks
		// would repeat about 1000 times.
		var history = new HistoryWeightedRandom(4, 0.25f, 1f);
		var counts = new int[4];
		int repeats = 0, last = -1;
		for (int i = 0; i < 4000; i++) {
			int index = history.GetRandomIndex();
			counts[index]++;
			repeats += index == last ? 1 : 0;
			last = index;
		}
		Assert.All(counts, c => Assert.InRange(c, 850, 1150));
		Assert.InRange(repeats, 1, 600);
	}

	[Fact]
	public void GetColorAndColorRangeCorners() {
		TestScene.Empty();
		// Only column 1 is set; column 0 keeps the texture's initial pixels.
		var texture = new Texture2D(2, 2);
		texture.SetPixel(1, 0, R);
		texture.SetPixel(1, 1, B);
		TestScene.New("Colors", typeof(HumanColorUtil)).GetComponent<HumanColorUtil>().texture = texture;
		HumanColorUtil.InitializeColors();
		Assert.Equal(R, HumanColorUtil.GetColor(HumanColorUtil.Element.Skin, 1));
		Assert.Equal(B, HumanColorUtil.GetColor(HumanColorUtil.Element.Hair, 1));
		// Without an index, the hair colour must come from one of the two row-1 pixels.
		for (int i = 0; i < 20; i++)
			Assert.Contains(HumanColorUtil.GetColor(HumanColorUtil.Element.Hair), new[] { B, texture.GetPixel(0, 1) });
		// At the corners, a first argument of 1 selects the third and fourth colours and a second
		// argument of 1 selects the second and fourth.
		var range = new HumanColorUtil.ColorRange(R, G, B, Color.white);
		Assert.Equal(R, range.Lerp(0, 0));
		Assert.Equal(G, range.Lerp(0, 1));
		Assert.Equal(B, range.Lerp(1, 0));
		Assert.Equal(Color.white, range.Lerp(1, 1));
	}

	[Fact]
	public void FindByIterationBisectsAndNormalizeSkipsNonPositive() {
		TestScene.Empty();
		var charts = TestScene.New("Charts", typeof(GenerateColors)).GetComponent<GenerateColors>();
		// Bisecting from black to white until red reaches 0.3 gives a grey, so green is also 0.3.
		Assert.Equal(0.3f, charts.FindByIteration(Color.black, Color.white, 0.3f, c => c.r).g, 4);
		// A target of 2 is never reached, so the result only closes in on white from below.
		var top = charts.FindByIteration(Color.black, Color.white, 2f, c => c.r);
		Assert.InRange(top.r, 0.9999f, 0.99999f);
		// Three halvings: 0.5, 0.25, 0.375, then 0.3125.
		Assert.Equal(0.3125f, charts.FindByIteration(Color.black, Color.white, 0.3f, c => c.r, 3).r);
		// Normalize takes its array by ref, so the array is passed in and read back through
		// args[0].
		var normalize = typeof(GenerateColors).GetMethod("Normalize", Private, new[] { typeof(float[]).MakeByRefType() });
		var args = new object[] { new[] { -1f, 0f, -1f } };
		// With no positive entry, it returns false and leaves the array untouched.
		Assert.False((bool)normalize.Invoke(charts, args));
		Assert.Equal(new[] { -1f, 0f, -1f }, args[0]);
		args[0] = new[] { 0.5f, -1f, 1.5f };
		// Positive entries are divided by their sum: 0.5 + 1.5 = 2 gives 0.25 and 0.75, while -1
		// is left as it is.
		Assert.True((bool)normalize.Invoke(charts, args));
		Assert.Equal(new[] { 0.25f, -1f, 0.75f }, args[0]);
	}
}
