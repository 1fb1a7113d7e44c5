// Stand-in for the Unity engine: the frame loop that the host and the tests drive, and the messages it sends.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Simulation {
		internal class Invocation { public MonoBehaviour target; public string method; public double time; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Object> pending = new List<Object>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		/// <summary>
		/// This is both the length of every frame and the length of each fixed step, so a frame
		/// runs one fixed step while timeScale is 1; Unity's frame lengths vary, and its default
		/// fixed step is 0.02 s.
		/// </summary>
		internal const float frameTime = 1f / 60f;
		public static int frameCount { get; private set; }

		/// <summary>Runs that many frames of 1/60 s in the engine's order.</summary>
		public static void Run(int frames) {
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Drops every object at once (no messages), sets time back to 0 and clears input and the PlayerPrefs cache.</summary>
		public static void Reset() {
			foreach (var c in components) c.destroyed = true;
			foreach (var go in objects) go.destroyed = true;
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			invokes.Clear();
			pending.Clear();
			frameCount = 0;
			Time.Reset();
			Input.Clear();
			PlayerPrefs.Drop();
			Physics2DWorld.Clear();
		}

		static void Frame() {
			frameCount++;
			Time.BeginFrame();
			Input.BeginFrame();
			for (int i = 0; i < components.Count; i++) {
				var c = components[i];
				if (!c.started && c.awoken && !c.destroyed && !c.pendingDestroy && c.IsEnabled && c.gameObject.activeInHierarchy) {
					c.started = true;
					Message(c, "Start");
				}
			}
			while (Time.BeginFixedStep()) {
				CallAll("FixedUpdate");
				Physics2DWorld.Step(Time.fixedDeltaTime);
				Resume(c => c.wait is WaitForFixedUpdate);
			}
			Time.EndFixedSteps();
			CallAll("Update");
			Resume(c => c.frame < frameCount && (c.wait is WaitForSeconds ? Time.now + 1e-5 >= c.until
				: !(c.wait is WaitForFixedUpdate || c.wait is WaitForEndOfFrame || c.wait is Coroutine)));
			foreach (var i in invokes.ToArray()) {
				if (Time.now + 1e-5 < i.time || !invokes.Remove(i) || i.target == null) continue;
				if (!Message(i.target, i.method))
					Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
			}
			foreach (var c in components.ToArray()) {
				var animator = c as Animator;
				if (animator != null && animator.IsEnabled && !animator.destroyed && animator.gameObject.activeInHierarchy) animator.Advance(Time.deltaTime);
			}
			CallAll("LateUpdate");
			// Nothing is rendered, so end-of-frame coroutines resume straight after LateUpdate;
			// Unity resumes them once the frame has been rendered.
			Resume(c => c.wait is WaitForEndOfFrame);
			while (pending.Count > 0) {
				var list = pending.ToArray();
				pending.Clear();
				foreach (var o in list) DestroyNow(o);
			}
		}

		static void CallAll(string message) {
			foreach (var c in components.ToArray())
				if (c.started && !c.destroyed && c.IsEnabled && c.gameObject.activeInHierarchy) Message(c, message);
		}

		static void Resume(Predicate<Coroutine> ready) {
			foreach (var c in coroutines.ToArray())
				if (!c.done && ready(c)) {
					if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.Stop();
					else c.Step();
				}
		}

		// ==============================
		// Messages.
		// ==============================

		/// <summary>Every method of that name, most derived first, private ones included.</summary>
		static MethodInfo[] Methods(Type type, string name) {
			Dictionary<string, MethodInfo[]> byName;
			if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (!byName.TryGetValue(name, out found)) {
				var list = new List<MethodInfo>();
				for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
					foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
				byName[name] = found = list.ToArray();
			}
			return found;
		}

		/// <summary>Calls the message on the component if it has it; returns whether it did. An exception is logged, as the engine does.</summary>
		internal static bool Message(Component c, string name, object value = null, bool hasValue = false) {
			foreach (var m in Methods(c.GetType(), name)) {
				var ps = m.GetParameters();
				object[] args;
				if (ps.Length == 0) args = null;
				else if (hasValue && ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) args = new[] { value };
				else continue;
				try {
					m.Invoke(c, args);
				} catch (TargetInvocationException e) {
					Debug.LogException(e.InnerException);
				}
				return true;
			}
			return false;
		}

		// ==============================
		// Activation and destruction.
		// ==============================

		/// <summary>Awake, then OnEnable when enabled: a component on an active object, the first time it is active.</summary>
		internal static void Wake(Component c) {
			if (!c.awoken) {
				c.awoken = true;
				Message(c, "Awake");
			}
			if (!c.isOn && c.IsEnabled && !c.destroyed && c.gameObject.activeInHierarchy) {
				c.isOn = true;
				Message(c, "OnEnable");
			}
		}

		internal static void Disable(Component c) {
			if (!c.isOn) return;
			c.isOn = false;
			Message(c, "OnDisable");
		}

		internal static void ActiveChanged(GameObject go, bool active) {
			foreach (var c in go.components.ToArray()) {
				if (c.destroyed) continue;
				if (active) {
					if (go.activeInHierarchy) Wake(c);
				} else {
					StopCoroutines(c);
					Disable(c);
				}
			}
			foreach (var child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
		}

		static void StopCoroutines(Component c) {
			foreach (var co in coroutines.ToArray())
				if (co.owner == (object)c) co.Stop();
		}

		static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			var go = obj as GameObject;
			if (go == null) {
				var c = (Component)obj;
				// Destroying a Transform on its own is silently ignored here; Unity refuses it as
				// well but logs an error that says to destroy the game object instead.
				if (!(c is Transform)) Remove(c);
				return;
			}
			if (go.activeInHierarchy) ActiveChanged(go, false);
			var all = go.GetComponentsInChildren<Component>(true);
			foreach (var c in all) Remove(c, false);
			foreach (var c in all) {
				c.destroyed = c.gameObject.destroyed = true;
				components.Remove(c);
				objects.Remove(c.gameObject);
			}
			var parent = go.transform.parentValue;
			if (parent != null) parent.children.Remove(go.transform);
		}

		// OnDisable (if on) and OnDestroy (if it ever woke); the component itself goes at once unless its whole object goes.
		static void Remove(Component c, bool now = true) {
			Disable(c);
			StopCoroutines(c);
			invokes.RemoveAll(i => i.target == (object)c);
			if (c.awoken) Message(c, "OnDestroy");
			if (!now) return;
			c.destroyed = true;
			components.Remove(c);
			c.go.components.Remove(c);
		}
	}
}
