/*
 * Declares a rat actor with a gravity and a run speed that can be set in the Inspector.
 */
using UnityEngine;

public class RatAI : Actor {

	public float gravity = -25f;
	public float runSpeed = 8;

	private RaycastHit2D _lastControllerColliderHit;	
		
	[HideInInspector]
	private float normalizedHorizontalSpeed = 1;

	private SpriteRenderer _sprite;

}
