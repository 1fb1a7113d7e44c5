// Stand-in for the Prime31 CharacterController2D library, written from its callers (CharacterControllerActor, CamFollow):
// moves its object's box through the scene's solid boxes, horizontally then vertically.
using UnityEngine;

namespace Prime31 {
	public class CharacterController2D : MonoBehaviour {
		const float skinWidth = 0.02f;

		// The distance really moved over the frame's time.
		[System.NonSerialized] public Vector3 velocity;
		// Set by the caller for one move; cleared after it.
		[System.NonSerialized] public bool isJumpingThisFrame;
		// Blocked below on the last move, or standing within the skin on a box.
		public bool isGrounded { get; private set; }

		// The library expects a kinematic body: the controller, not gravity, moves it.
		void Awake() {
			var body = GetComponent<Rigidbody2D>();
			if (body != null)
				body.isKinematic = true;
		}

		// Without a BoxCollider2D on the object the move is free.
		public void move(Vector3 deltaMovement) {
			var box = GetComponent<BoxCollider2D>();
			bool below = false;
			if (box != null) {
				var me = Physics2DWorld.BoxOf(box);
				var obstacles = Physics2DWorld.Obstacles(Physics2DWorld.Gather(), transform, box.attachedRigidbody, -1);
				float dx = Physics2DWorld.Sweep(obstacles, me, 0, deltaMovement.x);
				me.Shift(0, dx);
				float dy = Physics2DWorld.Sweep(obstacles, me, 1, deltaMovement.y);
				me.Shift(1, dy);
				if (deltaMovement.y <= 0f)
					below = dy != deltaMovement.y || Physics2DWorld.Sweep(obstacles, me, 1, -skinWidth) > -skinWidth;
				deltaMovement.x = dx;
				deltaMovement.y = dy;
			}
			transform.position += deltaMovement;
			isGrounded = below;
			velocity = Time.deltaTime > 0f ? deltaMovement / Time.deltaTime : Vector3.zero;
			isJumpingThisFrame = false;
		}
	}
}
