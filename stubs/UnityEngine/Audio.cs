// Stand-in for Unity's AudioSource and AudioClip: they keep their state and the clip's play time; nothing is heard.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>Seconds the clip lasts.</summary>
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		bool playing, paused;
		float startedAt, pausedAt;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;

		float Elapsed { get { return (paused ? pausedAt : Time.time) - startedAt; } }

		/// <summary>True from Play until Stop, a pause, or the end of a clip that does not loop.</summary>
		public bool isPlaying { get { return playing && !paused && clip != null && (loop || Elapsed < clip.length); } }

		public void Play() { playing = true; paused = false; startedAt = Time.time; }

		public void Stop() { playing = paused = false; }

		public void Pause() { if (playing && !paused) { paused = true; pausedAt = Time.time; } }

		public void UnPause() { if (paused) { paused = false; startedAt += Time.time - pausedAt; } }
	}
}
