using UnityEngine;
using UnityEngine.Hosting;

/// <summary>
/// The Resources asset "GUIConfig": each mode's colour and the popup templates.
/// </summary>
public static class GUIConfigAsset
{
	[ResourceBuilder("GUIConfig")]
	static GUIConfig Build()
	{
		var config = ScriptableObject.CreateInstance<GUIConfig>();
		config.modesConfigs.Add(GameModes.Classic, new GUIConfig.ModeConfig { mainColor = new Color(0.3f, 0.6f, 0.9f, 1f) });
		config.modesConfigs.Add(GameModes.Challenge, new GUIConfig.ModeConfig { mainColor = new Color(0.9f, 0.3f, 0.3f, 1f) });
		config.popupTemplates.noCoinsContent = new PopupWindow.PopupContent { title = "NotEnoughCoins", text = "NotEnoughCoinsText", buttons = new[] { "visitStore" } };
		config.popupTemplates.powerupsContents = new PopupWindow.PowerupContentsDictionary();
		config.popupTemplates.powerupsContents.Add(PowerUpButton.ePowerUpType.Undo, PowerUp("Undo"));
		config.popupTemplates.powerupsContents.Add(PowerUpButton.ePowerUpType.RemoveTiles, PowerUp("RemoveTiles"));
		BlockLockView.BuildConfig(config);
		return config;
	}

	/// <summary>
	/// A power-up's confirmation (pay in coins) and the message when it can't be used.
	/// </summary>
	static PopupWindow.PowerupContents PowerUp(string key)
	{
		return new PopupWindow.PowerupContents
		{
			confirmContent = new PopupWindow.PopupContent { title = key + "Title", text = key + "Text", forCoinsButton = true },
			failContent = new PopupWindow.PopupContent { title = key + "Title", text = key + "Unavailable", buttons = new[] { "ok" } }
		};
	}
}
