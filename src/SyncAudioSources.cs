using UnityEngine;

/// <summary>
/// Two sources played in turn: at a scheduled sample of the playing one, the other starts the next
/// clip and they swap, so clips follow each other without a gap.
/// </summary>
public class SyncAudioSources : MonoBehaviour {
	public AudioSource[] sources;
	public int index;
	/// <summary>
	/// Applied to the playing source.
	/// </summary>
	public float volume = 1f;

	bool isScheduled;
	int atSample;
	int startSample;
	System.Action onDone;

	public int nextIndex { get { return 1 - index; } }
	public AudioSource ThisSource { get { return sources[index]; } }
	public AudioSource NextSource { get { return sources[nextIndex]; } }

	/// <summary>
	/// The playing source's sample; 0 when none plays.
	/// </summary>
	public int GetSampleTime() {
		return ThisSource.isPlaying ? ThisSource.timeSamples : 0;
	}

	/// <summary>
	/// When the playing source reaches atSample, the other one plays clip from startSample (plus
	/// the overshoot), then onDone runs. At once when nothing plays or atSample is already past. A
	/// new schedule replaces a pending one.
	/// </summary>
	public void ScheduleTransition(int atSample, int startSample, AudioClip clip, System.Action onDone) {
		this.atSample = atSample;
		this.startSample = startSample;
		// Queued on the other source at once, as the engine's scheduled play does.
		NextSource.clip = clip;
		this.onDone = onDone;
		isScheduled = true;
		CheckTransition();
	}

	void Update() {
		ThisSource.volume = volume;
		CheckTransition();
	}

	void CheckTransition() {
		if (!isScheduled)
			return;
		int overshoot = 0;
		if (ThisSource.isPlaying) {
			overshoot = ThisSource.timeSamples - atSample;
			if (overshoot < 0)
				return;
		}
		// Cleared first: onDone usually schedules the next transition.
		isScheduled = false;
		AudioSource next = NextSource;
		next.volume = volume;
		next.Play();
		next.timeSamples = startSample + overshoot;
		ThisSource.Stop();
		index = nextIndex;
		if (onDone != null)
			onDone();
	}
}
