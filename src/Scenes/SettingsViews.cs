using System.Collections.Generic;
using UnityEngine;
using Image = UnityEngine.UI.Image;
using ScrollRect = UnityEngine.UI.ScrollRect;
using Valtanix.UI;

/// <summary>
/// The views of the menus around the game: settings, language, privacy, rate-me and the top HUDs.
/// </summary>
public static class SettingsViews
{
	/// <summary>
	/// Builds the menu windows under the menu scene's canvas, with the profile that the currency
	/// bar's profile button opens.
	/// </summary>
	public static void BuildMenu(Transform canvas)
	{
		Settings(canvas);
		Languages(canvas);
		Privacy(canvas);
		RateMe(canvas);
		Top(canvas);
		Currencies(canvas);
		FreeCoins(canvas);
		Back(canvas);
		View.Fill(View.Window<ZENVINIA.PlayerProfileWindowControl>(canvas, "PlayerProfileWindow"));
	}

	/// <summary>
	/// The back button over the menus and the shops.
	/// </summary>
	internal static void Back(Transform canvas)
	{
		var back = View.Window<BackHud>(canvas, BackHud.windowKey);
		back.hudLayer = HudWindow.HudLayer.OverModal;
		View.Button<Button>(back.transform, "Back", back, "BackButton");
	}

	/// <summary>
	/// GUtility's achievements: those that the code grants by id (the Facebook login, 50 and 250
	/// games played).
	/// </summary>
	public static List<Achievement> Achievements()
	{
		var achievements = new List<Achievement>();
		foreach (var id in new[] { "Achi_Social_Facebook", "Achi_Gameplay_Talent", "Achi_Gameplay_HexMaster" })
		{
			achievements.Add(new Achievement(0, id, 0, id, string.Empty, string.Empty) { AType = AchievementType.Other });
		}
		return achievements;
	}

	/// <summary>
	/// The settings rows, one per child of the content, which SetContentSize counts.
	/// </summary>
	static void Settings(Transform canvas)
	{
		var window = View.Window<SettingsWindow>(canvas, "SettingsWindow");
		window.scrollRect = View.Add<ScrollRect>(window.transform, "Scroll");
		window.content = View.Add<RectTransform>(window.scrollRect.transform, "Content");
		window.scrollRect.content = window.content;
		window.container = window.content;
		Transform rows = window.container;

		var sound = Row(rows, "Sound", window, "ToggleSound");
		window.soundOn = Icon(sound, "On");
		window.soundOff = Icon(sound, "Off");
		var music = Row(rows, "Music", window, "ToggleMusic");
		window.musicOn = Icon(music, "On");
		window.musicOff = Icon(music, "Off");
		Row(rows, "Language", window, "ShowLanguageSelection");
		var facebook = Row(rows, "Facebook", window, "FacebookButton");
		window.facebookOn = Icon(facebook, "On");
		window.facebookOff = Icon(facebook, "Off");
		window.FBBribe = Icon(facebook, "Reward");
		window.FBBribeText = View.Label(window.FBBribe.transform, "Amount");
		var twitter = Row(rows, "Twitter", window, "TwitterButton");
		window.TBribe = Icon(twitter, "Reward");
		window.TBribeText = View.Label(window.TBribe.transform, "Amount");
		window.gameCenterButton = Row(rows, "GameServices", window, "GameCenterButton");
		window.gameCenterOn = Icon(window.gameCenterButton, "On");
		window.gameCenterOff = Icon(window.gameCenterButton, "Off");
		window.achievementButton = Row(rows, "Achievements", window, "ShowAchievements");
		window.ranksButton = Row(rows, "Leaderboards", window, "ShowLeaderboards");
		Row(rows, "RateUs", window, "RateUsButton");
		Row(rows, "Share", window, "SharingButton");
		Row(rows, "RestorePurchases", window, "RestorePurchases");
		window.noAdsDimmer = Icon(Row(rows, "NoAds", window, "NoAdsButton"), "Dimmer");
		Row(rows, "Tutorial", window, "TutorialButton");
		window.tutorialMultiplayerButton = Row(rows, "TutorialMultiplayer", window, "TutorialMultiplayerButton");
		window.resetMultiplayerButton = Row(rows, "ResetMultiplayer", window, "ResetTutorialCardsButton");
		Row(rows, "About", window, "AboutButton");
		window.choosedFlag = View.Add<Image>(Row(rows, "Flag", window, "ChangeFlag").transform, "Flag").gameObject;
		window.reedemButton = Row(rows, "Redeem", window, "RedeemButton");
		window.showAdmobMediationTestSuiteButton = Row(rows, "MediationTestSuite", window, "ShowAdmobMediationTestSuite");
		// The remote switches show these two; the list is measured before the test suite's switch is read.
		window.reedemButton.SetActive(false);
		window.showAdmobMediationTestSuiteButton.SetActive(false);
	}

