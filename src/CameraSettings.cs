/*
 * Holds camera-related scene references and reconfigures them per level. Load sets the player's
 * default camera offset, the dust emission, the ambient-light overlay layers and whether screen
 * effects show. OnEnable makes the most recently enabled instance the static current.
 */
using UnityEngine;

public class CameraSettings : MonoBehaviour {
	public static CameraSettings current;

	//Required References
	public Camera mainCamera;
	public GameObject lightingOverlay;
	public GameObject[] lightingLevels;
	public Camera screenEffects;
	public ParticleSystem dust;
	ParticleSystem.EmissionModule dustEm;

	RenderTexture renderTexture;
	Camera screenCamera;
	GameObject backgrounds;

	//Methods
	public virtual void Awake() {
		renderTexture = mainCamera.targetTexture;
		dustEm = dust.emission;
	}

	void OnEnable() {
		current = this;
	}
	
	public void Load(Level level) {
		if (this == null) { return; }
		PlayerFocalPoint.defaultOffset = level.defaultCamOffset;
		// Zero dust hides the particle object; any other value sets an emission rate of ten times
		// level.dust.
		if (level.dust == 0f) {
			dust.gameObject.SetActive (false);
		} else if (dust != null) {
			dust.gameObject.SetActive (true);
			dust = dust.gameObject.GetComponent<ParticleSystem> ();
			dustEm = dust.emission;
			dustEm.rate = new ParticleSystem.MinMaxCurve (10 * level.dust);
		}
		if (level.ambientLight == 1f) {
			lightingOverlay.SetActive (false);
		} else {
			lightingOverlay.SetActive (true);
			for (int i = 0; i < lightingLevels.Length; i++) {
				// Example: ambientLight 0.5 with 4 levels gives 0.5 * 4 = 2, so only levels 0 and
				// 1 satisfy 2 > i and are active.
				lightingLevels [i].SetActive (level.ambientLight * lightingLevels.Length > i);
			}
		}
		screenEffects.gameObject.SetActive(LevelManager.levelIndex >= LevelUtil.Index(LevelUtil.World.Boss, 0));
	}
}
