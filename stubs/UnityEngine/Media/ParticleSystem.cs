// Stand-in for the Unity engine: ParticleSystem, kept as data (no particles are simulated).
// It is "alive" while it emits (a looping system always, otherwise for its duration) and for
// one particle lifetime after that, counted on Time.time from when it started playing.
namespace UnityEngine {
	public class ParticleSystem : Component {
		public float duration = 5f;
		public float startLifetime = 5f;
		public float startSize = 1f;
		public bool loop = true;
		public uint randomSeed;
		[SerializeField] float emissionRate = 10f;
		float startTime = float.NaN;

		public struct MinMaxCurve {
			public float constantMax;
			public MinMaxCurve(float constant) { constantMax = constant; }
		}
		// Like the engine's modules, a handle that reads and writes its system.
		public struct EmissionModule {
			readonly ParticleSystem system;
			internal EmissionModule(ParticleSystem system) { this.system = system; }
			public MinMaxCurve rate { get { return new MinMaxCurve(system.emissionRate); } set { system.emissionRate = value.constantMax; } }
		}
		public EmissionModule emission { get { return new EmissionModule(this); } }

		// It starts playing when its object becomes active (the engine's playOnAwake).
		void OnEnable() { startTime = Time.time; }

		bool AliveSelf { get { return !float.IsNaN(startTime) && (loop || Time.time < startTime + duration + startLifetime); } }
		public bool IsAlive(bool withChildren) {
			if (AliveSelf) return true;
			if (withChildren)
				foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
					if (p.AliveSelf) return true;
			return false;
		}
	}
}
