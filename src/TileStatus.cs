/// <summary>
/// What a board cell holds. The numbers follow the cell values: 0 is an empty cell, a positive
/// value a number, -1 a hole and -2 a frozen cell.
/// </summary>
public enum TileStatus
{
	Free = 0,
	Filled = 1,
	Blocked = -1,
	Frozen = -2,
	Obstacle = -3,
	WallPlus1 = -4
}
