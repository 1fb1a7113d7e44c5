/*
 * Subclasses of GenericRandomize override Randomize to vary one thing on their object: a
 * Rigidbody2D's velocity and spin, the sprite from a list, or the position. The body and the
 * sprite renderer are cached in Awake, so Randomize needs Awake to have run.
 */
using UnityEngine;

public class Rigidbody2DRandomize : GenericRandomize {
 private Rigidbody2D rigidbody;
 public Vector2 velocity = Vector2.up;
 public float velocityVariation = 0.5f;
 public float angularVelocity = 720;
 public float angularVelocityVariation = 360;
 
 void Awake() {
  rigidbody = GetComponent<Rigidbody2D>();
 }
 
 protected override void Randomize() {
  // insideUnitCircle has radius 1, so with velocity (0,1) and variation 0.5 the y lies between 0.5
  // and 1.5.
  rigidbody.velocity = velocity + velocityVariation * Random.insideUnitCircle;
  rigidbody.angularVelocity = Com.RandomVar(angularVelocity, angularVelocityVariation);
  // A negative x scale marks a mirrored object, so the x velocity and the spin are flipped.
  if(transform.localScale.x < 0) {
   rigidbody.velocity = Vector2.Scale(rigidbody.velocity, transform.localScale);
   rigidbody.angularVelocity *= transform.localScale.x;
  }
 }
}

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteRandomize : GenericRandomize {
 public Sprite[] sprites;
 private SpriteRenderer spriteRenderer;
 
 void Awake() {
  spriteRenderer = GetComponent<SpriteRenderer>();
 }
 
 protected override void Randomize() {
  spriteRenderer.sprite = MonoBehaviourExtended.RandomValue(sprites);
 }
}

public class TransformRandomize : GenericRandomize {
 public float positionVariation = 0.5f;
 
 protected override void Randomize() {
  transform.position += positionVariation * (Vector3) Random.insideUnitCircle;
 }
}
