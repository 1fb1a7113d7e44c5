/*
 * Fires for a parent EnemyAI only when off cooldown and while it has health, pausing it for
 * firerate.
 */
using UnityEngine;

public class Gun_Enemy : Gun
{

	private EnemyAI enemy;

	void Start()
	{
		enemy = GetComponentInParent<EnemyAI>();

		// Gives each gun a small random vertical offset.
		transform.localPosition = new Vector3(0f, Random.Range(-0.0625f, 0.0625f), 0f);
	}

	public void Trigger()
	{
		if (firecooldown <= 0 && enemy != null && enemy.health > 0f)
		{
			enemy.Pause(firerate);
			UseWeapon();
		}
	}
}
