using UnityEngine;

public class WobbleRandomly : MonoBehaviour {

    float seed;
    Perlin perlin;

	public float magnitude = 3f;

    float speed = 5f;

	// Use this for initialization
	void Start () {
        // A random offset keeps separate instances from wobbling in step.
        seed = Random.value * 100f;
        perlin = new Perlin();
	}
	
	// Update is called once per frame
	void Update () {
        // Speed sets how fast the noise input advances over time.
        transform.localPosition = Vector3.right * perlin.Noise(Time.time * speed + seed) * magnitude * 2f;
    }
}
