/*
 * Shake, Rumble and Kick set static values that any caller can raise, and do nothing when screen
 * effects are disabled. Each frame Update adds Perlin shake, a vertical sine rumble and the kick
 * anchor to the starting local position, then decays each of them toward zero.
 */
using UnityEngine;

public class Screenshake : MonoBehaviour {
 private const float damping = 5;
 private const float intensityScale = 0.25f;
 private const float rumbleLength = 0.25f;
 private const float rumbleScale = 1/8f;
 private static float intensity;
 private static float rumble;
 private static Vector2 anchor;
 private float t;
 private Vector3 offset;
 private float rumbleMag;
 
 public static void Shake(float amount) {
  // Max keeps the strongest of overlapping shakes instead of adding them.
  if(GameSettings.ScreenEffectsEnabled)
   intensity = Mathf.Max(intensity, amount);
 }
 public static void Rumble() {
  if(GameSettings.ScreenEffectsEnabled)
   rumble = 1;
 }
 public static void Kick(Vector2 direction) {
  if(GameSettings.ScreenEffectsEnabled)
   anchor = direction;
 }

 
 void Start() {
  offset = transform.localPosition;
  // These fields are static, so a new instance clears any values left over.
  intensity = rumble = 0;
  anchor = Vector2.zero;
 }
 
 void Update() {
  t = Time.time * 10;
  Vector3 position = Vector3.zero;
  if(intensity > 0) {
   position += (Vector3) (intensityScale * intensity * PerlinUtil.Noise2D(t));
   // With damping 5, a shake of 1 dies out in 0.2 seconds.
   intensity = Mathf.MoveTowards(intensity, 0, damping * Time.deltaTime);
  }
  if(rumble > 0) {
   rumbleMag = Mathf.Min(
    Mathf.MoveTowards(rumbleMag, rumble, 2 * Time.deltaTime / rumbleLength),
    rumble
   );
   // -12.56 is about -4π, so while rumble falls from 1 to 0 over 0.25 seconds the sine runs
   // through two cycles.
   position.y += Mathf.Sin(-12.56f * rumble) * rumbleMag * rumbleScale;
   rumble = Mathf.MoveTowards(rumble, 0, Time.deltaTime / rumbleLength);
  }
  if(position != Vector3.zero)
   position = position.Round(0.0625f);
  transform.localPosition = position + (Vector3) anchor + offset;
  if(anchor != Vector2.zero)
   anchor = Vector2.MoveTowards(anchor, Vector2.zero, damping * Time.deltaTime);
 }
}
