/*
 * Follows target in X and Y each LateUpdate, keeping its own Z. Vector3.SmoothDamp is called only
 * for the velocity it writes back, using a 0.5 second smooth time; its returned position is
 * discarded. The object instead moves by that velocity times the frame time. Pressing Space logs
 * the 2D distance to the target.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{

    public float smoothFactor = 0.05f;
    public float minSpeed = 1f;

    public Transform target;

    private Vector3 targetPosition;
    private Vector3 velocity;

    private int combo;

    private float lerpFactor
    {
        get
        {
            return 1f - smoothFactor;
        }
    }

    void Start()
    {
        targetPosition = transform.position;
    }

    void LateUpdate()
    {
        Vector3 newPos = target.position;

        newPos.z = transform.position.z;

        Vector3 oldVelo = velocity;
        Vector3.SmoothDamp(transform.position, newPos, ref velocity, 0.5f);

        Move(velocity * Time.deltaTime);

        if (Input.GetKeyDown(KeyCode.Space))
        {
            Debug.Log(Vector2.Distance(target.position, transform.position));
        }
    }

    private void MoveTo(Vector3 newPosition)
    {
        Move(newPosition - transform.position);
    }

    private void Move(Vector3 movementVector)
    {
        transform.position += movementVector;
    }

    public static float CorrectLerpFactor(float lerpFactor)
    {
        // Converts a per-second fraction to this frame's fraction: 0.5 with a 0.5 s frame gives
        // about 0.293, and two such frames compound to 0.5.
        return 1f - Mathf.Pow(1f - lerpFactor, Time.deltaTime);
    }
}
