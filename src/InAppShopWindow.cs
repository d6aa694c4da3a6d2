/*
 * Runs the in-app purchase modal, with a coins tab and a gems tab chosen by the static state;
 * callers set that state before Show or change it through ChangeState. Each opening logs display
 * events for the tab's packs, subscribes to pause, purchase and store-initialization events, shows
 * the extended currency HUD and hides the plain currency HUD where needed, and OnWillHide undoes
 * each of these. Price buttons stay hidden until the store has finished initializing. Purchases
 * and rewarded videos start a reward animation toward the HUD's coin or gem icon, briefly block
 * HUD input, and may flag a popup drop that runs when the window hides.
 */
using UnityEngine;
using Valtanix;
using Valtanix.UI;
using Valtanix.Store;
using Valtaro;
using UnityEngine.UI;
using Valtanix.Plugins;
using ZENVINIA;
using ElriLio;
using Random = UnityEngine.Random;
using WildCards;

public class InAppShopWindow : ModalWindow
{
    #region Structs
    [System.Serializable]
    public struct CurrencyPanel
    {
        public GameObject mainObject;
        public GameObject selection;
        /// <summary>
        /// Dimmer objects for this panel's purchase items, switched off by RefreshPriceButtons.
        /// </summary>
        public GameObject[] inappsDimmer;
        /// <summary>
        /// Price buttons stay inactive until the store has initialized; see RefreshPriceButtons.
        /// </summary>
        public GameObject[] priceButtons;

        /// <summary>
        /// Toggles the panel root and its selection object together; ShowCurrentPanel keeps one
        /// panel active and the other inactive.
        /// </summary>
        public void SetActive(bool active)
        {
            mainObject.SetActive(active);
            selection.SetActive(active);
        }
    }
    #endregion

    #region Enums
    public enum eInAppShopState
    {
        Coins,
        Gems
    }
    #endregion
    #region static fields

    /// <summary>
    /// Invoked when prices should be refreshed: after store initialization, on resume, and on a tab
    /// change.
    /// </summary>
    public static System.Action RefreshInApps = null;
    /// <summary>
    /// Static, so the tab that ExtendedCurrencyHUD sets before Show is the one ShowCurrentPanel
    /// displays.
    /// </summary>
    public static eInAppShopState state;

    #endregion

    #region normal fields
    public Label WatchVideoValue;
    public GameObject videoButton;
    public Image videoDimmer;
    public Image noAdsDimmer;

    private IWindow currencyHud;

    private GameState lastState;
    /// <summary>
    /// Set by a successful purchase or video when the popup's drop-in-shop condition holds;
    /// OnWillHide then drops the popup.
    /// </summary>
    private bool dropPopupWindow = false;
    /// <summary>
    /// True only when OnShown had to show ExtendedCurrencyHUD itself, so OnWillHide hides it again;
    /// a HUD that was already visible is left alone.
    /// </summary>
    private bool extendedCurrencyHudWasShown;
    /// <summary>
    /// True when OnShown hid CurrencyHud, so OnWillHide shows it again.
    /// </summary>
    private bool currencyHudWasVisible;

    public CurrencyPanel coinsPanel;
    public CurrencyPanel gemsPanel;

    public RewardAnimation rewardAnimation;
    public Image coinsHeaderImg;
    public Image gemsHeaderImg;
    public Image videoButtonImg;
    #endregion

    #region methods

