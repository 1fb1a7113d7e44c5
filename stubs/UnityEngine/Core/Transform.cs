// Stand-in for the Unity engine: Transform (local position/rotation/scale composed with the parents').
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		Quaternion localRotationValue = Quaternion.identity;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = NoZero(value); } }

		// The all-zero quaternion (`new Quaternion()`, `default(Quaternion)`) stands for no rotation.
		static Quaternion NoZero(Quaternion q) {
			return q.x == 0 && q.y == 0 && q.z == 0 && q.w == 0 ? Quaternion.identity : q;
		}

		public Vector3 position {
			get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * NoZero(value); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 lossyScale { get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); } }

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up {
			get { return rotation * Vector3.up; }
			// The shortest rotation that turns world up onto the value.
			set {
				if (value.sqrMagnitude < 1e-12f) return;
				Vector3 axis = Vector3.Cross(Vector3.up, value);
				float angle = Mathf.Atan2(axis.magnitude, Vector3.Dot(Vector3.up, value)) * Mathf.Rad2Deg;
				rotation = Quaternion.AngleAxis(angle, axis.sqrMagnitude < 1e-12f ? Vector3.forward : axis);
			}
		}

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 q = localPosition + localRotationValue * Vector3.Scale(localScale, p);
			return parentValue == null ? q : parentValue.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 q = Quaternion.Inverse(localRotationValue) * ((parentValue == null ? p : parentValue.InverseTransformPoint(p)) - localPosition);
			return new Vector3(Divide(q.x, localScale.x), Divide(q.y, localScale.y), Divide(q.z, localScale.z));
		}
		static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

		public void Rotate(Vector3 eulers) { localRotation = localRotationValue * Quaternion.Euler(eulers); }

		public Transform parent { get { return parentValue; } set { SetParent(value, true); } }

		/// <summary>With worldPositionStays the world position, rotation and scale are kept; otherwise the local ones.</summary>
		public void SetParent(Transform newParent, bool worldPositionStays = true) {
			if (ReferenceEquals(newParent, parentValue)) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			if (parentValue != null) parentValue.children.Remove(this);
			parentValue = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 p = newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3(Divide(scale.x, p.x), Divide(scale.y, p.y), Divide(scale.z, p.z));
			}
			if (was != gameObject.activeInHierarchy) Simulation.ActiveChanged(gameObject, !was);
		}

		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here; Unity throws a
		/// UnityException saying the child is out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }
	}
}
