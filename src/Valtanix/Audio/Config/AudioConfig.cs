using System;
using System.Collections.Generic;

namespace Valtanix.Audio.Config {
	/// <summary>
	/// The audio settings (container "AudioNode"): which sound keys are music. Every other key
	/// is a sound effect.
	/// </summary>
	[Serializable]
	public class AudioConfig {
		public List<string> music = new List<string> ();
	}
}
