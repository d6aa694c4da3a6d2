using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Valtanix.UI;
using Button = Valtanix.UI.Button;

/// <summary>
/// The scene of the "game" state: the classic board ("elrilio"), the Block Lock root
/// ("elrilio2"), and the game's windows under the canvas "UIGame".
/// </summary>
public static class GameScene
{
	[SceneBuilder("Game", 3)]
	static void Build()
	{
		var initializer = new GameObject("GameplayInitializer").AddComponent<GameplayInitializer>();
		initializer.elrilio = Board();
		initializer.elrilio2 = new GameObject("elrilio2");
		initializer.elrilio2.SetActive(false);
		var canvas = new GameObject("UIGame").AddComponent<Canvas>().transform;
		initializer.decayImage = View.Add<Image>(canvas, "decayImage");
		View.Fill(initializer);

		Hud(canvas);
		GameOver(canvas);
		Popup(canvas);
		Tutorial(canvas);
		View.Fill(View.Window<CurrencyHud>(canvas, AppModule.CurrencyHUDName));

		BlockLockView.BuildGame(initializer.elrilio2.transform, canvas);
		EconomyViews.BuildGame(canvas);
		MultiplayerViews.BuildGame(canvas);
	}

	/// <summary>
	/// The classic board, hidden until the initializer shows it: its camera, the tile prefab and the
	/// next-values bar.
	/// </summary>
	static GameObject Board()
	{
		var elrilio = new GameObject("elrilio");
		elrilio.SetActive(false);
		var camera = View.Add<Camera>(elrilio.transform, "GPCam");
		var board = View.Add<BoardBehaviour>(elrilio.transform, "Board");
		board.GPCam = camera;
		board.ShakeCams = new[] { camera.gameObject.AddComponent<ShakeObject>() };
		board.Parrent = new GameObject("Tiles").transform;
		board.Parrent.SetParent(elrilio.transform, false);
		board.Tile = TilePrefab(elrilio.transform);
		board.NextVals = View.Add<NextValuesBar>(elrilio.transform, "NextValues");
		board.NextVals.imagePrefab = View.Add<Image>(board.NextVals.transform, "NextValue").gameObject;
		board.NextVals.imagePrefab.SetActive(false);
		View.Fill(board.NextVals);
		foreach (int value in new[] { 1, 4, 16 })
		{
			board.NextVals.valuesImages.Add(value, Resources.Load<Sprite>("NextValues/" + value));
		}
		board.ScoreTransform = new GameObject("ScoreTransform").transform;
		board.ScoreTransform.SetParent(elrilio.transform, false);
		board.TutHand = View.Add<SpriteRenderer>(elrilio.transform, "TutHand").gameObject;
		board.TutHand.SetActive(false);
		return elrilio;
	}

	/// <summary>
	/// The hex tile: its child "Cylinder" holds the cell's script and the collider that touches hit.
	/// </summary>
	static GameObject TilePrefab(Transform parent)
	{
		var tile = new GameObject("Tile");
		tile.transform.SetParent(parent, false);
		var cell = View.Add<TileBehaviour>(tile.transform, "Cylinder");
		cell.gameObject.AddComponent<SphereCollider>().radius = 0.5f;
		View.Fill(cell);
		tile.SetActive(false);
		return tile;
	}

	/// <summary>
	/// The game HUD: score, best score, the power-up buttons, restart and back to the menu.
	/// </summary>
	static void Hud(Transform canvas)
	{
		var hud = View.Window<HudWindow>(canvas, "StandardGameHUD");
		View.Add<Label>(hud.transform, "Score").gameObject.AddComponent<ScoreLabel>();
		var best = View.Add<HighscoreLabel>(hud.transform, "Highscore");
		best.label = best.gameObject.AddComponent<Label>();
		PowerUp(hud.transform, "Undo", PowerUpButton.ePowerUpType.Undo);
		PowerUp(hud.transform, "RemoveTiles", PowerUpButton.ePowerUpType.RemoveTiles);
		var restart = View.Add<RestartButton>(hud.transform, "Restart");
		restart.gameObject.AddComponent<Button>().onClick.AddPersistentListener(restart, "InGameRestart");
		var back = View.Add<SwitchStateButton>(hud.transform, "Back");
		back.changeToState = SwitchStateButton.eScene.MainMenu;
		back.gameObject.AddComponent<Button>().onClick.AddPersistentListener(back, "SwitchState");
	}

	static PowerUpButton PowerUp(Transform parent, string name, PowerUpButton.ePowerUpType type)
	{
		var powerUp = View.Add<PowerUpButton>(parent, name);
		powerUp.powerupType = type;
		powerUp.powerupButton = powerUp.gameObject.AddComponent<Button>();
		powerUp.powerupButton.onClick.AddPersistentListener(powerUp, "UsePowerUp");
		View.Fill(powerUp);
		// The free uses' label lies in the object that shows and hides them.
		powerUp.transform.Find("freeUsesLabel").SetParent(powerUp.transform.Find("freeUsesObject"), false);
		return powerUp;
	}

