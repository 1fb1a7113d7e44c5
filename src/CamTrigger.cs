/*
 * When any 2D collider enters this trigger, it resets or sets the player focal point's camera
 * offset, depending on lockType.
 */
using UnityEngine;

public class CamTrigger : MonoBehaviour {
	public Vector2 vector;
	public CamLockType lockType = CamLockType.Offset;
	
	//Trigger
	void OnTriggerEnter2D (Collider2D hit) {
		switch (lockType) {
			case CamLockType.None:
				PlayerFocalPoint.ResetOffset();
				break;
			case CamLockType.Offset:
				PlayerFocalPoint.SetOffset(vector);
				break;
			case CamLockType.Lock:
				break;
			default:
				break;
		}
	}
}
