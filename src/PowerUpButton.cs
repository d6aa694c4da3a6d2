/*
 * Drives one in-game power-up button (undo, remove tiles, switch a tile or reroll options), with
 * separate paths for ElriLio2 and the other game modes. While enabled it polls availability twice
 * a second and also reacts to undo-state and wild-card events, refreshing its interactable state,
 * free-use badge and tile-count labels. A tap goes to UsePowerUp. If a wild card grants free uses,
 * the power-up is applied at once. Otherwise UsePowerUp shows a confirm popup whose coins or video
 * choice returns through PopupResult to ApplyPowerUp, or it shows a no-coins popup.
 */
using System;
using ElriLio;
using ElriLio2;
using Valtanix.UI;
using UnityEngine;
using UnityEngine.UI;
using WildCards;

public class PowerUpButton : ButtonTemplate
{
	public enum eButtonState
	{
		SENSITIVE,
		INSENSITIVE
	}

	public enum ePowerUpType
	{
		None,
		RemoveTiles,
		Undo,
		SwitchTiles,
		RerollOptions
	}

	public enum PaymentType
	{
		Coins,
		Video,
		WildCard,
		None
	}

	/// <summary>
	/// Undo and RemoveTiles buttons subscribe to this while enabled, and each invocation re-checks
	/// their availability.
	/// </summary>
	public static Action OnUndoStateUpdate;

	/// <summary>
	/// Raised at the end of every ApplyPowerUp with the applied type, whatever the payment.
	/// </summary>
	public static event Action<PowerUpButton.ePowerUpType> OnPowerUpUse;

	/// <summary>
	/// Invoked from Start for HUD buttons only, with the button itself.
	/// </summary>
	public static Action<PowerUpButton> OnPowerUpButtonStart;

	/// <summary>
	/// Parameters for the confirm popup, sized per type in Init. Index 0 holds the cost, except for
	/// RemoveTiles, where it holds the tile count and index 1 holds the cost.
	/// </summary>
	private string[] textParams;

	/// <summary>
	/// Confirm and fail templates for this type, looked up in Init from GUIConfig.
	/// </summary>
	private PopupWindow.PowerupContents powerupContent;

	[SerializeField]
	protected GameObject freeUsesObject;

	[SerializeField]
	protected Label freeUsesLabel;

	public PowerUpButton.ePowerUpType powerupType;

	public Label[] labelsToSetParams;

	public Valtanix.UI.Button powerupButton;

	public GameObject freeUsesBackground;

	/// <summary>
	/// HUD buttons become non-interactable when unavailable and use the busy checks. Other buttons
	/// are hidden instead.
	/// </summary>
	public bool isHUDButton = true;

	protected void Start()
	{
		if (this.isHUDButton && PowerUpButton.OnPowerUpButtonStart != null)
		{
			PowerUpButton.OnPowerUpButtonStart(this);
		}
	}

	private void OnEnable()
	{
		this.Init();
		// Cancelling first ensures only one repeating poll runs, starting 0.1 s after enable and
		// repeating every 0.5 s.
		base.CancelInvoke("UpdateButtonAvailability");
		base.InvokeRepeating("UpdateButtonAvailability", 0.1f, 0.5f);
		// These subscriptions must mirror the removals in OnDisable. A new Action built from the
		// same method removes the earlier one, because delegates compare by target and method.
		switch (this.powerupType)
		{
		case PowerUpButton.ePowerUpType.Undo:
			PowerUpButton.OnUndoStateUpdate += new Action(this.UpdateButtonAvailability);
			break;
		case PowerUpButton.ePowerUpType.RemoveTiles:
			// A wild-card change can alter the RemoveTiles bonus, so Init rebuilds the tile-count
			// labels.
			WildCardsHandler.OnUsedCardChange += new Action(this.Init);
			PowerUpButton.OnUndoStateUpdate += new Action(this.UpdateButtonAvailability);
			break;
		}
	}

