/*
 * Unity component with no behavior of its own, exposing a prefab, a Vector2 extents and a count
 * (default 10) as public Inspector fields.
 */
using UnityEngine;

public class KillFramerate : MonoBehaviour
{
    public GameObject prefab;
    public Vector2 extents;
    public int count = 10;
}
