using UnityEngine;

/// <summary>
/// Smooth 1-D gradient noise in -1..1, repeating every 256 units; each instance has its own gradients.
/// </summary>
public class Perlin {
	const int size = 256;
	readonly float[] gradients = new float[size];

	public Perlin() {
		for (int i = 0; i < size; i++) {
			gradients[i] = Random.Range(-1f, 1f);
		}
	}

	public float Noise(float x) {
		int i = Mathf.FloorToInt(x);
		float f = x - i;
		float a = gradients[i & (size - 1)] * f;
		float b = gradients[(i + 1) & (size - 1)] * (f - 1f);
		// Quintic fade; the blend of the two ramps stays within ±0.5.
		float u = f * f * f * (f * (f * 6f - 15f) + 10f);
		return Mathf.Clamp(2f * Mathf.Lerp(a, b, u), -1f, 1f);
	}
}