	/// <summary>
	/// Runs on every enable and, for RemoveTiles, on wild-card changes. It allocates textParams, so
	/// UpdateParams depends on it having run.
	/// </summary>
	public void Init()
	{
		switch (this.powerupType)
		{
		case PowerUpButton.ePowerUpType.Undo:
			this.textParams = new string[1];
			// Undo has no labels to build, so it only refreshes availability here.
			this.UpdateButtonAvailability();
			break;
		case PowerUpButton.ePowerUpType.RemoveTiles:
		{
			this.textParams = new string[2];
			// ElriLio2 always starts from 5 tiles, other modes from PowerClear. With a card
			// bonus of 2 the label reads "-7".
			int tileCount = (GUtility.Me.gameMode != GameModes.ElriLio2) ? GUtility.Me.CurEMode.PowerClear : 5;
			tileCount += WildCardsHandler.instance.GetUsedCardIntParam(eCardType.RemoveTilesImprovement);
			string text = tileCount.ToString();
			this.textParams[0] = text;
			// The main label shows the count with a minus sign, while labelsToSetParams receive
			// the bare number.
			if (this.label != null)
			{
				this.label.SetTextDirectly("-" + text);
			}
			for (int i = 0; i < this.labelsToSetParams.Length; i++)
			{
				this.labelsToSetParams[i].SetParameter(0, text);
			}
			break;
		}
		case PowerUpButton.ePowerUpType.SwitchTiles:
			this.textParams = new string[1];
			break;
		case PowerUpButton.ePowerUpType.RerollOptions:
			this.textParams = new string[1];
			break;
		}
		// Without a template entry, powerupContent keeps whatever it held before, and only an
		// error is logged.
		if (GUIConfig.instance.popupTemplates.powerupsContents.ContainsKey(this.powerupType))
		{
			this.powerupContent = GUIConfig.instance.popupTemplates.powerupsContents[this.powerupType];
		}
		else
		{
			MyDebug.LogError("PopupContent is not set for powerup type: " + this.powerupType);
		}
	}

	/// <summary>
	/// Detaches everything OnEnable attached, so a disabled button neither polls nor reacts to
	/// events.
	/// </summary>
	private void OnDisable()
	{
		switch (this.powerupType)
		{
		case PowerUpButton.ePowerUpType.Undo:
			PowerUpButton.OnUndoStateUpdate -= new Action(this.UpdateButtonAvailability);
			break;
		case PowerUpButton.ePowerUpType.RemoveTiles:
			WildCardsHandler.OnUsedCardChange -= new Action(this.Init);
			PowerUpButton.OnUndoStateUpdate -= new Action(this.UpdateButtonAvailability);
			break;
		}
		base.CancelInvoke("UpdateButtonAvailability");
	}

	/// <summary>
	/// Coins are deducted here only for Coins payments. Every payment type is then passed on to the
	/// mode-specific action.
	/// </summary>
	private void ApplyPowerUp(PowerUpButton.PaymentType payType)
	{
		switch (this.powerupType)
		{
		case PowerUpButton.ePowerUpType.RemoveTiles:
		{
			if (payType == PowerUpButton.PaymentType.Coins)
			{
				GamesCurrencyConsume.Consume(eCurrencyType.Coin, this.GetPowerUpCost(), eConsumePlace.PurchaseMinus5And10, null);
			}
			// ElriLio2 actions are coroutines started on Core.MonoBehaviourHost rather than on
			// this button.
			if (GUtility.Me.gameMode == GameModes.ElriLio2)
			{
				((Valtanix.Unity.ICoroutineHost)Core.MonoBehaviourHost).StartCoroutine(GamePlayScriptElriLio2.Instance.ClearFiveTiles(payType));
			}
			else
			{
				BoardBehaviour.Me.ClearFewTiles(payType);
			}
			break;
		}
		case PowerUpButton.ePowerUpType.Undo:
			if (payType == PowerUpButton.PaymentType.Coins)
			{
				GamesCurrencyConsume.Consume(eCurrencyType.Coin, this.GetPowerUpCost(), eConsumePlace.PurchaseUndo, null);
			}
			if (GUtility.Me.gameMode == GameModes.ElriLio2)
			{
				((Valtanix.Unity.ICoroutineHost)Core.MonoBehaviourHost).StartCoroutine(GamePlayScriptElriLio2.Instance.UndoCurrentMove(payType));
			}
			else
			{
				BoardBehaviour.Me.TakeUndoStep(payType);
			}
			break;
		case PowerUpButton.ePowerUpType.SwitchTiles:
			if (payType == PowerUpButton.PaymentType.Coins)
			{
				GamesCurrencyConsume.Consume(eCurrencyType.Coin, this.GetPowerUpCost(), eConsumePlace.MoveATile, null);
			}
			// SwitchTiles has no mode branch. PowerUpsBar creates its button only in ElriLio2.
			DragAndMatchScript.Instance.StartSwitchTile(payType);
			break;
		case PowerUpButton.ePowerUpType.RerollOptions:
			if (payType == PowerUpButton.PaymentType.Coins)
			{
				GamesCurrencyConsume.Consume(eCurrencyType.Coin, this.GetPowerUpCost(), eConsumePlace.CreateNewWaitingBlocks, null);
			}
			OptionsManager.Instance.GenerateOptionSets(false, true, false, payType);
			break;
		}
		if (PowerUpButton.OnPowerUpUse != null)
		{
			PowerUpButton.OnPowerUpUse(this.powerupType);
		}
	}

