/*
 * Keeps a game volume and a music volume and applies them every frame. Each volume is a stored
 * level multiplied by a fade modifier. Update calls Refresh, and Refresh first re-reads both
 * levels from GameSave by their labels. It then sets AudioListener.volume, the extra game sources
 * and the music outputs. Fade coroutines change only the modifier and leave the stored level
 * alone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioHandler : Singleton<AudioHandler>{
	
	[System.Serializable]
	public class AudioVolume {

		public string label;
		
		// The unscaled volume, i.e. the volume on the slider
		public float volume = 1f;
		//The modifier for this volume
		public float modifier = 1f;

		public AudioVolume() {
			this.volume = 1f;
			this.modifier = 1f;
		}

		/// <summary>
		/// Leaves label unset. The implicit float conversion uses this constructor for the defaults
		/// in the field declarations.
		/// </summary>
		public AudioVolume(float volume) {
			this.volume = volume;
			this.modifier = 1f;
		}

		public AudioVolume(string label) {
			this.label = label;
			this.Load();
		}

		//Accessors
		public float Volume {
			get {
				return volume;
			}
			set {
				// The setter clamps to 0..1, but Load writes the field directly and skips the
				// clamp.
				volume = Mathf.Clamp01(value);
			}
		}
		public float VolumeModified {
			get {
				// Example: level 0.8 halfway through a fade-out (modifier 0.5) gives 0.4.
				return Volume * modifier;
			}
		}

		public void Load() {
			this.volume = GameSave.Float[label];
		}

		public IEnumerator FadeOut(float time, bool useUnscaledTime = true) {
			// FadeOut and FadeIn always run between 1 and 0, whatever the modifier was before.
			if(useUnscaledTime) {
				yield return CoroutineUtil.Yield(FadeUnscaled(time, 1f, 0f));
			} else {
				yield return CoroutineUtil.Yield(Fade(time, 1f, 0f));
			}
		}

		public IEnumerator FadeIn(float time, bool useUnscaledTime = true) {
			if(useUnscaledTime) {
				yield return CoroutineUtil.Yield(FadeUnscaled(time, 0f, 1f));
			} else {
				yield return CoroutineUtil.Yield(Fade(time, 0f, 1f));
			}
		}

		public IEnumerator Fade(float time, float startValue, float endValue){
			float startTime = Time.time;
			float endTime = startTime + time;
			while(Time.time<endTime){
				yield return null;
				// The modifier is set after the yield, and InverseLerp clamps, so the last pass
				// lands exactly on endValue. With time 0 the loop never runs and the modifier
				// stays unchanged.
				modifier = Mathf.Lerp(startValue, endValue, Mathf.InverseLerp(startTime, endTime, Time.time));
			}
		}

		public IEnumerator FadeUnscaled(float time, float startValue, float endValue){
			float startTime = Time.unscaledTime;
			float endTime = startTime + time;
			while(Time.unscaledTime<endTime){
				yield return null;
				// Uses unscaled time, so this fade still advances while Time.timeScale is 0.
				modifier = Mathf.Lerp(startValue, endValue, Mathf.InverseLerp(startTime, endTime, Time.unscaledTime));
			}
		}

		/// <summary>
		/// Nothing in this class restores the modifier after FadeOut, so call this to hear that
		/// volume again.
		/// </summary>
		public void ResetModifier() {
			this.modifier = 1f;
		}

		//Operators
		public static implicit operator AudioVolume(float volume) {
			return new AudioVolume(volume);
		}
	}

	Transform parent;
	public AudioSource musicSource;
	public SyncAudioSources sync;
	public AudioSource[] otherGameSources;

	/// <summary>
	/// The implicit conversion from float builds these defaults with modifier 1.
	/// </summary>
	public AudioVolume gameVolume = 0.8f;
	public AudioVolume musicVolume = 0.5f;

	/// <summary>
	/// Goes through Instance, so the singleton must exist.
	/// </summary>
	public static IEnumerator FadeOutGameVolume(float time, bool useRealtime = true) {
		yield return CoroutineUtil.Yield(GameVolume.FadeOut(time, useRealtime));
	}
	public static IEnumerator FadeInGameVolume(float time, bool useRealtime = true) {
		yield return CoroutineUtil.Yield(GameVolume.FadeIn(time, useRealtime));
	}

	//Volume Interface
	public static AudioVolume GameVolume {
		get {
			return Instance.gameVolume;
		}
	}
	public static AudioVolume MusicVolume {
		get {
			return Instance.musicVolume;
		}
	}

	Transform Parent {
		get {
			// The camera lookup is retried on every access until an object tagged MainCamera is
			// found.
			if (parent == null) {
				GameObject mainCamera = GameObject.FindWithTag("MainCamera");
				if (mainCamera != null) {
					this.parent = mainCamera.transform;
				}
			}
			return parent;
		}
	}

	// Use this for initialization
	void Awake () {
		if (musicSource != null) {
			// Music ignores the listener volume and pause, so game-volume fades never scale it;
			// music gets musicVolume directly.
			musicSource.ignoreListenerVolume = true;
			musicSource.ignoreListenerPause = true;
		}
	}

	void Start() {
		this.Load();
	}

	public void Load() {
		this.gameVolume.Load();
		this.musicVolume.Load();
	}
	
	// Update is called once per frame
	void Update () {
		if (Parent != null) {
			//The Audio Manager follows the Main Camera
			transform.position = parent.position;
		}
		Refresh();
	}

	public void Refresh() {
		// Reloading first overwrites any level set in code since the last frame.
		Load();
		
		AudioListener.volume = gameVolume.VolumeModified;
		foreach(AudioSource source in otherGameSources) {
			// These sources get the unmodified level; a fade reaches them only through
			// AudioListener.volume, unless they ignore it.
			source.volume = gameVolume.Volume;
		}
		
		if(musicSource!=null){
			musicSource.volume = musicVolume.VolumeModified;
		}
		if(sync!=null){
			sync.volume = musicVolume.VolumeModified;
		}
	}
}