    protected override void OnWillShow()
    {
        base.OnWillShow();
        ShowCurrentPanel();
 
        // Store-related handlers are added here and removed in OnWillHide.
        Core.Plugins.SetGameState(Valtanix.Plugins.GameState.Store);

        if (videoDimmer != null)
        {
            // The video dimmer is on when no video ad is ready or the device has no network.
            videoDimmer.enabled = !AppModule.IsVideoAvailable() || UnityEngine.Application.internetReachability == NetworkReachability.NotReachable;
        }
        if (noAdsDimmer != null)
        {
            // The no-ads dimmer is on once the no-ads item is owned or the Play Services check
            // fails.
            noAdsDimmer.enabled = Core.Store.IsItemPurchased(AppModule.NoAdsName) || !IsPlayServicesAvailable();
        }

        // The label shows the remote config reward, with 200 as the fallback, e.g. "+200";
        // VideoSuccess reads the same parameter for the actual reward.
        WatchVideoValue.SetTextDirectly("+" + Core.Plugins.Config.GetParameter("GAME_REWARD_VIDEO", "200"));

        // These four subscriptions are removed in OnWillHide. Both methods must stay paired, or
        // handlers accumulate over repeated openings.
        Core.MonoBehaviourHost.ApplicationPause += onApplicationPause;
        Core.Store.ItemPurchaseSuccess += itemPurchaseSuccess;
        Core.Store.StoreInitializationSuccess += RefreshPriceButtons;
        Core.Store.ItemPurchaseFail += Core_Store_ItemPurchaseFail;
        dropPopupWindow = false;

        // Runs now in case the store has already initialized; otherwise the
        // StoreInitializationSuccess handler runs it later.
        RefreshPriceButtons();

        // The video button is hidden while the config reports review mode.
        if (Core.Plugins.Config.IsInReview())
        {
            videoButton.SetActive(false);
        }
        else
        {
            videoButton.SetActive(true);
        }

        // Reward animations fly toward the extended HUD's icons, which OnShown makes sure are
        // visible.
        coinsHeaderImg = Core.UI.GetWindow<ExtendedCurrencyHUD>().coinsIcon;
        gemsHeaderImg = Core.UI.GetWindow<ExtendedCurrencyHUD>().gemsIcon;
        // While the card store or wild card board is open, the window under BackHud.windowKey is
        // hidden and "BackHUD" is shown; OnWillHide reverses this under the same check.
        if (Core.UI.GetWindow("cardsStore").IsVisible || Core.UI.GetWindow("WildCardChooseBoard").IsVisible)
            Core.UI.HideWindow(BackHud.windowKey);
        Core.UI.ShowWindow("BackHUD");
    }

    private void Core_Store_ItemPurchaseFail(string itemID)
    {
        Log.Info("Core_Store_ItemPurchaseFail " + itemID);
        // A failed purchase also blocks the HUD buttons, for 0.4 s.
        ExtendedCurrencyHUD.BlockInputs(0.4f);
    }

    protected override void OnShown()
    {
        base.OnShown();

        if (currencyHud == null)
        {
            currencyHud = Core.UI.GetWindow<ExtendedCurrencyHUD>();
        }
        if (currencyHud != null)
        {
            // A HUD that is still hiding counts as not shown, so it is shown again and marked to
            // be hidden on close.
            if (currencyHud.IsVisible && !currencyHud.IsHiding)
            {
                extendedCurrencyHudWasShown = false;
            }
            else
            {
                extendedCurrencyHudWasShown = true;
                currencyHud.Show();
            }
        }

        // CurrencyHud is hidden while the shop is open, and OnWillHide restores it only if it was
        // visible here.
        IWindow currencyHudWindow = Core.UI.GetWindow<CurrencyHud>();
        if (currencyHudWindow.IsVisible && !currencyHudWindow.IsHiding)
        {
            currencyHudWasVisible = true;
            currencyHudWindow.Hide();
        }
        else
            currencyHudWasVisible = false;

        Core.Audio.Play("BoardMoving");
    }

