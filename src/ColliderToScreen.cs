/*
 * Each frame, takes the bounds corners of a lazily created copy of originalCollider and passes
 * them through this object's transform from local to world space.
 */
using UnityEngine;

public class ColliderToScreen : MonoBehaviour
{
	public Collider originalCollider;
	public Collider _cloneCollider;
    Collider cloneCollider
    {
        get
        {
            // The copy is made on first access, unless one is already assigned in the Inspector.
            if(_cloneCollider == null)
                _cloneCollider = Instantiate(originalCollider);
            return _cloneCollider;
        }
    }

	public Camera thisCamera;
	
	// Update is called once per frame
	void Update ()
	{
		Refresh();
	}

	void Refresh()
	{
		var points = new Vector3[2];
		points[0] = cloneCollider.bounds.min;
		points[1] = cloneCollider.bounds.max;

		for (int i = 0; i < points.Length; i++)
		{
			points[i] = transform.TransformPoint(points[i]);
		}

		cloneCollider.bounds.SetMinMax(points[0], points[1]);
	}
}
