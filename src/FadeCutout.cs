/*
 * Ramps SpriteAdvanced's cutoff from 0.01 to 1 over time seconds, restarting on each enable; Lerp
 * clamps it at 1 afterward.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteAdvanced))]
public class FadeCutout : MonoBehaviour {
	SpriteAdvanced spriteAdv;
	public float time=1;
	float startTime=-1;

	void Awake(){
		spriteAdv=GetComponent<SpriteAdvanced>();
	}

	void OnEnable(){
		startTime=Time.time;
	}

	void Update(){
		spriteAdv.cutoff=Mathf.Lerp(0.01f,1,(Time.time-startTime)/time);
	}
}
