/*
 * Keeps one current checkpoint in static state. Entering a trigger makes this checkpoint the
 * respawn point, deactivates the previous one first, and swaps which of its two display objects is
 * shown.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
	public static Vector3 respawnPosition;
	public static Checkpoint lastCheckpoint;

	public bool activated;
	public GameObject activatedObj;
	public GameObject deactivatedObj;

	void Start()
	{
		Deactivate();
	}

	// A checkpoint that goes away with its level stops being the last one.
	void OnDisable()
	{
		if (lastCheckpoint == this)
			lastCheckpoint = null;
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (lastCheckpoint != this)
		{
			if (lastCheckpoint != null)
				lastCheckpoint.Deactivate();

			respawnPosition = transform.position;
			lastCheckpoint = this;
			Activate();
		}
	}

	public void Activate()
	{
		activated = true;
		activatedObj.SetActive(true);
		deactivatedObj.SetActive(false);
	}

	public void Deactivate()
	{
		// Shows the deactivated object only when leaving the activated state, but always hides the
		// activated object, as Start relies on.
		if (activated)
		{
			activated = false;
			deactivatedObj.SetActive(true);
		}

		activatedObj.SetActive(false);
	}
}
