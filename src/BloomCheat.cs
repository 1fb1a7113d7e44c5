using UnityEngine;
/// <summary>
/// Creates a bloom effect by placing a scaled duplicate below the original
/// and applying a material (usually one with 50% transparency).
/// </summary>
/// <remarks>This is a crappy technique and not suited to all situations.</remarks>
public class BloomCheat : MonoBehaviour {
 public Material material;
 public float scale = 2;
 
 private void Start() {
  // An object with both components gets both copies. The component then removes itself, since it
  // only acts once.
  if(GetComponent<SpriteRenderer>() != null) BloomSprite();
  if(GetComponent<ParticleSystem>() != null) BloomParticles();
  Destroy(this);
 }
 
 private void BloomSprite() {
  GameObject current = new GameObject();
  current.AddComponent<SpriteRenderer>();
  current.GetComponent<SpriteRenderer>().sprite = GetComponent<SpriteRenderer>().sprite;
  // The sprite copy is a new bare object, so it carries none of the original's other components.
  current.transform.position = transform.position + Vector3.forward * 0.01f;
  current.transform.rotation = transform.rotation;
  current.transform.parent = transform;
  // The scale is set after parenting, so it is relative to the original: a scale of 2 gives double
  // size.
  current.transform.localScale = Vector3.one * scale;
  current.GetComponent<SpriteRenderer>().material = material;
 }
 
 private void BloomParticles() {
  GameObject current = Instantiate(gameObject);
  // The clone is a full copy, so its BloomCheat is removed to keep it from spawning further
  // copies.
  Destroy(current.GetComponent<BloomCheat>());
  // The same offset on z as the sprite copy's, behind the original.
  current.transform.position = transform.position + Vector3.forward * 0.01f;
  current.transform.rotation = transform.rotation;
  current.transform.parent = transform;
  current.GetComponent<ParticleSystem>().startSize *= scale;
  // Copies the seed so the copy's particles follow the original's.
  current.GetComponent<ParticleSystem>().randomSeed = GetComponent<ParticleSystem>().randomSeed;
  current.GetComponent<ParticleSystemRenderer>().material = material;
 }
}
