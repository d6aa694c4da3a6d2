using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The inspector's mode settings of GUtility (its EMode list): one entry per mode, in the order
/// of GameModes from Classic (0) to the last brawl, as the saved progress is indexed by mode.
/// </summary>
public static class ModeSettings
{
	public static List<Mode> Build()
	{
		var modes = new List<Mode>();
		for (var mode = GameModes.Classic; mode <= GameModes.Brawl7; mode++)
		{
			modes.Add(mode == GameModes.Challenge ? Challenge() : Board(mode, 5, 6));
		}
		modes[(int)GameModes.Multiplayer].IsMultiplyer = true;
		modes[(int)GameModes.Classic].TutorialValues = Tutorial();
		return modes;
	}

	/// <summary>
	/// A board of the given size, whose values grow by four at each merge of four: 1, 4, 16, 64 ...
	/// </summary>
	static Mode Board(GameModes mode, int column, int row)
	{
		var settings = new Mode(mode)
		{
			IsModeActive = true,
			Column = column,
			Row = row,
			FirstGenNumber = 4,
			PowerClear = 5,
			PowerCost = 10,
			UndoCost = 5,
			MaxUndoStep = 1,
			ScoreBonus = 1,
			ScoreBonusAtEvery = 100,
			BGColor = new Color32(40, 40, 60, 255),
			CmnMenuBGColor = new Color32(40, 40, 60, 255),
			gameplayCameraProperties = new[] { new CamGameplayProperties { type = eCamPropertiesType.Default, camOrtographicSize = 6f, camPosition = new Vector3((column - 1) * 0.5f, (row - 1) * 0.55f, -10f) } },
			Bonuses = new List<BonusSetting> { new BonusSetting { BonusAt = 4096, BonusValue = 0, BonusEffect = BonusSetting.eBonusEffect.ClearNeighbours, EffectParam = 1 } },
			TileToClear = new List<int> { 1, 4 },
			ValueGen = new List<GenrateableValue>
			{
				new GenrateableValue { Value = 1, BFValue = "1" },
				new GenrateableValue { Value = 4, BFValue = "4" },
				new GenrateableValue { Value = 16, BFValue = "16", MinEmptyTileToGen = 10, MinTileBeforeThis = 2 }
			},
			Leaderboards = new List<Leaderboard>(),
			TileGenSystem = new List<TileGSystem>
			{
				new TileGSystem { ECell = 10, GenNumber = 2 },
				new TileGSystem { ECell = 100, GenNumber = 3 }
			},
			TutorialValues = new List<TutorialFeed>(),
			CellColors = new List<ColorInfo>(),
			HolesPositions = new List<Vector2>(),
			ValuesIcons = new SerializableDictionaries.TilesSpriteSetDictionary(),
			AddonsPrefabs = new List<Mode.Addon>()
		};
		int shade = 0;
		foreach (int value in new[] { 0, 1, 4, 16, 64, 256, 1024, 4096 })
		{
			settings.CellColors.Add(new ColorInfo { CellValue = value, BG = Color.HSVToRGB(shade++ / 8f, 0.6f, 0.9f), CharacterSize = 0.1f });
		}
		return settings;
	}

	/// <summary>
	/// Challenge: a larger board with two holes, where 4 comes as often as 1.
	/// </summary>
	static Mode Challenge()
	{
		var settings = Board(GameModes.Challenge, 6, 7);
		settings.ValueGen.Insert(1, new GenrateableValue { Value = 4, BFValue = "4" });
		settings.HolesPositions.Add(new Vector2(2, 3));
		settings.HolesPositions.Add(new Vector2(3, 3));
		settings.UndoCost = 10;
		settings.PowerCost = 20;
		return settings;
	}

	/// <summary>
	/// The classic tutorial's steps: the cells each step sets, its message and the cell to touch.
	/// A first move (which never merges), then four 1s merging into a 4; step 2 runs on by itself.
	/// </summary>
	static List<TutorialFeed> Tutorial()
	{
		return new List<TutorialFeed>
		{
			new TutorialFeed(new List<TutorialCell> { new TutorialCell(3, 4, 1) }, "Tutorial1", new Vector2(3, 4)),
			new TutorialFeed(new List<TutorialCell>(), "Tutorial2", new Vector2(2, 4)),
			new TutorialFeed(new List<TutorialCell> { new TutorialCell(1, 2, 1), new TutorialCell(2, 2, 1), new TutorialCell(2, 1, 1) }, "Tutorial3"),
			new TutorialFeed(new List<TutorialCell>(), "Tutorial4", new Vector2(2, 4)),
			new TutorialFeed(new List<TutorialCell>(), "Tutorial5", new Vector2(3, 2))
		};
	}
}
