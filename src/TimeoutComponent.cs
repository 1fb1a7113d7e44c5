/*
 * Turns the assigned Behaviour on at start or when the object is taken from a pool, and turns it
 * off once a random delay has passed. A timeoutTime of -1 means nothing is pending.
 */
using UnityEngine;

/// <summary>
/// Disables/enables a behavior after a length of time.
/// </summary>
public class TimeoutComponent : MonoBehaviour, ObjectPoolCallbacks.IOnRemovedFromPool {
 public Behaviour component;
 public RandomizedFloat time = 1;
 private float timeoutTime = -1;
 
 private void Start() {
  SetEnabled(component, true);
  timeoutTime = Time.time + time;
 }
 
 public void OnRemovedFromPool() {
  Start();
 }
 
 private void Update() {
  if(timeoutTime != -1 && Time.time >= timeoutTime) {
   timeoutTime = -1;
   SetEnabled(component, false);
  }
 }
 
 private static void SetEnabled(Behaviour component, bool isEnabled) {
  component.enabled = isEnabled;
 }
}
