/*
 * Combines the four test advert fakes behind one IAds object and forwards each lifecycle call to
 * all four in a fixed order. AdsConfig holds one serializable settings object per advert type.
 */
using Valtanix.Plugins.Adverts;

namespace Valtanix.TestModules.Plugins.Adverts
{
	[System.Serializable]
	public class AdsConfig 
	{
		public BannerConfig banner = new BannerConfig ();
		public InterstitialConfig interstitial = new InterstitialConfig ();
		public InteractiveIconsConfig interactiveIcons = new InteractiveIconsConfig ();
		public VideoConfig video = new VideoConfig ();
	}

	public class Ads : IAds
	{
		/// <summary>
		/// Each component is created here, so the properties are never null; their private setters
		/// stop outside code from replacing them.
		/// </summary>
		public Ads ()
		{
			Banner = new Banner ();
			Interstitial = new Interstitial ();
			Video = new Video ();
			InteractiveIcons = new InteractiveIcons ();
		}

		#region IAds implementation

		public IBanner Banner { get; private set; }

		public IInterstitial Interstitial { get; private set; }

		public IVideo Video { get; private set; }

		public IInteractiveIcons InteractiveIcons { get; private set; }

		/// <summary>
		/// Call this before showing ads, because Banner, Interstitial and InteractiveIcons load
		/// their test config here.
		/// </summary>
		public void Initialize ()
		{
			Banner.Initialize ();
			Interstitial.Initialize ();
			Video.Initialize ();
			InteractiveIcons.Initialize ();
		}

		public void Deinitialize ()
		{
			Banner.Deinitialize ();
			Interstitial.Deinitialize ();
			Video.Deinitialize ();
			InteractiveIcons.Deinitialize ();
		}
		public bool IsBackgroundAdActive { get; set; }
		/// <summary>
		/// Only logs the call.
		/// </summary>
		public void BlockAdsAfterInapp ()
		{
			Log.Info ("BlockAdsAfterInapp");
		}
		#endregion
	}
}
