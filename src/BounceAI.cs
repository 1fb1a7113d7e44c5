using UnityEngine;

/// <summary>
/// Walks in its Direction and turns round when a wall stops it.
/// </summary>
public class BounceAI : CharacterControllerActor {
	public float walkSpeed = 2f;

	// The speed asked for this update; 0 when the walk was skipped.
	float intendedSpeed;

	public override void UpdateVelocity() {
		intendedSpeed = Direction * walkSpeed;
		velocity.x = intendedSpeed;
		base.UpdateVelocity();
	}

	public override void ValidateMove() {
		// Moving under half the asked speed means a wall is in the way.
		if (intendedSpeed != 0 && deltaTime > 0 && Mathf.Abs(velocity.x) < Mathf.Abs(intendedSpeed) * 0.5f) {
			FlipX = !FlipX;
		}
		intendedSpeed = 0;
	}
}
