using UnityEngine;

public static class Extensions {
	const float pixel = 1f / 16f;

	/// <summary>Each component to the nearest multiple of step.</summary>
	public static Vector3 Round(this Vector3 v, float step) {
		return new Vector3(Com.Round(v.x, step), Com.Round(v.y, step), Com.Round(v.z, step));
	}

	/// <summary>x and y onto the 1/16-unit pixel grid; z is kept.</summary>
	public static Vector3 Snap(this Vector3 v) {
		return new Vector3(Com.Round(v.x, pixel), Com.Round(v.y, pixel), v.z);
	}

	public static void Snap(this Transform transform) {
		transform.position = transform.position.Snap();
	}

	/// <summary>Puts the transform on its parent's origin with no rotation or scale of its own.</summary>
	public static void ZeroLocal(this Transform transform) {
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}

	public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component {
		T component = gameObject.GetComponent<T>();
		if (component == null) {
			component = gameObject.AddComponent<T>();
		}
		return component;
	}
}
