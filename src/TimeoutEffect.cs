/*
 * New turns a label into an effect object that has no Unity lifecycle of its own. Initialize binds
 * it to its TimeOut, and Update then gets the 0..1 progress each frame. The base class does
 * nothing, Blink toggles the renderer and Fade lowers the sprite's alpha.
 */
using UnityEngine;

public class TimeoutEffect {
 /// <summary>
 /// Define what behaviors to use here.
 /// </summary>
 public enum TimeoutEffectLabel {
  None,
  Blink,
  Fade
 }
 
 public TimeOut timeout;
 
 public virtual void Initialize(TimeOut timeout) {
  this.timeout = timeout;
 }
 
 public virtual void Update(float t) {
  
 }

 /// <summary>
 /// Creates the appropriate kind of behavior for a {behavior} label.
 /// </summary>
 public static TimeoutEffect New(TimeoutEffectLabel behavior) {
  switch(behavior) {
   case TimeoutEffectLabel.None:
    return new TimeoutEffect();
   case TimeoutEffectLabel.Blink:
    return new TimeoutEffectBlink();
   case TimeoutEffectLabel.Fade:
    return new TimeoutEffectFade();
  }
  return null;
 }
}

public class TimeoutEffectBlink : TimeoutEffect {
 public Renderer renderer;
 
 public override void Initialize (TimeOut timeout) {
  base.Initialize(timeout);
  renderer = timeout.GetComponent<Renderer>();
 }
 
 public override void Update (float t)  {
  float iT = 1 - t;
  // Visible while t mod 2(1-t) is less than 1-t, so the blinks speed up near the end. At t=0.7,
  // 0.7 mod 0.6 = 0.1 < 0.3 and it is visible. At t=0.9, 0.1 is not less than 0.1, so it is
  // hidden.
  renderer.enabled = t % (iT * 2) < iT;
 }
}

public class TimeoutEffectFade : TimeoutEffect {
 public SpriteRenderer renderer;
 
 private Color color;
 private float iAlpha;
 
 public override void Initialize (TimeOut timeout) {
  base.Initialize(timeout);
  renderer = timeout.GetComponent<SpriteRenderer>();
  color = renderer.color;
  iAlpha = renderer.color.a;
 }
 
 public override void Update (float t) {
  if(t > 0.5f) {
   // Lerp(2,0,t) is 1 at t=0.5 and 0 at t=1. At t=0.75 the alpha is half its starting value.
   color.a = iAlpha * Mathf.Lerp(2, 0, t);
   renderer.color = color;
  }
 }
}
