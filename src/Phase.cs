/// <summary>
/// The current phase of the level; each level starts at 0.
/// </summary>
public static class Phase {
	public static int currentPhase;
}
