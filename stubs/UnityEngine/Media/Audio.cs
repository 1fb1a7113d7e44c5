// Stand-in for the Unity engine: audio clips, sources and the listener, kept as data (no sound is played).
namespace UnityEngine {
	public class AudioClip : Object {
		public int samples { get; private set; }
		public int frequency { get; private set; }
		int channels;
		float[] data;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
		}
		// Interleaved samples from offsetSamples on, wrapping round at the end of the clip.
		public bool GetData(float[] dest, int offsetSamples) {
			for (int i = 0; i < dest.Length; i++) dest[i] = data[(offsetSamples * channels + i) % data.Length];
			return true;
		}
		public bool SetData(float[] source, int offsetSamples) {
			for (int i = 0; i < source.Length; i++) data[(offsetSamples * channels + i) % data.Length] = source[i];
			return true;
		}
	}

	// Plays a clip in time: the position advances with unscaled time while playing and
	// the source stops at the clip's end. The position is worked out when read.
	public class AudioSource : Behaviour {
		public float volume = 1f;
		public bool ignoreListenerVolume, ignoreListenerPause;
		[SerializeField] AudioClip audioClip;
		bool playing;
		int baseSample;
		double baseTime;

		// Changing the clip stops the source, as in the engine.
		public AudioClip clip { get { return audioClip; } set { audioClip = value; playing = false; baseSample = 0; } }
		public bool isPlaying { get { Position(); return playing; } }
		public int timeSamples {
			get { return Position(); }
			set { Position(); baseSample = value; baseTime = Time.unscaled; }
		}

		int Position() {
			if (!playing) return baseSample;
			long s = baseSample + (long)System.Math.Round((Time.unscaled - baseTime) * audioClip.frequency);
			if (s < audioClip.samples) return (int)s;
			playing = false;
			baseSample = 0;
			return 0;
		}

		// Plays from the current position (the start after Stop or a finished clip; a playing source restarts).
		public void Play() {
			if (audioClip == null) return;
			if (isPlaying) baseSample = 0;
			playing = true;
			baseTime = Time.unscaled;
		}
		public void Stop() {
			playing = false;
			baseSample = 0;
		}
	}

	public class AudioListener : Behaviour {
		public static float volume = 1f;
	}
}

namespace UnityEngine.Audio {
	// The scripts only name this namespace.
	internal class AudioNamespace { }
}