    private void ShowCurrentPanel()
    {
        switch (state)
        {
            case eInAppShopState.Coins:
                coinsPanel.SetActive(true);
                gemsPanel.SetActive(false);
                // Each opening or tab switch logs a Display action for every pack on the tab;
                // RemoveAds is logged only while it has not been purchased.
                ElriLio.GamesPurchase.Purchase(ElriLio.eAnalyticsInapps.MiniCoinsPack, ElriLio.ePurchaseAction.Display);
                ElriLio.GamesPurchase.Purchase(ElriLio.eAnalyticsInapps.SmallCoinsPack, ElriLio.ePurchaseAction.Display);
                ElriLio.GamesPurchase.Purchase(ElriLio.eAnalyticsInapps.MediumCoinsPack, ElriLio.ePurchaseAction.Display);
                ElriLio.GamesPurchase.Purchase(ElriLio.eAnalyticsInapps.BigCoinsPack, ElriLio.ePurchaseAction.Display);
                ElriLio.GamesPurchase.Purchase(ElriLio.eAnalyticsInapps.HugeCoinsPack, ElriLio.ePurchaseAction.Display);
                if(!Core.Store.IsItemPurchased(AppModule.NoAdsName))
                    ElriLio.GamesPurchase.Purchase(ElriLio.eAnalyticsInapps.RemoveAds, ElriLio.ePurchaseAction.Display);
                break;
            case eInAppShopState.Gems:
                coinsPanel.SetActive(false);
                gemsPanel.SetActive(true);
                ElriLio.GamesPurchase.Purchase(ElriLio.eAnalyticsInapps.MiniDiamondsPack, ElriLio.ePurchaseAction.Display);
                ElriLio.GamesPurchase.Purchase(ElriLio.eAnalyticsInapps.SmallDiamondsPack, ElriLio.ePurchaseAction.Display);
                ElriLio.GamesPurchase.Purchase(ElriLio.eAnalyticsInapps.MediumDiamondsPack, ElriLio.ePurchaseAction.Display);
                ElriLio.GamesPurchase.Purchase(ElriLio.eAnalyticsInapps.BigDiamondsPack, ElriLio.ePurchaseAction.Display);
                ElriLio.GamesPurchase.Purchase(ElriLio.eAnalyticsInapps.HugeDiamondsPack, ElriLio.ePurchaseAction.Display);
                break;
        }
    }

    /// <summary>
    /// Returns a copy of the struct, but its arrays still reference the scene objects, so SetActive
    /// calls on their elements take effect. Any value outside the two enum cases falls back to the
    /// coins panel.
    /// </summary>
    private CurrencyPanel GetCurrentPanel()
    {
        switch (state)
        {
            case eInAppShopState.Coins:
                return coinsPanel;
            case eInAppShopState.Gems:
                return gemsPanel;
            default:
                return coinsPanel;
        }
    }

    private void RefreshPriceButtons()
    {
        // Prices are shown only once the store has passed NotInitialized and Initializing; until
        // then the current panel's price buttons stay hidden.
        if (Core.Store.State != StoreState.NotInitialized && Core.Store.State != StoreState.Initializing)
        {
            if (RefreshInApps != null)
                RefreshInApps();

            foreach (var priceButton in GetCurrentPanel().priceButtons)
            {
                priceButton.SetActive(true);
            }
        }
        else
        {
            foreach (var priceButton in GetCurrentPanel().priceButtons)
            {
                priceButton.SetActive(false);
            }
        }
        if (!IsPlayServicesAvailable())
		{
	        foreach (var inappsDimmer in GetCurrentPanel().inappsDimmer)
	        {
	            inappsDimmer.SetActive(false);
	        }
		}else{
		
		  foreach (var inappsDimmer in  GetCurrentPanel().inappsDimmer)
	        {
	            inappsDimmer.SetActive(false);
	        }
		}
    }

    protected override void OnHidden()
    {
        Core.Audio.Play("BoardMoving");
        base.OnHidden();

        // Stops any reward animation still running once the window is fully hidden.
        rewardAnimation.EndAnimation();
    }

