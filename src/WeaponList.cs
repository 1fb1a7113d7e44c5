/// <summary>
/// Two weapon kinds, gun and knife, numbered 0 and 1.
/// </summary>
public enum WeaponList {
	Gun,
	Knife
}
