/*
 * Tints the skin and hair sprites with the assigned HumanColor, multiplied by each renderer's own
 * colour captured in Awake, so the original tint acts as an overlay.
 */
using UnityEngine;

public class MatchHumanColor : MonoBehaviour, IHumanColor {
	public SpriteRenderer skin;
    Color skinOverlay;
	public SpriteRenderer hair;
	Color hairOverlay;
	HumanColor color;
	public HumanColor Color {
		get {
			return color;
		}
		set {
			color = value;
			if (skin != null) {
				skin.color = color.skin * skinOverlay;
			}
			if (hair != null) {
				hair.color = color.hair * hairOverlay;
			}
		}
	}
	void Awake() {
		if (skin != null) {
			skinOverlay = skin.color;
		}
		if (hair != null) {
			hairOverlay = hair.color;
		}
	}
}
