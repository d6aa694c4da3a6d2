/*
 * Builds the menu scene's objects in code: one canvas holding the background window, the main menu
 * with a tile per mode, the ranking window, the shared popup dialog, and the windows other
 * builders add. Build makes the tiles from the list of mode types, and Level assembles each tile
 * from named containers, labels, buttons and icons made by GameIconPrefab.
 */
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Button = Valtanix.UI.Button;
using Valtanix.UI;

/// <summary>
/// The scene of the "menu" state: the background, the main menu with its mode tiles and the
/// ranking window that a tile opens.
/// </summary>
public static class MenuScene
{
	[SceneBuilder("Menu", 2)]
	static void Build()
	{
		var canvas = new GameObject("UIMenu").AddComponent<Canvas>().transform;
		View.Window<HudWindow>(canvas, AppModule.BackgroundHUDName, true);

		var menu = View.Window<MainMenuWindow>(canvas, "MainMenuWindow", true);
		menu.animatedIconPlaceholder = View.Add<RectTransform>(menu.transform, "animatedIconPlaceholder");
		menu.levelsManager = View.Add<LevelsManager>(menu.transform, "Levels");
		// The tiles are built in this list's order, so entry i of queueLevels and entry i of
		// levelsList belong to the same mode.
		menu.levelsManager.queueLevels = new System.Collections.Generic.List<LevelsManager.eLevelsType>
		{
			LevelsManager.eLevelsType.Classic, LevelsManager.eLevelsType.Extreme, LevelsManager.eLevelsType.Multiplayer,
			LevelsManager.eLevelsType.BlockLock, LevelsManager.eLevelsType.Brawls
		};
		menu.levelsManager.levelsList = new System.Collections.Generic.List<LevelElement>();
		foreach (var type in menu.levelsManager.queueLevels)
		{
			// Only Extreme is renamed: its tile is called "Challenge", while every other type
			// keeps its enum name, so BlockLock gives a tile named "BlockLock".
			menu.levelsManager.levelsList.Add(Level(menu.levelsManager.transform, type == LevelsManager.eLevelsType.Extreme ? "Challenge" : type.ToString()));
		}

		var ranking = View.Window<RankingWindow>(canvas, "RankingWindow");
		// The field holds only the GameObject, so the CareerWindowView is fetched back from it
		// when it is filled below.
		ranking.leaderboard = View.Add<CareerWindowView>(ranking.transform, "leaderboard").gameObject;
		ranking.playButtonGO = View.Button<Button>(ranking.transform, "Play", ranking, "StartGame").gameObject;
		ranking.playButtonGO.AddComponent<Image>();
		ranking.modeName = View.Label(ranking.transform, "Mode");
		ranking.highscoreLabel = View.Label(ranking.transform, "HighscoreLabel");
		ranking.highscoreNumber = View.Label(ranking.transform, "Highscore");
		ranking.gameIcon = GameIconPrefab(ranking.transform);
		View.Fill(ranking);
		View.Fill(ranking.leaderboard.GetComponent<CareerWindowView>());
		// The brawl tile's info button shows the brawl's help in the popup.
		GameScene.Popup(canvas);

		// The other builders add their menu windows to this same canvas after the menu's own
		// windows exist.
		SettingsViews.BuildMenu(canvas);
		BlockLockView.BuildMenu(canvas);
		EconomyViews.BuildMenu(canvas);
		MultiplayerViews.BuildMenu(canvas);
	}

	/// <summary>
	/// A mode tile: its button ("Play") starts the mode; its open side shows the best score, its
	/// closed side the padlock with the level it needs and a button ("Locked/Play") that tells so.
	/// </summary>
	static LevelElement Level(Transform parent, string name)
	{
		var level = View.Add<RectTransform>(parent, name).gameObject.AddComponent<LevelElement>();
		// This button and the locked side's "Play" button both call StartGame on the same
		// LevelElement; the locked one is not kept in any field.
		level.unlockedButton = View.Button<Button>(level.transform, "Play", level, "StartGame");
		level.unlockedButton.gameObject.AddComponent<Image>();
		level.LevelNameLabel = View.Label(level.transform, "Name");

		var open = Container(level.transform, "Open");
		level.unlockedContainer = open.gameObject;
		level.UnlockedHighscoreLabel = View.Label(open, "HighscoreLabel");
		level.UnlockedHighscoreNumber = View.Label(open, "Highscore");
		level.UnlockedGameIconPlaceholder = Container(open, "IconPlaceholder").gameObject;
		level.gameIcon = GameIconPrefab(open);
		level.UnlockedInfoBottomBar = Container(open, "InfoBar");
		level.UnlockedInfoBottomLabel = View.Label(level.UnlockedInfoBottomBar, "Info");
		// The open side's info label also carries a BrawlsTimer, filled here.
		View.Fill(level.UnlockedInfoBottomLabel.gameObject.AddComponent<BrawlsTimer>());
		level.UnlockedInfoButton = View.Button<Button>(open, "InfoButton", level, "ShowInfoButton").gameObject;

		// The locked side mirrors the open side's icon placeholder, icon, info bar and info
		// button, and adds the padlock with its required-level label.
		var locked = Container(level.transform, "Locked");
		level.lockedContainer = locked.gameObject;
		level.gameIconLockedPlaceholder = Container(locked, "IconPlaceholder").gameObject;
		level.gameIconLocked = GameIconPrefab(locked);
		level.LockedPadlock = Container(locked, "Padlock").gameObject;
		level.requiredLevelLabel = View.Label(level.LockedPadlock.transform, "RequiredLevel");
		level.LockedInfoBottomBar = Container(locked, "InfoBar");
		level.LockedInfoBottomLabel = View.Label(level.LockedInfoBottomBar, "Info");
		level.LockedInfoButton = View.Button<Button>(locked, "InfoButton", level, "ShowInfoButton").gameObject;
		View.Button<Button>(locked, "Play", level, "StartGame");

		// A third icon, made inactive, kept apart from the two shown on the open and locked sides.
		level.gameIconPref = GameIconPrefab(level.transform).gameObject;
		level.gameIconPref.SetActive(false);
		// Fill runs only after every field above has been set.
		View.Fill(level);
		return level;
	}

	static RectTransform Container(Transform parent, string name)
	{
		return View.Add<RectTransform>(parent, name);
	}

	/// <summary>
	/// A mode's icon.
	/// </summary>
	static GameIcon GameIconPrefab(Transform parent)
	{
		// Each icon is a child named "GameIcon" with an Image child named "image".
		var icon = View.Add<RectTransform>(parent, "GameIcon").gameObject.AddComponent<GameIcon>();
		icon.image = View.Add<Image>(icon.transform, "image");
		return icon;
	}
}
