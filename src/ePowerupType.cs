/// <summary>
/// What a multiplayer power-up does to the opponent's board.
/// </summary>
public enum ePowerupType
{
	None,
	ChangeXTilesIntoY
}
