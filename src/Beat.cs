using UnityEngine;

/// <summary>
/// Beat position is counted in samples from the start of the current beat. A value of 0 means
/// exactly on the beat.
/// </summary>
public class Beat : MonoBehaviour {
	static Beat instance;
	
	public SyncAudioSources sync;

	public static int beatSampleTime = 0;
	public static int smoothBeatSampleTime = 0;

	int indexBuffer;
	int maxSample;

	public static Beat Instance {
		get {
			if (instance == null) {
				instance = GameObject.FindWithTag("Music").GetComponent<Beat>();
			}
			return instance;
		}
	}

	public static bool isOnBeat {
		get {
			// Only the wrap special case below ever stores 0, so this is true for one update at
			// most per beat.
			return beatSampleTime == 0;
		}
	}
	public static float beatFalloff {
		get {
			return 1f - beatLerp;
		}
	}
	public static float beatLerp {
		get {
			return (float)smoothBeatSampleTime / MusicUtil.beatSamples;
		}
	}
	
	// Use this for initialization
	void Start () {
		this.indexBuffer = -1;
	}
	
	// Update is called once per frame
	void Update () {
		UpdateBeatPosition();
	}

	public void UpdateBeatPosition() {
		// A value of 1 means "not on beat" while the beat is ignored or nothing is loaded.
		if(MusicManager.IgnoreBeat || sync.ThisSource.clip == null) {
			Beat.beatSampleTime = 1;
			Beat.smoothBeatSampleTime = 1;
			return;
		}


		int sampleTime = GetBeatSampleTime(sync.ThisSource);
		// During a crossfade, the position of each source is weighted by its share of the total
		// volume.
		if(sync.NextSource.isPlaying && sync.NextSource.volume>0) {
			int nextSampleTime = GetBeatSampleTime(sync.NextSource);
			// If the positions sit on opposite sides of a beat wrap, one is shifted by a whole
			// beat so the blend does not average across the wrap. For example, 100 and 21100
			// become 100 and -70.
			if(Mathf.Abs(nextSampleTime-sampleTime)>MusicUtil.beatSamples*0.5f) {
				if(sampleTime < MusicUtil.beatSamples * 0.5f) {
					nextSampleTime-= MusicUtil.beatSamples;
				}
				if(sampleTime > MusicUtil.beatSamples * 0.5f) {
					nextSampleTime+= MusicUtil.beatSamples;
				}
			}
			sampleTime = Mathf.FloorToInt(Mathf.Lerp(sampleTime, nextSampleTime, (sync.NextSource.volume/(sync.ThisSource.volume+sync.NextSource.volume))));
			sampleTime = Com.Loop(sampleTime, MusicUtil.beatSamples);
		}

		// Raised to 1 so a reading of exactly 0 does not count as on-beat; only the branch below
		// sets 0.
		if(sampleTime == 0) {
			sampleTime++;
		}

		//BeatSampleTime Won't update if it's already been updated recently (mostly an issue in permanent loops)
		if(Beat.beatSampleTime==sampleTime) {
			// When the source position has not moved, the smooth value keeps advancing at 0.75 of
			// the frame's worth of samples.
			smoothBeatSampleTime += (int) (sync.ThisSource.clip.frequency * Time.deltaTime*0.75f);
		} else {
			//Have to make an exception for > 19053 == 0, there is one instance where it doesn't work
			//	AKA when on the final beat
			if(Beat.beatSampleTime > 19053f && sampleTime < 2117) {
				Beat.beatSampleTime = 0;
			} else {
				Beat.beatSampleTime = sampleTime;
			}
			smoothBeatSampleTime =  Beat.beatSampleTime;
		}
	}

	/// <summary>
	/// A stopped source reads as position 0.
	/// </summary>
	public int GetBeatSampleTime(AudioSource source){
		if(!source.isPlaying) { return 0; }
		return Com.Loop(source.timeSamples - MusicUtil.edgeBufferSamples, MusicUtil.beatSamples);

	}
}
