/*
 * Fires the current weapon from input and handles weapon changes. Global.NextWeapon is called at
 * start and on ChangeWeapon, and Switch replaces the held instance under gunAnchor. Automatic
 * weapons fire while Fire is held, others need a fresh press, and both wait for their cooldown.
 */
using UnityEngine;

public class Shooter : MonoBehaviour, PrefabCallbacks.IOnWillDestroy  {

	public GameObject[] weapons;
	int index;

	Weapon currentWeapon;
	public Transform gunAnchor;
	
	void Start () {
			Global.NextWeapon(-1);
	}
	
	// Update is called once per frame
	void Update () {
		if(Global.gameState == GameState.Play) {
		if(currentWeapon != null) {
			if(Input.GetButtonDown("Fire") || (Input.GetButton("Fire") && currentWeapon.automatic)) {
				if(currentWeapon.firecooldown <= 0) {
					currentWeapon.UseWeapon();
				}
			}
		}
		if(Input.GetButtonDown("ChangeWeapon"))
			Global.NextWeapon();
		}
	}

	public void Switch(GameObject newWeapon) {
		if(currentWeapon != null)
			ObjectManager.DestroyObject(currentWeapon.gameObject);

		newWeapon = ObjectManager.CreateObject(newWeapon, gunAnchor.position, gunAnchor.rotation);
		newWeapon.transform.parent = gunAnchor;
        newWeapon.transform.localScale = Vector3.one;
		currentWeapon = newWeapon.GetComponent<Weapon>();
	}

    /// <summary>
    /// When destroyed with the player's health at zero or below, drops the weapon's physics object
    /// at the gun's position.
    /// </summary>
    public void OnWillDestroy() {
        if (currentWeapon != null && currentWeapon.physObject != null && GetComponent<Platformer>().health <= 0)
            ObjectManager.CreateObject(currentWeapon.physObject, currentWeapon.transform.position, new Quaternion());
    }
}
