/// <summary>
/// Why a round ended. It is sent to the opponent in multiplayer, so the numbers are fixed.
/// </summary>
public enum GameOverReason
{
	None = 0,
	BoardFill = 1,
	YouLeave = 2,
	ConnectionError = 3,
	ConnectionTimeout = 4,
	EnemyLeave = 5,
	Timeout = 6,
	BrawlSpecial = 7
}
