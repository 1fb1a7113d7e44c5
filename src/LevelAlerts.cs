using UnityEngine;

/// <summary>
/// Tells for a few seconds what the finished level just earned.
/// </summary>
public class LevelAlerts : MonoBehaviour {
	const float showTime = 3f;

	public static LevelAlerts instance;
	public TextMesh text;

	float hideTime;

	void Awake() {
		instance = this;
	}

	public void SetStatsState(LevelStats.StatsState stats) {
		if (!stats.WillShowAlert)
			return;
		string alert = string.Empty;
		if (stats.justAced)
			alert += "ACE!\n";
		if (stats.justPacified)
			alert += "PACIFIST!\n";
		if (stats.time != LevelTimer.noTime)
			alert += "NEW TIME " + LevelTimer.FormatTime(stats.time);
		text.text = alert.TrimEnd();
		// Unscaled: the next level loads while the game is paused.
		hideTime = Time.unscaledTime + showTime;
	}

	void Update() {
		if (Time.unscaledTime >= hideTime)
			text.text = string.Empty;
	}
}
