/// <summary>
/// Where the player is: GUtility.GameStatus.
/// </summary>
public enum GamePlayState
{
	None,
	Splash,
	MainMenu,
	Gameplay,
	Tutorial,
	Gameover
}
