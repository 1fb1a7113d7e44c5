using Rewired;
using UnityEngine;

public class MeleeHit : MonoBehaviour, ObjectPoolCallbacks.IOnRemovedFromPool
{
	public float speed = 1f; // How fast the attack will extend in that direction
	public GameObject poofObj; // This object will spawn when the attack hits something
	private Rigidbody2D rigid;
	private Transform parent;

	private Vector3 localPos;
	private bool isPlaced;
	private void Start()
	{
		isPlaced = true;
		parent = transform.parent;
		// Detached from the owner's transform; the offset below keeps it following only the
		// owner's position.
		transform.parent = ObjectManager.CommonParent;

		localPos = transform.position - parent.position;
	}

	public void OnRemovedFromPool()
	{
		// Start runs once per instance, so pooled reuse reruns it at its first step, once Melee.Swish
		// has placed and parented it.
		isPlaced = false;
	}

	private void FixedUpdate()
	{
		if (!isPlaced)
			Start();
		localPos += transform.up * speed * Time.fixedDeltaTime;

		if (parent != null)
			transform.position = parent.position + localPos;
	}

	private void OnTriggerEnter2D(Collider2D hit)
	{
		Poof();
	}

	private void Poof()
	{
		if (poofObj != null)
			ObjectManager.CreateObject(poofObj, transform.position, transform.rotation);

		ObjectManager.DestroyObject(gameObject);
	}
}
