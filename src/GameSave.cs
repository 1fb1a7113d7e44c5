using System;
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

	// A key never saved reads 0 as an Int and 1 (full volume) as a Float.
	public static readonly Values<int> Int = new Values<int>(key => PlayerPrefs.GetInt(key, 0), PlayerPrefs.SetInt);
	public static readonly Values<float> Float = new Values<float>(key => PlayerPrefs.GetFloat(key, 1f), PlayerPrefs.SetFloat);

	public class Values<T> {
		readonly Func<string, T> read;
		readonly Action<string, T> write;

		public Values(Func<string, T> read, Action<string, T> write) {
			this.read = read;
			this.write = write;
		}

		public T this[string key] {
			get { return read(key); }
			set {
				write(key, value);
				if (saveOnChange) Save();
			}
		}
	}

	public static void Save() {
		PlayerPrefs.Save();
	}
}
