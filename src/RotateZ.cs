/*
 * Turns the object about its local Z axis at speed degrees per second, one fixed time step at a
 * time.
 */
using UnityEngine;

public class RotateZ : MonoBehaviour
{

    public float speed = 20f;

    void FixedUpdate()
    {
        transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles + Vector3.forward * speed * Time.fixedDeltaTime);
    }
}
