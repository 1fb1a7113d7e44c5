using UnityEngine;

/// <summary>
/// Shows an actor's sprite frames: t (0..1) runs through the current state's frames.
/// </summary>
public class ActorAnimator : MonoBehaviour {
	public enum ActorAnimatorState {
		Neutral,
		Moving,
		Air
	}

	public Sprite[] neutral;
	public Sprite[] moving;
	public Sprite[] air;
	/// <summary>Frames per second of the moving cycle.</summary>
	public float frameRate = 12f;

	[HideInInspector] public ActorAnimatorState state;
	[HideInInspector] public float t;

	SpriteRenderer spriteRenderer;

	public void SetState(ActorAnimatorState newState) {
		if (state != newState) {
			state = newState;
			t = 0;
		}
	}

	/// <summary>
	/// Neutral follows the beat, Moving loops at frameRate, Air keeps the t its actor set.
	/// </summary>
	public void UpdateAnimator(float dt) {
		Sprite[] frames = state == ActorAnimatorState.Neutral ? neutral : state == ActorAnimatorState.Moving ? moving : air;
		if (frames == null || frames.Length == 0) return;
		if (state == ActorAnimatorState.Neutral) {
			t = Beat.beatLerp;
		} else if (state == ActorAnimatorState.Moving) {
			t = Mathf.Repeat(t + dt * frameRate / frames.Length, 1f);
		}
		if (spriteRenderer == null) {
			spriteRenderer = GetComponentInChildren<SpriteRenderer>();
			if (spriteRenderer == null) return;
		}
		int frame = Mathf.Clamp(Mathf.FloorToInt(t * frames.Length), 0, frames.Length - 1);
		spriteRenderer.sprite = frames[frame];
	}
}
