/*
 * Runs a step-by-step tutorial overlay. Each eSteps value maps to an inspector entry that names a
 * prefab to copy, a hole to cut in the darkened background, and a TutorialHUD message. A step is
 * done if either PlayerPrefs or Core.Data holds true under "TutorialUIStep_<step>_Done", so both
 * are written together. Static handlers for menu activation, window shows, rewards, wild card
 * drops and game start pick a step per Placement. A delayed coroutine displays the step. Hiding a
 * step either chains to the next one (OpenStoreCards to OpenPack, SelectMultiplayerCard to
 * PerfectNowGetBack) or marks steps done.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;
using Valtanix.UI;

public class TutorialUIWindow : HudWindow
{
	public enum Placement
	{
		MainMenu,
		Betting,
		WildCardChooseBoard
	}

	/// <summary>
	/// One entry per step, filled in the inspector. Because this is a struct, the Set methods
	/// change and return a copy, so callers must assign the result back, as ShowTutorialUiStepCoro
	/// does.
	/// </summary>
	[Serializable]
	public struct TutorialUIStepParameters
	{
		public eSteps tutorialUIStep;
		public GameObject enableGOs;
		public GameObject tutorialGO;
		public Transform holePosition;
		/// <summary>
		/// Passed to cheeseBg.AnimateRadius as the hole size.
		/// </summary>
		public float heightFraction;

		public string msgKey;

		public Window window;
		public bool isButton;
		/// <summary>
		/// Passed to TutorialHUD as the message's height fraction.
		/// </summary>
		public float owlPosition;
		/// <summary>
		/// When true, the background stops being a raycast target, so clicks reach the UI under the
		/// overlay.
		/// </summary>
		public bool backgroundPassedRaycast;

		public TutorialUIStepParameters SetBackgroundPassedRaycast(bool value)
		{
			this.backgroundPassedRaycast = value;
			return this;
		}

		public TutorialUIStepParameters SetHolePosition(Transform pos)
		{
			this.holePosition = pos;
			return this;
		}
	}

	public enum eSteps
	{
		None,
		OpenStoreCards,
		OpenPack,
		RewardForFirstLevel,
		PressPickACard,
		SelectMultiplayerCard,
		PerfectNowGetBack
	}

	private static TutorialUIWindow ins;
	public UnityEngine.UI.Image background;

	private CheeseBackgroundScript cheeseBg;
	/// <summary>
	/// Falls back to a window lookup when Awake has not yet stored the instance.
	/// </summary>
	public static TutorialUIWindow Ins
	{
		get
		{
			if (ins == null)
				ins = Core.UI.GetWindow<TutorialUIWindow>();
			return ins;
		}
	}

	private eSteps currentTutorialUIStep = eSteps.None;
	public List<TutorialUIStepParameters> tutorialParameters;
	private TutorialUIStepParameters CurrentTutorialStep { get; set; }
	private TopHud topHud;
	/// <summary>
	/// Set to half a second after each message is shown; AllowHidePopup refuses to hide the message
	/// before then.
	/// </summary>
	private float popupShowTime = 0f;

	public Transform parent;
	private GameObject instantiatedTutorialGO;

	/// <summary>
	/// True between a step being displayed and HideTutorialUiWindow. It stops the hide logic from
	/// running twice and gates the checks in Update.
	/// </summary>
	public static bool IsTutorialWindowShown;
	/// <summary>
	/// Reads a remote parameter. Missing or empty means enabled, "true"/"false" parse
	/// case-insensitively, and any other text means disabled.
	/// </summary>
	public bool TutorialUIEnable
	{
		get
		{
			string str = Singleton<GUtility>.Me.GetValvitixRemoteParameter("GAME_TUTORIAL_UI_ENABLE");
			if (!String.IsNullOrEmpty(str))
			{
				bool val;
				if (!Boolean.TryParse(str, out val))
					val = false;

				return val;
			}
			else
				return true;
		}
	}

	public static void ResetTutorials()
	{
		TutorialUIWindow.SetDoneTutorialUIStep(eSteps.OpenStoreCards, false);
		TutorialUIWindow.SetDoneTutorialUIStep(eSteps.RewardForFirstLevel, false);
		TutorialUIWindow.SetDoneTutorialUIStep(eSteps.OpenPack, false);
		TutorialUIWindow.SetDoneTutorialUIStep(eSteps.PressPickACard, false);
		TutorialUIWindow.SetDoneTutorialUIStep(eSteps.PerfectNowGetBack, false);
		TutorialUIWindow.SetDoneTutorialUIStep(eSteps.SelectMultiplayerCard, false);
	}

	/// <summary>
	/// Key example: OpenPack gives "TutorialUIStep_OpenPack_Done", stored as 1 for true and 0 for
	/// false. Both stores are written because IsDoneTutorialUIStep treats either one being true as
	/// done.
	/// </summary>
	public static void SetDoneTutorialUIStep(eSteps tutStep, bool done)
	{
		string key = "TutorialUIStep_" + tutStep + "_Done";
		PlayerPrefs.SetInt(key, Convert.ToInt32(done));
		Core.Data.GetProperty<bool>(key).Value = done;
	}

	public static bool IsDoneTutorialUIStep(eSteps tutStep)
	{
		string key = "TutorialUIStep_" + tutStep + "_Done";

		bool databaseValue = System.Convert.ToBoolean(PlayerPrefs.GetInt(key));
		return Core.Data.GetProperty<bool>(key).Value || databaseValue;
	}

	private static bool enableTutorial = true;

	/// <summary>
	/// The tutorial counts as finished once OpenPack is marked. ShowTutorialUiStepCoro marks it as
	/// soon as OpenStoreCards starts.
	/// </summary>
	public static bool IsTutorialDone()
	{
		if (!enableTutorial)
			return true;
		return IsDoneTutorialUIStep(eSteps.OpenPack);
	}

	private void Awake()
	{
		ins = this;
		cheeseBg = this.background.GetComponent<CheeseBackgroundScript>();

		MenuState.OnMenuBecameActive += HandleOnMenuBecameActive;
		WildCardChooseBoard.OnUserWildCardDropped += HandleOnUserWildCardDropped;
		WildCardChooseBoard.OnUserWildCardRemovedFromDrop += HandleOnUserWildCardRemovedFromDrop;
		GUtility.startGame += HandleStartGame;
		RewardPopup.OnRewardShow += HandleOnRewardShow;
	}

	private void OnDestroy()
	{
		MenuState.OnMenuBecameActive -= HandleOnMenuBecameActive;
		WildCardChooseBoard.OnUserWildCardDropped -= HandleOnUserWildCardDropped;
		WildCardChooseBoard.OnUserWildCardRemovedFromDrop -= HandleOnUserWildCardRemovedFromDrop;
		GUtility.startGame -= HandleStartGame;
		RewardPopup.OnRewardShow -= HandleOnRewardShow;
	}

	/// <summary>
	/// Starting a multiplayer game with a wild card dropped completes all three wild card steps, so
	/// they do not reappear even if the overlay was skipped.
	/// </summary>
	static void HandleStartGame(GameModes currMode)
	{
		if (currMode == GameModes.Multiplayer)
		{
			if (isUserWildCardDropped)
			{
				TutorialUIWindow.SetDoneTutorialUIStep(eSteps.PressPickACard, true);
				TutorialUIWindow.SetDoneTutorialUIStep(eSteps.SelectMultiplayerCard, true);
				TutorialUIWindow.SetDoneTutorialUIStep(eSteps.PerfectNowGetBack, true);
			}
		}
	}

	/// <summary>
	/// Removing each handler before adding it keeps repeated menu activations from stacking
	/// duplicate subscriptions.
	/// </summary>
	static void HandleOnMenuBecameActive()
	{
		Core.UI.GetWindow<ZENVINIA.ChooseStakeWindowControlExtension>().Shown -= ChooseStakeWindowShown;
		Core.UI.GetWindow<ZENVINIA.ChooseStakeWindowControlExtension>().Shown += ChooseStakeWindowShown;
		Core.UI.GetWindow<WildCardChooseBoard>().Shown -= WildCardChooseBoardWindowShown;
		Core.UI.GetWindow<WildCardChooseBoard>().Shown += WildCardChooseBoardWindowShown;
	}

	/// <summary>
	/// Betting-board steps are shown only in Multiplayer mode.
	/// </summary>
	static void ChooseStakeWindowShown()
	{
		if (ins.ShouldShowTutorialUI(Placement.Betting))
			if (Singleton<GUtility>.Me.gameMode == GameModes.Multiplayer)
				Ins.Show(Placement.Betting);
	}

	static void WildCardChooseBoardWindowShown()
	{
		if (ins.ShouldShowTutorialUI(Placement.WildCardChooseBoard))
			if (Singleton<GUtility>.Me.gameMode == GameModes.Multiplayer)
				Ins.Show(Placement.WildCardChooseBoard);
	}

	static void HandleOnRewardShow(RewardsConfig.RewardType rewardType, int count)
	{
		if (rewardType == RewardsConfig.RewardType.Chest)
			ins.TryShow(eSteps.RewardForFirstLevel);
	}

	/// <summary>
	/// Follows the latest drop and remove events; HandleStartGame reads it.
	/// </summary>
	static bool isUserWildCardDropped;

	/// <summary>
	/// Dropping a card while SelectMultiplayerCard is still undone in multiplayer hides the
	/// overlay. If that step is current, the hide chains to PerfectNowGetBack.
	/// </summary>
	static void HandleOnUserWildCardDropped(WildCards.UserWildCard droppedCard)
	{
		if (!IsDoneTutorialUIStep(eSteps.SelectMultiplayerCard))
		{
			if (Singleton<GUtility>.Me.gameMode == GameModes.Multiplayer)
			{
				Ins.HideTutorialUiWindow();
			}
		}
		isUserWildCardDropped = true;
	}

	void HandleOnUserWildCardRemovedFromDrop()
	{
		isUserWildCardDropped = false;
	}

	protected override void OnEnabled()
	{
		base.OnEnabled();
	}

	/// <summary>
	/// TutorialHUD callbacks are attached only while this window is shown; OnWillHide detaches them
	/// after hiding the message.
	/// </summary>
	protected override void OnWillShow()
	{
		TutorialHUD.Instance.WillHide += TutorialPopupWillHide;
		TutorialHUD.Instance.HideCondition += AllowHidePopup;
		base.OnWillShow();
	}

	protected override void OnWillHide()
	{
		base.OnWillHide();
		
		TutorialHUD.Instance.Hide();
		TutorialHUD.Instance.WillHide -= TutorialPopupWillHide;
		TutorialHUD.Instance.HideCondition -= AllowHidePopup;
	}

	protected override void OnDisabled()
	{
		base.OnDisabled();
	}

	protected override void OnHidden()
	{
		base.OnHidden();
		cheeseBg.DisableMaterial();
	}

	protected override void Show(Valtanix.UI.Internal.ShowCallArgs args)
	{
		base.Show(args);
	}

	/// <summary>
	/// If the placement has no eligible step, it yields None and ShowTutorialUiStep returns without
	/// showing anything.
	/// </summary>
	public void Show(Placement place)
	{
		eSteps tutorialUIStep = GetFirstUndoneTutorialUIStep(place);
		ShowTutorialUiStep(tutorialUIStep);
	}

	public void Show(eSteps tutStep)
	{
		ShowTutorialUiStep(tutStep);
	}

	public void TryShow(eSteps tutStep)
	{
		if (ShouldShowTutorialUIStep(tutStep))
			this.Show(tutStep);
	}

	public bool ShouldShowTutorialUI(Placement place)
	{
		if (!enableTutorial)
			return false;

		if (place == Placement.MainMenu)
		{
			if (GetFirstUndoneTutorialUIStep(place) != eSteps.None)
				return true;
		}
		else if (place == Placement.Betting)
		{
			if (GetFirstUndoneTutorialUIStep(place) != eSteps.None)
				return true;
		}
		else if (place == Placement.WildCardChooseBoard)
		{
			if (GetFirstUndoneTutorialUIStep(place) != eSteps.None)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Checks run in this order: the static switch, the remote flag, the done flag, then per-step
	/// gates. PressPickACard needs a multiplayer wild card. OpenStoreCards needs at least one
	/// "chest_00" item and visibleLevel of 5 or more, so level 4 with chests returns false.
	/// </summary>
	public bool ShouldShowTutorialUIStep(eSteps tutStep)
	{
		if (!enableTutorial)
			return false;

		if (!TutorialUIEnable)
			return false;

		bool shouldShow = !IsDoneTutorialUIStep(tutStep);

		if (tutStep == eSteps.RewardForFirstLevel && ZENVINIA.LevellingManager.visibleLevel >= 1)
			shouldShow = shouldShow && true;

		if (tutStep == eSteps.PressPickACard)
		{
			bool containsWildCard = WildCards.WildCardsHandler.instance.ContainsModeWildCard(GameModes.Multiplayer);
			if (!containsWildCard)
				return false;
		}

		if (tutStep == eSteps.OpenStoreCards)
		{
			if (Core.Store.GetItemCount("chest_00") <= 0 || 
				ZENVINIA.LevellingManager.visibleLevel < 5)
				return false;
		}

		return shouldShow;
	}

	/// <summary>
	/// On the wild card board, SelectMultiplayerCard comes first. PerfectNowGetBack is returned
	/// only when the first step is done or not eligible.
	/// </summary>
	public eSteps GetFirstUndoneTutorialUIStep(Placement place)
	{
		if (place == Placement.MainMenu)
		{
			if (ShouldShowTutorialUIStep(eSteps.OpenStoreCards))
				return eSteps.OpenStoreCards;
		}
		else if (place == Placement.Betting)
		{
			if (ShouldShowTutorialUIStep(eSteps.PressPickACard))
				return eSteps.PressPickACard;
		}
		else if(place == Placement.WildCardChooseBoard)
		{
			if (ShouldShowTutorialUIStep(eSteps.SelectMultiplayerCard))
				return eSteps.SelectMultiplayerCard;
			else if (ShouldShowTutorialUIStep(eSteps.PerfectNowGetBack))
				return eSteps.PerfectNowGetBack;
		}
		return eSteps.None;
	}

	/// <summary>
	/// The window is shown first. Then any pending step coroutine is stopped, the previous prefab
	/// copy is destroyed and the message hidden, and the new step starts after 0.2 seconds.
	/// </summary>
	private void ShowTutorialUiStep(eSteps tutStep)
	{
		if (tutStep == eSteps.None)
			return;

		this.Show();

		this.currentTutorialUIStep = tutStep;

		this.DeactiveAllTutorialSteps();

		showTutorialUiStepCoro = StartCoroutine(ShowTutorialUiStepCoro(tutStep, 0.2f));
	}

	Coroutine showTutorialUiStepCoro;

	/// <summary>
	/// OpenStoreCards marks itself and OpenPack done up front, so the step stays complete even if
	/// the coroutine is stopped. The coroutine then waits for the available cards to render.
	/// </summary>
	IEnumerator ShowTutorialUiStepCoro(eSteps tutStep, float delay = 0f)
	{
		if (tutStep == eSteps.OpenStoreCards)
		{
			SetDoneTutorialUIStep(eSteps.OpenStoreCards, true);
			SetDoneTutorialUIStep(eSteps.OpenPack, true);

			yield return StartCoroutine(WildCards.WildCardsHandler.instance.RenderAvailableCardsCoroutine(true));
		}

		if (delay > 0f)
			yield return new WaitForSeconds(delay);

		// A step with no entry gets a default struct: no window, no prefab, no hole and step None.
		CurrentTutorialStep = this.GetTutorialParameters(tutStep);

		IWindow w = CurrentTutorialStep.window;
		if (w != null)
		{
			// Waits for the target window to be visible before highlighting anything in it.
			yield return new WaitUntil(() => w.IsVisible);
		}

		Destroy(instantiatedTutorialGO);

		IsTutorialWindowShown = true;

		if (this.CurrentTutorialStep.tutorialGO != null)
		{
			// Passing true keeps the prefab's world position under the parent.
			instantiatedTutorialGO = Instantiate(this.CurrentTutorialStep.tutorialGO, this.parent, true);
			if (instantiatedTutorialGO != null)
			{
				if (this.CurrentTutorialStep.isButton)
				{
					// One frame passes before the button lookup. Clicking the found button hides
					// the overlay through Button_Click.
					yield return new WaitForEndOfFrame();

					Button button = FindButton(instantiatedTutorialGO);
					if (button != null)
						button.Click += Button_Click;
				}
			}
		}

		// For the first-level reward, the hole centres on the level-up window and clicks pass
		// through the background.
		if (tutStep == eSteps.RewardForFirstLevel)
		{
			var w2 = Core.UI.GetWindow<ZENVINIA.LevelUpWindowControlExtension>();
			if (w2 != null)
			{
				CurrentTutorialStep = CurrentTutorialStep.SetBackgroundPassedRaycast(true);
				CurrentTutorialStep = CurrentTutorialStep.SetHolePosition(w2.transform);
			}	
		}

        else if(tutStep == eSteps.SelectMultiplayerCard)
        {
            // If a card was already dropped during the delay, the step is skipped straight to the
            // hide, which chains to PerfectNowGetBack.
            if (WildCardChooseBoard.Ins.IsDroppedUserWildCard())
            {
                this.HideTutorialUiWindow();
                yield break;
            }
        }

		TutorialUIWindow.Ins.background.enabled = true;
		// With neither a prefab nor a hole, the background shows without the hole material.
		// Otherwise the explicit hole position wins over the prefab copy's position.
		if (this.CurrentTutorialStep.tutorialGO == null && this.CurrentTutorialStep.holePosition == null)
			this.cheeseBg.DisableMaterial();
		else
		{
			Vector3 holePosition = Vector3.zero;

			if (this.CurrentTutorialStep.holePosition != null)
				holePosition = this.CurrentTutorialStep.holePosition.position;
			else
				holePosition = this.CurrentTutorialStep.tutorialGO.transform.position;

			this.SetHole(Core.UI.Camera, holePosition, this.CurrentTutorialStep.heightFraction);
		}

		if (this.instantiatedTutorialGO != null)
			this.instantiatedTutorialGO.SetActive(true);

		this.ShowTutorialHudMsg(CurrentTutorialStep.msgKey, CurrentTutorialStep.owlPosition);

		background.raycastTarget = !CurrentTutorialStep.backgroundPassedRaycast;

		if (CurrentTutorialStep.enableGOs != null)
		{
			CurrentTutorialStep.enableGOs.SetActive(true);
		}

		yield break;
	}

	private void Button_Click(Button obj)
	{
		this.HideTutorialUiWindow();
	}

	/// <summary>
	/// Runs only once per display. It hides the window, then runs each step's follow-up.
	/// OpenStoreCards opens OpenPack directly, skipping the eligibility check since OpenPack is
	/// already marked done. RewardForFirstLevel is marked done only here. PerfectNowGetBack
	/// finishes all wild card steps and closes the board.
	/// </summary>
	private void HideTutorialUiWindow()
	{
		if (!IsTutorialWindowShown)
			return;

		IsTutorialWindowShown = false;
		this.Hide();

		if (CurrentTutorialStep.tutorialUIStep == eSteps.OpenStoreCards)
		{
			this.Show(eSteps.OpenPack);
			cheeseBg.DisableMaterial();
		}
		else if (CurrentTutorialStep.tutorialUIStep == eSteps.OpenPack)
		{

		}
		else if (CurrentTutorialStep.tutorialUIStep == eSteps.RewardForFirstLevel)
			SetDoneTutorialUIStep(eSteps.RewardForFirstLevel, true);

		else if (CurrentTutorialStep.tutorialUIStep == eSteps.SelectMultiplayerCard)
		{
			this.Show(eSteps.PerfectNowGetBack);
		}
		else if (CurrentTutorialStep.tutorialUIStep == eSteps.PerfectNowGetBack)
		{
			SetDoneTutorialUIStep(eSteps.PerfectNowGetBack, true);
			SetDoneTutorialUIStep(eSteps.SelectMultiplayerCard, true);
			SetDoneTutorialUIStep(eSteps.PressPickACard, true);
			Core.UI.GetWindow<WildCardChooseBoard>().Hide();
		}

		if (CurrentTutorialStep.enableGOs != null)
			CurrentTutorialStep.enableGOs.SetActive(false);
	}

	/// <summary>
	/// The second argument receives the step's owlPosition.
	/// </summary>
	private void ShowTutorialHudMsg(string msgLocalKey, float heightFraction)
	{
		TutorialHUD.Instance.Show(msgLocalKey, false, false, 0, false, heightFraction);
		popupShowTime = Time.timeSinceLevelLoad + 0.5f;
	}

	/// <summary>
	/// The first matching entry wins; later duplicates for the same step are ignored.
	/// </summary>
	private TutorialUIStepParameters GetTutorialParameters(eSteps tutStep)
	{
		foreach (TutorialUIStepParameters tutorialParameter in this.tutorialParameters)
			if (tutorialParameter.tutorialUIStep == tutStep)
				return tutorialParameter;

		return new TutorialUIStepParameters();
	}

	private void DeactiveAllTutorialSteps()
	{
		if (this.showTutorialUiStepCoro != null)
			StopCoroutine(showTutorialUiStepCoro);

		Destroy(instantiatedTutorialGO);

		TutorialHUD.Instance.Hide();
	}

	public void SetHole(Camera cam, Vector3 position, float heightFraction, int holeID = 0)
	{
		TutorialUIWindow.Ins.background.enabled = true;
		cheeseBg.SetPosition(cam, position, holeID);
		cheeseBg.AnimateRadius(heightFraction, holeID);
		cheeseBg.EnableMaterial();
	}



	/// <summary>
	/// Checks the object itself before searching its children.
	/// </summary>
	private Button FindButton(GameObject go)
	{
		Button button = go.GetComponent<Button>();

		if (button != null)
			return button;

		button = go.GetComponentInChildren<Button>();

		return button;
	}

	private void TutorialPopupWillHide()
	{

	}

	/// <summary>
	/// Example: a message shown at 10.0 s sets 10.5, so hiding is allowed only once
	/// timeSinceLevelLoad passes 10.5.
	/// </summary>
	private bool AllowHidePopup()
	{
		if (popupShowTime < Time.timeSinceLevelLoad)
			return true;

		return false;
	}

	/// <summary>
	/// Any key or mouse button press dismisses the reward step. The wild card step is also polled
	/// each frame, so a drop that fires no event still hides it.
	/// </summary>
	private void Update()
	{
		if (IsTutorialWindowShown)
		{
			if (Input.anyKeyDown)
			{
				if (this.CurrentTutorialStep.tutorialUIStep == eSteps.RewardForFirstLevel)
				{
					this.HideTutorialUiWindow();
				}
			}

            if(CurrentTutorialStep.tutorialUIStep == eSteps.SelectMultiplayerCard)
            {
                if (WildCardChooseBoard.Ins.IsDroppedUserWildCard())
                    this.HideTutorialUiWindow();
            }
		}
	}
}
