// Stand-in for the Unity engine: Rect, Bounds and LayerMask.
namespace UnityEngine {
	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		// Setting a min keeps the matching max where it is, as in the engine.
		public float xMin { get { return x; } set { float m = xMax; x = value; width = m - x; } }
		public float yMin { get { return y; } set { float m = yMax; y = value; height = m - y; } }
		public float xMax { get { return x + width; } set { width = value - x; } }
		public float yMax { get { return y + height; } set { height = value - y; } }
	}

	// An axis-aligned box.
	public struct Bounds {
		public Vector3 min { get; private set; }
		public Vector3 max { get; private set; }
		public Bounds(Vector3 center, Vector3 size) { min = center - size * 0.5f; max = center + size * 0.5f; }
		public void SetMinMax(Vector3 min, Vector3 max) { this.min = min; this.max = max; }
	}

	// A set of layers as bits (bit n = layer n).
	public struct LayerMask {
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}
}
