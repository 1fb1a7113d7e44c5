using System.Collections;
using UnityEngine;

/// <summary>
/// Covers the screen with the overlay and uncovers it, on unscaled time.
/// </summary>
public class LevelTransition : MonoBehaviour {
	static LevelTransition instance;
	public SpriteRenderer overlay;

	void Awake() {
		instance = this;
		// The first level loads without a transition, so the screen starts uncovered.
		SetAlpha(0f);
	}

	public static IEnumerator TransitionIn(float time) {
		return Fade(time, 0f, 1f);
	}

	public static IEnumerator TransitionOut(float time) {
		return Fade(time, 1f, 0f);
	}

	static IEnumerator Fade(float time, float startAlpha, float endAlpha) {
		float startTime = Time.unscaledTime;
		while (Time.unscaledTime < startTime + time) {
			SetAlpha(Mathf.Lerp(startAlpha, endAlpha, (Time.unscaledTime - startTime) / time));
			yield return null;
		}
		SetAlpha(endAlpha);
	}

	static void SetAlpha(float alpha) {
		Color color = instance.overlay.color;
		color.a = alpha;
		instance.overlay.color = color;
	}
}
