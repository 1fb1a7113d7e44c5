/*
 * Shows the parent player's health as a sprite that blinks whenever health changes. LateUpdate
 * spots a change by comparing against a cached value, then Toggle calls itself again every 0.1 s
 * until the blink count runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class Healthbar : MonoBehaviour {

	public Sprite[] sprites;

	float toggles = 10;
	float currentToggles;
	float health;

	SpriteRenderer spriteRenderer;

	Platformer player;	

	void Awake() {
		spriteRenderer = GetComponent<SpriteRenderer>();
		player = GetComponentInParent<Platformer>();
		health = player.health;
		spriteRenderer.enabled = false;
	}

	void LateUpdate() {
		transform.localScale = new Vector3(transform.parent.lossyScale.x, transform.localScale.y, transform.localScale.z);
		if(player.health != health) {
            // The sprite index is clamped; any health above the last index shows the last
            // sprite.
            health = player.health;
            currentToggles = toggles;
            spriteRenderer.sprite = sprites[(int)Mathf.Clamp(health, 0, sprites.Length - 1)];
            Toggle();
        }
	}

	/// <summary>
	/// Starting from 10, the renderer flips ten times over about 0.9 s, and the last call forces it
	/// back on.
	/// </summary>
	void Toggle() {
		spriteRenderer.enabled = !spriteRenderer.enabled;
		currentToggles--;
		if(currentToggles > 0)
			Invoke("Toggle", 0.1f);
		else
			spriteRenderer.enabled = true;
	}

}
