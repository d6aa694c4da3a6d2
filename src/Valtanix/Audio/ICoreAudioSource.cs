using UnityEngine;

namespace Valtanix.Audio {
	/// <summary>
	/// One sound of Core.Audio.
	/// </summary>
	public interface ICoreAudioSource {
		AudioClip clip { get; }
		bool IsPaused { get; }
		float Pitch { set; }

		void Play ();
		void Stop ();
		void Pause ();
		void Resume ();

		/// <summary>
		/// Turns the sound down to silence over the seconds, then stops it.
		/// </summary>
		void FadeOut (float seconds);
	}
}
