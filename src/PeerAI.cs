/*
 * Makes a peer face the player when near and glance around at random otherwise. Each Update during
 * Play, it measures the horizontal offset to the player. Inside interestRange it turns toward the
 * player: the whole body turns only within fullInterestRange, and otherwise only the flip child
 * turns. Out of range, Flip runs once Time.time passes nextFlipTime.
 */
using System;
using UnityEngine;

public class PeerAI : MonoBehaviour {
	
	public Transform flip;
	float interestRange;
	float fullInterestRange;
	float nextFlipTime = -1f;
	
	// Use this for initialization
	void Start () {
		interestRange = Mathf.Lerp (2f, 6f,UnityEngine.Random.value);
		// interestRange lies between 2 and 6, so fullInterestRange lies between 0 and 2; for
		// example, 5 gives 1.
		fullInterestRange = Mathf.Max (0f, interestRange -4f);
	}
	
	// Update is called once per frame
	void Update () {
		if (Global.gameState == GameState.Play) {
			if (!Global.player) {
				Global.UpdatePlayer ();
			}
			float distanceToPlayer = 100f;
			if (Global.player != null) {
				distanceToPlayer = Global.player.position.x - transform.position.x;
			}
			if (Mathf.Abs(distanceToPlayer) < interestRange) {
				nextFlipTime = -1f;
				Vector3 moveScale = Vector3.one;
				if (distanceToPlayer < 0f) {
					moveScale.x *= -1f;
				}
				if (Mathf.Abs(distanceToPlayer) < fullInterestRange) {
					transform.localScale = moveScale;
					flip.localScale = Vector3.one;
				} else {
					if (transform.localScale == moveScale) {
						flip.localScale = Vector3.one;
					} else {
						flip.localScale = new Vector3(-1f, 1f, 1f);
					}
				}
			} else if (Time.time > nextFlipTime) {
				Flip();
			}
		}
	}

	void Flip() {
		// The body flips with a 10% chance, with a further 40% chance when the child is already
		// turned away. Otherwise only the child flips. The next flip then comes within 8 seconds
		// if the child faces forward, or within 3 if it is turned.
		if (UnityEngine.Random.value < 0.1f || (flip.localScale != Vector3.one && UnityEngine.Random.value < 0.4f)) {
			transform.localScale = new Vector3(-1f * transform.localScale.x, 1f, 1f);
			flip.localScale = Vector3.one;
		} else {
			flip.localScale = new Vector3(-1f * flip.localScale.x, 1f, 1f);
		}
		if (flip.localScale == Vector3.one) {
			SetNextFlipTime(8f);
		} else {
			SetNextFlipTime(3f);
		}
	}

	void SetNextFlipTime(float time = 10f) {
		nextFlipTime = Time.time + UnityEngine.Random.value * time;
	}
}
