// Stand-in for the Unity engine: Animator with clips as plain data that fire their events as messages.
using System.Collections.Generic;

namespace UnityEngine {
	public class AnimationClip {
		public string name;
		public float length;
		public AnimationEvent[] events;
	}

	public class AnimationEvent {
		public string functionName;
		public float time;
		public AnimationEvent(string functionName, float time) { this.functionName = functionName; this.time = time; }
	}

	/// <summary>Plays the default clip when enabled and the clip bound to a trigger on SetTrigger; a clip plays once.</summary>
	public class Animator : Behaviour {
		public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		public AnimationClip defaultClip;
		AnimationClip current;
		float clipTime;

		void OnEnable() { Play(defaultClip); }

		public void SetTrigger(string name) {
			AnimationClip clip;
			if (clips.TryGetValue(name, out clip)) Play(clip);
		}

		void Play(AnimationClip clip) {
			current = clip;
			clipTime = 0;
		}

		/// <summary>Moves the clip on by dt and sends the events whose time it passes (from the start, to the end inclusive).</summary>
		internal void Advance(float dt) {
			var clip = current;
			if (clip == null) return;
			float from = clipTime, to = clipTime + dt;
			bool ended = to >= clip.length;
			clipTime = to;
			if (ended) current = null;
			if (clip.events == null) return;
			foreach (var e in clip.events)
				if (e.time >= from && (e.time < to || ended && e.time <= clip.length)) {
					gameObject.SendMessage(e.functionName);
					if (current != clip && current != null) return;
				}
		}
	}
}
