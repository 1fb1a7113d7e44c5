// Stand-in for the Prime31 CharacterController2D library, written from its callers (CharacterControllerActor, CamFollow):
// moves its object's box through the scene's solid boxes, horizontally then vertically.
using System.Collections.Generic;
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
				var me = new List<Physics2DWorld.Box> { new Physics2DWorld.Box(box) };
				var obstacles = Physics2DWorld.Obstacles(Physics2DWorld.Gather(), transform);
				Vector2 d = Physics2DWorld.Slide(me, obstacles, deltaMovement);
				if (deltaMovement.y <= 0f)
					below = d.y != deltaMovement.y || Physics2DWorld.Sweep(obstacles, me[0], 1, -skinWidth) > -skinWidth;
				deltaMovement.x = d.x;
				deltaMovement.y = d.y;
			}
			transform.position += deltaMovement;
			isGrounded = below;
			velocity = Time.deltaTime > 0f ? deltaMovement / Time.deltaTime : Vector3.zero;
			isJumpingThisFrame = false;
		}
	}
}
