// Stand-in for the Unity engine's 2D physics: bodies, colliders and contact data, written from the scripts' calls.
namespace UnityEngine {
	public class Rigidbody2D : Component {
		Vector2 v;
		internal float stillTime;
		public bool isKinematic;
		public float gravityScale = 1f;
		public float angularVelocity;

		// Setting the velocity wakes the body, as in Unity.
		public Vector2 velocity { get { return v; } set { v = value; stillTime = 0f; } }
		internal void SetVelocity(Vector2 value) { v = value; }

		// Asleep once it stayed nearly still for half a second.
		public bool IsSleeping() { return stillTime >= 0.5f; }
	}

	// Every collider is a BoxCollider2D.
	public abstract class Collider2D : Behaviour {
		public bool isTrigger;
		// Counts disables, so a collider switched off and on between two steps reports its contacts again.
		internal int epoch;

		public new bool enabled {
			get { return base.enabled; }
			set { if (!value && base.enabled) epoch++; base.enabled = value; }
		}

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;
	}

	// The scripts only take it as a message argument.
	public class Collision2D {
		internal Collision2D() { }
	}

	public struct RaycastHit2D {
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
	}
}
