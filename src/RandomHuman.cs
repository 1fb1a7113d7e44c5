/*
 * Randomises a human's height sprite, hair sprite and facing using shared history-weighted
 * pickers, then lets RandomHumanColor choose the colours.
 */
using UnityEngine;

public class RandomHuman : RandomHumanColor {
	/// <summary>
	/// These pickers are static, so the weighting spans every human. bodyAlts needs at least 4
	/// entries and hairAlts at least 8.
	/// </summary>
	public static HistoryWeightedRandom heightHistory = new HistoryWeightedRandom(4, 0.25f,1f);
	public static HistoryWeightedRandom hairHistory = new HistoryWeightedRandom(8, 0.25f, 1f);
	public static HistoryWeightedRandom flipHistory = new HistoryWeightedRandom(2, 0.25f, 1f);
	public SpriteRenderer body;
	public Sprite[] bodyAlts;
	public Sprite[] hairAlts;

	public void Start() {
		int randomHeight = heightHistory.GetRandomIndex();
		body.sprite = bodyAlts [randomHeight];
		// Each height step raises the hair and skin by 1/16 unit; for example, index 3 gives
		// 0.1875.
		hair.transform.localPosition = new Vector3 (0, randomHeight / 16f, hair.transform.localPosition.z);
		skin.transform.localPosition = new Vector3 (0, randomHeight / 16f, skin.transform.localPosition.z);
		hair.sprite = hairAlts [hairHistory.GetRandomIndex()];
		if (flipHistory.GetRandomIndex () == 0) {
			transform.localScale = new Vector3 (1, 1, 1);
		} else {
			transform.localScale = new Vector3 (-1, 1, 1);
		}
		base.Start ();
	}
}
