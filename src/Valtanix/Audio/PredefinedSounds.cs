/*
 * Each read of ButtonClick asks the audio manager afresh for the source under the Button key.
 */
namespace Valtanix.Audio {
	/// <summary>
	/// The framework's own sounds.
	/// </summary>
	public class PredefinedSounds {
		public const string ButtonClickKey = "Button";

		readonly AudioManager audio;

		internal PredefinedSounds (AudioManager audio) {
			this.audio = audio;
		}

		public ICoreAudioSource ButtonClick { get { return audio.GetAudioSource (ButtonClickKey); } }
	}
}
