using UnityEngine;

/// <summary>
/// The views of the menus around the game: settings, language, privacy, rate-me and the top HUDs.
/// </summary>
public static class SettingsViews
{
	/// <summary>
	/// Builds the menu windows under the menu scene's canvas.
	/// </summary>
	public static void BuildMenu(Transform canvas)
	{
	}
}
