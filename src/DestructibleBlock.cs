/*
 * Rounds the block's position with a 1/16 step before running base Die.
 */
using UnityEngine;

public class DestructibleBlock : Object {
	public override void Die(){
		transform.position=transform.position.Round(1f/16f);
		base.Die();
	}
}
