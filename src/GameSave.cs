using UnityEngine;

/// <summary>
/// Saved values through PlayerPrefs: GameSave.Int[key] and GameSave.Float[key].
/// </summary>
public static class GameSave {
	static bool isSavingOnChange = true;

	/// <summary>When true, every write is saved at once; turning it back on saves the writes made meanwhile.</summary>
	public static bool saveOnChange {
		get { return isSavingOnChange; }
		set {
			if (value && !isSavingOnChange) Save();
			isSavingOnChange = value;
		}
	}

	public static readonly IntValues Int = new IntValues();
	public static readonly FloatValues Float = new FloatValues();

	public class IntValues {
		// A key never saved reads 0.
		public int this[string key] {
			get { return PlayerPrefs.GetInt(key, 0); }
			set {
				PlayerPrefs.SetInt(key, value);
				if (saveOnChange) Save();
			}
		}
	}

	public class FloatValues {
		// A key never saved reads 1 (full volume).
		public float this[string key] {
			get { return PlayerPrefs.GetFloat(key, 1f); }
			set {
				PlayerPrefs.SetFloat(key, value);
				if (saveOnChange) Save();
			}
		}
	}

	public static void Save() {
		PlayerPrefs.Save();
	}
}
