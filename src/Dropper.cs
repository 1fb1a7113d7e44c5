/*
 * Dropper fills a buildup meter at a noise-varied rate, shows it as a sprite frame, and spawns a
 * Droplet when full; Droplet only creates its noise source.
 */
using UnityEngine;

public class Droplet : MonoBehaviour {
	Perlin perlin;
	public Sprite[] sprites;
	public void Start () {
		perlin=new Perlin();
	}

	void Update () {
	}
}

public class Dropper : MonoBehaviour{
	Perlin perlin;
	SpriteRenderer spriteRenderer;
	public Sprite[] sprites;
	float buildup;
	void Start () {
		spriteRenderer=GetComponent<SpriteRenderer>();
		perlin=new Perlin();
	}

	void Update () {
		buildup=Mathf.MoveTowards(buildup,sprites.Length,Time.deltaTime*Mathf.Abs(perlin.Noise(Time.time)*10));
		if (buildup==sprites.Length) {
			Drop();
		}
		// Drop resets buildup before this index, so it never reaches sprites.Length.
		spriteRenderer.sprite=sprites[Mathf.FloorToInt(buildup)];
	}

	void Drop () {
		buildup=0;
		ObjectManager.CreateObject("Droplet",transform.position,default(Quaternion),true);
	}
}
