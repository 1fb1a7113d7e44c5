/// <summary>
/// Whether the game is running or paused.
/// </summary>
public enum GameState {
	Play,
	Paused
}
