/// <summary>
/// How the camera is locked: not at all, by an offset, or fully.
/// </summary>
public enum CamLockType {
	None,
	Offset,
	Lock
}
