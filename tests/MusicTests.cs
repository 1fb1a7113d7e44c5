/*
 * Tests the music system: MusicManager modules moving through intro, loop and outro clips,
 * SyncAudioSources switching between two sources on exact samples, the Beat tracker, volumes and
 * fades, and the calibrator. Positions are checked in samples. Swap runs frames until the active
 * source changes and returns the old source's last sample before the switch. TookOver uses that
 * sample to check where the new clip must be, given the old clip's switch point.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using State = MusicManager.MusicModuleState;
using Exit = MusicManager.MusicModuleExitBehavior;

/// <summary>Music modules, the debug keys, the beat, volumes and fades, calibration.</summary>
public class MusicTests {
	static MusicManager M { get { return MusicManager.Instance; } }
	static SyncAudioSources Sync { get { return M.sync; } }
	static string Clip { get { return Sync.ThisSource.clip.name; } }
	static int Sample { get { return Sync.GetSampleTime(); } }
	/// <summary>
	/// This is the number of samples one frame advances at 60 frames a second (integer division).
	/// </summary>
	const int frame = MusicUtil.frequency / 60;

	/// <summary>Runs frames until the sources swap; returns the old source's last sample.</summary>
	static int Swap() {
		// The 600-frame cap makes a missing swap fail the assertion below instead of looping
		// forever.
		int index = Sync.index, last = 0;
		for (int i = 0; i < 600 && Sync.index == index; i++) {
			last = Sample;
			Simulation.Run(1);
		}
		Assert.NotEqual(index, Sync.index);
		return last;
	}

	/// <summary>Asserts the clip now playing took over at sample `at` of the last one, entering at `start`.</summary>
	static void TookOver(string clip, int last, int at, int start) {
		Assert.Equal(clip, Clip);
		// The old clip was at last and ran a frame further, passing the switch point by last +
		// frame - at samples, which the new clip has played past start. With a frame of 800, last
		// 1000 and at 1500, the new clip reads start + 300.
		Assert.Equal(start + last + frame - at, Sample);
	}

	static void Key(params KeyCode[] keys) {
		// The keys are held for exactly one frame, then released.
		foreach (var k in keys) Input.SetKey(k, true);
		Simulation.Run(1);
		foreach (var k in keys) Input.SetKey(k, false);
	}

	[Fact]
	public void ModulesChangeOnTheBeat() {
		TestScene.Empty();
		GameScene.Build();
		Assert.Equal("None Loop", Clip);
		int start = MusicUtil.edgeBufferSamples;
		Assert.Equal(start, Sample);
		// The first level: a synced change into Intro's loop at the same position.
		Simulation.Run(1);
		Assert.Equal("Intro Loop", Clip);
		Assert.Equal(start + frame, Sample);
		// The loop repeats itself at its end.
		var intro = M.modules[1];
		TookOver("Intro Loop", Swap(), intro.loop.endS, start);
		// The next level into another module: the loop breaks at its next breakpoint, then outro, intro, loop.
		LevelManager.ChangeLevel(3);
		Simulation.Run(60);
		Assert.Equal(1, M.moduleIndex);
		LevelManager.FinishLevel();
		// Waits up to 60 frames for module 2 to be queued; the playing module is then breaking.
		for (int i = 0; i < 60 && M.nextModuleIndex != 2; i++)
			Simulation.Run(1);
		Assert.True(M.ThisModule.breaking);
		// The switch comes at the loop's next breakpoint after the current sample.
		int at = intro.loop.GetNextBreakpoint(Sample);
		TookOver("Intro Outro", Swap(), at, start);
		TookOver("Sewer Intro", Swap(), intro.outro.endS, start);
		Assert.Equal(2, M.moduleIndex);
		TookOver("Sewer Loop", Swap(), M.modules[2].intro.endS, start);
		TookOver("Sewer Loop", Swap(), M.modules[2].loop.endS, start);
		Assert.Equal(State.Loop, M.ThisModule.state);
	}

	[Fact]
	public void ModuleZeroWithoutClipsIsSilence() {
		TestScene.Game();
		var music = M.gameObject;
		music.SetActive(false);
		M.modules[0].loop = new MusicManager.MusicModuleClip();
		M.nextModuleIndex = 0;
		// A fresh copy wakes with the empty module 0.
		var copy = Object.Instantiate(music);
		// The static instance is pointed at the copy, so M and Sync read the new manager.
		MusicManager.instance = copy.GetComponent<MusicManager>();
		copy.SetActive(true);
		Assert.False(Sync.ThisSource.isPlaying);
		// Normal: the music ends after the outro; Immediate and ImmediateSynced: at once.
		foreach (var exit in new[] { Exit.Normal, Exit.Immediate, Exit.ImmediateSynced }) {
			M.ScheduleModuleChange(1);
			Assert.Equal("Intro Intro", Clip);
			M.ScheduleModuleChange(0, exit);
			if (exit == Exit.Normal) {
				// Normal plays the intro to its end and then the outro. The second Swap lands in
				// the silent module 0, while the immediate exits are already silent.
				TookOver("Intro Outro", Swap(), M.modules[1].intro.endS, MusicUtil.edgeBufferSamples);
				Swap();
			}
			Assert.False(Sync.ThisSource.isPlaying);
			Assert.Equal(0, M.moduleIndex);
		}
	}

	[Fact]
	public void TriggerImmediateSameAndUnknown() {
		TestScene.Game();
		// The player enters a trigger: a normal change, waiting for the loop's breakpoint.
		var trigger = TestScene.New("Music Trigger");
		trigger.layer = 10;
		trigger.transform.position = TestScene.Player.transform.position;
		trigger.AddComponent<BoxCollider2D>().isTrigger = true;
		trigger.AddComponent<MusicTrigger>().moduleName = "Boss";
		Simulation.Run(2);
		// Boss is module 4; the current loop is marked to break, and Intro Loop plays on until the
		// break.
		Assert.Equal(4, M.nextModuleIndex);
		Assert.True(M.ThisModule.breaking);
		Assert.Equal("Intro Loop", Clip);
		// An immediate change starts the Caves intro at once, at the edge buffer sample.
		M.ScheduleModuleChange("Caves", Exit.Immediate);
		Assert.Equal("Caves Intro", Clip);
		Assert.Equal(MusicUtil.edgeBufferSamples, Sample);
		// Scheduling the module already playing cancels the break and keeps it looping.
		M.ScheduleModuleChange(3);
		Assert.False(M.ThisModule.breaking);
		Assert.Equal(State.Loop, M.ThisModule.nextState);
		// An unknown name falls back to module 0, silence.
		M.ScheduleModuleChange("Nowhere", Exit.Immediate);
		Assert.Equal("None Loop", Clip);
		Assert.Equal(0, M.moduleIndex);
	}

	[Fact]
	public void DebugKeys() {
		TestScene.Game();
		var debug = TestScene.New("Debug Music").AddComponent<DebugMusicText>();
		debug.sync = Sync;
		debug.debugText1 = TestScene.New("Text 1").AddComponent<TextMesh>();
		debug.debugText2 = TestScene.New("Text 2").AddComponent<TextMesh>();
		Simulation.Run(1);
		Assert.Equal("Intro Loop", debug.debugText1.text);
		Assert.StartsWith("Looping", debug.debugText2.text);
		// Space queues module 2 with a break and blanks the second line. Return with Left Shift
		// silences at once, Space with Right Shift jumps straight to module 4, and Return alone
		// silences again.
		Key(KeyCode.Space);
		Assert.Equal(2, M.nextModuleIndex);
		Assert.True(M.ThisModule.breaking);
		Assert.Equal(" ", debug.debugText2.text);
		Key(KeyCode.Return, KeyCode.LeftShift);
		Assert.Equal("None Loop", Clip);
		Key(KeyCode.Space, KeyCode.RightShift);
		Assert.Equal(4, M.moduleIndex);
		Assert.Equal("Boss Intro", debug.debugText1.text);
		Key(KeyCode.Return);
		Assert.Equal("None Loop", Clip);
		// Keys 1 to 4 each queue their module; after the sequence, module 1 is playing. Key 0
		// queues module 0.
		for (int i = 1; i <= 4; i++) {
			Key(KeyCode.Alpha0 + i);
			Assert.Equal(i, M.nextModuleIndex);
		}
		Assert.Equal(1, M.moduleIndex);
		Key(KeyCode.Alpha0);
		Assert.Equal(0, M.nextModuleIndex);
	}

	[Fact]
	public void BeatFollowsTheSource() {
		TestScene.Empty();
		GameScene.Build();
		// With nothing advanced yet, the beat position reads 1.
		Beat.Instance.UpdateBeatPosition();
		Assert.Equal(1, Beat.beatSampleTime);
		Simulation.Run(1);
		int beats = 0, wraps = 0, last = Beat.beatSampleTime;
		for (int i = 0; i < 240; i++) {
			Simulation.Run(1);
			// The expected beat position is the source sample minus 3748, wrapped into one beat; a
			// drop from the last value marks a wrap. On frames that are not on the beat, the
			// tracker must equal this value, with a floor of 1.
			int expected = Com.Loop(Sync.ThisSource.timeSamples - 3748, MusicUtil.beatSamples);
			if (expected < last) wraps++;
			if (Beat.isOnBeat) beats++;
			else Assert.Equal(Math.Max(expected, 1), Beat.beatSampleTime);
			last = expected;
		}
		// Every wrap must raise exactly one on-beat frame.
		Assert.Equal(wraps, beats);
		Assert.True(beats >= 8);
		int smooth = Beat.smoothBeatSampleTime;
		Beat.Instance.UpdateBeatPosition();
		// Each update moves the smoothed position on by 0.75 of a frame's samples.
		Assert.Equal(smooth + (int)(MusicUtil.frequency * Time.deltaTime * 0.75f), Beat.smoothBeatSampleTime);
		// With no clip, the position falls back to 1.
		Sync.ThisSource.clip = null;
		Beat.Instance.UpdateBeatPosition();
		Assert.Equal(1, Beat.beatSampleTime);
	}

	[Fact]
	public void VolumesAndFades() {
		TestScene.Game();
		var audio = AudioHandler.Instance;
		var sfx = TestScene.New("Sfx", typeof(AudioSource)).GetComponent<AudioSource>();
		var musicSource = TestScene.New("Music Source", typeof(AudioSource)).GetComponent<AudioSource>();
		audio.otherGameSources = new[] { sfx };
		audio.musicSource = musicSource;
		// The saved volumes are applied within two frames: game volume to the listener and
		// effects, music volume to both music sources.
		GameSave.Float["GameVolume"] = 0.6f;
		GameSave.Float["MusicVolume"] = 0.4f;
		Simulation.Run(2);
		Assert.Equal(0.6f, AudioListener.volume);
		Assert.Equal(0.6f, sfx.volume);
		Assert.Equal(0.4f, musicSource.volume);
		Assert.Equal(0.4f, Sync.ThisSource.volume);
		// The level transition fades on unscaled time, 1/15 a frame, the listener a frame behind.
		LevelManager.RestartLevel();
		// Time scale 0 shows the fade runs on unscaled time. After 8 frames the listener holds 7
		// steps of fade, 0.6·8/15 = 0.32; 12 frames into the fade-in it holds 6 steps, 0.6·6/15 =
		// 0.24.
		Time.timeScale = 0;
		Simulation.Run(8);
		Assert.Equal(0.32f, AudioListener.volume, 3);
		Simulation.Run(8);
		Assert.Equal(0f, AudioListener.volume);
		// The fade drives the listener only; the effects source keeps its 0.6.
		Assert.Equal(0.6f, sfx.volume);
		Simulation.Run(12);
		Assert.Equal(0.24f, AudioListener.volume, 3);
		Simulation.Run(9);
		Assert.Equal(0.6f, AudioListener.volume);
		TestScene.Hold(30, 1);
		// The audio handler follows the main camera's position.
		Assert.Equal(GameObject.FindWithTag("MainCamera").transform.position, audio.transform.position);
	}

	[Fact]
	public void Calibration() {
		TestScene.Empty();
		// The clip holds a tiny blip at sample 500 and bursts of 50 loud samples every 2000
		// samples from 1200 on, the last one starting at 9200.
		var clip = AudioClip.Create("Bursts", 10000, 1, MusicUtil.frequency, false);
		var data = new float[10000];
		data[500] = 0.0005f;
		for (int b = 1200; b < 10000; b += 2000)
			for (int i = 0; i < 50; i++) data[b + i] = 0.5f;
		clip.SetData(data, 0);
		var go = new GameObject("Calibrator");
		go.SetActive(false);
		var calibrator = go.AddComponent<MusicCalibrator>();
		calibrator.calibrationClip = clip;
		go.SetActive(true);
		// The calibrator reports one sample before the first burst, the burst spacing and the last
		// burst's start.
		Assert.Equal(1199, calibrator.startDelay);
		Assert.Equal(2000, calibrator.frameLength);
		Assert.Equal(9200, calibrator.lastSample);
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		calibrator.DebugValues();
		Console.SetOut(console);
		// The blip at 500 is what DebugValues reports.
		Assert.Equal("Breaking at 500", output.ToString().Trim());
	}

	[Fact]
	public void ClipRules() {
		TestScene.Game();
		var loop = M.modules[1].loop;
		int[] at = loop.breakPositions;
		// These are the Intro loop's three break positions.
		Assert.Equal(new[] { 3748, 88430, 173113 }, at);
		// From sample 0 the next breakpoint is the second one. Past the end, the last index and
		// position are returned.
		Assert.Equal(at[1], loop.GetNextBreakpoint(0));
		Assert.Equal(at[2], loop.GetNextBreakpoint(at[1] + 1));
		Assert.Equal(2, loop.GetNextBreakpointIndex(1000000));
		Assert.Equal(at[2], loop.GetNextBreakpoint(1000000));
		// The interval position is the fraction through the span ending at the next breakpoint: a
		// quarter of the way from at[1] to at[2] gives 0.25, and at[1] itself gives 1.
		Assert.Equal(0.25f, loop.GetIntervalPosition(at[1] + (at[2] - at[1]) / 4), 3);
		Assert.Equal(1f, loop.GetIntervalPosition(at[1]));
		// Missing clips are skipped; past the outro the module ends.
		var none = M.modules[0];
		Assert.Equal(State.Loop, none.GetNextEligibleState(State.Intro));
		Assert.Equal(State.Inactive, none.GetNextEligibleState(State.Outro));
		Assert.Equal(State.Inactive, none.GetNextEligibleState(State.Outro + 1));
		Assert.Equal(State.Inactive, none.GetNextEligibleState(State.Inactive));
		// A module with an empty loop clip goes straight from Loop to Outro.
		var noLoop = new MusicManager.MusicModule { intro = M.modules[1].intro, loop = new MusicManager.MusicModuleClip(), outro = M.modules[1].outro };
		Assert.Equal(State.Outro, noLoop.GetNextEligibleState(State.Loop));
		// A break during the intro goes to the outro at the intro's breakpoint, skipping the loop.
		M.ScheduleModuleChange("Caves", Exit.Immediate);
		Simulation.Run(30);
		M.ScheduleModuleChange("Boss");
		Assert.Equal(State.Outro, M.ThisModule.nextState);
		TookOver("Caves Outro", Swap(), M.modules[3].intro.endS, MusicUtil.edgeBufferSamples);
		TookOver("Boss Intro", Swap(), M.modules[3].outro.endS, MusicUtil.edgeBufferSamples);
	}

	[Fact]
	public void BeatWrapInCrossfade() {
		TestScene.Game();
		// Both sources play the same clip at half volume, like the middle of a crossfade.
		AudioSource a = Sync.ThisSource, b = Sync.NextSource;
		b.clip = a.clip;
		b.Play();
		a.volume = b.volume = 0.5f;
		int beat = 3748 + MusicUtil.beatSamples;
		// 100 and 21100 blend across the wrap to 15, from either side.
		for (int i = 0; i < 2; i++) {
			a.timeSamples = beat + (i == 0 ? 100 : -70);
			b.timeSamples = beat + (i == 0 ? -70 : 100);
			// A stale 5000 is set first, so the assertion only passes on a fresh value. The equal
			// weights average offsets of +100 and -70 to 15, whichever source holds which.
			Beat.beatSampleTime = 5000;
			Beat.Instance.UpdateBeatPosition();
			Assert.Equal(15, Beat.beatSampleTime);
		}
	}

	[Fact]
	public void FadeOfTimeZero() {
		TestScene.Game();
		var volume = AudioHandler.GameVolume;
		volume.modifier = 0.3f;
		// None of these zero-duration fades changes the modifier: it stays 0.3, and the listener
		// gets 0.3 times the base volume.
		var fades = new[] { volume.FadeOut(0), volume.FadeIn(0, false), volume.Fade(-1, 0, 1) };
		foreach (var fade in fades)
			AudioHandler.Instance.StartCoroutine(fade);
		Simulation.Run(2);
		Assert.Equal(0.3f, volume.modifier);
		Assert.Equal(0.3f * volume.Volume, AudioListener.volume);
	}
}
