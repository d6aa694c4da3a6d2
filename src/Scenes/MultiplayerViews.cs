using UnityEngine;

/// <summary>
/// The views of multiplayer, brawls, mail and rankings.
/// </summary>
public static class MultiplayerViews
{
	/// <summary>
	/// Builds the online objects that live across scenes, under the Init scene's root.
	/// </summary>
	public static void BuildInit(Transform root)
	{
	}

	/// <summary>
	/// Builds the multiplayer, brawl, mail and ranking windows under the menu scene's canvas.
	/// </summary>
	public static void BuildMenu(Transform canvas)
	{
	}

	/// <summary>
	/// Builds the multiplayer HUD, brawl timers and battery screen under the game scene's canvas.
	/// </summary>
	public static void BuildGame(Transform canvas)
	{
	}
}
