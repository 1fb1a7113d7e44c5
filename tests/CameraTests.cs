/*
 * Runs xUnit tests on the game's camera code through the TestScene and Simulation helpers. Each
 * test sets up objects, runs some frames and checks positions, offsets, settings or viewports
 * against expected values, most of them through the Near helpers and their distance tolerance. The
 * cases cover focal-point priority inside level limits, trigger zones that aim or offset the
 * camera, level loads that switch dust, lighting and screen effects, a damped follow camera with
 * locks, screen shakes, screen-mode viewports, one constraint's easing, and a transition that must
 * end before the next starts.
 */
using System;
using Prime31;
using Tiled2Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CameraTests {
	/// <summary>
	/// Passes when the two points lie closer than the tolerance (0.05 by default), so small
	/// leftovers of damping and easing still count as arrived.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f) {
		Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + ", was " + actual);
	}

	/// <summary>
	/// Compares a rectangle as two vectors, position then size, each within 0.001, tight enough for
	/// the viewport fractions checked below.
	/// </summary>
	static void Near(Rect expected, Rect actual) {
		Near(new Vector3(expected.x, expected.y), new Vector3(actual.x, actual.y), 0.001f);
		Near(new Vector3(expected.width, expected.height), new Vector3(actual.width, actual.height), 0.001f);
	}

	/// <summary>
	/// Tests add these while frames run to change what the camera aims at.
	/// </summary>
	static FocalPoint Focus(float priority, float x, float y) {
		var focus = TestScene.New("Focus", typeof(FocalPoint)).GetComponent<FocalPoint>();
		focus.transform.position = new Vector3(x, y);
		focus.priority = priority;
		return focus;
	}

	/// <summary>
	/// A 2 by 2 trigger box centred at (x, y); the extra components are added only after the
	/// collider is sized and made a trigger.
	/// </summary>
	static GameObject Box(string name, float x, float y, params Type[] components) {
		var box = TestScene.New(name, typeof(BoxCollider2D));
		box.transform.position = new Vector3(x, y);
		box.GetComponent<BoxCollider2D>().isTrigger = true;
		box.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
		foreach (var type in components) box.AddComponent(type);
		return box;
	}

	/// <summary>
	/// Looked up on each call, so a test that calls it again after a level change reads the rig the
	/// player has then.
	/// </summary>
	static PlayerCameraSettings Rig() { return TestScene.Player.GetComponentInChildren<PlayerCameraSettings>(); }

	static Vector3 Cam { get { return CameraController.Instance.transform.position; } }

	[Fact]
	public void CameraFollowsTopFocalPointInsideTheLevelRect() {
		TestScene.Empty();
		GameScene.Build();
		var level = LevelManager.Instance.levels[0].GetComponent<Level>();
		// Right edge 39 - 4, so the centre stops at 35 - 8; top edge -2 meets the bottom limit: y pinned at -6.5.
		level.xMax = -4;
		level.yMax = -1;
		Simulation.Run(2);
		Near(new Vector3(9, -6.5f), Cam);
		Focus(1, 20, -6); // a tie: the player's point came first
		Simulation.Run(5);
		Near(new Vector3(9, -6.5f), Cam);
		Focus(2, 35, -3); // past both limits: (27, -6.5), reached over 24 frames on a smooth step
		Simulation.Run(6);
		// Six of the 24 frames give t = 0.25, and the smooth step 3t² - 2t³ gives 0.15625 of the
		// 18 units from 9 to 27; twelve frames give t = 0.5, half the way, so x is 18.
		Near(new Vector3(9 + 18 * 0.15625f, -6.5f), Cam);
		Simulation.Run(6);
		Near(new Vector3(18, -6.5f), Cam);
		Simulation.Run(13);
		// 25 frames in all, past the 24, so the camera rests at the limit.
		Near(new Vector3(27, -6.5f), Cam);
		// The controller is expected to hold four constraints here, and still four after
		// AddConstraint is given another.
		var controller = CameraController.Instance;
		Assert.Equal(4, controller.constraints.Count);
		controller.AddConstraint(new CameraConstraint(1, Com.Axis.XAxis, CameraConstraint.ConstraintBlendMode.Min, 2, true));
		Assert.Equal(4, controller.constraints.Count);
	}

	[Fact]
	public void FocusTriggerHoldsTheCameraWhileThePlayerStaysInside() {
		TestScene.Game();
		// The FocalPoint is read from the zone object once FocalPointTrigger is added, and it
		// starts disabled.
		var focus = Box("Zone", 8, -9, typeof(FocalPointTrigger)).GetComponent<FocalPoint>();
		focus.priority = 2;
		focus.offset = new Vector3(10, 6);
		Assert.False(focus.enabled);
		TestScene.Hold(40, 1);
		Simulation.Run(30);
		Assert.True(focus.enabled);
		// x is the zone's 8 plus the offset's 10.
		Near(new Vector3(18, -5.5f), Cam);
		TestScene.Hold(60, 1);
		// By the end of this Hold the focal point is off again.
		Assert.False(focus.enabled);
		Simulation.Run(30);
		// With the zone off, the camera is back on the player's x, with y at -6.5.
		Near(new Vector3(TestScene.Player.transform.position.x, -6.5f), Cam);
	}

	[Fact]
	public void CamTriggersShiftThePlayerOffsetOneAfterAnother() {
		TestScene.Empty();
		GameScene.Build();
		var level = LevelManager.Instance.levels[0];
		// The default offset the player's offset starts from and later returns to.
		level.GetComponent<Level>().defaultCamOffset = new Vector2(0, -1);
		var types = new[] { CamLockType.Offset, CamLockType.Offset, CamLockType.None };
		var vectors = new[] { new Vector2(4, -1), new Vector2(2, 1), Vector2.zero };
		for (int i = 0; i < types.Length; i++) {
			// Three triggers at x = 5, 7 and 9, each 2 wide, so they meet edge to edge over 4..6,
			// 6..8 and 8..10.
			var trigger = Box("Cam Trigger", 5 + 2 * i, -9, typeof(CamTrigger));
			trigger.layer = 10;
			trigger.transform.SetParent(level.transform, true);
			trigger.GetComponent<CamTrigger>().lockType = types[i];
			trigger.GetComponent<CamTrigger>().vector = vectors[i];
		}
		Simulation.Run(10);
		Func<Vector3> offset = () => TestScene.Player.GetComponent<PlayerFocalPoint>().offset;
		Near(new Vector3(0, -1), offset(), 0.001f);
		// Both Offset triggers entered: the second shift waits for the first, which takes 1 s.
		TestScene.Hold(30, 1);
		// Part way from 0 toward the first trigger's 4, with y still at -1.
		Assert.InRange(offset().x, 1, 3.9f);
		Assert.Equal(-1, offset().y, 3);
		Simulation.Run(100);
		// After 100 more frames the second shift has run too, ending at (2, 1).
		Near(new Vector3(2, 1), offset(), 0.001f);
		TestScene.Hold(15, 1);
		Simulation.Run(70);
		// The None trigger's zero vector is not taken as an offset: the offset goes back to the
		// level default (0, -1).
		Near(new Vector3(0, -1), offset(), 0.001f);
		// A respawned player's focal point takes the triggers over.
		TestScene.Player.GetComponent<Platformer>().Hurt(3);
		Simulation.Run(80);
		// The respawned player stands at (3, -9.5), left of the first trigger's box.
		Near(new Vector3(3, -9.5f), TestScene.Player.transform.position);
		Near(new Vector3(0, -1), offset(), 0.001f);
		TestScene.Hold(15, 1);
		Simulation.Run(70);
		// The new player's focal point takes the first trigger's (4, -1).
		Near(new Vector3(4, -1), offset(), 0.001f);
	}

	[Fact]
	public void LevelLoadSetsDustLightingScreenEffectsAndOffset() {
		TestScene.Game();
		var rig = Rig();
		// Before any change the first level shows no lighting overlay and no screen effects, and
		// the dust runs at the stub's default rate of 10.
		Assert.False(rig.lightingOverlay.activeSelf);
		Assert.False(rig.screenEffects.gameObject.activeSelf);
		Assert.Equal(10f, rig.dust.emission.rate.constantMax);
		var levels = LevelManager.Instance.levels;
		// Level 7 gets no dust and an offset of (1, 2); level 15 gets half dust.
		var dark = levels[7].GetComponent<Level>();
		dark.dust = 0;
		dark.defaultCamOffset = new Vector2(1, 2);
		levels[15].GetComponent<Level>().dust = 0.5f;
		LevelManager.ChangeLevel(7);
		Simulation.Run(60);
		rig = Rig();
		Assert.False(rig.dust.gameObject.activeSelf);
		Assert.True(rig.lightingOverlay.activeSelf);
		Assert.True(rig.lightingLevels[0].activeSelf);
		Assert.False(rig.lightingLevels[1].activeSelf);
		Assert.False(rig.screenEffects.gameObject.activeSelf);
		Assert.Equal(new Vector3(1, 2), TestScene.Player.GetComponent<PlayerFocalPoint>().offset);
		LevelManager.ChangeLevel(15);
		Simulation.Run(20);
		rig = Rig();
		// Half dust gives a rate of 5, as in the follow-camera test.
		Assert.Equal(5f, rig.dust.emission.rate.constantMax);
		Assert.True(rig.screenEffects.gameObject.activeSelf);
		// Level 15's own default offset replaces the (1, 2) of level 7.
		Assert.Equal(Vector3.zero, TestScene.Player.GetComponent<PlayerFocalPoint>().offset);
	}

	[Fact]
	public void FollowCameraDampsTowardThePlayerAndBlendsLocks() {
		TestScene.Empty();
		// A level set by hand as the current one, with no LevelManager list behind it.
		var level = TestScene.New("Level", typeof(Level)).GetComponent<Level>();
		level.dust = 0.5f;
		level.ambientLight = 0.25f;
		LevelManager.currentLevel = level;
		var player = TestScene.New("Player");
		player.tag = "Player";
		player.transform.position = new Vector3(10, 4);
		var cam = TestScene.New("Camera", typeof(CharacterController2D), typeof(CamFollow));
		cam.tag = "Player Camera";
		var follow = cam.GetComponent<CamFollow>();
		follow.lightingCamera = TestScene.New("Lighting", typeof(Camera)).GetComponent<Camera>();
		follow.dust = TestScene.New("Dust", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		var trail = TestScene.New("Trail", typeof(SmoothFollow));
		trail.transform.position = new Vector3(0, 0, -10);
		trail.GetComponent<SmoothFollow>().target = player.transform;
		Simulation.Run(10);
		// After 10 frames the trail has left 0 but not yet reached the player's 10.
		Assert.InRange(trail.transform.position.x, 0.5f, 9);
		Simulation.Run(170);
		Assert.Equal(5f, follow.dust.emission.rate.constantMax);
		// Ambient light 0.25 gives the lighting camera's background an alpha of 1 - 0.25 = 0.75.
		Assert.Equal(0.75f, follow.lightingCamera.backgroundColor.a, 4);
		Near(new Vector3(10, 4), cam.transform.position);
		// The trail keeps its own z of -10 while matching the player's x and y.
		Near(new Vector3(10, 4, -10), trail.transform.position);
		CamFollow.OffsetLock(new Vector2(4, 0));
		Simulation.Run(30);
		Assert.InRange(cam.transform.position.x, 10.5f, 13.5f);
		Simulation.Run(120);
		// The offset lock settles the camera at the player's x plus 4.
		Near(new Vector3(14, 4), cam.transform.position);
		CamFollow.PositionLock(new Vector2(0, -6));
		Simulation.Run(180);
		// The position lock's y of -6 takes over while x stays at the 14 left by the offset lock.
		Near(new Vector3(14, -6), cam.transform.position);
		CamFollow.ResetLock();
		Simulation.Run(180);
		// After ResetLock the camera is back on the player.
		Near(new Vector3(10, 4), cam.transform.position);
	}

	[Fact]
	public void ShakesMoveTheMainCameraOnlyWithScreenEffectsOn() {
		TestScene.Game();
		var view = GameObject.FindWithTag("MainCamera").transform;
		// Runs frames one at a time, checks that every vertical offset is a whole number of
		// sixteenths, and counts the frames the view is off centre.
		Func<int, int> shaken = frames => {
			int count = 0;
			for (int i = 0; i < frames; i++) {
				Simulation.Run(1);
				var p = view.localPosition;
				Assert.Equal(Mathf.Round(p.y * 16), p.y * 16, 3);
				if (p != Vector3.zero) count++;
			}
			return count;
		};
		TestScene.Hold(1, 0, "Fire");
		// A shot shakes the view within five frames, and 30 frames later the view is centred
		// again.
		Assert.True(shaken(5) > 0);
		Simulation.Run(30);
		Assert.Equal(Vector3.zero, view.localPosition);
		Screenshake.Shake(4);
		Screenshake.Shake(1);
		// After two shakes in a row the view still moves somewhere in frames 21 to 40 and is still
		// for frames 50 to 59.
		Simulation.Run(20);
		Assert.True(shaken(20) > 0);
		Simulation.Run(9);
		Assert.Equal(0, shaken(10));
		Screenshake.Rumble();
		// A rumble moves the view within 16 frames, then leaves it still.
		Assert.True(shaken(16) > 0);
		Assert.Equal(0, shaken(10));
		Screenshake.Kick(new Vector2(1, 0));
		Simulation.Run(1);
		// A kick moves the view by exactly its vector after one frame, and 12 frames later it has
		// settled.
		Assert.Equal(new Vector3(1, 0), view.localPosition);
		Simulation.Run(12);
		Assert.Equal(0, shaken(10));
		// With screen effects off, shakes, rumbles, kicks and shots all leave the view centred for
		// 30 frames.
		GameSettings.ScreenEffectsEnabled = false;
		Screenshake.Shake(4);
		Screenshake.Rumble();
		Screenshake.Kick(new Vector2(1, 1));
		TestScene.Hold(1, 0, "Fire");
		Assert.Equal(0, shaken(30));
	}

	[Fact]
	public void ScreenModesPickTargetAndViewport() {
		TestScene.Empty();
		// On a 4:3 screen a 16:9 view is 1024 × 9/16 = 576 pixels high, 576 / 768 = 0.75, centred
		// at y = 0.125.
		Screen.width = 1024;
		Screen.height = 768;
		var game = TestScene.New("Game Camera", typeof(RTCamera)).GetComponent<Camera>();
		var canvas = TestScene.New("Canvas", typeof(RTCanvas)).GetComponent<CanvasScaler>();
		var manager = TestScene.New("Screen", typeof(MeshRenderer)).AddComponent<RTCameraManager>();
		manager.screenSpaceCamera = TestScene.New("Screen Camera", typeof(Camera)).GetComponent<Camera>();
		manager.screenRenderer = manager.GetComponent<MeshRenderer>();
		manager.screenRenderTexture = new RenderTexture(256, 144, 0);
		Simulation.Run(1);
		Assert.Null(game.targetTexture);
		Near(new Rect(0, 0.125f, 1, 0.75f), game.rect);
		Assert.True(canvas.enabled);
		Assert.False(manager.screenRenderer.enabled);
		Screen.width = 2520;
		Screen.height = 1080;
		manager.Refresh();
		// On 2520 × 1080 the 16:9 width is 1920 pixels, 1920 / 2520 = 16/21, centred so x = 0.5 -
		// 8/21.
		Near(new Rect(0.5f - 8 / 21f, 0, 16 / 21f, 1), game.rect);
		GameSettings.ScreenMode = ScreenMode.PixelPerfect;
		manager.Refresh();
		Screen.width = 1280;
		Screen.height = 720;
		// In pixel-perfect mode the game camera draws into the screen texture with the full rect,
		// the canvas is off, and the screen renderer is on under a camera at depth 100.
		Assert.Same(manager.screenRenderTexture, game.targetTexture);
		Near(new Rect(0, 0, 1, 1), game.rect);
		Assert.False(canvas.enabled);
		Assert.True(manager.screenRenderer.enabled);
		Assert.Equal(100, manager.screenSpaceCamera.depth);
		// Cameras and canvases made after the mode is set take it up as well.
		Assert.Same(manager.screenRenderTexture, TestScene.New("Later", typeof(RTCamera)).GetComponent<Camera>().targetTexture);
		Assert.False(TestScene.New("Later Canvas", typeof(RTCanvas)).GetComponent<CanvasScaler>().enabled);
		var raycaster = TestScene.New("Raycaster").AddComponent<RTGraphicRaycaster>();
		raycaster.raycastCamera = game;
		// Read through the base type, whose eventCamera is virtual, to show that the override
		// returns the raycast camera.
		Assert.Same(game, ((GraphicRaycaster)raycaster).eventCamera);
	}

	[Fact]
	public void ConstraintEasesWithinItsBandAndClampsPastIt() {
		// 18 from the view's right border: the centre stays at or below 10, eased over 9..11.
		var max = new CameraConstraint(18, Com.Axis.XAxis, CameraConstraint.ConstraintBlendMode.Max, 2, true);
		// Below the band's start at 9 the position is untouched.
		Assert.Equal(new Vector3(5, 1), max.ConstrainPosition(new Vector3(5, 1)));
		// The expected values fit 9 + u - u²/4 with u = x - 9: u = 0.5 gives 9.4375, u = 1 gives
		// 9.75, and u = 2 reaches 10 with zero slope, where the clamp takes over.
		Assert.Equal(9.4375f, max.ConstrainPosition(new Vector3(9.5f, 1)).x, 4);
		Assert.Equal(9.75f, max.ConstrainPosition(new Vector3(10, 1)).x, 4);
		Assert.Equal(new Vector3(10, 1), max.ConstrainPosition(new Vector3(14, 1)));
		// A band of 0 makes a hard limit: a y below 0 becomes 0, and a y above it is kept.
		var hard = new CameraConstraint(0, Com.Axis.YAxis, CameraConstraint.ConstraintBlendMode.Min, 0);
		Assert.Equal(new Vector3(1, 0), hard.ConstrainPosition(new Vector3(1, -0.5f)));
		Assert.Equal(new Vector3(1, 0.2f), hard.ConstrainPosition(new Vector3(1, 0.2f)));
	}

	[Fact]
	public void CameraHoldsWithoutFocusAndFinishesOneTransitionBeforeTheNext() {
		TestScene.Empty();
		var cam = TestScene.New("Camera", typeof(CameraController));
		cam.transform.position = new Vector3(2, 3);
		Simulation.Run(5);
		// With no focal point the camera stays where it was put.
		Near(new Vector3(2, 3), cam.transform.position);
		Focus(1, 10, 3);
		Simulation.Run(12);
		// A higher-priority point appears 12 frames into the move to (10, 3).
		Focus(2, 10, 20);
		Simulation.Run(11);
		// Eleven frames later y is still exactly 3: the new point waits for the first transition
		// to end.
		Assert.Equal(3f, cam.transform.position.y);
		Near(new Vector3(10, 3), cam.transform.position);
		Simulation.Run(25);
		// 25 frames after that the camera has reached the second point.
		Near(new Vector3(10, 20), cam.transform.position);
	}
}
