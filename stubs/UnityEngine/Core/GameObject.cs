// Stand-in for the Unity engine: GameObject (components, activation, tags, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			Simulation.objects.Add(this);
			transform = new Transform();
			Attach(transform);
		}

		internal void Attach(Component c) {
			c.go = this;
			components.Add(c);
			Simulation.components.Add(c);
		}

		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy {
			get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>Awake/OnEnable or OnDisable run at once for the part of the hierarchy that changes.</summary>
		public void SetActive(bool value) {
			// On a destroyed object this stub returns quietly and changes nothing, unlike Unity,
			// which throws a MissingReferenceException when a destroyed object is used.
			if (activeSelfValue == value || destroyed) return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			if (was != activeInHierarchy) Simulation.ActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (activeInHierarchy) Simulation.Wake(c);
			return c;
		}

		public Component GetComponent(Type type) {
			foreach (var c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T GetComponentInParent<T>() {
			for (var t = transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy) {
					var c = t.gameObject.GetComponent(typeof(T));
					if (c != null) return (T)(object)c;
				}
			return default(T);
		}

		/// <summary>Searches this object and its children depth-first; inactive ones (by activeSelf from here down) are skipped unless asked.</summary>
		public T GetComponentInChildren<T>(bool includeInactive = false) {
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.Count > 0 ? list[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive) {
			if (!includeInactive && !activeSelfValue) return;
			foreach (var c in components)
				if (c is T && !c.destroyed) list.Add((T)(object)c);
			foreach (var child in transform.children)
				child.gameObject.Collect(list, includeInactive);
		}

		/// <summary>
		/// In this stub a tag no object carries just gives null, unlike Unity, which throws when
		/// the tag is not defined in the project.
		/// </summary>
		public static GameObject FindWithTag(string tag) {
			foreach (var go in Simulation.objects)
				if (go.tag == tag && !go.destroyed && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>Calls the method of that name on every script of this object, disabled ones included.</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			if (destroyed || !activeInHierarchy) return;
			bool received = false;
			foreach (var c in components.ToArray())
				if (!c.destroyed) received |= Simulation.Message(c, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
