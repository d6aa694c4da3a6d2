using UnityEngine;

/// <summary>
/// The views of Block Lock: its board, cells, pieces, popups and tutorial.
/// </summary>
public static class BlockLockView
{
	/// <summary>
	/// Builds the Block Lock game under the game scene's "elrilio2" object, and its windows under
	/// the game scene's canvas.
	/// </summary>
	public static void BuildGame(Transform root, Transform canvas)
	{
	}
}
