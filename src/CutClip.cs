/*
 * Inspector data for cutting a source clip into named modules: frame constants, an output
 * directory, an amplification factor, min and max fields, and the module list. No behaviour is
 * defined here.
 */
using UnityEngine;
using UnityEngine.Audio;

public class CutClip : MonoBehaviour {

	private const int totalFrames = 46;
	private const double frameLength = 3.83978267499934;
	private const double edgeBuffer = 0.085f;

	public AudioClip sourceClip;

	public string directory = "Audio/MusicClips/";

	[System.Serializable]
	public class MusicModule {
		public string name;
		public int start;
		public float startOffset;
		public int end;
		public AudioClip clip;
	}

	public float ampFactor = 1.7f;

	public float max = -1f;
	public float min = 1f;

	public MusicModule[] modules;
}
