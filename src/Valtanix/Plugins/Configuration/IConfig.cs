using System;

namespace Valtanix.Plugins.Configuration {
	/// <summary>
	/// Remote parameters of the game, as text by key.
	/// </summary>
	public interface IConfig : IPluginModule {
		/// <summary>
		/// Whether the build is being reviewed by the app store.
		/// </summary>
		bool IsInReview ();

		/// <summary>
		/// The parameter's value, or defaultValue when there is none.
		/// </summary>
		string GetParameter (string key, string defaultValue = "");

		event Action NewConfigDownloaded;
	}
}
