using UnityEngine;

/// <summary>
/// The views of the economy: wild cards, chests, shop, rewards, daily bonus, free coins, level-up
/// and sharing.
/// </summary>
public static class EconomyViews
{
	/// <summary>
	/// Builds the economy's objects that live across scenes, under the Init scene's root.
	/// </summary>
	public static void BuildInit(Transform root)
	{
	}

	/// <summary>
	/// Builds the economy's windows under the menu scene's canvas.
	/// </summary>
	public static void BuildMenu(Transform canvas)
	{
	}

	/// <summary>
	/// Builds the economy's windows under the game scene's canvas.
	/// </summary>
	public static void BuildGame(Transform canvas)
	{
	}
}
