// Stand-in for Unity's ParticleSystem: it keeps whether it plays, its duration, colour and emission; no particle is made.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool playing;
		float startedAt;
		float durationValue = 5f;

		/// <summary>The main module: a view onto this system's settings, as Unity gives it.</summary>
		public struct MainModule
		{
			readonly ParticleSystem system;

			internal MainModule(ParticleSystem system) { this.system = system; }

			public float duration { get { return system.durationValue; } set { system.durationValue = value; } }
		}

		public MainModule main { get { return new MainModule(this); } }

		public float duration { get { return durationValue; } }
		public Color startColor { get; set; } = Color.white;
		public bool enableEmission { get; set; } = true;

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			foreach (var ps in Systems(withChildren)) { ps.playing = true; ps.startedAt = Time.time; }
		}

		public void Stop() { Stop(true); }

		public void Stop(bool withChildren)
		{
			foreach (var ps in Systems(withChildren)) ps.playing = false;
		}

		public void Clear() { }

		public void Emit(int count) { }

		ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
	}
}
