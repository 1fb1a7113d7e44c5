using UnityEngine;

/// <summary>
/// An RGB colour whose channels are not clamped to 0..1.
/// </summary>
public class VirtualColor {
	readonly float[] channels = new float[3];

	public float this[int index] {
		get { return channels[index]; }
		set { channels[index] = value; }
	}

	/// <summary>The largest channel.</summary>
	public float max {
		get { return Mathf.Max(channels[0], channels[1], channels[2]); }
	}

	/// <summary>A new colour with every channel negated.</summary>
	public VirtualColor negative {
		get {
			VirtualColor color = new VirtualColor();
			for (int i = 0; i < 3; i++) {
				color[i] = -channels[i];
			}
			return color;
		}
	}

	public void Scale(float factor) {
		for (int i = 0; i < 3; i++) {
			channels[i] *= factor;
		}
	}

	public void Add(VirtualColor other) {
		for (int i = 0; i < 3; i++) {
			channels[i] += other[i];
		}
	}

	public static explicit operator VirtualColor(Color color) {
		VirtualColor v = new VirtualColor();
		v[0] = color.r;
		v[1] = color.g;
		v[2] = color.b;
		return v;
	}

	public static explicit operator Color(VirtualColor v) {
		return new Color(v[0], v[1], v[2]);
	}
}
