/*
 * Swings the object up to 15 degrees either way about z from a precomputed cosine table, starting
 * at a random phase.
 */
using UnityEngine;

public class Swinger : MonoBehaviour {
	const float perFrame=0.016667f;
	const float angle=15;
	static Quaternion[] rotationLookup;
	float i;

	static Swinger () {
		Initialize();
	}

	static void Initialize () {
		// 2π/0.016667 floors to 376 entries per swing.
		int totalRotations=Mathf.FloorToInt((Mathf.PI*2)/perFrame);
		rotationLookup=new Quaternion[totalRotations];
		for (int i=0; i<totalRotations; i++) {
			rotationLookup[i]= Quaternion.Euler(0,0,angle*Mathf.Cos((Mathf.PI*2)*i/totalRotations));
		}
	}

	void OnEnable () {
		i=Mathf.FloorToInt(Random.value*rotationLookup.Length);
	}

	void FixedUpdate () {
		// One entry per 1/60 s of delta, so a swing takes about 376/60 ≈ 6.3 s.
		i=(i+Time.deltaTime/(1f/60f))%rotationLookup.Length;
		transform.rotation=rotationLookup[Mathf.FloorToInt(i)];
	}
}
