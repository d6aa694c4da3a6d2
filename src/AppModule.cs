using UnityEngine;
using System;
using Valtanix;
using Valtanix.UI;
using Valtanix.Core;
using Valtanix.Advertisements;
using ZENVINIA;
using WildCards;

/// <summary>
/// Publicly available A class that contains common methods for the entire project
/// </summary>
public class AppModule : ICoreModule {
	public static System.Action OnHideGameHUD;

	public static int lastMode = 1;

	public static readonly string GameOverWindowName = "GameOverWindow";
	public static readonly string GameOverPopUpName = "GameOverPopUp";
	public static readonly string CheeseWindowName = "CheeseWindow";
	public static readonly string PopupWindowName = "PopupWindow";
	public static readonly string CurrencyHUDName = "CurrencyHUD";
	public static readonly string OverModalsHUDName = "OverModalsHUD";
	public static readonly string NoAdsName = "no_ads";
	public static readonly string PickACardHUDName = "PickACardHUD";
	public static readonly string BackgroundHUDName = "BackgroundHUD";
	public static readonly string DailyBonusWindowName = "DailyBonusWindow";

	public const string InitStateName = "init";
	public const string MenuStateName = "menu";
	public const string GameStateName = "game";
	public const string GameOverSubStateName = "gameoversub";
	public const string ActivitySubStateName = "activity";
	public const string BackgroundHUDPath = "UIGame/BackgroundHUD";

	/// <summary>
	/// Hides the game HUD. To return the game hud use /ShowGameHUD
	/// </summary>
	public static void HideGameHUD() {
		// Listeners run after the hide call.
		Core.UI.HideWindow("StandardGameHUD");
        if(OnHideGameHUD != null)
            OnHideGameHUD();
	}

	/// <summary>
	/// Shows the game HUD
	/// </summary>
	public static void ShowGameHUD(bool offerCards = true) {
		Core.UI.ShowWindow("StandardGameHUD");
		// The wildcard selector is offered only when requested.
		if (offerCards) WildCardsHandler.instance.TryShowInGameSelector();
	}

	public string DefaultCurrency = "coins";
	public const int maxPowerUpsForVideo = 1;

	/// <summary>
	/// Represents the ad variant of the video.
	/// </summary>
	public const string VideoVariant = "VideoForCurrency";

	private IWindow touchLockWindow;

	/// <summary>
	/// Initializes the module. Subscribes the app to state events. It's executed once after the start-up.
	/// </summary>
	public void Initialize() {

		// The adverts config is read once from the "advertisements" container. Ads are raised and
		// the banner hidden only when the no-ads item is owned and restrictions are still
		// unlocked, so later calls change nothing.
		Action disableAdsAciton = () => {
			if (advertsConfig == null) {
				Valtanix.Data.Container advertContainer = Core.Config.GetContainer("advertisements");
				advertsConfig = advertContainer.Deserialize<AdvertsConfig>();
			}


			if (advertsConfig != null && Core.Store.IsItemPurchased(advertsConfig.noAdsStoreItem) && Core.Adverts.DisplayRestrictions.IsUnlocked) {
				Core.Adverts.DisplayRestrictions.Raise();
				Core.Plugins.Ads.Banner.Hide();
			}
		};

		// Checked on every state change and after every banner shown, so a banner appearing after
		// purchase is hidden again.
		Core.States.ActiveStateChanged += (Valtanix.States.State previousActiveState, Valtanix.States.State currentActiveState) => {
			if (disableAdsAciton != null) {
				disableAdsAciton();
			}
		};

		Core.Plugins.Ads.Banner.BannerShowSuccess += (obj) => {
			if (disableAdsAciton != null) {
				disableAdsAciton();
			}
		};

		// Music pauses while a video ad shows and resumes on cancel, failure or success.
		Core.Plugins.Ads.Video.ShowingStart += (str) => SoundsManager.Ins.PauseMusic();

		Core.Plugins.Ads.Video.ShowingCancel += (str) => SoundsManager.Ins.ResumeMusic();

		Core.Plugins.Ads.Video.ShowingFail += (str) => SoundsManager.Ins.ResumeMusic();

		Core.Plugins.Ads.Video.ShowingSuccess += (str) => SoundsManager.Ins.ResumeMusic();

		Betting.soundRequested += Betting_soundRequested;
		
	}

	/// <summary>
	/// Has nothing to do in the moduleDeinitialzes this instance.
	/// </summary>
	public void Deinitialize() {
	}

	void Betting_soundRequested(SoundEffect obj) {
		// Only these two effects have sounds; others are ignored.
		switch (obj) {
			case SoundEffect.Button:
				Core.Audio.Play("Button");
				break;
			case SoundEffect.BoardMoving:
				Core.Audio.Play("BoardMoving");
				break;
		}
	}

	public AdvertsConfig advertsConfig;

	/// <summary>
	/// Determines whether this instance is video available.
	/// </summary>
	/// <returns><c>true</c> if this instance is video available; otherwise, <c>false</c>.</returns>
	public static bool IsVideoAvailable() {
		// Unlike TryShowWideoAd, this also reports false while the config says the app is in
		// review.
		return Core.Adverts.Videos.IsAvailable(VideoVariant) && !Core.Plugins.Config.IsInReview();
	}

	/// <summary>
	/// Tries the show wideo ad.
	/// </summary>
	/// <returns><c>true</c>, if show wideo ad was tryed, <c>false</c> otherwise.</returns>
	public static bool TryShowWideoAd() {
		if (Core.Adverts.Videos.IsAvailable(VideoVariant)) {
			Core.Adverts.Videos.Show(VideoVariant);
			return true;
		} else {
			//show message
			ShowMessageDialog("Video", "VideoIsNotAvailable");
			return false;
		}
	}

	public static void ShowMessageDialog(string titleContentKey, string textContentKey) {
		// A message dialog with a single "ok" button.
		Valtanix.UI.DefinedWindows.MessageDialogContent messageContent = new Valtanix.UI.DefinedWindows.MessageDialogContent() {
			titleContent = new LabelContent(titleContentKey),
			textContent = new LabelContent(textContentKey),
			buttonsContent = new LabelContent[]{new LabelContent("ok")}
		};

		Core.UI.DefinedWindows.MessageDialog.Show(messageContent, null);
	}

	public static void ShowToast(string textKey, object arg0 = null)
	{
		string message = string.Empty;

		// A missing or empty key gives an empty toast. arg0 fills placeholders only when given,
		// e.g. "{0} coins" with 5 gives "5 coins".
		if(!string.IsNullOrEmpty(Core.Locale.GetString(textKey)))
		{
			message = Core.Locale.GetString(textKey);
			if(arg0 != null)
			{
				message = string.Format(message, arg0);
			}
		}
		
		// show toast
		EtceteraAndroid.showToast(message, true);
	}

	public static bool isInternetConnection()
	{
		// Only reachability of a network is checked, not whether a request would succeed.
		bool internetConnection = !(Application.internetReachability == NetworkReachability.NotReachable);
		return internetConnection;
	}
}
