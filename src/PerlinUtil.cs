/*
 * Lazily makes two separate Perlin noises, then samples both at t as one vector's x and y.
 */
using UnityEngine;

public static class PerlinUtil {
	static Perlin x, y;

	/// <summary>Two independent noises at t.</summary>
	public static Vector2 Noise2D(float t) {
		if (x == null) {
			x = new Perlin();
			y = new Perlin();
		}
		return new Vector2(x.Noise(t), y.Noise(t));
	}
}
