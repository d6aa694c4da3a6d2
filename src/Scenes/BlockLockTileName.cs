using ElriLio2;
using UnityEngine;

/// <summary>
/// Names a Block Lock tile after where it is, so a player can find it: "Tile_RC" on the board
/// (row R, column C, as its cell "Cell_RC"), and in a piece the ring slot it sits on (or "Centre"
/// for a piece of one cell).
/// </summary>
public class BlockLockTileName : MonoBehaviour
{
	static readonly string[] Slots = { "Left", "UpperLeft", "UpperRight", "Right", "LowerRight", "LowerLeft" };

	void LateUpdate()
	{
		var piece = transform.parent != null ? transform.parent.GetComponent<OptionScript>() : null;
		if (piece != null)
		{
			int slot = System.Array.IndexOf(piece.ObjectsAtPositions, gameObject);
			name = piece.NumberOfCellsIncluded == 1 ? "Centre" : slot >= 0 ? Slots[slot] : name;
			return;
		}
		var game = GamePlayScriptElriLio2.Instance;
		if (game == null || game.GeneratedCells == null)
		{
			return;
		}
		foreach (var row in game.GeneratedCells)
		{
			foreach (var cell in row)
			{
				if (cell != null && cell.LinkedObject == gameObject)
				{
					name = "Tile_" + cell.RowNumber + cell.ColumnNumber;
					return;
				}
			}
		}
	}
}
