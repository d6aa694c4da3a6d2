namespace Valtanix.Plugins.Adverts {
	/// <summary>
	/// The advert formats of the ad network.
	/// </summary>
	public interface IAds : IPluginModule {
		IBanner Banner { get; }
		IInterstitial Interstitial { get; }
		IVideo Video { get; }
		IInteractiveIcons InteractiveIcons { get; }

		bool IsBackgroundAdActive { get; set; }

		/// <summary>
		/// Tells the network that an in-app purchase removed the adverts.
		/// </summary>
		void BlockAdsAfterInapp ();
	}
}
