using System;

namespace Valtanix.Plugins.Social {
	/// <summary>
	/// Asks the player to rate the game in the app store.
	/// </summary>
	public interface IRating : IPluginModule {
		bool IsAvailable ();
		void ShowRatePopup (Action<bool> callback = null);
		void OpenRatePage (Action<bool> callback = null);

		event Action RatingPageOpened;
		event Action RatingPopupOpened;
		event Action RatingSuccess;
		event Action RatingFail;
	}
}
