using UnityEngine;

/// <summary>
/// The bridge to the web portal's stats API. The page answers through the OnKongregateAPILoaded
/// message once its API is loaded.
/// </summary>
public class Kongregate : MonoBehaviour {
	public static Kongregate instance;
	public bool isAPILoaded;

	void Awake() {
		instance = this;
	}

	void OnKongregateAPILoaded(string userInfo) {
		isAPILoaded = true;
		// Stats earned before the API answered are sent now.
		ResubmitAllStats();
	}

	public void SubmitStat(string statName, int value) {
		Application.ExternalCall("kongregate.stats.submit", statName, value);
	}

	public virtual void ResubmitAllStats() {
	}
}
