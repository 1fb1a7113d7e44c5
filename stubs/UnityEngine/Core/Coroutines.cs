// Stand-in for the Unity engine: coroutines and the things they yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate { }

	public sealed class WaitForEndOfFrame { }

	/// <summary>Run as a nested routine: it yields null until the predicate holds.</summary>
	public sealed class WaitUntil : IEnumerator {
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public object Current { get { return null; } }
		public bool MoveNext() { return !predicate(); }
		public void Reset() { }
	}

	/// <summary>A running routine: a stack of enumerators (nested ones run to their end) and what it waits for.</summary>
	public sealed class Coroutine {
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		readonly List<Coroutine> waiters = new List<Coroutine>();
		internal object wait;
		internal int frame;
		internal double until;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			stack.Push(routine);
		}

		/// <summary>Advances until the routine yields something to wait for, or ends.</summary>
		internal void Step() {
			wait = null;
			while (!done && stack.Count > 0) {
				var e = stack.Peek();
				bool more;
				try {
					more = e.MoveNext();
				} catch (Exception ex) {
					Debug.LogException(ex);
					Stop();
					return;
				}
				if (done) return;
				if (!more) { stack.Pop(); continue; }
				object y = e.Current;
				var nested = y as IEnumerator;
				if (nested != null) { stack.Push(nested); continue; }
				var other = y as Coroutine;
				if (other != null) {
					if (other.done) continue;
					wait = other;
					other.waiters.Add(this);
					return;
				}
				wait = y;
				frame = Simulation.frameCount;
				var seconds = y as WaitForSeconds;
				if (seconds != null) until = Time.now + seconds.seconds;
				return;
			}
			if (!done) End(true);
		}

		internal void Stop() { if (!done) End(false); }

		// A finished routine resumes its waiters at once; a stopped one lets them go on next frame.
		void End(bool finished) {
			done = true;
			stack.Clear();
			Simulation.coroutines.Remove(this);
			foreach (var w in waiters) {
				if (w.done) continue;
				if (finished) w.Step();
				else { w.wait = null; w.frame = Simulation.frameCount; }
			}
			waiters.Clear();
		}
	}
}
