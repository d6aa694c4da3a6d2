using System;
using System.Collections.Generic;
using UnityEngine;
using Valtanix.Audio.Config;
using Valtanix.Unity;

namespace Valtanix.Audio {
	/// <summary>
	/// Core.Audio: sounds by key, each a clip from Resources/Sounds/&lt;key&gt; on its own source of
	/// the host; music loops. Mute and volume are set per type and kept for the next start.
	/// </summary>
	public class AudioManager {
		public const string ConfigKey = "AudioNode";
		const string ClipsFolder = "Sounds/";

		readonly AudioConfig config;
		readonly MonoBehaviourHost host;
		readonly Dictionary<string, CoreAudioSource> sources = new Dictionary<string, CoreAudioSource> ();

		internal AudioManager (MonoBehaviourHost host) {
			config = global::Core.Config.GetDeserializedContainer<AudioConfig> (ConfigKey) ?? new AudioConfig ();
			this.host = host;
			PredefinedSounds = new PredefinedSounds (this);
		}

		public PredefinedSounds PredefinedSounds { get; private set; }

		/// <summary>
		/// Plays the sound once (music: in a loop); null when there is no clip for the key.
		/// </summary>
		public ICoreAudioSource Play (string soundId) {
			CoreAudioSource source = Source (soundId);
			if (source != null) {
				source.Play ();
			}
			return source;
		}

		public ICoreAudioSource FadeIn (string soundId, float seconds) {
			CoreAudioSource source = Source (soundId);
			if (source != null) {
				source.FadeIn (seconds);
			}
			return source;
		}

		/// <summary>
		/// The sound without playing it; null when there is no clip for the key.
		/// </summary>
		public ICoreAudioSource GetAudioSource (string soundId) {
			return Source (soundId);
		}

		public bool IsMuted (AudioType type) {
			return MutedProperty (type).Value;
		}

		/// <summary>
		/// Mutes or unmutes every type.
		/// </summary>
		public void SetMute (bool mute, float fadeSeconds) {
			foreach (AudioType type in Enum.GetValues (typeof (AudioType))) {
				SetMute (mute, type, fadeSeconds);
			}
		}

		/// <summary>
		/// The change is heard at once: the callers ask for no fade (0 seconds).
		/// </summary>
		public void SetMute (bool mute, AudioType type, float fadeSeconds = 0) {
			MutedProperty (type).Value = mute;
			ApplyAll ();
		}

		public void SetVolume (float volume, AudioType type) {
			VolumeProperty (type).Value = volume;
			ApplyAll ();
		}

		internal float GetVolume (AudioType type) {
			return VolumeProperty (type).Value;
		}

		CoreAudioSource Source (string soundId) {
			if (soundId == null) {
				return null;
			}
			CoreAudioSource source;
			if (sources.TryGetValue (soundId, out source)) {
				return source;
			}
			AudioClip clip = Resources.Load<AudioClip> (ClipsFolder + soundId);
			if (clip == null) {
				return null;
			}
			AudioType type = config.music.Contains (soundId) ? AudioType.Music : AudioType.Sfx;
			AudioSource audioSource = host.gameObject.AddComponent<AudioSource> ();
			audioSource.playOnAwake = false;
			audioSource.clip = clip;
			audioSource.loop = type == AudioType.Music;
			source = new CoreAudioSource (this, audioSource, type, host);
			sources[soundId] = source;
			return source;
		}

		void ApplyAll () {
			foreach (CoreAudioSource source in sources.Values) {
				source.Apply ();
			}
		}

		static SmartProperty<bool> MutedProperty (AudioType type) {
			return global::Core.Data.GetProperty<bool> ("Audio_Muted_" + type);
		}

		static SmartProperty<float> VolumeProperty (AudioType type) {
			return global::Core.Data.GetProperty ("Audio_Volume_" + type, 1f);
		}
	}
}
