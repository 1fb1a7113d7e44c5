/*
 * Starts a timer each time the object is enabled, with a length taken from time. Each frame it
 * passes the progress to the chosen TimeoutEffect, and when the timer ends it destroys, disables
 * or corpses the object.
 */
using UnityEngine;

/// <summary>
/// Destroys the object after a length of time.
/// </summary>
[AddComponentMenu("Common/Timeout")]
public class TimeOut : MonoBehaviour {
 /// <summary>
 /// What to do on timeout.
 /// </summary>
 public enum OnTimeout {
  Destroy,
  Disable,
  Corpse
 }

 public RandomizedFloat time = 1;
 public OnTimeout onTimeout;
 public TimeoutEffect.TimeoutEffectLabel timeoutEffect;
 private TimeoutEffect effect;
 private float startTime;
 private float timeoutTime = -1;
 /// <summary>
 /// Progress is clamped to 0..1. For example, a start of 10, an end of 12 and a time of 11 give
 /// 0.5.
 /// </summary>
 public float t { get { return Mathf.InverseLerp(startTime, timeoutTime, Time.time); } }
 private void OnEnable() {
  startTime = Time.time;
  timeoutTime = startTime + time;
  effect = TimeoutEffect.New(timeoutEffect);
  effect.Initialize(this);
 }

 private void Update() {
  if(timeoutTime > 0)
   effect.Update(t);
  if(timeoutTime > 0 && Time.time >= timeoutTime)
   Timeout();
 }

 private void Timeout() {
  // A value of -1 stops Update from firing again until the next OnEnable.
  timeoutTime = -1;
  switch(onTimeout) {
   case OnTimeout.Destroy:
    ObjectManager.DestroyObject(gameObject);
    break;
   case OnTimeout.Disable:
    gameObject.SetActive(false);
    break;
   case OnTimeout.Corpse:
    CorpseManager.CreateCorpse(gameObject);
    break;
  }
 }
}
