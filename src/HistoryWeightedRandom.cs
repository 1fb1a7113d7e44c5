using UnityEngine;

/// <summary>
/// Picks an index at random by weight: a picked index drops to the low weight and recovers toward
/// the full weight over the next picks, so repeats are rare.
/// </summary>
public class HistoryWeightedRandom {
	readonly float[] weights;
	readonly float lowWeight, fullWeight;

	public HistoryWeightedRandom(int count, float lowWeight, float fullWeight) {
		weights = new float[count];
		this.lowWeight = lowWeight;
		this.fullWeight = fullWeight;
		for (int i = 0; i < count; i++) {
			weights[i] = fullWeight;
		}
	}

	public int GetRandomIndex() {
		float total = 0;
		foreach (float w in weights) {
			total += w;
		}
		float pick = Random.value * total;
		int index = weights.Length - 1;
		for (int i = 0; i < weights.Length; i++) {
			pick -= weights[i];
			if (pick < 0) {
				index = i;
				break;
			}
		}
		// Full weight again after about count picks.
		float recovery = (fullWeight - lowWeight) / weights.Length;
		for (int i = 0; i < weights.Length; i++) {
			weights[i] = Mathf.MoveTowards(weights[i], fullWeight, recovery);
		}
		weights[index] = lowWeight;
		return index;
	}
}
