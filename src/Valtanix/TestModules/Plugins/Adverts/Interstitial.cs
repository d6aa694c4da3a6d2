/*
 * Simulates an interstitial advert for tests. Show raises InterstitialWillShow at once. After a
 * random real-time delay, it either records the variant and raises InterstitialHide, or clears the
 * variant and raises InterstitialShowFail, depending on the configured result. Without config it
 * always takes the first path. Initialize must run first for config to apply.
 */
using System;
using Valtanix.Plugins.Adverts;
using Valtanix.TestModules.Plugins.Utilities;
using Valtanix.TestModules.Plugins.TestConfig;

namespace Valtanix.TestModules.Plugins.Adverts
{
	public class Interstitial : IInterstitial
	{
		PluginsConfigNode configNode; 

		public string ShownVariant { get; private set; }

		public bool IsShown { get; private set; }

		#region IInterstitial implementation
		/// <summary>
		/// Set by every Show before the outcome is known, so Hide reports the latest requested
		/// variant even when that show failed.
		/// </summary>
		private string lastShownVariant;
		TestEvent showEvent;
		public void Initialize ()
		{
			Data.Container containerTestPlugins = Core.Config.GetContainer("testPlugins");
			if (containerTestPlugins != null) {
				configNode = containerTestPlugins.Deserialize<PluginsConfigNode> ();
			}
		}

		public void Deinitialize ()
		{
		}

		public event Action<string> InterstitialWillShow;
	
		public event Action<string> InterstitialShowFail;

		public void Show (string variant = null)
		{
			lastShownVariant = variant;

			if (InterstitialWillShow != null) {
				InterstitialWillShow (variant);
			}

			if (configNode != null) {
								
				showEvent = new TestEvent () {
					SuccessAction = () => {
						ShownVariant = variant;
						IsShown = true;
						if (InterstitialHide != null) {
							InterstitialHide (variant);
						}
					},
					FailAction = () => {
						ShownVariant = null;
						IsShown = false;
						if (InterstitialShowFail != null) {
							InterstitialShowFail (variant);
						}
					},
								};
				Utils.InvokeAfterRealtimeRandom (() => {
					showEvent.PerformAction (configNode.ads.interstitial.showInterstitialResult);
				}, 0.2f, 0.5f);
									
			}else {			
				// Without config the delay range is 0.2 to 0.8, wider than the 0.2 to 0.5 used
				// with config.
				Utils.InvokeAfterRealtimeRandom (() => {
					ShownVariant = variant;
					IsShown = true;
	
					if (InterstitialHide != null) {
						InterstitialHide (variant);
					}
				}, 0.2f, 0.8f);
			}
		}

		/// <summary>
		/// No caching is simulated; this behaves exactly like Show.
		/// </summary>
		public void ShowCached (string variant = null)
		{
			Show (variant);
		}

		public event Action<string> InterstitialHide;

		public void ShowMoreGames ()
		{
			Log.Info ("Show More Games");
		}

		public bool IsMoreGamesAvailable()
		{
			if (configNode != null) {
				return configNode.ads.interstitial.isMoreGamesAvailable;
			} else {
				return true;
			}
		}

		/// <summary>
		/// Raises InterstitialHide without changing ShownVariant or IsShown.
		/// </summary>
		public void Hide ()
		{
			if (InterstitialHide != null) {
				InterstitialHide (lastShownVariant);
			}
		}

		public void Cache (string variant)
		{
			Log.InfoFormat ("Cache interstitial {0}", variant);
		}
		#endregion
	}
}
