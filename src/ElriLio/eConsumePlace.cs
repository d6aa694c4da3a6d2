namespace ElriLio {
	/// <summary>
	/// What the player spent currency on, for the analytics records.
	/// </summary>
	public enum eConsumePlace {
		PurchaseMinus5And10,
		PurchaseUndo,
		MoveATile,
		CreateNewWaitingBlocks,
		PurchasePack
	}
}