	/// <summary>
	/// The board-full offer (continue with a power-up, or end), and the game-over window.
	/// </summary>
	static void GameOver(Transform canvas)
	{
		var offer = View.Window<HudWindow>(canvas, AppModule.GameOverPopUpName);
		var popup = offer.gameObject.AddComponent<GameOverPopup>();
		popup.content = new GameObject("content");
		popup.content.transform.SetParent(offer.transform, false);
		PowerUp(popup.content.transform, "Undo", PowerUpButton.ePowerUpType.Undo).isHUDButton = false;
		PowerUp(popup.content.transform, "RemoveTiles", PowerUpButton.ePowerUpType.RemoveTiles).isHUDButton = false;
		View.Button<Button>(popup.content.transform, "EndGame").onClick.AddPersistentListener(popup, "ButtonPressed", true);

		var window = View.Window<GameOverWindow>(canvas, AppModule.GameOverWindowName);
		window.restartButtonGO = View.Add<RestartButton>(window.transform, "Restart").gameObject;
		window.restartButtonGO.AddComponent<Button>().onClick.AddPersistentListener(window.restartButtonGO.GetComponent<RestartButton>(), "GameOverRestart");
		window.doubleCoinsGO = View.Button<Button>(window.transform, "DoubleCoins", window, "DoubleCoins").gameObject;
		var menu = View.Add<SwitchStateButton>(window.transform, "Menu");
		menu.changeToState = SwitchStateButton.eScene.MainMenu;
		menu.gameObject.AddComponent<Button>().onClick.AddPersistentListener(menu, "SwitchState");
		View.Fill(window);
		window.highscoreBarLabel.gameObject.AddComponent<LetterSpacing>();
	}

	/// <summary>
	/// The popup dialog of power-ups and tutorials: title, text, and a row of buttons (pay in coins,
	/// watch a video, the content's own buttons copied from the sample), a cancel button and the
	/// background.
	/// </summary>
	internal static void Popup(Transform canvas)
	{
		var popup = View.Window<PopupWindow>(canvas, AppModule.PopupWindowName);
		popup.background = View.Add<Image>(popup.transform, "background");
		Cheese(popup.background);
		popup.background.gameObject.AddComponent<Valtanix.Effects.Effect>();
		popup.backgroundButton = PopupButton(popup.background.transform, "Background", global::PopupButton.eButtonType.Cancel);
		popup.popupContent = View.Add<RectTransform>(popup.transform, "popupContent").gameObject;
		popup.popupContent.AddComponent<Valtanix.Effects.Effect>();
		var content = popup.popupContent.transform;
		popup.titleLabel = View.Label(content, "Title");
		popup.titleGO = popup.titleLabel.gameObject;
		popup.textLabel = View.Label(content, "Text");
		popup.textGO = popup.textLabel.gameObject;
		popup.cancelButtonGO = PopupButton(content, "Cancel", global::PopupButton.eButtonType.Cancel).gameObject;
		popup.buttonsGO = new GameObject("Buttons");
		popup.buttonsGO.transform.SetParent(content, false);
		popup.forCoinsButton = PopupButton(popup.buttonsGO.transform, "ForCoins", global::PopupButton.eButtonType.ForCoins);
		popup.forCoinsLabel = popup.forCoinsButton.GetComponentInChildren<Label>();
		popup.forVideoButton = PopupButton(popup.buttonsGO.transform, "ForVideo", global::PopupButton.eButtonType.ForVideo);
		popup.buttonSample = PopupButton(popup.transform, "Button", global::PopupButton.eButtonType.Custom).gameObject;
		popup.buttonSample.SetActive(false);
		popup.dummyButton = PopupButton(popup.transform, "dummyButton", global::PopupButton.eButtonType.Cancel);
		popup.dummyButton.gameObject.SetActive(false);
		View.Fill(popup);
	}

	/// <summary>
	/// The tutorial's message panel, its skip button and the dimmed screen with holes.
	/// </summary>
	static void Tutorial(Transform canvas)
	{
		var hud = View.Window<TutorialHUD>(canvas, "TutorialHUD");
		hud.panel = View.Button<Button>(hud.transform, "Panel", hud, "OnPanelPressed").gameObject.AddComponent<RectTransform>();
		hud.messageLabel = View.Label(hud.panel, "Message");
		hud.closeButton = View.Button<Button>(hud.panel, "Close", hud, "OnPanelPressed").gameObject;
		hud.nextButton = View.Button<Button>(hud.panel, "Next", hud, "OnNextPressed").gameObject;
		hud.background = Cheese(View.Add<Image>(hud.transform, "background"));

		var skip = View.Window<SkipHud>(canvas, SkipHud.windowKey);
		View.Button<Button>(skip.transform, "Skip", skip, "SkipButton");

		var cheese = View.Window<CheeseWindow>(canvas, AppModule.CheeseWindowName);
		cheese.background = Cheese(View.Add<Image>(cheese.transform, "background"));
		var hole = View.Button<CheeseButton>(cheese.background.transform, "Hole");
		hole.onClick.AddPersistentListener(hole, "ButtonPressed");
	}

	/// <summary>
	/// The shader background that cuts holes in the image.
	/// </summary>
	static CheeseBackgroundScript Cheese(Image image)
	{
		var cheese = image.gameObject.AddComponent<CheeseBackgroundScript>();
		cheese.image = image;
		return cheese;
	}

	static PopupButton PopupButton(Transform parent, string name, PopupButton.eButtonType type)
	{
		var button = View.Button<PopupButton>(parent, name);
		button.onClick.AddPersistentListener(button, "ButtonPressed");
		button.buttonType = type;
		return View.Fill(button);
	}
}
