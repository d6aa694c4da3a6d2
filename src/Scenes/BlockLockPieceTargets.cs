using ElriLio2;
using UnityEngine;

/// <summary>
/// The points a finger is dragged to so that the piece lands on the board: a piece is held above
/// the finger, so "At_RC" is where the finger must lift for the piece's first cell (in ring order
/// from the left, or its only cell) to come to rest on "Cell_RC". The piece's ring keeps them
/// in place.
/// </summary>
public class BlockLockPieceTargets : MonoBehaviour
{
	/// <summary>
	/// How far above the finger a held piece is, and how much it is enlarged while held.
	/// </summary>
	static readonly Vector3 HeldAbove = new Vector3(0f, 1.5f, 0f);
	const float HeldScale = 1.1f;

	void LateUpdate()
	{
		var piece = transform.parent != null ? transform.parent.GetComponent<OptionScript>() : null;
		var game = GamePlayScriptElriLio2.Instance;
		if (piece == null || game == null || game.GeneratedCells == null)
		{
			return;
		}
		var anchor = Vector3.zero;
		foreach (var cell in piece.ObjectsAtPositions)
		{
			if (cell != null)
			{
				anchor = cell.transform.localPosition * HeldScale;
				break;
			}
		}
		foreach (var row in game.GeneratedCells)
		{
			foreach (var cell in row)
			{
				if (cell == null || cell.IsDisabled)
				{
					continue;
				}
				string name = "At_" + cell.RowNumber + cell.ColumnNumber;
				var target = piece.transform.Find(name);
				if (target == null)
				{
					target = new GameObject(name).transform;
					target.SetParent(piece.transform, false);
				}
				var position = cell.transform.position - HeldAbove - anchor;
				target.position = new Vector3(position.x, position.y, 0f);
			}
		}
	}
}
