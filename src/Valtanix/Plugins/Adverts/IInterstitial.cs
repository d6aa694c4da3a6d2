/*
 * A full-screen advert that can be shown now or from the cache by variant, cached ahead of time,
 * and reported on through events.
 */
using System;

namespace Valtanix.Plugins.Adverts {
	/// <summary>
	/// A full-screen advert between screens.
	/// </summary>
	public interface IInterstitial : IPluginModule {
		string ShownVariant { get; }
		bool IsShown { get; }

		event Action<string> InterstitialWillShow;
		event Action<string> InterstitialShowFail;
		event Action<string> InterstitialHide;

		void Show (string variant = null);
		void ShowCached (string variant = null);
		void ShowMoreGames ();
		bool IsMoreGamesAvailable ();
		void Hide ();
		/// <summary>
		/// Caching needs a variant, while Show's variant is optional.
		/// </summary>
		void Cache (string variant);
	}
}
