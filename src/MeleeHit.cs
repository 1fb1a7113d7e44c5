using Rewired;
using UnityEngine;

public class MeleeHit : MonoBehaviour, ObjectPoolCallbacks.IOnRemovedFromPool
{
	public float speed = 1f; // How fast the attack will extend in that direction
	public GameObject poofObj; // This object will spawn when the attack hits something
	private Rigidbody2D rigid;
	private Transform parent;

	private Vector3 localPos;
	private void Start()
	{
		parent = transform.parent;
		// Detached from the owner's transform; the offset below keeps it following only the
		// owner's position.
		transform.parent = ObjectManager.CommonParent;

		localPos = transform.position - parent.position;
	}

	public void OnRemovedFromPool()
	{
		// Start runs once per instance, so pooled reuse reruns it.
		Start();
	}

	private void FixedUpdate()
	{
		localPos += transform.up * speed * Time.fixedDeltaTime;

		if (parent != null)
			transform.position = parent.position + localPos;
	}

	private void Poof()
	{
		if (poofObj != null)
			ObjectManager.CreateObject(poofObj, transform.position, transform.rotation);

		ObjectManager.DestroyObject(gameObject);
	}
}
