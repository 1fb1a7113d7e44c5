/*
 * Coroutines that move the "_Fade" float of every listed material toward 1 or 0 at
 * _fadeAmountPerSecond, ending once all materials reach the bound.
 */
using UnityEngine;
using System.Collections;

public class FadeMaterials : MonoBehaviour {
	public Material[] _materials;
	public float _fadeAmountPerSecond;
	public IEnumerator FadeIn() {
		bool complete = false;
		while(!complete) {
			complete = true;
			// With an empty array the loop still yields once and then ends.
			for(int i = 0; i < _materials.Length; i++){
				float fade = _materials[i].GetFloat("_Fade");
				fade = Mathf.Min(1f, fade + _fadeAmountPerSecond * Time.deltaTime);
				if(fade < 1f) {
					complete = false;
				}
				_materials[i].SetFloat("_Fade", fade);
			}
			// Yields after writing, so the next step uses the next frame's deltaTime.
			yield return null;
		}
		yield break;
	}
	public IEnumerator FadeOut() {
		bool complete = false;
		while(!complete) {
			complete = true;
			for(int i = 0; i < _materials.Length; i++){
				float fade = _materials[i].GetFloat("_Fade");
				fade = Mathf.Max(0f, fade - _fadeAmountPerSecond * Time.deltaTime);
				if(fade > 0f) {
					complete = false;
				}
				_materials[i].SetFloat("_Fade", fade);
			}
			yield return null;
		}
		yield break;
	}
	
}
