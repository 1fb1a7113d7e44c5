/*
 * Tints the skin and hair sprites by a HumanColor times their colours captured in Awake. On Start,
 * it assigns a history-weighted random palette colour.
 */
using UnityEngine;

public class RandomHumanColor : MonoBehaviour, IHumanColor {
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
	/// <summary>
	/// RandomHuman calls this after its own setup.
	/// </summary>
	public void Start() {
		this.Color = HumanColorUtil.GetRandomWeighted();
	}
}