	/// <summary>
	/// Only ForCoins and ForVideo apply the power-up; any other button type does nothing.
	/// </summary>
	private void PopupResult(PopupButton buttonResult)
	{
		switch (buttonResult.buttonType)
		{
		case PopupButton.eButtonType.ForCoins:
			this.ApplyPowerUp(PowerUpButton.PaymentType.Coins);
			break;
		case PopupButton.eButtonType.ForVideo:
			this.ApplyPowerUp(PowerUpButton.PaymentType.Video);
			break;
		}
	}

	/// <summary>
	/// Runs from the poll, from OnUndoStateUpdate and from Init for Undo. A badge reads, for
	/// example, "x3" for three free wild-card uses and is hidden at zero.
	/// </summary>
	private void UpdateButtonAvailability()
	{
		if (this.freeUsesObject != null)
		{
			int powerupForWildCardUses = this.GetPowerupForWildCardUses();
			if (powerupForWildCardUses > 0)
			{
				this.freeUsesObject.SetActive(true);
				this.freeUsesLabel.SetTextDirectly("x" + powerupForWildCardUses);
			}
			else
			{
				this.freeUsesObject.SetActive(false);
			}
		}
		if (this.isHUDButton)
		{
			this.powerupButton.interactable = this.IsPowerUpAvailable();
		}
		else
		{
			this.powerupButton.gameObject.SetActive(this.IsPowerUpAvailable());
		}
	}

	private bool IsPowerUpAvailable()
	{
		// Busy-state checks apply only to HUD buttons. elriLio2Busy covers ElriLio2 actions,
		// restarts and a running tile switch, and boardBusy covers other modes.
		bool elriLio2Busy = this.isHUDButton && GamePlayScriptElriLio2.Instance != null && (GamePlayScriptElriLio2.Instance.IsAction || GamePlayScriptElriLio2.Instance.isGameRestarting || DragAndMatchScript.Instance.IsSwitchTileRunning);
		bool boardBusy = this.isHUDButton && GUtility.Me.IsAction;
		// SwitchTiles and RerollOptions query ElriLio2 objects without a mode check, since
		// PowerUpsBar creates them only in ElriLio2.
		switch (this.powerupType)
		{
		case PowerUpButton.ePowerUpType.Undo:
			if (GUtility.Me.gameMode == GameModes.ElriLio2)
			{
				// Undo needs at least 3 UndoOptions entries in ElriLio2, or at least 2 Undos
				// entries elsewhere.
				return GamePlayScriptElriLio2.Instance != null && GamePlayScriptElriLio2.Instance.UndoOptions.Count >= 3 && !elriLio2Busy;
			}
			return GUtility.Me.CurPMode.Undos.Count >= 2 && !boardBusy;
		case PowerUpButton.ePowerUpType.RemoveTiles:
			if (GUtility.Me.gameMode == GameModes.ElriLio2)
			{
				return GUtilityForElriLio2.Me.IsRemoveTilesAvailable() && !elriLio2Busy;
			}
			return BoardBehaviour.Me.IsRemoveTilesAvailable() && !boardBusy;
		case PowerUpButton.ePowerUpType.SwitchTiles:
			return GUtilityForElriLio2.Me.IsTileAvailableToMove() && !elriLio2Busy;
		case PowerUpButton.ePowerUpType.RerollOptions:
			return !elriLio2Busy;
		}
		// None and any other type are never available.
		return false;
	}

