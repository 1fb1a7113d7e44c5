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

	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 offset;
		// Counts disables, so a collider switched off and on between two steps reports its contacts again.
		internal int epoch;

		public new bool enabled {
			get { return base.enabled; }
			set { if (!value && base.enabled) epoch++; base.enabled = value; }
		}

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		internal virtual Vector2 BoxSize { get { return Vector2.zero; } }

		// World AABB from the transform's position and scale (rotation ignored).
		internal void Aabb(out float x0, out float y0, out float x1, out float y1) {
			Vector3 p = transform.position, s = transform.lossyScale;
			Vector2 size = BoxSize;
			float cx = p.x + offset.x * s.x, cy = p.y + offset.y * s.y;
			float hx = Mathf.Abs(size.x * s.x) * 0.5f, hy = Mathf.Abs(size.y * s.y) * 0.5f;
			x0 = cx - hx; x1 = cx + hx; y0 = cy - hy; y1 = cy + hy;
		}

		public Bounds bounds {
			get {
				float x0, y0, x1, y1;
				Aabb(out x0, out y0, out x1, out y1);
				return new Bounds(new Vector3((x0 + x1) * 0.5f, (y0 + y1) * 0.5f, transform.position.z), new Vector3(x1 - x0, y1 - y0, 0f));
			}
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;
		internal override Vector2 BoxSize { get { return size; } }
	}

	// Seen from one side: collider is the other side's collider, otherCollider this side's.
	public class Collision2D {
		public Collider2D collider { get; private set; }
		public Collider2D otherCollider { get; private set; }
		public Rigidbody2D rigidbody { get; private set; }
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
		public Transform transform { get { return gameObject.transform; } }

		internal Collision2D(Collider2D collider, Collider2D otherCollider, Rigidbody2D rigidbody) {
			this.collider = collider;
			this.otherCollider = otherCollider;
			this.rigidbody = rigidbody;
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public float distance { get; internal set; }
		public float fraction { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}
}
