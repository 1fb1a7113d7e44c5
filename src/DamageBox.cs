/*
 * Applies its damage to whatever trigger-entering collider has an Object component on itself or on
 * a parent.
 */
using Rewired;
using UnityEngine;

public class DamageBox : MonoBehaviour
{
	public float damage;

	private void OnTriggerEnter2D(Collider2D hit)
	{
		Object obj = hit.gameObject.GetComponent<Object>();

		if (obj == null)
			obj = hit.gameObject.GetComponentInParent<Object>();

		if (obj != null)
			obj.Hurt(damage);
	}
}
