using UnityEngine;

/// <summary>
/// Does something when the rigidbody sleeps.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class TimeoutPhysics : MonoBehaviour, ObjectPoolCallbacks.IOnRemovedFromPool {
 /// <summary>
 /// What to do on timeout.
 /// </summary>
 public enum OnTimeout {
  Destroy,
  Disable,
  Lock,
  Corpse
 }
 
 private Rigidbody2D rigidbody;
 public OnTimeout onTimeout;
 public float minimumTime = 0.5f;
 private float timeoutTime = -1;
 /// <summary>
 /// True when a sleeping rigidbody should be considered timed out.
 /// </summary>
 public bool whenSleeping = true;
 /// <summary>
 /// True when a rigidbody under threshold should be considered timed out.
 /// </summary>
 public bool whenUnderThreshold = true;
 public float speedThreshold = 0.05f;
 /// <summary>
 /// If both whenSleeping and whenUnderThreshold are false, the body never times out.
 /// </summary>
 private bool isSleeping { get { return whenSleeping && rigidbody.IsSleeping(); } }
 private bool isUnderThreshold { get {
    return whenUnderThreshold && rigidbody.velocity.magnitude < speedThreshold;
  }
 }
 private bool isTimedOut { get {
    return timeoutTime > 0 && Time.time > timeoutTime && (isSleeping || isUnderThreshold);
  }
 }
 public bool snapToPixel = true;
 
 private void Awake() {
  rigidbody = GetComponent<Rigidbody2D>();
 }
 
 public void OnRemovedFromPool() {
  Start();
 }
 
 private void Start() {
  // Undoes the previous timeout action so a pooled object works again: it reactivates a disabled
  // object and makes a locked body dynamic.
  switch(onTimeout) {
   case OnTimeout.Disable:
    gameObject.SetActive(true);
    break;
   case OnTimeout.Lock:
    rigidbody.isKinematic = false;
    break;
  }
  timeoutTime = Time.time + minimumTime;
 }
 
 private void FixedUpdate() {
  // Checked on the physics step, where the sleep state and velocity update.
  if(isTimedOut)
   Timeout();
 }
 
 private void Timeout() {
  // Disarms first, so the action runs once per arming.
  timeoutTime = -1;
  // Snapping is skipped for Destroy because the object is removed anyway.
  if(onTimeout != OnTimeout.Destroy && snapToPixel)
   transform.Snap();
  switch(onTimeout) {
   case OnTimeout.Corpse:
    CorpseManager.CreateCorpse(gameObject); break;
   case OnTimeout.Disable:
    gameObject.SetActive(false);
    break;
   case OnTimeout.Lock:
    rigidbody.isKinematic = true;
    break;
   case OnTimeout.Destroy:
    ObjectManager.DestroyObject(gameObject);
    break;
  }
 }
}
