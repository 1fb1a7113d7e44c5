/*
 * Stretches a beam from its parent to the first layerMask hit within 50 units, aimed by the root
 * Object's x scale, flickers it, and triggers the parent Gun_Enemy while anything stays inside.
 */
using UnityEngine;

public class Lazer : MonoBehaviour {
	SpriteRenderer sprite;
	Gun_Enemy gun;
	Transform root;
	public LayerMask layerMask;

	void Awake () {
		sprite=GetComponent<SpriteRenderer>();
		gun=GetComponentInParent<Gun_Enemy>();
	}

	void Start () {
		root = GetComponentInParent<Object>().transform;
	}
	
	void FixedUpdate () {
		Vector3 newScale=50*Vector3.right;
		RaycastHit2D hit = Physics2D.Raycast(transform.parent.position,root.localScale.x*Vector3.right,50,layerMask);
		if (hit.collider!=null){
			newScale=transform.parent.InverseTransformPoint(hit.point);
		}
		// Half the endpoint for position and the full endpoint x for scale span parent to hit: a
		// hit at x 8 gives position 4, scale 8.
		transform.localPosition=newScale*0.5f;
		transform.localScale=new Vector3(newScale.x,1,1);
		sprite.enabled=Random.value>0.5f;
	}

	void OnTriggerStay2D (Collider2D col) {
		gun.Trigger();
	}
}
