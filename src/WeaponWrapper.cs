/*
 * Serializable weapon entry; Unlocked also reads true under Global's forceUnlock, but setting it
 * writes only the stored flag.
 */
using UnityEngine;

[System.Serializable]
public class WeaponWrapper {
	public string name;
	public WeaponList weapon;
	public GameObject obj;
	[SerializeField]
	bool unlocked;
	public int levelUnlockIndex=-1;
	public bool Unlocked{
		get{
			return unlocked||Manager<Global>.Instance.forceUnlock;
		}
		set{
			unlocked=value;
		}
	}
}
