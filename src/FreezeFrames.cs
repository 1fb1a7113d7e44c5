using System.Collections;
using UnityEngine;

/// <summary>
/// Freeze frames: Stun(frames) holds Time.timeScale at 0 for that many frames, then restores it.
/// </summary>
public class FreezeFrames : MonoBehaviour {
	static FreezeFrames instance;
	static int framesLeft;
	static float restoreScale = 1;

	public static void Stun(float frames) {
		int count = Mathf.RoundToInt(frames);
		if (count <= 0) return;
		if (instance == null) {
			instance = new GameObject("Freeze Frames").AddComponent<FreezeFrames>();
			framesLeft = 0;
		}
		// Overlapping stuns share one hold that lasts as long as the longest.
		bool isHolding = framesLeft > 0;
		if (!isHolding) {
			restoreScale = Time.timeScale > 0 ? Time.timeScale : 1;
		}
		framesLeft = Mathf.Max(framesLeft, count);
		Time.timeScale = 0;
		if (!isHolding) {
			instance.StartCoroutine(Hold());
		}
	}

	static IEnumerator Hold() {
		// Counts frames, which go on while scaled time stands still.
		while (framesLeft > 0) {
			yield return null;
			framesLeft--;
		}
		// A pause begun meanwhile keeps time stopped.
		if (Global.gameState == GameState.Play) {
			Time.timeScale = restoreScale;
		}
	}
}
