// Stand-in for the Unity engine: Object (the null rule, Instantiate, Destroy, Find), Component, Behaviour and MonoBehaviour.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		string objectName = "";
		internal bool destroyed, pendingDestroy;

		public string name {
			get { var c = this as Component; return c != null ? c.gameObject.name : objectName; }
			set { var c = this as Component; if (c != null) c.gameObject.name = value; else objectName = value; }
		}

		// A destroyed object compares equal to null and converts to false, as in the engine.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, position, rotation); }

		/// <summary>Removed at the end of the frame, with OnDisable and OnDestroy.</summary>
		public static void Destroy(Object obj) {
			if (IsNull(obj) || obj.pendingDestroy) return;
			obj.pendingDestroy = true;
			Simulation.pending.Add(obj);
		}

		/// <summary>
		/// Gives the first match in the simulation's component list, so the list's order decides
		/// which of several matches comes back; Unity does not say which match it returns.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Object {
			var all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object {
			var list = new List<T>();
			foreach (var c in Simulation.components)
				if (c is T && !c.destroyed && c.gameObject.activeInHierarchy) list.Add((T)(Object)c);
			return list.ToArray();
		}
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awoken, started, isOn;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		internal virtual bool IsEnabled { get { return true; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component {
		[SerializeField] bool enabledSelf = true;

		/// <summary>OnEnable/OnDisable run when this changes on an active object.</summary>
		public bool enabled {
			get { return enabledSelf; }
			set {
				if (enabledSelf == value) return;
				enabledSelf = value;
				if (!value) Simulation.Disable(this);
				else if (awoken) Simulation.Wake(this);
			}
		}
		internal override bool IsEnabled { get { return enabledSelf; } }
	}

	public class MonoBehaviour : Behaviour {
		/// <summary>Runs the routine at once up to its first yield; it then resumes in the frame loop.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			Simulation.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void Invoke(string methodName, float time) {
			Simulation.invokes.Add(new Simulation.Invocation { target = this, method = methodName, time = Time.now + time });
		}

		public void CancelInvoke(string methodName) {
			Simulation.invokes.RemoveAll(i => i.target == this && i.method == methodName);
		}
	}
}
