/*
 * Spawns bullets, a muzzle effect and spent shells for a weapon. Bullet fires multi projectiles
 * fanned around the gun's facing, and Shell ejects a spinning casing. Facing is the gun's right
 * axis times its world x scale, so a mirrored gun fires the other way.
 */
using Rewired;
using UnityEngine;

public class Gun : Weapon
{
    public GameObject bullet;
    public GameObject bang;
    public GameObject shell;

    public Transform bulletSpawnPoint;
    /// <summary>
    /// Falls back to the gun's own transform when no spawn point is assigned, and caches it in the
    /// field.
    /// </summary>
    public Transform BulletSpawnPoint { get
        {
            if (bulletSpawnPoint == null)
                bulletSpawnPoint = this.transform;
            return bulletSpawnPoint;
        } }

	public float spread = 5f;
    public int multi = 1; // The number of bullets it shoots. will spawn half of them to the left and half to the right.
    public float multiAngle = 15f;

    public float speed = 20f;
    public float speedVar;

    public bool firing = false; // Whether or not it is firing at the enemy.


	private Vector3 position;

	public virtual void Bullet()
	{
        for (int i = 0; i < multi; i++)
        {
            GameObject newBullet = ObjectManager.CreateObject(bullet, BulletSpawnPoint.position);
            newBullet.transform.rotation = Quaternion.LookRotation(Vector3.forward, this.transform.right * this.transform.lossyScale.x);
            // Random jitter within plus or minus spread degrees, so spread 5 gives up to 5 degrees
            // either way.
            newBullet.transform.Rotate(Vector3.forward * (Random.value - 0.5f) * 2f * spread);
            // Fans the shots evenly around the center. With multi 3 and multiAngle 15, the offsets
            // are -15, 0 and 15 degrees.
            if (multi > 1)
                newBullet.transform.Rotate(Vector3.forward * (-0.5f * (multi - 1) * multiAngle + i * multiAngle));
            // Speed varies uniformly within speedVar of speed, along the up axis that LookRotation
            // pointed toward the facing.
            newBullet.GetComponent<Rigidbody2D>().velocity = newBullet.transform.up * (speed + (Random.value - 0.5f) * 2f * speedVar);
        }
        if (bang != null)
        {
            GameObject newBang = ObjectManager.CreateObject(bang, BulletSpawnPoint.position);
            newBang.transform.rotation = Quaternion.LookRotation(Vector3.forward, this.transform.right * this.transform.lossyScale.x);
            // Parented to the gun so the flash moves with it.
            newBang.transform.parent = this.transform;
        }
        
        Effects();
	}

	public virtual void Shell()
	{
		GameObject spent = ObjectManager.CreateObject(shell, transform.position);
		// Throws the shell up and backward against the facing, plus a random unit-circle offset,
		// all scaled by a factor between 2 and 6.
		spent.GetComponent<Rigidbody2D>().velocity = ((Vector2)transform.up - 0.5f * (Vector2)transform.right * this.transform.lossyScale.x + Random.insideUnitCircle) * Random.Range(1f, 3f) * 2f;
		spent.GetComponent<Rigidbody2D>().angularVelocity = Random.Range(-360f, 360f) * 10f;
	}
}
