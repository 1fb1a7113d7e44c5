/*
 * Inspector data for splitting a source clip into named pieces. Each MusicClip gives a frame range
 * as two-digit hex strings plus fractional offsets, all measured in frames.
 */
using UnityEngine;
using System;

public class MusicSplitter : MonoBehaviour {

	private const int totalFrames = 46;
	private const double frameLength = 3.83978267499934;
	private const double edgeBuffer = 0.085f;
	private const string masterFolder = "Master";

	[System.Serializable]
	public class MusicClip {
		public string name;
		public string firstFrame = "00";
		public string lastFrame = "00";

		public bool createClip = true;

		public float startOffset;
		public float endOffset;

		public int FirstFrame {
			get {
				// Parsed as hex, so "1A" is frame 26. A non-hex string makes int.Parse throw.
				return int.Parse(firstFrame, System.Globalization.NumberStyles.HexNumber);
			}
			set{
				// The "X2" format writes at least two uppercase hex digits.
				this.firstFrame = value.ToString("X2");
			}
		}
		
		public float Start {
			get {
				return FirstFrame+startOffset;
			}
		}
		public int LastFrame {
			get {
				return int.Parse(lastFrame, System.Globalization.NumberStyles.HexNumber);
			}
			set {
				this.lastFrame = value.ToString("X2");
			}
		}

		public float End {
			get {
				// Adding 1 includes the last frame. Example: first "00", last "01", offsets 0 give
				// Start 0, End 2, Length 2.
				return LastFrame + 1 + endOffset;
			}
		}

		public float Length {
			get {
				return End - Start;
			}
		}
	}

	public AudioClip sourceClip;
	

	private string folderName {
		get {
			// The folder is named after the source clip.
			return this.sourceClip.name;
		}
	}

	private const string directory = "Audio/MusicClips/";

	public bool writeToMaster = false;
	public bool refreshAssets = true;

	

	public float amplification = 1.7f;

	public MusicClip[] musicClips;
}
