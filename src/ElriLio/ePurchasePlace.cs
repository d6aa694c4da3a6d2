namespace ElriLio {
	/// <summary>
	/// The screen or button a purchase started from, for the analytics records.
	/// </summary>
	public enum ePurchasePlace {
		None,
		TapCoinButtonOnTheTopHomePage,
		TapCoinButtonOnTheTopPackInterface,
		TapDiamondButtonOnTheTopHomePage,
		TapDiamondButtonOnTheTopPackInterface,
		TapOnUndoPopup,
		TapOnClearFewTilesPopup,
		TapOnMoveATilePop,
		TapOnCreateNewWaitingBlockPop,
		RemoveAdsSettings,
		RemoveAdsIapInterface
	}
}