	/// <summary>
	/// Decides only whether the video option is offered. UsePowerUp also needs
	/// AppModule.IsVideoAvailable and, for the popup path, the template's forVideoButton flag.
	/// </summary>
	private bool IsPowerForVideoAvailable()
	{
		switch (this.powerupType)
		{
		case PowerUpButton.ePowerUpType.Undo:
			// Each power-up can be paid by video only while its video counter is still 0. Outside
			// ElriLio2, multiplayer never allows it.
			return ((GUtility.Me.gameMode != GameModes.ElriLio2) ? (!GUtility.Me.CurEMode.IsMultiplyer && GUtility.Me.CurPMode.UndosForVideos < 1) : (GUtilityForElriLio2.Me.PProgress.UndoForVideoClassic < 1));
		case PowerUpButton.ePowerUpType.RemoveTiles:
			return ((GUtility.Me.gameMode != GameModes.ElriLio2) ? (!GUtility.Me.CurEMode.IsMultiplyer && GUtility.Me.CurPMode.PowersForVideos < 1) : (GUtilityForElriLio2.Me.PProgress.FiveTileForVideoClassic < 1));
		case PowerUpButton.ePowerUpType.SwitchTiles:
			return GUtilityForElriLio2.Me.PProgress.SwitchTileForVideoClassic < 1;
		case PowerUpButton.ePowerUpType.RerollOptions:
			return GUtilityForElriLio2.Me.PProgress.OptionForVideoClassic < 1;
		}
		return false;
	}

	/// <summary>
	/// Free uses come from the active wild card only when its type matches: FreeUndos for Undo and
	/// FreeRemoveTiles for RemoveTiles. The count is intParam of the mode's usedCardParams, or 0
	/// when that is null. Other power-up types always get 0.
	/// </summary>
	private int GetPowerupForWildCardUses()
	{
		switch (this.powerupType)
		{
		case PowerUpButton.ePowerUpType.Undo:
			if (WildCardsHandler.instance.usedWildCard != null && WildCardsHandler.instance.usedWildCard.type == eCardType.FreeUndos)
			{
				int result = 0;
				RarityData rarityData;
				if (GUtility.Me.gameMode == GameModes.ElriLio2)
				{
					rarityData = GUtilityForElriLio2.Me.PProgress.usedCardParams;
				}
				else
				{
					rarityData = GUtility.Me.CurPMode.usedCardParams;
				}
				result = ((rarityData != null) ? rarityData.intParam : 0);
				return result;
			}
			return 0;
		case PowerUpButton.ePowerUpType.RemoveTiles:
			if (WildCardsHandler.instance.usedWildCard != null && WildCardsHandler.instance.usedWildCard.type == eCardType.FreeRemoveTiles)
			{
				int uses = 0;
				RarityData rarityData2;
				if (GUtility.Me.gameMode == GameModes.ElriLio2)
				{
					rarityData2 = GUtilityForElriLio2.Me.PProgress.usedCardParams;
				}
				else
				{
					rarityData2 = GUtility.Me.CurPMode.usedCardParams;
				}
				uses = ((rarityData2 != null) ? rarityData2.intParam : 0);
				return uses;
			}
			return 0;
		}
		return 0;
	}

	private bool IsPowerUpForWildCardAvailable()
	{
		return this.GetPowerupForWildCardUses() > 0;
	}

	/// <summary>
	/// Writes the current cost into textParams and assigns that same array to the confirm template
	/// just before it is shown. For RemoveTiles, index 0 keeps the tile count set in Init. Both
	/// mode branches do the same work.
	/// </summary>
	private void UpdateParams()
	{
		switch (this.powerupType)
		{
		case PowerUpButton.ePowerUpType.Undo:
			if (GUtility.Me.gameMode == GameModes.ElriLio2)
			{
				this.textParams[0] = this.GetPowerUpCost().ToString();
				this.powerupContent.confirmContent.textParams = this.textParams;
			}
			else
			{
				this.textParams[0] = this.GetPowerUpCost().ToString();
				this.powerupContent.confirmContent.textParams = this.textParams;
			}
			break;
		case PowerUpButton.ePowerUpType.RemoveTiles:
			if (GUtility.Me.gameMode == GameModes.ElriLio2)
			{
				this.textParams[1] = this.GetPowerUpCost().ToString();
				this.powerupContent.confirmContent.textParams = this.textParams;
			}
			else
			{
				this.textParams[1] = this.GetPowerUpCost().ToString();
				this.powerupContent.confirmContent.textParams = this.textParams;
			}
			break;
		case PowerUpButton.ePowerUpType.SwitchTiles:
			this.textParams[0] = this.GetPowerUpCost().ToString();
			this.powerupContent.confirmContent.textParams = this.textParams;
			break;
		case PowerUpButton.ePowerUpType.RerollOptions:
			this.textParams[0] = this.GetPowerUpCost().ToString();
			this.powerupContent.confirmContent.textParams = this.textParams;
			break;
		}
	}

