/*
 * Writes cutoff and flash into the SpriteRenderer's property block each LateUpdate, edit mode
 * included, so shader values change per renderer without editing the shared material.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteAdvanced : MonoBehaviour {
	int cutoffID=-1;
	int flashID=-1;
	MaterialPropertyBlock block;
	SpriteRenderer renderer;
	[Range(0.01f,1)]
	public float cutoff=0.5f;
	public bool flash;

	void CheckResources(){
		if (block==null) {
			block=new MaterialPropertyBlock();
		}
		if (renderer==null) {
			renderer=GetComponent<SpriteRenderer>();
		}
		if (cutoffID==-1) {
			cutoffID=Shader.PropertyToID("_Cutoff");
		}
		if (flashID==-1) {
			flashID=Shader.PropertyToID("_Flash");
		}
	}

	void LateUpdate () {
		CheckResources();
		// Reading the current block first keeps properties already set on it.
		renderer.GetPropertyBlock(block);
		block.SetFloat(cutoffID,cutoff);
		block.SetFloat(flashID,flash?1:0);
		renderer.SetPropertyBlock(block);
	}
}
