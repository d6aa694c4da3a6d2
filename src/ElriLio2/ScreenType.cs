namespace ElriLio2
{
	/// <summary>
	/// The screens of the hex mode; TweenObject panels belong to one, and dragging works only on
	/// GamePlay.
	/// </summary>
	public enum ScreenType
	{
		GamePlay,
		CommonScreen,
		GamePlaySettings,
		GameOverScreen,
		MainMenuScreen,
		SettingsScreen,
		StoreScreen,
		CharacterSelectionScreen,
		MultiPlayer,
		Localization,
		GetFreeCoins
	}
}
