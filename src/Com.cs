using UnityEngine;

/// <summary>
/// Common maths and helpers.
/// </summary>
public static class Com {
	/// <summary>Used as a Vector3 index.</summary>
	public enum Axis {
		XAxis = 0,
		YAxis = 1
	}

	/// <summary>Wraps value into 0..length-1; Loop(-1, 4) is 3.</summary>
	public static int Loop(int value, int length) {
		int result = value % length;
		return result < 0 ? result + length : result;
	}

	/// <summary>Eases in and out over t in 0..1.</summary>
	public static float SmoothStep(float t) {
		t = Mathf.Clamp01(t);
		return t * t * (3f - 2f * t);
	}

	/// <summary>Lerps from a to b, starting at twice the linear speed and easing out to rest at b.</summary>
	public static float SmoothLerpOut(float a, float b, float t) {
		t = Mathf.Clamp01(t);
		return Mathf.Lerp(a, b, t * (2f - t));
	}

	/// <summary>The sign of value: -1, 0 or 1.</summary>
	public static float Normalize(float value) {
		if (value > 0) return 1f;
		if (value < 0) return -1f;
		return 0f;
	}

	/// <summary>value plus or minus up to variation.</summary>
	public static float RandomVar(float value, float variation) {
		return value + Random.Range(-variation, variation);
	}

	/// <summary>value to the nearest multiple of step.</summary>
	public static float Round(float value, float step) {
		return Mathf.Round(value / step) * step;
	}

	/// <summary>
	/// Bit i mirrors bools[i]; for example, {true, false, true} maps to 5. Shifts wrap past 32
	/// entries, so index 32 reuses bit 0.
	/// </summary>
	public static int BoolsToInt(bool[] bools) {
		int num = 0x00;
		for (int i = 0; i < bools.Length; ++i) {
			if (bools[i]) {
				num |= (1 << i);
			}
		}
		return num;
	}

	public static void IntToBools(bool[] bools, int numeral) {
		for (int i = 0; i < bools.Length; ++i) {
			bools[i] = (((numeral >> i) & (0x01)) == 1);
		}
	}
}
