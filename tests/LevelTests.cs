/*
 * Checks level flow: loading, finishing, restarting, cutscenes, saved progress, cheats, the timer,
 * alerts and portal stats, through LevelManager, LevelStats, GameSave and the music manager. Each
 * test rebuilds the game, and keepSave: true keeps GameSave data so the rebuild reads earlier
 * progress. Finish moves the player onto the level's LevelEnd and runs frames; Load changes level
 * and runs 50 frames. Menus reports each menu's active state as 1 or 0, in menu order.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using MELTENEXMenu;

public class LevelTests {
	/// <summary>
	/// The value a level's time reads when no time is recorded.
	/// </summary>
	const int noTime = 359999;
	static MusicManager Music { get { return MusicManager.Instance; } }

	/// <summary>Puts the player in the level's end and runs the frames (50 ends a load).</summary>
	static void Finish(int frames = 50) {
		TestScene.Player.transform.position = LevelManager.currentLevel.GetComponentInChildren<LevelEnd>().transform.position;
		Simulation.Run(frames);
	}

	static void Load(int level) {
		LevelManager.ChangeLevel(level);
		Simulation.Run(50);
	}

	static string Menus() {
		string s = "";
		foreach (var menu in UnityEngine.Object.FindObjectOfType<MenuManager>().menus)
			s += menu.activeSelf ? "1" : "0";
		return s;
	}

	/// <summary>
	/// This is the alpha of the transition overlay: 0 is clear and 1 fully covers the screen.
	/// </summary>
	static float Alpha { get { return UnityEngine.Object.FindObjectOfType<LevelTransition>().overlay.color.a; } }

	[Fact]
	public void StartLoadsLevelZeroAtOnce() {
		TestScene.Game();
		// After a rebuild with the saved unlocks, one frame is enough for level 0 to be live, with
		// its stats clean and Intro looping.
		LevelStats.UnlockAllLevels();
		TestScene.Game(keepSave: true, frames: 1);
		Assert.Equal(0, LevelManager.levelIndex);
		Assert.True(LevelManager.Levels[0].activeSelf && LevelManager.Backgrounds[0].activeSelf);
		Assert.Equal("100", Menus());
		Assert.All(Global.Instance.weapons, w => Assert.True(w.Unlocked));
		Assert.True(LevelStats.IsLevelClean && LevelStats.isCurrentlyAcing && LevelStats.isCurrentlyPacifying);
		Assert.Equal("Intro", Music.ThisModule.name);
		Assert.Equal(MusicManager.MusicModuleState.Loop, Music.ThisModule.state);
		Assert.True(Music.sync.ThisSource.isPlaying);
		Simulation.Run(60);
		Assert.StartsWith("0:01.", LevelTimer.instance.text.text);
	}

	[Fact]
	public void FinishingLevelLoadsTheNext() {
		TestScene.Game();
		Load(3);
		var oldPlayer = TestScene.Player;
		// Eight frames after reaching the end, a load is under way. Level 3 is recorded as aced
		// and pacified, progression 4 is saved under "Prog", and both sound and overlay are
		// fading.
		Finish(8);
		Assert.True(LevelManager.loading);
		Assert.True(LevelStats.isAced[3] && LevelStats.isPacified[3]);
		Assert.True(LevelStats.levelTime[3] < 100);
		Assert.Equal(4, LevelStats.LevelProgression);
		Assert.Equal(4, GameSave.Int["Prog"]);
		Assert.True(AudioListener.volume < 1 && Alpha > 0);
		// Eleven frames later the overlay is opaque, the old player is destroyed and level 4 is
		// active. Background 1 has replaced background 0.
		Simulation.Run(11);
		Assert.Equal(1f, Alpha);
		Assert.True(oldPlayer == null);
		Assert.Equal(4, LevelManager.levelIndex);
		Assert.True(LevelManager.Levels[4].activeSelf && !LevelManager.Levels[3].activeSelf);
		Assert.True(LevelManager.Backgrounds[1].activeSelf && !LevelManager.Backgrounds[0].activeSelf);
		Assert.Equal("100", Menus());
		// A normal change waits for the playing module's end.
		Assert.Equal(1, Music.moduleIndex);
		Assert.Equal(2, Music.nextModuleIndex);
		// A hit while loading does nothing, though the next level's stats have started.
		Assert.Equal(0f, Time.timeScale);
		LevelManager.FinishLevel();
		// Once the load ends, time and volume are back to normal, and the extra FinishLevel has
		// changed neither the level nor the progression.
		Simulation.Run(40);
		Assert.False(LevelManager.loading);
		Assert.Equal(GameState.Play, Global.gameState);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0f, Alpha);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(4, LevelManager.levelIndex);
		Assert.Equal(4, LevelStats.LevelProgression);
		// After a restart, level 4 reloads and the music module 2 queued earlier is now looping.
		LevelManager.RestartLevel();
		Simulation.Run(50);
		Assert.Equal(4, LevelManager.levelIndex);
		Assert.Equal(2, Music.moduleIndex);
		Assert.Equal(MusicManager.MusicModuleState.Loop, Music.ThisModule.state);
	}

	[Fact]
	public void PlayerDeathLosesTheAceButNotPacifist() {
		TestScene.Game();
		var player = TestScene.Player;
		// Three points of damage kill the player. Within 80 frames a new player object replaces
		// it; finishing afterwards keeps the pacifist mark but loses the ace.
		player.GetComponent<Platformer>().Hurt(3);
		Simulation.Run(80);
		Assert.NotSame(player, TestScene.Player);
		Finish();
		Assert.True(LevelStats.isPacified[0]);
		Assert.False(LevelStats.isAced[0]);
	}

	[Fact]
	public void LastLevelAndEndingsGoToCutscenes() {
		TestScene.Game();
		// Finishing level 17 unloads all levels (index -1), opens cutscene 0 with the second menu
		// and switches to music module 0.
		Load(17);
		Finish();
		Assert.Equal(-1, LevelManager.levelIndex);
		Assert.Equal(0, LevelManager.cutsceneIndex);
		Assert.True(LevelManager.Cutscenes[0].activeSelf && !LevelManager.Levels[17].activeSelf);
		Assert.Equal("010", Menus());
		Assert.Equal(0, Music.moduleIndex);
		// No level loaded: FinishLevel records nothing and loads level 0, here with its music delayed.
		LevelManager.Levels[0].GetComponent<Level>().delayMusic = true;
		LevelManager.FinishLevel();
		Simulation.Run(50);
		Assert.Equal(0, LevelManager.levelIndex);
		Assert.False(LevelManager.Cutscenes[0].activeSelf);
		Assert.False(LevelStats.isAced[0]);
		// Because the level's music is delayed, the next module stays at 0.
		Assert.Equal(0, Music.nextModuleIndex);
		// With levels 1 to 16 marked aced and pacified, finishing level 0 again leads to cutscene
		// 2 and the third menu.
		for (int i = 1; i < 17; i++)
			LevelStats.isAced[i] = LevelStats.isPacified[i] = true;
		LevelStats.Save();
		Finish();
		Assert.Equal(2, LevelManager.cutsceneIndex);
		Assert.Equal("001", Menus());
		LevelManager.ChangeCutscene(1);
		Simulation.Run(50);
		Assert.True(LevelManager.Cutscenes[1].activeSelf && !LevelManager.Cutscenes[2].activeSelf);
	}

	[Fact]
	public void ProgressLastsAndCheatsTurnItOff() {
		TestScene.Game();
		// A finished level 0 survives the rebuild, level 1 still has no time and progression is 1.
		Finish();
		TestScene.Game(keepSave: true);
		Assert.True(LevelStats.isAced[0] && LevelStats.isPacified[0]);
		Assert.True(LevelStats.levelTime[0] < noTime);
		Assert.Equal(noTime, LevelStats.levelTime[1]);
		Assert.Equal(1, LevelStats.LevelProgression);
		// With godmode on, the rebuild reports all 18 levels open and a level that is not clean.
		// The timer is blank, and finishing level 1 records neither ace nor time.
		GameSettings.IsGodmode = true;
		TestScene.Game(keepSave: true);
		Assert.Equal(18, LevelStats.LevelProgression);
		Assert.False(LevelStats.IsLevelClean);
		Simulation.Run(30);
		Assert.Equal("", LevelTimer.instance.text.text);
		Load(1);
		Finish();
		Assert.False(LevelStats.isAced[1]);
		Assert.Equal(noTime, LevelStats.levelTime[1]);
		// Progression returns to 1 when godmode is off, so the godmode unlock was never saved.
		// UnlockAllLevels is saved, and ResetAll clears it again.
		GameSettings.IsGodmode = false;
		TestScene.Game(keepSave: true);
		Assert.Equal(1, LevelStats.LevelProgression);
		LevelStats.UnlockAllLevels();
		TestScene.Game(keepSave: true);
		Assert.Equal(18, LevelStats.LevelProgression);
		LevelStats.ResetAll();
		TestScene.Game(keepSave: true);
		Assert.Equal(0, LevelStats.LevelProgression);
		Assert.False(LevelStats.isAced[0]);
		Assert.Equal(noTime, LevelStats.levelTime[0]);
	}

	/// <summary>
	/// Looks for an active child of the player whose name starts with NoHeart.
	/// </summary>
	static bool HasNoHeart() {
		var t = TestScene.Player.transform;
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).name.StartsWith("NoHeart") && t.GetChild(i).gameObject.activeSelf)
				return true;
		return false;
	}

	[Fact]
	public void NoHeartOnlyOnceCompletedAndClean() {
		TestScene.Game();
		// Passing true also searches inactive children, so even an inactive placeholder in level 1
		// is marked ignorePacifist.
		LevelManager.Levels[1].GetComponentInChildren<ObjectPlaceholder>(true).ignorePacifist = true;
		Finish();
		Assert.False(HasNoHeart());
		LevelStats.UnlockAllLevels();
		LevelManager.RestartLevel();
		Simulation.Run(50);
		Assert.True(HasNoHeart());
		GameSettings.IsInfiniJump = true;
		LevelManager.RestartLevel();
		Simulation.Run(50);
		Assert.False(HasNoHeart());
	}

	[Fact]
	public void TimerEndsWithTheBestAndAlertsShowWhatWasEarned() {
		TestScene.Game();
		LevelStats.UnlockAllLevels();
		Load(0);
		// Sixty frames show one second on the timer. The run's time is recorded, and the alert
		// lists everything newly earned before clearing within 200 frames.
		Simulation.Run(60);
		Assert.StartsWith("0:01.", LevelTimer.instance.text.text);
		Finish(3);
		int time = LevelStats.levelTime[0];
		Assert.InRange(time, 140, 170);
		Assert.Equal("ACE!\nPACIFIST!\nNEW TIME " + LevelTimer.FormatTime(time), LevelAlerts.instance.text.text);
		Simulation.Run(200);
		Assert.Equal("", LevelAlerts.instance.text.text);
		// A stored best of 50 beats this run, so it stays. Ace and pacifist are already held, so
		// the alert stays empty.
		LevelStats.levelTime[0] = 50;
		Load(0);
		Simulation.Run(60);
		Finish(3);
		Assert.Equal(50, LevelStats.levelTime[0]);
		Assert.Equal("", LevelAlerts.instance.text.text);
	}

	[Fact]
	public void PortalStatsAfterThePageAnswers() {
		// Stats submitted to the portal show up as "ExternalCall:" lines on the console, so the
		// console output is captured here.
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try {
			TestScene.Game(frames: 0);
			// While the API is not loaded, finishing a level sends nothing. The load message then
			// submits the completed count.
			Kongregate.instance.isAPILoaded = false;
			Simulation.Run(2);
			Finish();
			Assert.DoesNotContain("ExternalCall", output.ToString());
			Kongregate.instance.gameObject.SendMessage("OnKongregateAPILoaded", "");
			Assert.Contains("ExternalCall: kongregate.stats.submit(LevelsComplete, 1)", output.ToString());
			Assert.DoesNotContain("GameComplete", output.ToString());
			Assert.DoesNotContain("LevelTimeCaves4", output.ToString());
			// Unlocking all levels submits the completion stats. Unplayed levels count as noTime,
			// so the total is level 0's time plus 17 × noTime.
			LevelStats.UnlockAllLevels();
			string s = output.ToString();
			foreach (var stat in new[] { "GameComplete, 1", "Spades, 1", "Hearts, 1", "LevelTimeCaves4, " + noTime,
				"TotalLevelTime, " + (LevelStats.levelTime[0] + 17 * noTime) })
				Assert.Contains("kongregate.stats.submit(" + stat + ")", s);
		} finally {
			// The console is restored even when an assertion fails.
			Console.SetOut(console);
		}
	}

	[Fact]
	public void SavedFlagsArePackedAndMissingTimesReadAsNone() {
		TestScene.Game();
		// The ace flags are stored as bits: 5 is binary 101, so levels 0 and 2 are aced.
		GameSave.Int["Aced"] = 5;
		// A saved time of 0 reads back as noTime.
		GameSave.Int["L03_Time"] = 0;
		TestScene.Game(keepSave: true);
		Assert.Equal(new[] { true, false, true, false }, LevelStats.isAced[0..4]);
		Assert.Equal(noTime, LevelStats.levelTime[3]);
		LevelStats.isPacified[1] = LevelStats.isPacified[4] = true;
		LevelStats.Save();
		// Pacified levels 1 and 4 pack into bits 2 + 16 = 18.
		Assert.Equal(18, GameSave.Int["Pacd"]);
	}

	[Fact]
	public void EndingsStatsAndWorlds() {
		// Sets both all-level flags and returns the best ending they unlock: ace alone still gives
		// 1, and both give 2.
		Func<bool, bool, int> ending = (aced, pacified) => {
			LevelStats.isAllAced = aced;
			LevelStats.isAllPacified = pacified;
			return LevelStats.BestUnlockedEnding();
		};
		Assert.Equal(1, ending(false, false));
		Assert.Equal(1, ending(true, false));
		Assert.Equal(2, ending(true, true));
		int done, total;
		// With no secret stats, the completion is (0, 0).
		LevelStats.GetStatCompletion(LevelStats.StatType.Secret, out done, out total);
		Assert.Equal((0, 0), (done, total));
		Assert.Equal(8, LevelUtil.Index(LevelUtil.World.Caves, 1));
		Assert.Equal(18, LevelUtil.Index(LevelUtil.World.Epilogue));
		Assert.True(LevelUtil.Contains(LevelUtil.World.Sewer, 2));
		Assert.False(LevelUtil.Contains(LevelUtil.World.Sewer, 3));
	}
}
