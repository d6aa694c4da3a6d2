namespace ElriLio {
	/// <summary>
	/// Where the player got currency, for the analytics records.
	/// </summary>
	public enum eGetCurrencyPlace {
		CoinsForScore,
		CoinsForGameOverDoubleVideo,
		CoinsMinus5And10VideoPop,
		CoinsUndoVideoPop,
		CoinsVideoMoveATilePop,
		CoinsInappWindowVideo,
		CoinsDailyBonus,
		CoinsLevelUp,
		CoinsLoginToFacebook,
		CoinsFollowTwitter,
		GetFreeCoins,
		DiamondsDailyBonus,
		DiamondsLevelUp
	}
}
