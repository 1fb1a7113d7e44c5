/*
 * Removes a projectile through the object manager once it slows below one unit per second or
 * touches anything, leaving a poof effect that copies its position and rotation.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public GameObject bulletPoof;

	public float damage;

	public bool penetrates = false;

	private Rigidbody2D rigid;
	private void Start()
	{
		rigid = GetComponent<Rigidbody2D>();
	}

	private void FixedUpdate()
	{
		// Checked on every physics step, so a stalled bullet clears itself without a hit.
		if (rigid.velocity.magnitude < 1f)
			Poof();
	}

	private void OnCollisionEnter2D(Collision2D col)
	{
		Poof();
	}

	private void OnTriggerEnter2D(Collider2D hit)
	{
		Poof();
	}

	private void Poof()
	{
		ObjectManager.CreateObject(bulletPoof, transform.position).transform.rotation = transform.rotation;
		ObjectManager.DestroyObject(gameObject);
	}
}
