/*
 * Swish gives the player brief invincibility, spawns the swish effect just ahead of the player,
 * parents it there and applies base Weapon effects; SwishLeft and SwishRight only choose the x
 * flip.
 */
using UnityEngine;

public class Melee : Weapon {
	Vector2 oldPosition;
	Vector2 position;
	public GameObject swish;
	Platformer player;
	public float speed=20;
	public float invincibilityTime=0.08f;

	void LateUpdate () {
		oldPosition=position;
		position=transform.position;
	}

	void Awake () {
		player=Global.Platformer;
	}

	public void SwishLeft () {
		Swish(false);
	}

	public void SwishRight () {
		Swish(true);
	}

	public virtual void Swish (bool isFlipped=false) {
		player.StartInvincibility(invincibilityTime);
		GameObject swishInstance = ObjectManager.CreateObject(swish,Vector3.zero,default(Quaternion),true);
		swishInstance.transform.rotation=Quaternion.LookRotation(Vector3.forward,Vector3.right);
		// Y scale follows player.Direction so the effect mirrors with the player's facing.
		swishInstance.transform.localScale=new Vector3(isFlipped?-1:1,player.Direction,1);
		swishInstance.transform.position=transform.position+(Vector3.right*player.Direction*0.125f);
		swishInstance.transform.parent=player.transform;
		Effects();
	}
}
