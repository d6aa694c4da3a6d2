using System;

namespace Valtanix.Plugins.Adverts {
	public enum BannerPlacement {
		BottomCenter
	}

	/// <summary>
	/// A banner advert kept on screen until hidden.
	/// </summary>
	public interface IBanner : IPluginModule {
		string ShownVariant { get; }
		bool IsShown { get; }

		event Action<string> BannerShowSuccess;
		event Action<string> BannerShowFail;
		event Action BannerHide;

		void Show (string variant = null, BannerPlacement bannerPlacement = BannerPlacement.BottomCenter);
		void Hide ();
	}
}
