using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the scripts keep static state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Scenes for the tests: the host's game scene, or an empty one for a placed component. Each
/// test run saves to its own file.
/// </summary>
public static class TestScene {
	public static readonly string savePath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".save");

	static TestScene() {
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", savePath);
	}

	/// <summary>An empty scene; the save is wiped unless kept.</summary>
	public static void Empty(bool keepSave = false) {
		if (!keepSave)
			File.Delete(savePath);
		Simulation.Reset();
		// Statics the scripts keep across a scene, as Unity does.
		FocalPoint.allFocalPoints.Clear();
		RTCamera.instances.Clear();
		RTCanvas.instances.Clear();
		LevelManager.loading = false;
		LevelManager.levelIndex = -1;
		LevelManager.currentLevel = null;
		LevelManager.cutsceneIndex = -1;
		LevelManager.backgroundIndex = -1;
		Checkpoint.lastCheckpoint = null;
		Global.gameState = GameState.Play;
	}

	/// <summary>The host's scene, run for a few frames so that level 0 is loaded.</summary>
	public static void Game(bool keepSave = false, int frames = 2) {
		Empty(keepSave);
		GameScene.Build();
		Simulation.Run(frames);
	}

	public static GameObject New(string name, params Type[] components) {
		var go = new GameObject(name);
		foreach (var type in components)
			go.AddComponent(type);
		return go;
	}

	public static GameObject Player { get { return GameObject.FindWithTag("Player"); } }

	/// <summary>Runs frames with the given inputs held, then lets them go.</summary>
	public static void Hold(int frames, float axis = 0, params string[] buttons) {
		Input.SetAxisRaw("Horizontal", axis);
		foreach (var b in buttons) Input.SetButton(b, true);
		Simulation.Run(frames);
		Input.SetAxisRaw("Horizontal", 0);
		foreach (var b in buttons) Input.SetButton(b, false);
	}
}
