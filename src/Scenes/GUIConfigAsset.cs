using UnityEngine;
using UnityEngine.Hosting;

/// <summary>
/// The Resources asset "GUIConfig": each mode's colour, the power-up button prefabs and the
/// popup templates.
/// </summary>
public static class GUIConfigAsset
{
	[ResourceBuilder("GUIConfig")]
	static GUIConfig Build()
	{
		var config = ScriptableObject.CreateInstance<GUIConfig>();
		config.modesConfigs.Add(GameModes.Classic, new GUIConfig.ModeConfig { mainColor = new Color(0.3f, 0.6f, 0.9f, 1f) });
		config.modesConfigs.Add(GameModes.Challenge, new GUIConfig.ModeConfig { mainColor = new Color(0.9f, 0.3f, 0.3f, 1f) });
		return config;
	}
}
