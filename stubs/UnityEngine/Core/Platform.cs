// Stand-in for the Unity engine: Debug, Application, Screen and PlayerPrefs (kept in one file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Debug {
		/// <summary>
		/// Log, LogError and LogException all write plain lines to standard output through Console;
		/// Unity sends them to its own log and console with their log levels kept.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
		public static void LogError(object message) { Console.WriteLine("Error: " + (message ?? "Null")); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}

	public static class Application {
		public static int targetFrameRate = -1;

		/// <summary>The web page's side of the call: prints it.</summary>
		public static void ExternalCall(string functionName, params object[] args) {
			Console.WriteLine("ExternalCall: " + functionName + "(" + string.Join(", ", args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
		}
	}

	public static class Screen {
		/// <summary>
		/// These are plain writable fields, fixed at 1280 by 720, and nothing here updates them; in
		/// Unity they are read-only properties that report the current screen or window size in
		/// pixels.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	/// <summary>Values live in memory and go to the file (PLAYERPREFS_PATH, default PlayerPrefs.save) on Save.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> values;

		static string FilePath {
			get {
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
				return string.IsNullOrEmpty(path) ? "PlayerPrefs.save" : path;
			}
		}

		// One line a key: key, tab, "i" or "f", tab, value.
		static Dictionary<string, object> Values {
			get {
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (var line in File.ReadAllLines(FilePath)) {
						var parts = line.Split('\t');
						if (parts.Length != 3) continue;
						if (parts[1] == "i") values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
						else values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
					}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }

		public static void Save() {
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "f") + "\t"
				+ (p.Value is int ? ((int)p.Value).ToString(CultureInfo.InvariantCulture) : ((float)p.Value).ToString("R", CultureInfo.InvariantCulture))));
		}

		internal static void Drop() { values = null; }
	}
}
