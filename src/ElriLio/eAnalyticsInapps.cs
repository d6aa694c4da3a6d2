namespace ElriLio {
	/// <summary>
	/// The store items as the analytics records name them.
	/// </summary>
	public enum eAnalyticsInapps {
		None,
		RemoveAds,
		MiniCoinsPack,
		SmallCoinsPack,
		MediumCoinsPack,
		BigCoinsPack,
		HugeCoinsPack,
		MiniDiamondsPack,
		SmallDiamondsPack,
		MediumDiamondsPack,
		BigDiamondsPack,
		HugeDiamondsPack
	}
}
