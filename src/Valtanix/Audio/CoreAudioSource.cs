using System;
using System.Collections;
using UnityEngine;
using Valtanix.Unity;

namespace Valtanix.Audio {
	/// <summary>
	/// A sound of Core.Audio on its own AudioSource: its volume is its fade level times the volume
	/// of its type, and it is silent while its type is muted.
	/// </summary>
	public class CoreAudioSource : ICoreAudioSource {
		readonly AudioManager audio;
		readonly AudioSource source;
		readonly ICoroutineHost host;
		float level = 1f;
		IEnumerator fading;

		internal CoreAudioSource (AudioManager audio, AudioSource source, AudioType type, ICoroutineHost host) {
			this.audio = audio;
			this.source = source;
			this.host = host;
			Type = type;
			Apply ();
		}

		public AudioType Type { get; private set; }
		public AudioClip clip { get { return source.clip; } }
		public bool IsPaused { get; private set; }
		public float Pitch { set { source.pitch = value; } }

		public void Play () {
			fading = null;
			level = 1f;
			IsPaused = false;
			Apply ();
			source.Play ();
		}

		public void Stop () {
			fading = null;
			IsPaused = false;
			source.Stop ();
		}

		public void Pause () {
			if (source.isPlaying) {
				IsPaused = true;
				source.Pause ();
			}
		}

		public void Resume () {
			if (IsPaused) {
				IsPaused = false;
				source.UnPause ();
			}
		}

		public void FadeOut (float seconds) {
			FadeTo (0f, seconds, Stop);
		}

		/// <summary>
		/// Starts the sound silent and turns it up over the seconds.
		/// </summary>
		internal void FadeIn (float seconds) {
			Play ();
			level = 0f;
			FadeTo (1f, seconds, null);
		}

		/// <summary>
		/// Takes on the current volume and mute of its type.
		/// </summary>
		internal void Apply () {
			source.volume = level * audio.GetVolume (Type);
			source.mute = audio.IsMuted (Type);
		}

		/// <summary>
		/// A later Play, Stop or fade ends this fade where it stands.
		/// </summary>
		void FadeTo (float target, float seconds, Action done) {
			fading = Fade (target, seconds, done);
			host.StartCoroutine (fading);
		}

		IEnumerator Fade (float target, float seconds, Action done) {
			IEnumerator self = fading;
			float from = level;
			for (float time = 0f; time < seconds && fading == self; time += Time.unscaledDeltaTime) {
				level = Mathf.Lerp (from, target, time / seconds);
				Apply ();
				yield return null;
			}
			if (fading != self) {
				yield break;
			}
			fading = null;
			level = target;
			Apply ();
			if (done != null) {
				done ();
			}
		}
	}
}