	/// <summary>
	/// One button per language, named as ToSystemLang names it; its own object is the click's
	/// argument, and its tick shows the active language.
	/// </summary>
	static void Languages(Transform canvas)
	{
		var window = View.Window<LanguageSelectionWindow>(canvas, "LanguageSelectionWindow");
		foreach (var name in new[] { "English", "Spanish", "Portuguese", "German", "French", "Italian", "Polish", "Dutch", "Russian", "Japanese", "Korean", "ChineseTraditional", "ChineseSimplified", "Arabic", "Indonesian", "Thai" })
		{
			var button = View.Button<Button>(window.transform, name);
			button.onClick.AddPersistentListener(window, "ChangeLanguage", button.gameObject);
			var entry = button.gameObject.AddComponent<ActiveLanguage>();
			entry.languageID = button.gameObject;
			entry.tick = Icon(button.gameObject, "Tick");
		}
	}

	static void Privacy(Transform canvas)
	{
		var window = View.Window<PrivacyPolicyWindow>(canvas, "PrivacyPolicyWindow");
		View.Button<Button>(window.transform, "PrivacyPolicy", window, "PrivacyPolicyButton");
		View.Button<Button>(window.transform, "TermsOfService", window, "TermsOfServiceButton");
		View.Button<Button>(window.transform, "AdChoices", window, "AdChoicesButton");
		View.Button<Button>(window.transform, "DataManagement", window, "DataManagementButton");
	}

	static void RateMe(Transform canvas)
	{
		var window = View.Fill(View.Window<RateMePopup>(canvas, "RateMePopup"));
		View.Button<Button>(window.transform, "Yes", window, "YesButton");
		View.Button<Button>(window.transform, "No", window, "NoButton");
	}

	static void Top(Transform canvas)
	{
		var hud = View.Window<TopHud>(canvas, "TopHud");
		View.Button<Button>(hud.transform, "Settings", hud, "SettingsButton");
		View.Button<Button>(hud.transform, "AchievementsButton", hud, "GameCenterButton");
		View.Button<Button>(hud.transform, "CardsStore", hud, "CardsStoreButton");
		hud.messageButton = View.Button<Button>(hud.transform, "Mail").gameObject;
		hud.messageButtonImg = hud.messageButton.AddComponent<Image>();
		hud.exlamationMarkImg = View.Add<Image>(hud.messageButton.transform, "ExclamationMark");
		hud.animationRotation = new Vector3(0f, 0f, 10f);
		hud.rotationDuration = 1f;
		hud.delayBetweenRotations = 2f;
		hud.animationEase = Ease.Linear;
	}

	/// <summary>
	/// The menu's currency bar: coins and gems with their shop buttons, the cards button with its
	/// count, and the profile button; the shops show it over themselves.
	/// </summary>
	internal static void Currencies(Transform canvas)
	{
		var hud = View.Window<ExtendedCurrencyHUD>(canvas, "ExtendedCurrencyHUD");
		hud.hudLayer = HudWindow.HudLayer.OverModal;
		var coins = View.Button<Button>(hud.transform, "Coins", hud, "ShowCoinsShop");
		hud.coinsIcon = View.Add<Image>(coins.transform, "Icon");
		Currency(coins.transform, "coins");
		var gems = View.Button<Button>(hud.transform, "Gems", hud, "ShowGemsShop");
		hud.gemsIcon = View.Add<Image>(gems.transform, "Icon");
		Currency(gems.transform, "gems");
		var cards = View.Button<Button>(hud.transform, "Cards", hud, "CardsStoreButton");
		hud.cardButtonObj = cards.gameObject;
		hud.cardsCountLabel = View.Label(cards.transform, "Count");
		hud.cardsAnimation = cards.gameObject.AddComponent<SmoothShake>();
		hud.cardsAnimation.animateOnEnable = false;
		View.Button<Button>(hud.transform, "Profile", hud, "ShowPersonalizationWindow");
	}

	/// <summary>
	/// The free coins button: the claim face or the countdown face.
	/// </summary>
	static void FreeCoins(Transform canvas)
	{
		var hud = View.Window<FreeCoinsHUD>(canvas, "FreeCoinsHUD");
		hud.freeCoins = new GameObject("FreeCoins");
		hud.freeCoins.transform.SetParent(hud.transform, false);
		hud.freeCoinsAvailable = View.Button<Button>(hud.freeCoins.transform, "Claim", hud, "ClaimFreeCoins").gameObject;
		hud.freeCoinsWaiting = Icon(hud.freeCoins, "Waiting");
		// The countdown is the label's parameter: its format shows the time alone.
		hud.freeCoinsWaitingLabel = View.Label(hud.freeCoinsWaiting.transform, "Time", "{0}");
	}

	static void Currency(Transform parent, string currencyId)
	{
		var label = View.Add<CurrencyLabel>(parent, "Count");
		label.currencyId = currencyId;
		label.coinsText = label.gameObject.AddComponent<Label>();
	}

	static GameObject Row(Transform rows, string name, Object window, string method)
	{
		return View.Button<Button>(rows, name, window, method).gameObject;
	}

	static GameObject Icon(GameObject parent, string name)
	{
		var icon = new GameObject(name);
		icon.transform.SetParent(parent.transform, false);
		return icon;
	}
}
