/*
 * Base weapon: UseWeapon sets a cooldown that Update counts down and fires the Animator's
 * UseWeapon trigger; Effects kicks and shakes the screen and, for player weapons, pushes the
 * player along its facing and lowers traction.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
	public bool automatic;
	public float firerate=0.1f;
	[HideInInspector]
	public float firecooldown;
	[HideInInspector]
	public Animator anim;
	public bool isPlayer=true;
	public float actorPush=0.5f;//power of the push that the weapon makes the actor do
	public float screenKick=0.25f;//screen shake knock
	public float screenShake=0.5f;
	public GameObject physObject;
	
	void Awake () {
		anim=GetComponent<Animator>();
	}
	
	public void Update () {
		if (firecooldown>0){
			firecooldown-=Time.deltaTime;
		}
	}

	public virtual void UseWeapon () {
		firecooldown=firerate;
		// Animator is fetched again here, so one added after Awake is still found.
		anim=GetComponent<Animator>();
		if (anim!=null) {
			anim.SetTrigger("UseWeapon");
		}
	}

	public void Effects () {
		Screenshake.Kick(-transform.right*screenKick);
		Screenshake.Shake(screenShake);
		if (isPlayer && Global.Player!=null && Global.Player.GetComponent<Platformer>()!=null) {
			Platformer player = Global.Player.GetComponent<Platformer>();
			Vector3 push = (Vector3.right)*actorPush*player.Direction;
			// Push is halved in the air, e.g. actorPush 0.5 gives 0.25.
			if(!player.isGrounded){
				push*=0.5f;
			}
			player.PushVelocity(push,false);
			player.Traction-=Mathf.Abs(actorPush);
		}
	}
}
