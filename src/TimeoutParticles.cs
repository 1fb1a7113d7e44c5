/*
 * Once minimumTime has passed since start or removal from a pool, the object is destroyed through
 * ObjectManager as soon as the particle system and its children are no longer alive.
 */
using UnityEngine;

/// <summary>
/// Destroys the object when the particle effect dies.
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class TimeoutParticles : MonoBehaviour, ObjectPoolCallbacks.IOnRemovedFromPool {
 protected ParticleSystem particles;
 public float minimumTime = 0.5f;
 private float timeoutTime = -1;
 
 private void Awake() {
  particles = GetComponent<ParticleSystem>();
  // Negative values become 0.
  minimumTime = Mathf.Max(0, minimumTime);
 }
 
 public void OnRemovedFromPool() {
  Start();
 }
 
 private void Start() {
  timeoutTime = Time.time + minimumTime;
 }
 
 private void Update() {
  if(timeoutTime != -1 && timeoutTime < Time.time && !particles.IsAlive(true)) {
   timeoutTime = -1;
   ObjectManager.DestroyObject(gameObject);
  }
 }
}