    protected override void OnWillHide()
    {
        // Plugins return to MainMenu when the active state key is "menu" and to Gameplay
        // otherwise, ending the Store state set in OnWillShow.
        if(Core.States.Active.Key == "menu")
            Core.Plugins.SetGameState(Valtanix.Plugins.GameState.MainMenu);
        else
            Core.Plugins.SetGameState(Valtanix.Plugins.GameState.Gameplay);

        if (extendedCurrencyHudWasShown)
        {
            if (currencyHud == null)
            {
                currencyHud = Core.UI.GetWindow<ExtendedCurrencyHUD>();
            }
            if (currencyHud != null)
            {
                currencyHud.Hide();
            }
            extendedCurrencyHudWasShown = false;
        }

        if (currencyHudWasVisible)
        {
            IWindow currencyHudWindow = Core.UI.GetWindow<CurrencyHud>();
            currencyHudWindow.Show();

            currencyHudWasVisible = false;
        }

        Core.UI.HideWindow("BackHUD");
        if (Core.UI.GetWindow("cardsStore").IsVisible || Core.UI.GetWindow("WildCardChooseBoard").IsVisible)
            Core.UI.ShowWindow(BackHud.windowKey);

        // The flag is cleared in OnWillShow, so only purchases or videos during this opening can
        // trigger the drop.
        if (dropPopupWindow)
        {
            PopupWindow.Instance.Drop(DroppingPopupWindow);
        }

        Core.MonoBehaviourHost.ApplicationPause -= onApplicationPause;
        Core.Store.ItemPurchaseSuccess -= itemPurchaseSuccess;
        Core.Store.StoreInitializationSuccess -= RefreshPriceButtons;
        Core.Store.ItemPurchaseFail -= Core_Store_ItemPurchaseFail;

        // base.OnWillHide runs last, after every handler has been detached.
        base.OnWillHide();
    }

    private void onApplicationPause(bool status)
    {
        // Acts only when called with false. It then re-runs the same dimmer, price and
        // video-button checks as OnWillShow and, if the store never initialized, starts
        // initialization.
        if (!status)
        {
            if (videoDimmer != null)
            {
                videoDimmer.enabled = !AppModule.IsVideoAvailable() || UnityEngine.Application.internetReachability == NetworkReachability.NotReachable;
            }
            if (noAdsDimmer != null)
            {
                noAdsDimmer.enabled = Core.Store.IsItemPurchased(AppModule.NoAdsName) || !IsPlayServicesAvailable();
            }

            RefreshPriceButtons();

            if (Core.Store.State == StoreState.NotInitialized)
            {
                Core.Store.InitializeItems();
            }

            if (Core.Plugins.Config.IsInReview())
            {
                videoButton.SetActive(false);
            }
            else
            {
                videoButton.SetActive(true);
            }
        }
    }

    private void itemPurchaseSuccess(string item)
    {
        if (noAdsDimmer != null)
        {
            noAdsDimmer.enabled = Core.Store.IsItemPurchased(AppModule.NoAdsName) || !IsPlayServicesAvailable();
        }

        // The drop condition is fetched and invoked; a null condition leaves the flag unchanged.
        if (PopupWindow.Instance.GetDropInShopCondition() != null && PopupWindow.Instance.GetDropInShopCondition().Invoke())
        {
            dropPopupWindow = true;
        }
        // The purchased item id picks the animation in StartAnimiation, and the HUD buttons then
        // ignore taps for 0.6 s.
        StartAnimiation(item);
        ExtendedCurrencyHUD.BlockInputs(0.6f);
    }

    public void VideoButton()
    {
        AppModule.TryShowWideoAd();
        // Handlers are added after the ad request, once however often the button is tapped, and
        // removed once a VideoForCurrency result arrives.
        Core.Adverts.Videos.PlaybackFinished -= VideoSuccess;
        Core.Adverts.Videos.PlaybackFailed -= VideoFail;
        Core.Adverts.Videos.PlaybackCancelled -= VideoFail;
        Core.Adverts.Videos.PlaybackFinished += VideoSuccess;
        Core.Adverts.Videos.PlaybackFailed += VideoFail;
        Core.Adverts.Videos.PlaybackCancelled += VideoFail;
        // Audio is muted while the ad plays. VideoSuccess and VideoFail unmute it, but only for
        // the VideoForCurrency variant.
        Core.Audio.SetMute(true, 0f);
    }

