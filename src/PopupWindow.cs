/*
 * Drives a single shared modal popup that shows a title, a text, optional sub-windows,
 * instantiated add-ons and a row of buttons, all described by a PopupContent. Each Show overload
 * calls Initialization, then either builds the popup at once through InitPopup or, when a popup is
 * already up, hides it, waits hideTransitionTime and then builds the new one. Button presses go
 * through OnButtonPressed into HidePopup, where the caller's PopupEvents can veto the hide and
 * receive the pressed button. Hiding runs CleanUp, which destroys the created buttons and add-ons,
 * hides the sub-windows, drops the events and clears isShowed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Valtanix.UI;
using SerializableDictionaries;
using Multiplayer;

public class PopupWindow : ModalWindow {
  /// <summary>
  /// Shared reference set by Initialization or found lazily through Instance, so callers can reach
  /// the popup before its Awake has run.
  /// </summary>
  static PopupWindow instance;

  /// <summary>
  /// Content of the popup currently on screen; OnWillHide reads its showBackground flag to decide
  /// whether to reverse the background effect.
  /// </summary>
  PopupContent content;
  GameObject[] buttons;
  GameObject[] addons;
  string[] subWindows;
  CheeseBackgroundScript cheeseBg;
  bool isShowed;
  /// <summary>
  /// Price stored by the paid Show overload and compared with the wallet in GotEnoughCoins when the
  /// coins button is pressed.
  /// </summary>
  float requiredCoins;
  /// <summary>
  /// Callbacks for the current popup; CleanUp nulls their delegates when the popup hides.
  /// </summary>
  PopupWindow.PopupEvents popupEvents;
  [Space]
  public Label[] labelsToResize;
  public GameObject popupContent;
  public GameObject titleGO;
  public GameObject textGO;
  public GameObject cancelButtonGO;
  public GameObject addonsGO;
  public GameObject buttonsGO;
  public GameObject buttonSample;
  public Label titleLabel;
  public Label textLabel;
  public Label forCoinsLabel;
  public PopupButton dummyButton;
  public PopupButton forCoinsButton;
  public PopupButton forVideoButton;
  public PopupButton backgroundButton;
  public Image background;
  Valtanix.Effects.Effect backgroundEffect;
  Valtanix.Effects.Effect panelEffect;
  Color initBackgroundColor;
  bool initialized;

  public static PopupWindow Instance {
    get {
      // The window may not have woken yet, so it is looked up and initialized here; Initialization
      // also stores it in instance.
      if (instance == null) {
        instance = Core.UI.GetWindow<PopupWindow>();
        if (instance != null)
          instance.Initialization();
      }
      return instance;
    }
  }

  void Awake() {
    Initialization();
  }

  /// <summary>
  /// Guarded by initialized so it runs once, no matter how many entry points call it; every public
  /// Show path calls it first because they can run before Awake.
  /// </summary>
  void Initialization() {
    if (initialized)
      return;

    instance = this;
    initialized = true;
    // The original background colour is kept so it can be restored after InitPopup makes the
    // background fully transparent.
    initBackgroundColor = background.color;
    cheeseBg = background.GetComponent<CheeseBackgroundScript>();
    backgroundEffect = background.GetComponent<Valtanix.Effects.Effect>();
    panelEffect = popupContent.GetComponent<Valtanix.Effects.Effect>();
  }

  protected override void OnEnabled() {
    base.OnEnabled();
  }

  #region Popup display

  //Show with no content.
  public void Show() {
    Initialization();
    // A new PopupContent uses its defaults: cancel button and background on, pivot 0.5, no title,
    // text or buttons.
    PopupContent _content = new PopupContent();
    Show(_content);
  }

  //Show with addons
  public void Show(PopupContent content, GameObject[] addons, PopupEvents popupEvents = null) {
    Initialization();

    // A popup already on screen is hidden first by the coroutine; the coroutine runs on
    // Core.MonoBehaviourHost rather than on this window.
    if (isShowed) {
      Core.MonoBehaviourHost.StartCoroutine(ShowCoroutine(content, addons, popupEvents));
    } else {
      Show(content, popupEvents);
      AddAddons(addons);
    }
  }

  /// <summary>
  /// Hides the current popup, waits out the hide transition, then shows the new content and
  /// attaches the add-ons.
  /// </summary>
  public IEnumerator ShowCoroutine(PopupContent content, GameObject[] addons, PopupEvents popupEvents = null) {
    if (isShowed) {
      HidePopup();
      yield return new WaitForSeconds(hideTransitionTime);
    }

    Show(content, popupEvents);
    AddAddons(addons);
  }

  //version for paid buttons
  public void Show(PopupContent content, int coinsAmount, float requiredCoins, PopupEvents popupEvents = null, bool isVideoAvailable = true) {
    Initialization();

    // The video button appears only when the content asks for it and the caller reports a video
    // can be played.
    bool _videoButton = content.forVideoButton && isVideoAvailable;
    this.requiredCoins = requiredCoins;
    bool _coinsButton = content.forCoinsButton;

    Show(content, popupEvents, _videoButton, _coinsButton);

    // Set after Show because the coins label lives on forCoinsButton, which InitPopup activates;
    // InitPopup does not overwrite this text.
    if (_coinsButton) {
      forCoinsLabel.SetTextDirectly(coinsAmount.ToString());
    }
  }

  public void Show(PopupContent content, PopupEvents popupEvents = null, bool isVideoButton = false, bool isCoinsButton = false) {
    Initialization();

    if (isShowed) {
      Core.MonoBehaviourHost.StartCoroutine(ShowCoroutine(content, popupEvents, isVideoButton, isCoinsButton));
    } else {
      InitPopup(content, popupEvents, isVideoButton, isCoinsButton);
    }
  }

  protected override void OnWillShow() {
    Initialization();
    base.OnWillShow();
  }

  /// <summary>
  /// Runs CleanUp here, so every hide path (button, video result or direct Hide) destroys buttons
  /// and add-ons and resets isShowed.
  /// </summary>
  protected override void OnWillHide() {
    if (content.showBackground)
      backgroundEffect.PlayReverse();

    panelEffect.PlayReverse();

    CleanUp();
    base.OnWillHide();
  }

  protected override void OnHidden() {
    base.OnHidden();

    // The background is turned off only after the hide has finished, so its reverse effect can
    // play to the end.
    background.enabled = false;
  }

  //show  popup
  IEnumerator ShowCoroutine(PopupContent content, PopupEvents popupEvents = null, bool isVideoButton = false, bool isCoinsButton = false) {
    if (isShowed) {
      HidePopup();
      yield return new WaitForSeconds(hideTransitionTime);
    }

    InitPopup(content, popupEvents, isVideoButton, isCoinsButton);
  }

  /// <summary>
  /// Builds the visible popup from content; isShowed is set first so a Show call arriving meanwhile
  /// goes through the hide-then-show coroutine.
  /// </summary>
  void InitPopup(PopupContent content, PopupEvents popupEvents = null, bool isVideoButton = false, bool isCoinsButton = false) {
    Initialization();
    isShowed = true;
    popupContent.SetActive(true);
    this.content = content;

    background.enabled = content.showBackground;
    // The background is tappable only when the popup has no cancel, coins, video or custom
    // buttons, leaving it the only way to close the popup.
    backgroundButton.enabled = content.HasNoButtons();

    panelEffect.Play();

    this.popupEvents = popupEvents;

    // With no background wanted but the background button active, the background is kept enabled
    // at zero alpha so it is still there for the button while invisible.
    if (!content.showBackground && backgroundButton.enabled) {
      background.color = new Color(0, 0, 0, 0);
      background.enabled = true;
    } else {
      background.color = initBackgroundColor;
      backgroundEffect.Play();
    }

    base.Show();

    //set pivot out of bounds to hide Panel with texts when tutorial windows has shown
    RectTransform popupContentRt = popupContent.GetComponent<RectTransform>();
    RectTransform popupContentParentRt = popupContent.transform.parent.GetComponent<RectTransform>();
    float parentH = popupContentParentRt.rect.height;
    // Pivot 0.5 keeps the panel centred; for example a parent 1000 high and popupPivot 0.8 give y
    // = 1000 * 0.3 = 300, and popupPivot 2.0 gives 1500, pushing it out of view.
    float popupPivot = content.popupPivot - 0.5f;
    parentH *= popupPivot;
    popupContentRt.localPosition = new Vector3(popupContentRt.localPosition.x, parentH, popupContentRt.localPosition.z);

    // The names are kept so HideSubWindows can close the same windows when the popup hides.
    if (content.subWindows != null) {
      subWindows = content.subWindows;
      foreach (string window in subWindows)
        Core.UI.ShowWindow(window);
    } else
      subWindows = null;

    cancelButtonGO.SetActive(content.hasCancelButton);

    // Only an empty string hides the title; a null title still reaches SetText. The text row, by
    // contrast, is hidden for null or empty.
    if (content.title != null && content.title.Length == 0)
      titleGO.SetActive(false);
    else {
      titleGO.SetActive(true);
      titleLabel.SetText(content.title, content.titleParams);
    }

    if (content.text == null || content.text.Length == 0)
      textGO.SetActive(false);
    else {
      textGO.SetActive(true);
      textLabel.SetText(content.text, content.textParams);
    }

    // Add-ons start hidden; AddAddons reactivates the container when it has add-ons to place.
    addonsGO.SetActive(false);

    bool buttons = content.buttons != null && content.buttons.Length > 0;

    // The button row is shown when any of the paid buttons or the custom buttons is needed, and
    // each paid button is toggled on its own.
    if (isCoinsButton || isVideoButton || buttons) {
      buttonsGO.SetActive(true);
      forVideoButton.gameObject.SetActive(isVideoButton);
      forCoinsButton.gameObject.SetActive(isCoinsButton);

      if (buttons)
        AddButtons(content);
    } else
      buttonsGO.SetActive(false);
  }

  #endregion

  #region Addons

  /// <summary>
  /// Instantiates a copy of each given prefab under addonsGO and keeps the copies so CleanUp can
  /// destroy them; a null or empty array just hides the container.
  /// </summary>
  void AddAddons(GameObject[] addons) {
    if (addons != null && addons.Length > 0) {
      addonsGO.SetActive(true);
      this.addons = new GameObject[addons.Length];

      for (int i = 0; i < addons.Length; ++i) {
        GameObject go = PrefabsFactory.Instantiate(addons[i], addonsGO.transform);
        // Scale is reset to one so the copy does not keep a scale carried over from parenting
        // under addonsGO.
        go.transform.localScale = Vector3.one;
        this.addons[i] = go;
      }
    } else {
      addonsGO.SetActive(false);
    }
  }

  #endregion

  #region Hole

  /// <summary>
  /// Passes the hole's screen position and size to the background script and brings the background
  /// back at its original colour; CleanUp turns the material off again.
  /// </summary>
  public void SetHole(Camera cam, Vector3 position, float heightFraction, int holeID = 0) {
    cheeseBg.SetPosition(cam, position, holeID);
    cheeseBg.AnimateRadius(heightFraction, holeID);
    cheeseBg.EnableMaterial();
    background.color = initBackgroundColor;
    background.enabled = true;
  }

  #endregion

  #region Buttons

  /// <summary>
  /// Clears the previous buttons first so repeated calls do not stack rows, then creates one copy
  /// of buttonSample per label.
  /// </summary>
  void AddButtons(PopupContent content) {
    ClearButtons();
    buttons = new GameObject[content.buttons.Length];

    for (int i = 0; i < content.buttons.Length; ++i) {
      GameObject go = PrefabsFactory.Instantiate(buttonSample, buttonsGO.transform);
      go.transform.localScale = Vector3.one;
      buttons[i] = go;

      // Parameters are used only where an entry exists; with 3 labels and 2 parameter arrays the
      // third button gets its text without parameters.
      if (content.buttonsParams != null && content.buttonsParams.Length > i) {
        go.GetComponent<PopupButton>().SetText(content.buttons[i], content.buttonsParams[i]);
      } else {
        go.GetComponent<PopupButton>().SetText(content.buttons[i]);
      }
    }
  }

  void ClearButtons() {
    if (buttons != null) {
      for (int i = 0; i < buttons.Length; ++i)
        PrefabsFactory.Destroy(buttons[i]);
      buttons = null;
    }
  }

  bool GotEnoughCoins() {
    return Core.Store.GetCurrencyCount() >= requiredCoins;
  }

  /// <summary>
  /// Coins and Custom "visitStore" presses that open the shop leave the popup open; the other cases
  /// hide it, passing the button to the caller.
  /// </summary>
  public void OnButtonPressed(PopupButton button) {
    switch (button.buttonType) {
      case PopupButton.eButtonType.ForVideo:
        // Handlers are removed before being added so pressing the video button repeatedly still
        // leaves each handler attached once.
        Core.Adverts.Videos.PlaybackFailed -= VideoFail;
        Core.Adverts.Videos.PlaybackCancelled -= VideoFail;
        Core.Adverts.Videos.PlaybackFinished -= VideoSuccess;
        Core.Adverts.Videos.PlaybackFailed += VideoFail;
        Core.Adverts.Videos.PlaybackCancelled += VideoFail;
        Core.Adverts.Videos.PlaybackFinished += VideoSuccess;
        AppModule.TryShowWideoAd();
        break;
      case PopupButton.eButtonType.ForCoins:
        // With too few coins the shop opens on top and the popup stays, so the player can buy and
        // press again.
        if (GotEnoughCoins())
          HidePopup(button);
        else
          Core.UI.GetWindow<InAppShopWindow>().Show();
        break;
      case PopupButton.eButtonType.Custom:
        switch (button.localeKey) {
          case "visitStore":
            Core.UI.GetWindow<InAppShopWindow>().Show();
            break;
          default:
            HidePopup(button);
            break;
        }
        break;
      default:
        HidePopup(button);
        break;
    }
  }

  /// <summary>
  /// Detaches all three ad handlers so later ad events do not reach this popup, then closes it as a
  /// Cancel and reports that no video was available.
  /// </summary>
  void VideoFail(string result) {
    Core.Adverts.Videos.PlaybackFailed -= VideoFail;
    Core.Adverts.Videos.PlaybackCancelled -= VideoFail;
    Core.Adverts.Videos.PlaybackFinished -= VideoSuccess;
    HidePopup(PopupButton.eButtonType.Cancel);
    AppModule.ShowMessageDialog("Video", "VideoIsNotAvailable");
  }

  void VideoSuccess(string result) {
    Core.Adverts.Videos.PlaybackFailed -= VideoFail;
    Core.Adverts.Videos.PlaybackCancelled -= VideoFail;
    Core.Adverts.Videos.PlaybackFinished -= VideoSuccess;
    // Closes with ForVideo as the button type so the caller's ButtonPressed can tell a watched
    // video from a cancel.
    HidePopup(PopupButton.eButtonType.ForVideo);
  }

  /// <summary>
  /// Lets code without a real button close the popup: the shared dummyButton carries the requested
  /// type into HidePopup(PopupButton).
  /// </summary>
  public void HidePopup(PopupButton.eButtonType buttonType = PopupButton.eButtonType.Cancel) {
    dummyButton.buttonType = buttonType;
    HidePopup(dummyButton);
  }

  public void HidePopup(PopupButton button) {
    // With no events or no HideCondition the popup always closes; otherwise HideCondition
    // returning false keeps it open and ButtonPressed is not called.
    if (popupEvents == null || popupEvents.HideCondition == null || popupEvents.HideCondition()) {
      if (popupEvents != null && popupEvents.ButtonPressed != null) {
        // An exception in the caller's callback is only logged, so Hide still runs and the popup
        // does not get stuck open.
        try {
          popupEvents.ButtonPressed(button);
        } catch (Exception e) {
          MyDebug.LogError(e.Message);
        }
      }
      Hide();
    } else {
      MyDebug.Log("PopupWindow cannot be hidden.");
    }
  }


  /// <summary>
  /// Called from OnWillHide, it leaves the popup ready for the next InitPopup: no created buttons,
  /// no add-ons, no sub-windows, no events and isShowed false.
  /// </summary>
  public void CleanUp() {
    HideSubWindows();
    ClearButtons();

    if (addons != null) {
      for (int i = 0; i < addons.Length; ++i) {
        PrefabsFactory.Destroy(addons[i]);
      }
      addons = null;
    }

    // PopupEvents is a class, so clearing its delegates here also empties the instance the caller
    // passed in.
    if (popupEvents != null) {
      if (popupEvents.ButtonPressed != null) {
        popupEvents.ButtonPressed = null;
      }
      if (popupEvents.HideCondition != null) {
        popupEvents.HideCondition = null;
      }
      if (popupEvents.DropInShopCondition != null) {
        popupEvents.DropInShopCondition = null;
      }
      popupEvents = null;
    }

    cheeseBg.DisableMaterial();
    isShowed = false;
  }

  public void HideSubWindows() {
    if (subWindows != null) {
      for (int i = 0; i < subWindows.Length; ++i)
        Core.UI.HideWindow(subWindows[i]);
      subWindows = null;
    }
  }

  #endregion

  #region Getters

  /// <summary>
  /// Returns null when no popup events are set, so callers must check before invoking the result.
  /// </summary>
  public dBoolReturn GetDropInShopCondition() {
    if (popupEvents == null)
      return null;
    return popupEvents.DropInShopCondition;
  }

  #endregion

  #region Structs

  [System.Serializable]
  public class PopupContent {
    public string title;
    public string[] titleParams;
    public string text;
    public string[] textParams;
    public string[] buttons;
    public string[][] buttonsParams;
    public string[] subWindows;
    public bool forCoinsButton;  //[x][Sample] [Button]
    public bool forVideoButton;  //[Sample] [Button] [x]
    public bool hasCancelButton = true;
    public bool showBackground = true;
    public float popupPivot = 0.5f;

    /// <summary>
    /// True only when the cancel, coins and video flags are all off and there are no custom button
    /// labels.
    /// </summary>
    public bool HasNoButtons() {
      return !hasCancelButton && !forCoinsButton && !forVideoButton && (buttons == null || buttons.Length == 0);
    }
  }


  /// <summary>
  /// Maps each power-up type to the confirm and fail popups used for it.
  /// </summary>
  [System.Serializable]
  public class PowerupContentsDictionary : EnumDictionary<PowerUpButton.ePowerUpType, PowerupContents> { }

  [System.Serializable]
  public struct PowerupContents {
    public PopupContent confirmContent;
    public PopupContent failContent;
  }

  [System.Serializable]
  public struct PopupTemplates {
    public PopupContent noCoinsContent;
    public PowerupContentsDictionary powerupsContents;
  }

  #endregion

  #region Interfaces

  public delegate bool dBoolReturn();

  /// <summary>
  /// Held only for the popup it was passed with; CleanUp nulls all three delegates when that popup
  /// hides.
  /// </summary>
  public class PopupEvents {
    public Action<PopupButton> ButtonPressed;
    public dBoolReturn DropInShopCondition;
    public dBoolReturn HideCondition;
  }

  #endregion

}
