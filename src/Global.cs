using UnityEngine;

/// <summary>
/// Game state, the player and the weapons the player may carry.
/// </summary>
public class Global : Manager<Global> {
	public static GameState gameState = GameState.Play;
	public static Transform player;

	public bool forceUnlock;
	public WeaponWrapper[] weapons;
	static int weaponIndex = -1;

	/// <summary>The transform tagged "Player", looked up again once the old one is gone.</summary>
	public static Transform Player {
		get {
			if (player == null) {
				UpdatePlayer();
			}
			return player;
		}
	}

	public static Platformer Platformer {
		get {
			Transform p = Player;
			return p != null ? p.GetComponent<Platformer>() : null;
		}
	}

	public static void UpdatePlayer() {
		GameObject go = GameObject.FindWithTag("Player");
		player = go != null ? go.transform : null;
	}

	public static void Pause() {
		gameState = GameState.Paused;
		Time.timeScale = 0;
	}

	public static void Unpause() {
		gameState = GameState.Play;
		Time.timeScale = 1;
	}

	/// <summary>
	/// A weapon is unlocked in a level when it unlocks in an earlier one (-1: from the start).
	/// </summary>
	public static void LoadWeaponState(int levelIndex) {
		foreach (WeaponWrapper weapon in Instance.weapons) {
			weapon.Unlocked = weapon.levelUnlockIndex < levelIndex;
		}
	}

	public static void NextWeapon() {
		NextWeapon(weaponIndex);
	}

	/// <summary>
	/// Equips the first unlocked weapon after index, wrapping; -1 starts at the first weapon.
	/// </summary>
	public static void NextWeapon(int index) {
		WeaponWrapper[] list = Instance.weapons;
		for (int i = 1; i <= list.Length; i++) {
			int next = Com.Loop(index + i, list.Length);
			if (next == index) {
				return;
			}
			if (list[next].Unlocked) {
				Equip(next);
				return;
			}
		}
	}

	public static void UnlockWeapon(WeaponList weapon) {
		WeaponWrapper[] list = Instance.weapons;
		for (int i = 0; i < list.Length; i++) {
			if (list[i].weapon == weapon) {
				list[i].Unlocked = true;
				Equip(i);
				return;
			}
		}
	}

	static void Equip(int index) {
		weaponIndex = index;
		Transform p = Player;
		Shooter shooter = p != null ? p.GetComponent<Shooter>() : null;
		if (shooter != null) {
			shooter.Switch(Instance.weapons[index].obj);
		}
	}
}
