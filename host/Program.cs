/*
 * Builds the scene once, then drives it from standard input, one command per line, until input
 * ends. A bad command gives a FormatException, which is printed as an error line while the loop
 * goes on; other exceptions are not caught. Each command sets the horizontal axis and all three
 * buttons, presses any listed keys, runs the simulation for the frame count, releases only those
 * keys, and reports the player, level, music, camera and stats. The axis and buttons stay as set
 * until the next command.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: builds the scene, then reads one command a line,
/// `frames [left|right] [jump] [fire] [change] [key:KeyCode]...`, holds those inputs for that many
/// frames of 1/60 s and prints one status line.
/// </summary>
public static class Program {
	public static void Main() {
		// Invariant culture makes Status print decimals with a point whatever the machine's
		// locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		GameScene.Build();
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (line.Trim().Length == 0)
				continue;
			try {
				Console.WriteLine(Run(line));
			} catch (FormatException e) {
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	/// <summary>Holds the command's inputs for its frames, then releases them and returns the status.</summary>
	public static string Run(string command) {
		var words = command.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		int frames;
		// Zero frames is allowed and just prints the status; parsing errors throw before any input
		// changes, so the previous inputs stay.
		if (!int.TryParse(words[0], out frames) || frames < 0)
			throw new FormatException("a command starts with a frame count: " + command);
		float axis = 0;
		var keys = new List<KeyCode>();
		string[] buttons = { "jump", "fire", "change" };
		string[] names = { "Jump", "Fire", "ChangeWeapon" };
		var held = new bool[3];
		for (int i = 1; i < words.Length; i++) {
			string word = words[i].ToLowerInvariant();
			// The index into buttons also picks the matching input name in names.
			int button = Array.IndexOf(buttons, word);
			KeyCode key;
			// Later words win, so "left right" leaves the axis at 1.
			if (word == "left") axis = -1;
			else if (word == "right") axis = 1;
			else if (button >= 0) held[button] = true;
			else if (word.StartsWith("key:") && Enum.TryParse(words[i].Substring(4), true, out key)) keys.Add(key);
			else throw new FormatException("unknown input: " + words[i]);
		}
		// Set on every command, so a command without a direction or a button releases it.
		Input.SetAxisRaw("Horizontal", axis);
		for (int i = 0; i < names.Length; i++)
			Input.SetButton(names[i], held[i]);
		foreach (var key in keys)
			Input.SetKey(key, true);
		Simulation.Run(frames);
		foreach (var key in keys)
			Input.SetKey(key, false);
		return Status();
	}

	static string Status() {
		var player = GameObject.FindWithTag("Player");
		var platformer = player != null ? player.GetComponent<Platformer>() : null;
		var weapon = platformer != null ? platformer.GetComponentInChildren<Weapon>() : null;
		var music = MusicManager.Instance;
		var camera = CameraController.Instance;
		return string.Format("frame={0} level={1} cutscene={2} player={3} health={4} weapon={5} music={6}:{7} camera={8} progression={9} aced={10} pacified={11}",
			Simulation.frameCount, LevelManager.levelIndex, LevelManager.cutsceneIndex,
			platformer != null ? Position(player.transform.position) : "none",
			platformer != null ? platformer.health.ToString() : "none",
			weapon != null ? weapon.name.Replace("(Clone)", "").Trim() : "none",
			music.ThisModule.name, music.ThisModule.state,
			camera != null ? Position(camera.transform.position) : "none",
			LevelStats.LevelProgression, LevelStats.totalAced, LevelStats.totalPacified);
	}

	static string Position(Vector3 p) {
		// Prints two decimals, as in (3.00,-9.50).
		return string.Format("({0:0.00},{1:0.00})", p.x, p.y);
	}
}
