// Stand-in for the Unity engine's 2D physics: queries and the world step (moving bodies, contact messages),
// written from the scripts' calls. Every collider is treated as an axis-aligned box.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public static class Physics2D {
		static readonly HashSet<int> ignoredLayers = new HashSet<int>();

		// The layer collision matrix: ignored pairs of layers neither touch nor block each other.
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) {
			int key = Mathf.Min(layer1, layer2) * 32 + Mathf.Max(layer1, layer2);
			if (ignore) ignoredLayers.Add(key); else ignoredLayers.Remove(key);
		}

		internal static bool Ignores(GameObject a, GameObject b) {
			return ignoredLayers.Contains(Mathf.Min(a.layer, b.layer) * 32 + Mathf.Max(a.layer, b.layer));
		}

		// Nearest enabled collider (triggers too) on an active object whose layer is in the mask; a ray
		// starting inside a box hits it at distance 0, as in Unity.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			var hit = new RaycastHit2D();
			Vector2 d = direction.normalized;
			float best = distance;
			foreach (var b in Physics2DWorld.Gather()) {
				if ((layerMask & (1 << b.c.gameObject.layer)) == 0)
					continue;
				float t0 = 0f, t1 = float.PositiveInfinity;
				if (!Slab(origin.x, d.x, b.x0, b.x1, ref t0, ref t1) || !Slab(origin.y, d.y, b.y0, b.y1, ref t0, ref t1))
					continue;
				if (t0 > best || (hit.collider != null && t0 >= best))
					continue;
				best = t0;
				hit.collider = b.c;
				hit.point = origin + d * t0;
			}
			return hit;
		}

		static bool Slab(float o, float d, float lo, float hi, ref float t0, ref float t1) {
			if (Mathf.Abs(d) < 1e-9f)
				return o >= lo && o <= hi;
			float ta = (lo - o) / d, tb = (hi - o) / d;
			if (ta > tb) { float t = ta; ta = tb; tb = t; }
			if (ta > t0) t0 = ta;
			if (tb < t1) t1 = tb;
			return t0 <= t1;
		}
	}

	// The physics step the frame loop runs after FixedUpdate, and the box sweeps shared with Prime31's controller.
	internal static class Physics2DWorld {
		internal class Box {
			public Collider2D c;
			public Rigidbody2D rb;
			public float x0, y0, x1, y1;
			public bool solid;

			// The world box from the transform's position and scale (rotation ignored).
			public Box(Collider2D c) {
				this.c = c;
				rb = c.attachedRigidbody;
				solid = !c.isTrigger;
				Vector3 p = c.transform.position, s = c.transform.lossyScale;
				Vector2 size = ((BoxCollider2D)c).size;
				float hx = Mathf.Abs(size.x * s.x) * 0.5f, hy = Mathf.Abs(size.y * s.y) * 0.5f;
				x0 = p.x - hx; x1 = p.x + hx; y0 = p.y - hy; y1 = p.y + hy;
			}

			public void Shift(int axis, float d) { if (axis == 0) { x0 += d; x1 += d; } else { y0 += d; y1 += d; } }
		}

		class Pair {
			public Collider2D a, b;
			public Rigidbody2D ra, rb;
			public bool trigger;
			public int ea, eb;
		}

		class PairKey : IEqualityComparer<(Collider2D, Collider2D)> {
			public bool Equals((Collider2D, Collider2D) x, (Collider2D, Collider2D) y) {
				return (ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2)) || (ReferenceEquals(x.Item1, y.Item2) && ReferenceEquals(x.Item2, y.Item1));
			}
			public int GetHashCode((Collider2D, Collider2D) x) { return RuntimeHelpers.GetHashCode(x.Item1) ^ RuntimeHelpers.GetHashCode(x.Item2); }
		}

		const float Gravity = -9.81f, Skin = 0.01f, Eps = 1e-4f, Still = 0.05f, Friction = 0.4f;
		static readonly PairKey keys = new PairKey();
		static Dictionary<(Collider2D, Collider2D), Pair> pairs = new Dictionary<(Collider2D, Collider2D), Pair>(keys);

		internal static void Clear() { pairs.Clear(); }

		// Enabled colliders on active objects, with their world boxes.
		internal static List<Box> Gather() {
			var list = new List<Box>();
			foreach (var c in Object.FindObjectsOfType<Collider2D>())
				if (c.enabled)
					list.Add(new Box(c));
			return list;
		}

		// Solid boxes that can stop a mover: not in its hierarchy, not on a layer it ignores.
		internal static List<Box> Obstacles(List<Box> all, Transform self) {
			var list = new List<Box>();
			foreach (var b in all)
				if (b.solid && !Under(b.c.transform, self) && !Under(self, b.c.transform) && !Physics2D.Ignores(b.c.gameObject, self.gameObject))
					list.Add(b);
			return list;
		}

		static bool Under(Transform t, Transform ancestor) {
			for (; !ReferenceEquals(t, null); t = t.parent)
				if (ReferenceEquals(t, ancestor))
					return true;
			return false;
		}

		// How far the box can move by d along the axis (0 = x, 1 = y) before touching an obstacle.
		// Obstacles it already overlaps do not stop it, so it can get out of them.
		internal static float Sweep(List<Box> obstacles, Box me, int axis, float d) {
			if (d == 0f)
				return d;
			foreach (var o in obstacles) {
				float lo, hi, oLo, oHi;
				if (axis == 0) {
					if (o.y0 >= me.y1 - Eps || o.y1 <= me.y0 + Eps) continue;
					lo = me.x0; hi = me.x1; oLo = o.x0; oHi = o.x1;
				} else {
					if (o.x0 >= me.x1 - Eps || o.x1 <= me.x0 + Eps) continue;
					lo = me.y0; hi = me.y1; oLo = o.y0; oHi = o.y1;
				}
				if (d > 0f && oLo >= hi - Eps)
					d = Mathf.Min(d, Mathf.Max(oLo - hi, 0f));
				else if (d < 0f && oHi <= lo + Eps)
					d = Mathf.Max(d, Mathf.Min(oHi - lo, 0f));
			}
			return d;
		}

		// Moves the boxes by delta, x then y, each axis as far as the obstacles let them all go; returns the distance moved.
		internal static Vector2 Slide(List<Box> boxes, List<Box> obstacles, Vector2 delta) {
			for (int axis = 0; axis < 2; axis++) {
				float d = delta[axis];
				foreach (var b in boxes)
					d = Sweep(obstacles, b, axis, d);
				foreach (var b in boxes)
					b.Shift(axis, d);
				delta[axis] = d;
			}
			return delta;
		}

		internal static void Step(float dt) {
			var all = Gather();
			foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>()) {
				if (!rb.isKinematic)
					Move(rb, all, dt);
				rb.stillTime = rb.velocity.magnitude < Still ? rb.stillTime + dt : 0f;
			}
			Contacts(all);
		}

		static void Move(Rigidbody2D rb, List<Box> all, float dt) {
			Vector2 v = rb.velocity;
			v.y += Gravity * rb.gravityScale * dt;
			var own = all.FindAll(b => ReferenceEquals(b.rb, rb) && b.solid);
			Vector2 want = v * dt, d = own.Count > 0 ? Slide(own, Obstacles(all, rb.transform), want) : want;
			for (int axis = 0; axis < 2; axis++)
				if (d[axis] != want[axis])
					v[axis] = 0f;
			if (d.x != 0f || d.y != 0f)
				rb.transform.position += (Vector3)d;
			// Resting on something: friction slows the slide and the spin stops.
			if (want.y < 0f && d.y != want.y) {
				v.x = Mathf.MoveTowards(v.x, 0f, Friction * Mathf.Abs(Gravity * rb.gravityScale) * dt);
				rb.angularVelocity = 0f;
			}
			if (rb.angularVelocity != 0f)
				rb.transform.rotation = Quaternion.Euler(0f, 0f, rb.angularVelocity * dt) * rb.transform.rotation;
			rb.SetVelocity(v);
		}

		static bool Dynamic(Rigidbody2D rb) { return rb != null && !rb.isKinematic; }

		// Overlapping pairs of different bodies (touching counts, within a skin for solid boxes), then
		// Enter/Stay/Exit messages from the pairs of the last step.
		static void Contacts(List<Box> all) {
			var now = new Dictionary<(Collider2D, Collider2D), Pair>(keys);
			for (int i = 0; i < all.Count; i++) {
				var a = all[i];
				for (int j = i + 1; j < all.Count; j++) {
					var b = all[j];
					if (ReferenceEquals(a.rb, b.rb) || Physics2D.Ignores(a.c.gameObject, b.c.gameObject))
						continue;
					bool trigger = !a.solid || !b.solid;
					if (!trigger && !Dynamic(a.rb) && !Dynamic(b.rb))
						continue;
					float s = trigger ? Eps : Skin;
					if (a.x0 - b.x1 >= s || b.x0 - a.x1 >= s || a.y0 - b.y1 >= s || b.y0 - a.y1 >= s)
						continue;
					now[(a.c, b.c)] = new Pair { a = a.c, b = b.c, ra = a.rb, rb = b.rb, trigger = trigger, ea = a.c.epoch, eb = b.c.epoch };
				}
			}
			var old = pairs;
			pairs = now;
			var stays = new HashSet<Pair>();
			foreach (var kv in old) {
				Pair n;
				if (now.TryGetValue(kv.Key, out n) && Same(kv.Value, n))
					stays.Add(n);
				else
					Send(kv.Value, "Exit");
			}
			foreach (var p in now.Values)
				Send(p, stays.Contains(p) ? "Stay" : "Enter");
		}

		static bool Same(Pair o, Pair n) {
			if (o.trigger != n.trigger)
				return false;
			return ReferenceEquals(o.a, n.a) ? o.ea == n.ea && o.eb == n.eb : o.ea == n.eb && o.eb == n.ea;
		}

		static void Send(Pair p, string phase) {
			if (p.trigger) {
				Send(p.a, p.ra, "OnTrigger" + phase + "2D", p.b);
				Send(p.b, p.rb, "OnTrigger" + phase + "2D", p.a);
			} else {
				Send(p.a, p.ra, "OnCollision" + phase + "2D", new Collision2D());
				Send(p.b, p.rb, "OnCollision" + phase + "2D", new Collision2D());
			}
		}

		// To the collider's object and, when it is another object, to its body's object.
		static void Send(Collider2D self, Rigidbody2D body, string message, object arg) {
			if (self == null)
				return;
			var go = self.gameObject;
			if (go.activeInHierarchy)
				go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (body != null && !ReferenceEquals(body.gameObject, go) && body.gameObject.activeInHierarchy)
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
