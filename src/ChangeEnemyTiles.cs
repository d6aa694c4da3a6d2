using System;

/// <summary>
/// A power-up that changes tiles of the opponent's board into one value.
/// </summary>
[Serializable]
public class ChangeEnemyTiles : PowerUp
{
	[Serializable]
	public class Parameters
	{
		public int noTilesToChange;

		/// <summary>
		/// The new value: -1 a bomb, -2 a freeze, otherwise the tile value.
		/// </summary>
		public int valueToChange;

		public bool includeEmptyTiles;
	}

	/// <summary>
	/// Seconds that the change of each tile takes.
	/// </summary>
	public float eachAnimationDuration;

	public Parameters parameters;
}