    public void VideoSuccess(string variant)
    {
        // Events for other variants are ignored and leave the handlers attached.
        if (variant != "VideoForCurrency")
            return;

        Core.Adverts.Videos.PlaybackFinished -= VideoSuccess;
        Core.Adverts.Videos.PlaybackFailed -= VideoFail;
        Core.Adverts.Videos.PlaybackCancelled -= VideoFail;

		// The reward comes from the same config parameter the label shows, 200 by default.
		// int.Parse throws if the value is not an integer, and it does so before any currency is
		// added.
		int rewardValue = 	int.Parse(Core.Plugins.Config.GetParameter("GAME_REWARD_VIDEO", "200"));
        Core.Store.AddCurrency(rewardValue);	
		ElriLio.GamesCurrencyProduce.Produce(ElriLio.eGetCurrencyPlace.CoinsInappWindowVideo, rewardValue);

        if (PopupWindow.Instance.GetDropInShopCondition() != null && PopupWindow.Instance.GetDropInShopCondition().Invoke())
        {
            dropPopupWindow = true;
        }
        if (videoDimmer != null)
        {
            videoDimmer.enabled = !AppModule.IsVideoAvailable() || UnityEngine.Application.internetReachability == NetworkReachability.NotReachable;
        }

        Core.Audio.SetMute(false, 0f);

        // The "video" key makes StartAnimiation fly coins from the video button image to the coin
        // header.
        StartAnimiation("video");
    }

    public void VideoFail(string variant)
    {
        if (variant != "VideoForCurrency")
            return;

        if (videoDimmer != null)
        {
            videoDimmer.enabled = !AppModule.IsVideoAvailable() || UnityEngine.Application.internetReachability == NetworkReachability.NotReachable;
        }

        Core.Adverts.Videos.PlaybackFinished -= VideoSuccess;
        Core.Adverts.Videos.PlaybackFailed -= VideoFail;
        Core.Adverts.Videos.PlaybackCancelled -= VideoFail;
        Core.Audio.SetMute(false, 0f);
    }

	private void DroppingPopupWindow()
    {
        PopupWindow.Instance.CleanUp();
    }

    public bool IsPlayServicesAvailable()
    {
        // Queries Google Play Services through JNI on every call. Status codes 1 and 9 count as
        // unavailable, and so does having no network.
        AndroidJavaClass googleApi = new AndroidJavaClass("com.google.android.gms.common.GoogleApiAvailability");
        AndroidJavaObject instance = googleApi.CallStatic<AndroidJavaObject>("getInstance");

        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        int playStatus = instance.Call<int>("isGooglePlayServicesAvailable", currentActivity);
        return playStatus != 1 && playStatus != 9 && UnityEngine.Application.internetReachability != NetworkReachability.NotReachable;
    }

    private Image GetCurrencyImage(string itemKey)
    {
        // Scans the child IapButtons, which by default excludes inactive ones, and returns the
        // icon of the first with a matching key, or null if none matches.
        foreach (var button in gameObject.GetComponentsInChildren<IapButton>())
        {
            if (button.itemKey.Equals(itemKey))
                return button.currencyIcon;
        }
        return null;
    }

    private void StartAnimiation(string itemKey)
    {
        var currencyImg = GetCurrencyImage(itemKey);
        if (currencyImg != null)
        {
            // Keys containing "coins" animate to the coin header and keys containing "gems" to the
            // gem header; a key with neither, or with no matching button, gets no purchase
            // animation.
            if (itemKey.Contains("coins"))
                rewardAnimation.StartAnimation(RewardAnimation.eRewardType.Coins, 0.7f, 10, currencyImg.transform, coinsHeaderImg.transform);
            else if (itemKey.Contains("gems"))
                rewardAnimation.StartAnimation(RewardAnimation.eRewardType.Gems, 0.7f, 10, currencyImg.transform, gemsHeaderImg.transform);
        }

        // Checked apart from the button lookup, so a "video" key animates from videoButtonImg even
        // when no IapButton carries that key.
        if (itemKey.Contains("video"))
            rewardAnimation.StartAnimation(RewardAnimation.eRewardType.Coins, 0.7f, 10, videoButtonImg.transform, coinsHeaderImg.transform);
    }

    public void ShowCoinsPanel()
    {
        ChangeState(eInAppShopState.Coins);
    }

    public void ShowGemsPanel()
    {
        ChangeState(eInAppShopState.Gems);
    }

    /// <summary>
    /// Only an actual change re-shows the panel, which logs its Display events again and invokes
    /// RefreshInApps.
    /// </summary>
    public void ChangeState(eInAppShopState newState)
    {
        if (state != newState)
        {
            state = newState;
            ShowCurrentPanel();
            RefreshInApps();
        }
    }
    #endregion
}
