using System;
using UnityEngine;
using SerializableDictionaries;

/// <summary>
/// The game's look: each mode's colour, icon and help-message parameters, the power-up button
/// prefabs and the popup templates. It is the Resources asset "GUIConfig".
/// </summary>
public class GUIConfig : ScriptableObject
{
	[Serializable]
	public class ModeConfig
	{
		public Color mainColor = Color.white;
		public Sprite icon;
		/// <summary>
		/// The values the mode's help message shows (a brawl's rules).
		/// </summary>
		public string[] brawlMessageParameters = new string[0];
	}

	[Serializable]
	public class ModeConfigDictionary : EnumDictionary<GameModes, ModeConfig>
	{
	}

	[Serializable]
	public struct PowerupsPrefabs
	{
		public GameObject removeTilesPowerup;
		public GameObject undoPowerup;
		public GameObject rerollOptionsPowerup;
		public GameObject switchTilesPowerup;
	}

	private static GUIConfig loaded;

	public static GUIConfig instance
	{
		get
		{
			if (loaded == null)
			{
				loaded = Resources.Load<GUIConfig>("GUIConfig");
			}
			return loaded;
		}
	}

	public ModeConfigDictionary modesConfigs = new ModeConfigDictionary();
	/// <summary>
	/// For the modes that modesConfigs leaves out.
	/// </summary>
	public ModeConfig defaultModeConfig = new ModeConfig();
	public PowerupsPrefabs powerupsPrefabs;
	public PopupWindow.PopupTemplates popupTemplates;

	public ModeConfig GetModeConfig(GameModes mode)
	{
		ModeConfig config;
		return modesConfigs.TryGetValue(mode, out config) && config != null ? config : defaultModeConfig;
	}

	public string[] GetBrawlMessageParameter(GameModes mode)
	{
		return GetModeConfig(mode).brawlMessageParameters;
	}
}
