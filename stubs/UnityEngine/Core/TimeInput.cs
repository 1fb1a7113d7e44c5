// Stand-in for the Unity engine: Time (fixed 1/60 s frames), and Input set from outside as a keyboard would.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		internal static double now, scaled, unscaled, fixedD;
		static float frameDelta;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get { return (float)unscaled; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedDeltaTime { get { return Simulation.frameTime; } }
		public static float timeScale { get; set; }

		static Time() { Reset(); }

		internal static void Reset() {
			now = scaled = unscaled = fixedD = 0;
			frameDelta = deltaTime = unscaledDeltaTime = 0;
			timeScale = 1;
		}

		internal static void BeginFrame() {
			unscaledDeltaTime = Simulation.frameTime;
			unscaled += Simulation.frameTime;
			deltaTime = frameDelta = Simulation.frameTime * timeScale;
			now = scaled += frameDelta;
		}

		/// <summary>Enters the next fixed step if one is due by the frame's time; during it time is the fixed time.</summary>
		internal static bool BeginFixedStep() {
			if (fixedD + fixedDeltaTime > scaled + 1e-6) return false;
			now = fixedD += fixedDeltaTime;
			deltaTime = fixedDeltaTime;
			return true;
		}

		internal static void EndFixedSteps() {
			now = scaled;
			deltaTime = frameDelta;
		}
	}

	public static class Input {
		// Held state set from outside; a frame samples it at its start, so a press reads "down" on one frame only.
		class State<T> {
			readonly HashSet<T> held = new HashSet<T>(), now = new HashSet<T>(), down = new HashSet<T>();
			public void Set(T key, bool value) { if (value) held.Add(key); else held.Remove(key); }
			public bool Held(T key) { return now.Contains(key); }
			public bool Down(T key) { return down.Contains(key); }
			public void Begin() {
				down.Clear();
				foreach (var k in held) if (!now.Contains(k)) down.Add(k);
				now.Clear();
				now.UnionWith(held);
			}
			public void Clear() { held.Clear(); now.Clear(); down.Clear(); }
		}

		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly State<string> buttons = new State<string>();
		static readonly State<KeyCode> keys = new State<KeyCode>();

		public static void SetAxisRaw(string axis, float value) { axes[axis] = value; }
		public static void SetButton(string name, bool held) { buttons.Set(name, held); }
		public static void SetKey(KeyCode key, bool held) { keys.Set(key, held); }

		public static float GetAxisRaw(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static bool GetButton(string buttonName) { return buttons.Held(buttonName); }
		public static bool GetButtonDown(string buttonName) { return buttons.Down(buttonName); }
		public static bool GetKey(KeyCode key) { return keys.Held(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Down(key); }

		internal static void BeginFrame() { buttons.Begin(); keys.Begin(); }
		internal static void Clear() { axes.Clear(); buttons.Clear(); keys.Clear(); }
	}

	// The keys the scripts read, with the engine's values.
	public enum KeyCode {
		Return = 13, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad9 = 265,
		F1 = 282, RightShift = 303, LeftShift = 304
	}
}
