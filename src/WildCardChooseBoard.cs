/*
 * A window where the player picks one wild card for the current game mode. Cards sit in a snapping
 * scroller, and the snapped card gets a draggable copy that can be dragged or clicked into a drop
 * slot. Static fields hold the dropped and selected user cards, and static events report when a
 * card enters or leaves the slot. Showing subscribes to scroller, drag, drop and start-game events
 * and restores the last used card. Hiding applies the slot card, storing its hash in multiplayer
 * or using it otherwise, and then unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using System.Collections;
using Valtanix.UI;
using WildCards;
using ElriLio2;
using ZENVINIA;

public class WildCardChooseBoard : StandardWindow
{
	/// <summary>
	/// Filled lazily by Ins from the UI manager and stays null until first read.
	/// </summary>
	static WildCardChooseBoard ins = null;
	static public WildCardChooseBoard Ins
	{
		get
		{
			if (ins == null)
			{
				ins = Core.UI.GetWindow<WildCardChooseBoard>();
			}
			return ins;
		}
	}

	//窗口显示状态
	public static bool isShowed;

	/// <summary>
	/// Raised with the card each time one is placed in the slot, whether by a drop or by
	/// SetNewCartAtDrop.
	/// </summary>
	public static Action<WildCards.UserWildCard> OnUserWildCardDropped;
	/// <summary>
	/// Raised by RemoveDroppedCardBack when it empties the slot, and by ResetBoard every time, even
	/// when the slot was already empty.
	/// </summary>
	public static Action OnUserWildCardRemovedFromDrop;

	//the window that are displayed with this wildcard window
	IWindow backHud = null;
	IWindow currencyHud = null;

	public Label cardsNumber; 
	public Label gameModeNameLabel;
	WildCardScrollElement currScrollWildCard;
	/// <summary>
	/// The card in the slot, which ApplySelectedCard uses or hashes on hide; it is static, so it
	/// persists between showings until ResetBoard clears it.
	/// </summary>
	public static WildCards.UserWildCard droppedUserWildCard;
	/// <summary>
	/// Holds the snapped card only while the scroller's copy is being dragged, and is passed with
	/// the dropped card to RefreshScrollerView.
	/// </summary>
	public static WildCards.UserWildCard selectedUserWildCard;
	WildCards.UserWildCard lastUsedWildCard;


	public WildCardScroller wildCardScroller;
	public DropRectTransform dropArea;


	public GameObject prefDragSelectedCard;
	public DragSelectedCard dragingSelectedCard;
	/// <summary>
	/// The copy sitting in the drop slot; it is compared by reference to tell slot clicks and drags
	/// apart from scroller ones.
	/// </summary>
	public DragSelectedCard droppedSelectedCard;
	public float droppedCardScale = 0.8f;

	/// <summary>
	/// The pending drag-end coroutine, kept so that a later drag end or a drop can stop it.
	/// </summary>
	Coroutine handleEndDragingCoro;

	// A window shown over the board, such as the card store, leaves it under, disabled: hiding it
	// would apply the slot card.
	protected override bool HidesWhenNextWindowShows { get { return false; } }

	/// <summary>
	/// Subscriptions made here and in OnShown are removed in OnHidden, so each show must be paired
	/// with a hide or the handlers would run twice.
	/// </summary>
	protected override void OnWillShow()
	{
		base.OnWillShow();
		WildCardsHandler.OnAvailableCardsUpdate += OnAvailableCardsUpdate;
		wildCardScroller.filtersContainer.SetFiltersOnlyForCurrMode(GUtility.Me.gameMode);

		wildCardScroller.ScrollerChanged += HandleScrollerChanged;
		wildCardScroller.scrollRectSnap.snapedElement += HandleScrollerSnaped;

		// The HUD is looked up once and cached; if the lookup returns null the HUD is simply not
		// shown.
		if (backHud == null) backHud = Core.UI.GetWindow(BackHud.windowKey); 
		if (backHud != null) backHud.Show ();

		dropArea.enabled = true;

		gameModeNameLabel.SetText(GameModesHandler.GetCurrentModeName());
	}

	protected override void OnShown()
	{
        isShowed = true;

        base.OnShown();
        if (currencyHud == null) currencyHud = Core.UI.GetWindow<CurrencyHud>();
        if (currencyHud != null) currencyHud.Show();

        ShowScroller();
        cardsNumber.SetText("Cards", wildCardScroller.GetCardsNumber + string.Empty); 
        GUtility.startGame += HandleOnStartGame;
        wildCardScroller.filtersContainer.SetFiltersOnlyForCurrMode(GUtility.Me.gameMode);

        //监听拖放事件
        DragRectTransform.BeginDragging += HandleBeginDraging;
        DragRectTransform.EndDragging += HandleEndDraging;
        DragRectTransform.Clicked += HandleClicked;
        dropArea.ElementDropped+=HandleElementDropped;

    }
    /// <summary>
    /// Clears isShowed and removes every handler added in OnWillShow and OnShown before the base
    /// hide finishes.
    /// </summary>
    protected override void OnHidden()
    {
        isShowed = false;

        wildCardScroller.ScrollerChanged -= HandleScrollerChanged;
        WildCardsHandler.OnAvailableCardsUpdate -= OnAvailableCardsUpdate;
        wildCardScroller.HideScroller();
        wildCardScroller.scrollRectSnap.snapedElement -= HandleScrollerSnaped;
        GUtility.startGame -= HandleOnStartGame;
        DragRectTransform.BeginDragging -= HandleBeginDraging;
        DragRectTransform.EndDragging -= HandleEndDraging;
        DragRectTransform.Clicked -= HandleClicked;
        dropArea.ElementDropped -= HandleElementDropped;
        base.OnHidden();
    }


	/// <summary>
	/// The slot card is applied first because ApplySelectedCard reads droppedUserWildCard;
	/// droppedUserWildCard is not cleared here, so in multiplayer it carries over to the next
	/// showing.
	/// </summary>
	protected override void OnWillHide()
	{
		ApplySelectedCard();

		if (backHud == null) backHud = Core.UI.GetWindow(BackHud.windowKey); 
		if (backHud != null) backHud.Hide ();

		if (currencyHud == null) currencyHud = Core.UI.GetWindow<CurrencyHud>();
		if (currencyHud != null) currencyHud.Hide();

		DisableDragSelectedCard (droppedSelectedCard);
		DisableDragSelectedCard (dragingSelectedCard);

		droppedSelectedCard = null;
		selectedUserWildCard = null;
		dragingSelectedCard = null;
		base.OnWillHide();
	}


	/// <summary>
	/// Picks the card to preselect: the dropped card if there is one, otherwise the stored last
	/// used card, which ElriLio2 keeps in its own progress. The card is kept only if its mode
	/// matches the game mode and copies remain; its rarity filter is then enabled and it is put in
	/// the slot.
	/// </summary>
	void ShowScroller()
	{
		GameModes gameMode = GUtility.Me.gameMode;
		if (gameMode == GameModes.ElriLio2)
		{
			lastUsedWildCard = GUtilityForElriLio2.Me.PProgress.lastUsedWildCard;
		}
		else
		{
			lastUsedWildCard = GUtility.Me.CurPMode.lastUsedWildCard;
		}

		UserWildCard lastWildCard = lastUsedWildCard;
		if( droppedUserWildCard != null ) lastWildCard = droppedUserWildCard;
		else if (lastUsedWildCard!=null) lastWildCard = lastUsedWildCard;

		// For example, a stored card whose CardNumber is 0 is discarded, and the scroller opens
		// with null.
		if (lastWildCard != null && WildCardsHandler.GameModeToCardMode(gameMode) == lastWildCard.mode && FiltersContainer.CardNumber(lastWildCard) > 0)
		{
			FiltersContainer.SetFilterState (lastWildCard.mode, lastWildCard.rarity, true);
			SetNewCartAtDrop (lastWildCard);
		}
		else 
		{
			lastWildCard = null;
		}



		wildCardScroller.ShowScroller( lastWildCard );
	}

	void HandleScrollerChanged()
	{
		cardsNumber.SetText("Cards", wildCardScroller.GetCardsNumber + string.Empty);
	}


    /// <summary>
    /// true locks the snap scroller and false unlocks it; it is locked when a drag begins and
    /// unlocked once the drag end or the drop is handled.
    /// </summary>
    void BlockScroller(bool locked)
    {
        if (!locked) wildCardScroller.scrollRectSnap.UnlockScroller();
        else wildCardScroller.scrollRectSnap.LockScroller();
    }

    void OnAvailableCardsUpdate()
    {
        wildCardScroller.RefreshScroller();
    }

	/// <summary>
	/// Destroys a copy through PrefabsFactory after the given delay and detaches it from its drop
	/// parent, ignoring null; callers must null their own reference afterwards.
	/// </summary>
	void DisableDragSelectedCard(DragSelectedCard card, float delay =0f)
	{
		if (card == null) return;

        PrefabsFactory.Destroy(card.gameObject, delay);
		card.parentDrop = null;
	}


	/// <summary>
	/// A static handler that finds the board through the UI manager on each call and narrows the
	/// filters to the mode being started.
	/// </summary>
	static void HandleOnStartGame (GameModes gameMode)
	{
		if( Core.UI.GetWindow<WildCardChooseBoard>() != null ) Core.UI.GetWindow<WildCardChooseBoard>().wildCardScroller.filtersContainer.SetFiltersOnlyForCurrMode( gameMode );
	}

	/// <summary>
	/// Each snap replaces the draggable copy with a new one on the element that was snapped to.
	/// </summary>
	void HandleScrollerSnaped(RectTransform obj)
	{ 
		currScrollWildCard = obj.GetComponent<WildCardScrollElement>();
		CreateDragSelectedCard (currScrollWildCard.transform);
	} 


	//在滚轮上创建可拖动的卡片
	void CreateDragSelectedCard(Transform parent)
	{
		DisableDragSelectedCard (dragingSelectedCard);

        GameObject go = PrefabsFactory.Instantiate(prefDragSelectedCard.gameObject, 5);

		dragingSelectedCard = go.GetComponent<DragSelectedCard>();
		dragingSelectedCard.userWildCard = currScrollWildCard.userWildCard;
		dragingSelectedCard.PrepareToDrag (currScrollWildCard.wildCardImage.texture);
		dragingSelectedCard.AnchorTo (parent);
		selectedUserWildCard = null;
		wildCardScroller.RefreshScrollerView (droppedUserWildCard, null);  
	}

	void HandleBeginDraging (Transform tran)
	{
		BlockScroller (true);
		DragSelectedCard passByCard = tran.GetComponent<DragSelectedCard>();

		passByCard.AlphaTo(1f, 0.15f);
		// Dragging the scroller's copy selects the snapped card, while dragging the slot copy
		// selects nothing.
		if(passByCard != droppedSelectedCard) selectedUserWildCard = currScrollWildCard.userWildCard;
		else selectedUserWildCard = null;

		wildCardScroller.RefreshScrollerView (droppedUserWildCard, selectedUserWildCard);
	}

	//处理拖放操作结束之后的事件
	void HandleEndDraging (Transform tran)
	{
		selectedUserWildCard = null;

		
		if (handleEndDragingCoro!=null)
		{
            StopCoroutine(handleEndDragingCoro);
        }
		handleEndDragingCoro = StartCoroutine (HandleEndDragingCoro (tran));

	}

    /// <summary>
    /// Only runs to completion when no drop happened: a dragged slot copy sends its card back, and
    /// any other copy reverts to where it started.
    /// </summary>
    IEnumerator HandleEndDragingCoro(Transform tran)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        BlockScroller(false);
        DragSelectedCard endDragSelecteCard = tran.GetComponent<DragSelectedCard>();
        endDragSelecteCard.AlphaTo(0f, 0.15f);

        if (endDragSelecteCard == droppedSelectedCard)
        {
            RemoveDroppedCardBack();
        }
        else
        {
            endDragSelecteCard.RevertDrag();
        }
        wildCardScroller.RefreshScrollerView(droppedUserWildCard, null);


    }


	//移除卡片缩略图及其相关功能引用
	void RemoveDroppedCardBack()
	{
	    ClearLastUsedWildCardVariables();
		if (droppedSelectedCard != null) {

			// Destruction waits 0.15 s so that the 0.15 s BackToSlider move of the same object can
			// play first.
			DisableDragSelectedCard (droppedSelectedCard, 0.15f);
            droppedSelectedCard.BackToSlider(wildCardScroller.FindInSlider(droppedUserWildCard), 0.15f);
            droppedUserWildCard = null;
			droppedSelectedCard = null;
			CreateDragSelectedCard (currScrollWildCard.transform);
			if (OnUserWildCardRemovedFromDrop != null) OnUserWildCardRemovedFromDrop ();
		}
	}


    public void HandleElementDropped(RectTransform drop)
    {
        // LateElementDrop also stops the pending drag-end coroutine through its stored reference.
        StopCoroutine("HandleEndDragingCoro");
        StartCoroutine(LateElementDrop(drop));
    }

	//卡片拖放结束时调用此方法。（HandleEndDragingCoro 与 LateElementDrop有先后关系。拖放结束先调用前者。）
    IEnumerator LateElementDrop(RectTransform dropRect)
    {
        yield return new WaitForEndOfFrame();
        BlockScroller(false);
        if (handleEndDragingCoro != null)
        {
            StopCoroutine(handleEndDragingCoro);
        }

        DragSelectedCard newDragSelectedCard = dropRect.GetComponent<DragSelectedCard>();

        // Objects without a DragSelectedCard are ignored, but by this point scrolling is already
        // unlocked and the drag-end handling already stopped.
        if (newDragSelectedCard == null) yield break;

        DisableDragSelectedCard(droppedSelectedCard);
        droppedSelectedCard = null;
        dragingSelectedCard = null;
        // The dropped copy becomes the slot copy, and the old slot copy is destroyed just above.
        droppedSelectedCard = newDragSelectedCard;
        droppedSelectedCard.AnchorToDropArea(dropArea, droppedCardScale, false);

        // With no snapped element the copy is still anchored in the slot, but droppedUserWildCard
        // and the event are left unchanged.
        if (currScrollWildCard != null)
        {
            droppedUserWildCard = currScrollWildCard.userWildCard;
            wildCardScroller.RefreshScrollerView(droppedUserWildCard, selectedUserWildCard);
            CreateDragSelectedCard(currScrollWildCard.transform);

            if (OnUserWildCardDropped != null) OnUserWildCardDropped(droppedUserWildCard);
        }


    }

	//处理卡片单击事件
	void HandleClicked (Transform tran)
	{
		DragSelectedCard card = tran.GetComponent<DragSelectedCard>();
		if (card == null) return;
		bool isSelectedCard = false, isDroppedCard = false, isSameUserWildCard = false;

		if (dragingSelectedCard != null && dragingSelectedCard == card) isSelectedCard = true;
		if (droppedSelectedCard != null && droppedSelectedCard == card) isDroppedCard = true;
		// Example: when the slot holds card A and the scroller copy also shows A, a click only
		// refreshes the view.
		if (droppedSelectedCard != null && droppedSelectedCard.userWildCard == card.userWildCard) isSameUserWildCard = true;



        //如果是已经被添加到待选卡集的卡片，单击，则移出待选卡集
		if (isDroppedCard) RemoveDroppedCardBack ();
        //如果单击的卡片是未选中的，则直接将其添加到待选卡集
		if (isSelectedCard && !isSameUserWildCard) {
			SetNewCartAtDrop (currScrollWildCard.userWildCard, true);
			CreateDragSelectedCard (currScrollWildCard.transform);
		}

		wildCardScroller.RefreshScrollerView (droppedUserWildCard, selectedUserWildCard);
	}

	/// <summary>
	/// Empties the board first, destroying both copies and raising the removal event, then builds a
	/// slot copy and raises the drop event. It leaves no draggable copy, so HandleClicked makes one
	/// afterwards.
	/// </summary>
	public void SetNewCartAtDrop (UserWildCard userWildCard, bool animate = false)
	{
		ResetBoard ();
        GameObject go = PrefabsFactory.Instantiate(prefDragSelectedCard.gameObject, 5);
		droppedSelectedCard = go.GetComponent<DragSelectedCard>();
		droppedSelectedCard.userWildCard = userWildCard;
		droppedSelectedCard.PrepareToDrag (WildCardsHandler.instance.GetWildCardTexture (userWildCard));
		droppedSelectedCard.AnchorToDropArea (dropArea, droppedCardScale, animate);
		droppedUserWildCard = userWildCard;
		if (OnUserWildCardDropped != null) OnUserWildCardDropped (droppedUserWildCard);
	}

	//重置卡片选择板的状态
	void ResetBoard()
	{
        DisableDragSelectedCard(droppedSelectedCard);
		DisableDragSelectedCard (dragingSelectedCard);
		droppedUserWildCard = null;
		selectedUserWildCard = null;
		dragingSelectedCard = null;
		droppedSelectedCard = null;
		if (OnUserWildCardRemovedFromDrop != null) OnUserWildCardRemovedFromDrop ();
	}


	//清除当前使用的卡片标志符。
	void ClearLastUsedWildCardVariables ()
	{
		if(GUtilityForElriLio2.Me != null && GUtilityForElriLio2.Me.PProgress != null)
		{
			GUtilityForElriLio2.Me.PProgress.lastUsedWildCard = null;
		}

		if( GUtility.Me != null && GUtility.Me.CurPMode != null)
		{
			GUtility.Me.CurPMode.lastUsedWildCard = null;
		}
		lastUsedWildCard = null;
	}

	/// <summary>
	/// Hides whichever window has focus, which is not necessarily this board.
	/// </summary>
	public void Close()
	{
		Core.UI.HideCurrentFocusedWindow();
	}

	public void StartGameButton()
	{
        Core.Audio.Play("Button");
		// Hiding runs OnWillHide, which applies the slot card.
		Hide();
	}

	void ApplySelectedCard()
	{
		if (GUtility.Me.CurEMode.IsMultiplyer) {
			// In multiplayer the card is not consumed: its hash code as a string, or null when the
			// slot is empty, is stored in Betting.playerCustomSettings.
			Betting.playerCustomSettings = droppedUserWildCard == null ? null : droppedUserWildCard.GetHashCode().ToString();
		} else {
			UseSelectedCard ();
		}
	}

	/// <summary>
	/// Uses and clears the slot card; it returns false and changes nothing when the slot is empty.
	/// </summary>
	public bool UseSelectedCard()
	{
		if (IsDroppedUserWildCard ()) {
			WildCardsHandler.instance.UseWildCard (droppedUserWildCard);
			ResetBoard ();
			return true;
		}
		return false;
	}

	public bool IsDroppedUserWildCard()
	{
		if (droppedUserWildCard != null) return true;
		else return false;
	}

	public UserWildCard GetDroppedCard()
	{
		return droppedUserWildCard;
	}

	public void OpenCardsStoreButton()
	{
        Core.Audio.Play("Button");
		CardsStoreModal cardStoreModal = Core.UI.GetWindow<CardsStoreModal>();
		if (cardStoreModal != null) cardStoreModal.Show();
	}
}
