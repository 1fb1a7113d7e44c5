// Stand-in for the Unity engine: Instantiate's deep copy of a hierarchy, following the engine's serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	static class Cloner {
		static readonly Assembly engine = typeof(Object).Assembly;

		/// <summary>
		/// Copies the original's whole object (a component brings its object), places the copy at the root, then wakes it if active.
		/// Without a position the copy takes the original's world pose.
		/// </summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var component = original as Component;
			var source = component != null ? component.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			var pairs = new List<Component>();
			var root = Build(source, map, pairs);
			for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], typeof(Component), map);
			root.name = source.name + "(Clone)";
			root.transform.position = position ?? source.transform.position;
			root.transform.rotation = rotation ?? source.transform.rotation;
			if (root.activeInHierarchy) Simulation.ActiveChanged(root, true);
			return map[original];
		}

		// New objects and components of the same types, in the same tree; fields are copied once all exist.
		static GameObject Build(GameObject source, Dictionary<Object, Object> map, List<Component> pairs) {
			var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			go.activeSelfValue = source.activeSelfValue;
			map[source] = go;
			Transform from = source.transform, to = go.transform;
			map[from] = to;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			foreach (var c in source.components) {
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
				pairs.Add(c);
				pairs.Add(copy);
			}
			foreach (var child in from.children) {
				var childCopy = Build(child.gameObject, map, pairs).transform;
				childCopy.parentValue = to;
				to.children.Add(childCopy);
			}
			return go;
		}

		/// <summary>Public and [SerializeField] instance fields (not readonly, not [NonSerialized]) of the class chain below stopAt.</summary>
		static void CopyFields(object from, object to, Type stopAt, Dictionary<Object, Object> map) {
			for (var type = from.GetType(); type != null && type != stopAt && type != typeof(object); type = type.BaseType)
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					if (Serialized(f.FieldType)) f.SetValue(to, Copy(f.GetValue(from), map));
					else if (type.Assembly == engine) f.SetValue(to, f.GetValue(from));
				}
		}

		// The types the engine serializes: plain values, Objects, engine data, [Serializable] types, and arrays/lists of them.
		static bool Serialized(Type t) {
			if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Assembly == engine || t.IsSubclassOf(typeof(Object))) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
		}

		// References into the copied hierarchy point at the copy; other Objects and engine data are shared; the rest is copied deep.
		static object Copy(object value, Dictionary<Object, Object> map) {
			if (value == null) return null;
			var obj = value as Object;
			if (obj != null) {
				Object mapped;
				return map != null && map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			var type = value.GetType();
			var array = value as Array;
			if (array != null) {
				var copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map), i);
				return copy;
			}
			if (type.IsPrimitive || type.IsEnum || value is string || type.Assembly == engine) return value;
			var list = value as IList;
			if (list != null) {
				var copy = (IList)Activator.CreateInstance(type);
				foreach (var item in list) copy.Add(Copy(item, map));
				return copy;
			}
			var result = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
				? RuntimeHelpers.GetUninitializedObject(type) : Activator.CreateInstance(type, true);
			CopyFields(value, result, typeof(object), map);
			return result;
		}
	}
}
