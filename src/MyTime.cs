using UnityEngine;

/// <summary>
/// Frame-rate readings and whether the game is in a steady state (not loading).
/// </summary>
public static class MyTime {
	/// <summary>
	/// Marks nest (a load marks its unload too), so the state is stable once every mark is undone.
	/// </summary>
	static int unstableMarks;

	public static bool isGameStateStable { get { return unstableMarks == 0; } }

	public static float FPS { get { return 1f / Time.unscaledDeltaTime; } }

	public static void MarkAsUnstable() {
		unstableMarks++;
	}

	public static void MarkAsStable() {
		unstableMarks = Mathf.Max(unstableMarks - 1, 0);
	}
}
