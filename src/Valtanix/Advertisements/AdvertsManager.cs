using Valtanix.Plugins.Adverts;
using Valtanix.Unity;

namespace Valtanix.Advertisements {
	/// <summary>
	/// Core.Adverts: when and which adverts of the ad plugin (Core.Plugins.Ads) are shown.
	/// </summary>
	public class AdvertsManager {
		internal AdvertsManager (IAds ads, ICoroutineHost host) {
			DisplayRestrictions = new Semaphore ();
			Videos = new VideoAdverts (ads.Video);
			Banners = new BannerAdverts (ads.Banner, DisplayRestrictions, host);
		}

		/// <summary>
		/// While locked, no banner is shown (raised once the adverts were bought off).
		/// </summary>
		public Semaphore DisplayRestrictions { get; private set; }

		/// <summary>
		/// Rewarded videos, which the player asks for; the restrictions leave them be.
		/// </summary>
		public VideoAdverts Videos { get; private set; }
		public BannerAdverts Banners { get; private set; }
	}
}
