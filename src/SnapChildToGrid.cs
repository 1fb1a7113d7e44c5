/*
 * Pins this object, in edit mode too, to a snapped copy of its parent's position, which is
 * refreshed only when the parent drifts far enough.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SnapChildToGrid : MonoBehaviour
{
    const float unitsPerPixel = .0625f;

    Vector3 roundedPosition;

    void Start()
    {
        roundedPosition = transform.parent.position.Snap();
        transform.position = roundedPosition;
    }

    void LateUpdate()
    {
        if (transform.position != roundedPosition)
        {
            // A parent 0.05 units away keeps the old snap, while 0.07 exceeds 0.0625 and re-snaps.
            if (Vector3.Distance(roundedPosition, transform.parent.position) > unitsPerPixel)
            {
                roundedPosition = transform.parent.position.Snap();
            }
            transform.position = roundedPosition;
        }
    }
}
