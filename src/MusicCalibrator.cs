/*
 * On Awake, measures timing from a calibration clip. GetFrameIndices finds where each burst of
 * sound starts. CalibrateValues turns those onsets into an average frame length, a start delay,
 * and the last whole-frame sample before the clip ends.
 */
using UnityEngine;
using System.Collections.Generic;


public class MusicCalibrator : MonoBehaviour {

	public int startDelay;
	public int lastSample;
	public int frameLength;

	const float threshold = 0.001f;
	const int deadSampleLength = 1000;

	public AudioClip calibrationClip;

	void Awake() {
		CalibrateValues();
	}

	[ContextMenu("Calibrate Values")]
	public void CalibrateValues() {
		int[] indices = GetFrameIndices();

		this.frameLength = indices[indices.Length-1] - indices[0];
		// Integer average spacing: onsets at 100, 1100 and 2100 give (2100-100)/2 = 1000. At least
		// two onsets are needed.
		this.frameLength /= indices.Length-1;

		this.startDelay = indices[0] - 1;

		this.lastSample = indices[indices.Length-1];
		// Steps past the clip end, then one frame back.
		while(this.lastSample < calibrationClip.samples) {
			this.lastSample+=frameLength;
		}
		//This way, it won't overshoot
		this.lastSample-=frameLength;
	}

	public int[] GetFrameIndices() {
		List<int> indices = new List<int>();
		float[] data = new float[calibrationClip.samples];
		calibrationClip.GetData(data, 0);
		int lastIndex = -1;
		bool counted = false;
		for(int i = 0; i < data.Length; i++){
			if(Mathf.Abs(data[i])>threshold) {
				lastIndex = i;
			}
			if(!counted) {
				if(lastIndex==i){
					counted = true;
					indices.Add(i);
				}
			} else {
				// A new onset is recorded only after more than deadSampleLength samples without
				// sound, so one burst is counted once.
				if(i-lastIndex>deadSampleLength){
					counted = false;
				}
			}
		}
		return indices.ToArray();
	}

	[ContextMenu("Debug Values")]
	public void DebugValues() {
		float[] data = new float[calibrationClip.samples];
		calibrationClip.GetData(data, 0);
		for(int i = 0; i < data.Length; i++){
			if(data[i]!=0) {
				Debug.Log("Breaking at "+i);
				return;
			}
		}
	}
}
