using UnityEngine;

/// <summary>
/// A float with a random variation: each read gives value plus or minus up to variation.
/// </summary>
[System.Serializable]
public struct RandomizedFloat {
	public float value;
	public float variation;

	public static implicit operator RandomizedFloat(float value) {
		return new RandomizedFloat { value = value };
	}

	public static implicit operator float(RandomizedFloat f) {
		return Com.RandomVar(f.value, f.variation);
	}
}
