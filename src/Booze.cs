/*
 * Its trigger handler does nothing when a 2D collider enters.
 */
using UnityEngine;

public class Booze : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D hit)
	{

	}
}
