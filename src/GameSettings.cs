/// <summary>
/// Player settings and cheats, kept in GameSave.
/// </summary>
public static class GameSettings {
	const string infiniJumpKey = "InfiniJump";
	const string godmodeKey = "Godmode";
	const string noScreenEffectsKey = "NoScreenEffects";
	const string screenModeKey = "ScreenMode";

	/// <summary>Progress and stats count only while no cheat is on.</summary>
	public static bool IsProgressEnabled {
		get { return !IsInfiniJump && !IsGodmode; }
	}

	public static bool IsInfiniJump {
		get { return GameSave.Int[infiniJumpKey] != 0; }
		set { GameSave.Int[infiniJumpKey] = value ? 1 : 0; }
	}

	public static bool IsGodmode {
		get { return GameSave.Int[godmodeKey] != 0; }
		set { GameSave.Int[godmodeKey] = value ? 1 : 0; }
	}

	// Stored inverted so that a fresh save has effects on.
	public static bool ScreenEffectsEnabled {
		get { return GameSave.Int[noScreenEffectsKey] == 0; }
		set { GameSave.Int[noScreenEffectsKey] = value ? 0 : 1; }
	}

	public static ScreenMode ScreenMode {
		get { return (ScreenMode)GameSave.Int[screenModeKey]; }
		set { GameSave.Int[screenModeKey] = (int)value; }
	}
}
