/*
 * Holds the enemy still for a set time: while the pause countdown runs, velocity is zeroed and the
 * base bounce movement is skipped.
 */
using UnityEngine;

public class EnemyAI : BounceAI {

	private RaycastHit2D _lastControllerColliderHit;	
		
	[HideInInspector]
	private float normalizedHorizontalSpeed = 1;

	private SpriteRenderer _sprite;

	public override void UpdateVelocity () {
		if(pauseTimer > 0) {
            pauseTimer = Mathf.MoveTowards(pauseTimer, 0, deltaTime);
			velocity = Vector2.zero;
			return;
		}
		base.UpdateVelocity();
	}

	private float pauseTimer;

	public void Pause(float time) {
		this.pauseTimer = time;
	}
}
