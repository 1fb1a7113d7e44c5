/*
 * Shared timing constants. MusicManager's clip bounds use edgeBufferSamples, and Beat wraps
 * positions by beatSamples.
 */
using UnityEngine;

public class MusicUtil {
	public const int frequency = 44100;
	public const double frameLength = 3.83978267499934;
	public const int frameLengthSamples = 169365;
	public const double edgeBuffer = 0.085f;
	public const int edgeBufferSamples = 3748;
	public const int beatsPerFrame = 8;
	public const int beatSamples = 21170;
	public const int famitrackerStartDelay = 3562;
}
