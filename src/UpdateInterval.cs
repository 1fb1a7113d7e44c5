/// <summary>
/// Two values naming Unity's per-frame and fixed-step update callbacks.
/// </summary>
public enum UpdateInterval {
	Update,
	FixedUpdate
}