	private int GetPowerUpCost()
	{
		switch (this.powerupType)
		{
		case PowerUpButton.ePowerUpType.Undo:
			// Outside ElriLio2 the price is double the last one paid, so a LastUndoCost of 50
			// gives 100.
			return ((GUtility.Me.gameMode != GameModes.ElriLio2) ? (GUtility.Me.CurPMode.LastUndoCost * 2) : GamePlayScriptElriLio2.Instance.CurrentUndoCost);
		case PowerUpButton.ePowerUpType.RemoveTiles:
			// RemoveTiles doubles LastPowerCost in the same way outside ElriLio2.
			return (GUtility.Me.gameMode != GameModes.ElriLio2) ? (GUtility.Me.CurPMode.LastPowerCost * 2) : GamePlayScriptElriLio2.Instance.CurrentFiveTileCost;
		case PowerUpButton.ePowerUpType.SwitchTiles:
			return GamePlayScriptElriLio2.Instance.CurrentSwitchTileCost;
		case PowerUpButton.ePowerUpType.RerollOptions:
			return GamePlayScriptElriLio2.Instance.CurrentNewSetsCost;
		}
		// int.MaxValue for None, so GotEnoughCoins is false for it.
		return 2147483647;
	}

	/// <summary>
	/// Compares the coin balance from Core.Store with the current cost. The no-coins popup also
	/// receives this method as its DropInShopCondition.
	/// </summary>
	private bool GotEnoughCoins()
	{
		int currencyCount = Core.Store.GetCurrencyCount();
		return currencyCount >= this.GetPowerUpCost();
	}

	/// <summary>
	/// Entry point for a tap. It records which popup the tap came from in
	/// GamesPurchase.PurchasePlace, then chooses between a wild-card use, the confirm popup, the
	/// no-coins popup or the fail popup.
	/// </summary>
	public void UsePowerUp()
	{
		switch (this.powerupType)
		{
		case PowerUpButton.ePowerUpType.Undo:
			GamesPurchase.PurchasePlace = ePurchasePlace.TapOnUndoPopup;
			break;
		case PowerUpButton.ePowerUpType.RemoveTiles:
			GamesPurchase.PurchasePlace = ePurchasePlace.TapOnClearFewTilesPopup;
			break;
		case PowerUpButton.ePowerUpType.SwitchTiles:
			GamesPurchase.PurchasePlace = ePurchasePlace.TapOnMoveATilePop;
			break;
		case PowerUpButton.ePowerUpType.RerollOptions:
			GamesPurchase.PurchasePlace = ePurchasePlace.TapOnCreateNewWaitingBlockPop;
			break;
		}
		if (this.IsPowerUpAvailable())
		{
			bool videoAvailable = AppModule.IsVideoAvailable() && this.IsPowerForVideoAvailable();
			bool wildCardAvailable = this.IsPowerUpForWildCardAvailable();
			// A wild card applies the power-up immediately, with no popup and no coin check.
			if (wildCardAvailable)
			{
				this.ApplyPowerUp(PowerUpButton.PaymentType.WildCard);
			}
			else if (this.GotEnoughCoins() || (this.powerupContent.confirmContent.forVideoButton && videoAvailable))
			{
				// The confirm popup opens when the coins suffice or a video is offered. For
				// example, a cost of 100 with 60 coins still opens it if the template has a video
				// button and a video is ready.
				this.UpdateParams();
				PopupWindow.PopupEvents popupEvents = new PopupWindow.PopupEvents();
				popupEvents.ButtonPressed += new Action<PopupButton>(this.PopupResult);
				PopupWindow.Instance.Show(this.powerupContent.confirmContent, this.GetPowerUpCost(), this.GetPowerUpCost(), popupEvents, videoAvailable);
			}
			else
			{
				PopupWindow.PopupEvents popupEvents2 = new PopupWindow.PopupEvents();
				// GotEnoughCoins is handed over as a callback, so the popup can check the balance
				// again later.
				popupEvents2.DropInShopCondition = new PopupWindow.dBoolReturn(this.GotEnoughCoins);
				PopupWindow.Instance.Show(GUIConfig.instance.popupTemplates.noCoinsContent, popupEvents2, false, false);
			}
		}
		else if (this.powerupContent.failContent.text.Length != 0)
		{
			// The fail popup appears only when its template has text; otherwise a tap on an
			// unavailable power-up just plays the click sound.
			PopupWindow.Instance.Show(this.powerupContent.failContent, null, false, false);
		}
		// The click sound plays on every tap, whatever the branch.
		Core.Audio.Play("Button");
	}
}
