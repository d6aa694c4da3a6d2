/*
 * Simulates a banner advert for tests. Show reports success or failure after a short random
 * real-time delay. When test config is present, the configured result decides the outcome;
 * otherwise the show always succeeds. Hide clears the state at once. Initialize must run first for
 * the configured path to apply.
 */
using System;
using Valtanix.Plugins.Adverts;
using Valtanix.TestModules.Plugins.Utilities;
using Valtanix.TestModules.Plugins.TestConfig;


namespace Valtanix.TestModules.Plugins.Adverts
{
	[System.Serializable]
	public class BannerConfig
	{
		public ActionResult showBannerResult;
	}

	public class Banner : IBanner
	{
		/// <summary>
		/// Null until Initialize finds a testPlugins container; while it is null, Show takes the
		/// always-succeed path.
		/// </summary>
		private PluginsConfigNode configNode;

		public string ShownVariant { get; private set; }

		public bool IsShown { get; private set; }

		#region IBanner implementation
		/// <summary>
		/// Replaced on every Show. The delayed callback reads this field when it fires, so a second
		/// Show before then makes both callbacks run the newer event.
		/// </summary>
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

		public event Action<string> BannerShowSuccess;
		public event Action<string> BannerShowFail;

		public void Show (string variant = null, BannerPlacement bannerPlacement = BannerPlacement.BottomCenter)
		{
			Log.InfoFormat ("Banner Show {0} @ {1}", variant, bannerPlacement);

			if (configNode != null) {
				showEvent = new TestEvent () {
					SuccessAction = () => {
						ShownVariant = variant;
						IsShown = true;
						if (BannerShowSuccess != null) {
							BannerShowSuccess (variant);
						}
					},
					FailAction = () => {
						ShownVariant = null;
						IsShown = false;
						if (BannerShowFail != null) {
							BannerShowFail (variant);
						}
					},
				};
				Utils.InvokeAfterRealtimeRandom (() => {
					showEvent.PerformAction (configNode.ads.banner.showBannerResult);
				}, 0.2f, 0.5f);
			} else {
				Utils.InvokeAfterRealtimeRandom (() => {
					ShownVariant = variant;
					IsShown = true;
	
					if (BannerShowSuccess != null) {
						BannerShowSuccess (variant);
					}
				}, 0.2f, 0.5f);
			}
		}

		public event Action BannerHide;
		/// <summary>
		/// Takes effect immediately and raises BannerHide even when no banner was shown.
		/// </summary>
		public void Hide ()
		{
			Log.InfoFormat ("Banner Hide. Shown variant is '{0}'", ShownVariant);

			ShownVariant = null;
			IsShown = false;

			if (BannerHide != null) {
				BannerHide ();
			}
		}
		#endregion
	}
}
