using UnityEngine;

/// <summary>
/// Times the level in hundredths of a second and shows the running time.
/// </summary>
public class LevelTimer : MonoBehaviour {
	/// <summary>
	/// 59:59.99, the cap, which also means "no time yet".
	/// </summary>
	public const int noTime = 359999;

	public static LevelTimer instance;
	public TextMesh text;

	float startTime;
	int bestTime = noTime;
	/// <summary>
	/// The run's time once ended; -1 while counting.
	/// </summary>
	int endTime = -1;
	bool isHidden = true;

	int RunTime {
		get {
			if (endTime >= 0)
				return endTime;
			return Mathf.Min(Mathf.FloorToInt((Time.time - startTime) * 100), noTime);
		}
	}

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// Shown only while the level's stats are (game completed, no cheats).
	/// </summary>
	public void StartLevel(int bestTime) {
		this.bestTime = bestTime;
		startTime = Time.time;
		endTime = -1;
		isHidden = !LevelStats.showLevelStats;
	}

	/// <summary>
	/// Stops counting; returns the better of this run and the best time.
	/// </summary>
	public int EndLevel() {
		endTime = RunTime;
		return Mathf.Min(endTime, bestTime);
	}

	/// <summary>
	/// Hides the display until the next level starts.
	/// </summary>
	public static void Hide() {
		instance.isHidden = true;
	}

	void Update() {
		text.text = isHidden ? string.Empty : FormatTime(RunTime);
	}

	/// <summary>
	/// m:ss.hh from hundredths of a second.
	/// </summary>
	public static string FormatTime(int time) {
		return string.Format("{0}:{1:00}.{2:00}", time / 6000, time / 100 % 60, time % 100);
	}
}
