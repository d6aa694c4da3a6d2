using System.Collections.Generic;
using ElriLio2;
using UnityEngine;
using Valtanix.UI;

/// <summary>
/// The views of Block Lock: its board, cells, pieces, popups and tutorial.
/// </summary>
public static class BlockLockView
{
	/// <summary>
	/// The layer of the board's cells and tiles, which a dropped piece's cells look for.
	/// </summary>
	const int BoardLayer = 12;

	/// <summary>
	/// Gives the Init scene's particle handler the samples of Block Lock's merges: the growing
	/// number and the combo text.
	/// </summary>
	public static void BuildInit(Transform root)
	{
		var particles = root.GetComponentInChildren<CustomParticlesHandler>(true);
		foreach (var sample in new[] { particles.growingNumberParticleCC2, particles.floatingTextParticleCC2 })
		{
			var particle = sample.AddComponent<CustomParticle>();
			particle.valueFont = sample.AddComponent<TextMesh>();
			particle.duration = 0.5f;
			sample.SetActive(false);
		}
	}

	/// <summary>
	/// Builds the Block Lock game under the game scene's "elrilio2" object, and its windows under
	/// the game scene's canvas.
	/// </summary>
	public static void BuildGame(Transform root, Transform canvas)
	{
		var camera = View.Add<Camera>(root, "03-GamePlay Camera");
		camera.depth = 1f;
		camera.cullingMask = 1 << 0 | 1 << 2 | 1 << BoardLayer;

		// Prefabs sit under an inactive holder, so they stay out of play while their copies are active.
		var prefabs = new GameObject("Prefabs");
		prefabs.transform.SetParent(root, false);
		prefabs.SetActive(false);

		var game = View.Add<GamePlayScriptElriLio2>(root, "GamePlay");
		var utility = game.gameObject.AddComponent<GUtilityForElriLio2>();
		utility.BlockingTint = View.Add<SpriteRenderer>(root, "BlockingTint").gameObject;
		game.GamePlayCell = Tile(prefabs.transform);
		game.GamePlayCellBase = BaseCell(prefabs.transform);
		game.AnimTextMesh = ScoreText(prefabs.transform);
		game.GeneratedOptions = new GameObject[3];
		game.UndoOptions = new List<OptionProperties>();
		game.SavedBoardForUndo = new List<List<int>>();
		game.GamePlayCellColors = new List<Color>();
		for (int i = 0; i < game.GamePlayNumbers.Length; i++)
		{
			game.GamePlayCellColors.Add(Color.Lerp(Color.yellow, Color.red, i / 10f));
		}
		game.OptionRing = new GameObject("Ring");
		game.OptionRing.transform.SetParent(prefabs.transform, false);
		game.OptionRing.AddComponent<SpriteRenderer>();
		game.OptionRing.AddComponent<BlockLockPieceTargets>();
		game.ScoreTransform = new GameObject("ScoreTarget").transform;
		game.ScoreTransform.SetParent(root, false);
		game.ScoreTransform.localPosition = new Vector3(0f, 7f, 0f);

		View.Add<MSOnPSManager>(root, "MSOnPSManager").dust = View.Add<SpriteRenderer>(prefabs.transform, "Dust").gameObject;
		View.Add<CC2Tutorial>(root, "CC2Tutorial");
		var hand = new GameObject("TutorialHand");
		hand.transform.SetParent(root, false);
		View.Add<SpriteRenderer>(hand.transform, "Hand");
		hand.AddComponent<AnimateHand>();

		PowerUps(canvas);
		if (canvas.GetComponentInChildren<CheeseWindow>(true) == null)
		{
			var cheese = View.Window<CheeseWindow>(canvas, AppModule.CheeseWindowName);
			cheese.background = Spotlight(cheese.transform).GetComponent<CheeseBackgroundScript>();
			var close = cheese.background.gameObject.AddComponent<CheeseButton>();
			close.onClick.AddPersistentListener(close, "ButtonPressed");
		}
	}

	/// <summary>
	/// Block Lock's entries of the GUIConfig asset: the confirmations of its own two power-ups
	/// (move a tile, new pieces) and the icons the power-up help shows over the dimmed screen.
	/// </summary>
	public static void BuildConfig(GUIConfig config)
	{
		foreach (var type in new[] { PowerUpButton.ePowerUpType.SwitchTiles, PowerUpButton.ePowerUpType.RerollOptions })
		{
			string key = type.ToString();
			config.popupTemplates.powerupsContents.Add(type, new PopupWindow.PowerupContents
			{
				confirmContent = new PopupWindow.PopupContent { title = key + "Title", text = key + "Text", forCoinsButton = true, forVideoButton = true },
				failContent = new PopupWindow.PopupContent { title = key + "Title", text = key + "Unavailable", buttons = new[] { "ok" } }
			});
		}
		config.powerupsPrefabs = new GUIConfig.PowerupsPrefabs
		{
			removeTilesPowerup = Icon("RemoveTiles"),
			undoPowerup = Icon("Undo"),
			switchTilesPowerup = Icon("SwitchTiles"),
			rerollOptionsPowerup = Icon("RerollOptions")
		};
	}

	/// <summary>
	/// A power-up's icon, kept out of the scenes as the asset's prefab.
	/// </summary>
	static GameObject Icon(string name)
	{
		var icon = new GameObject(name + "Icon");
		icon.AddComponent<UnityEngine.UI.Image>();
		icon.SetActive(false);
		Object.DontDestroyOnLoad(icon);
		return icon;
	}

	/// <summary>
	/// The game HUD's buttons of move a tile and new pieces, shown with Block Lock only, and the
	/// HUD over the modals that the power-up help lays its icons on.
	/// </summary>
	static void PowerUps(Transform canvas)
	{
		var hud = canvas.Find("StandardGameHUD");
		var group = new GameObject("BlockLockPowerUps");
		group.transform.SetParent(hud, false);
		group.SetActive(false);
		foreach (var type in new[] { PowerUpButton.ePowerUpType.SwitchTiles, PowerUpButton.ePowerUpType.RerollOptions })
		{
			var powerUp = View.Add<PowerUpButton>(group.transform, type.ToString());
			powerUp.powerupType = type;
			powerUp.powerupButton = powerUp.gameObject.AddComponent<Button>();
			powerUp.powerupButton.onClick.AddPersistentListener(powerUp, "UsePowerUp");
			View.Label(powerUp.transform, "Cost");
			View.Fill(powerUp);
		}
		var initializer = Object.FindObjectOfType<GameplayInitializer>();
		initializer.gameModesObjects[GameModes.ElriLio2] = new GameplayInitializer.GameModeObjects { includedObjects = new[] { group }, excludedObjects = new GameObject[0] };
		if (canvas.Find(AppModule.OverModalsHUDName) == null)
		{
			View.Window<HudWindow>(canvas, AppModule.OverModalsHUDName).hudLayer = HudWindow.HudLayer.OverModal;
		}
	}

	/// <summary>
	/// Builds Block Lock's menu windows under the menu scene's canvas.
	/// </summary>
	public static void BuildMenu(Transform canvas)
	{
		var window = View.Window<TutorialUIWindow>(canvas, "TutorialUIWindow");
		window.background = Spotlight(window.transform);
		window.parent = window.transform;
		Window stake = canvas.GetComponentInChildren<ZENVINIA.ChooseStakeWindowControlExtension>(true);
		Window cards = canvas.GetComponentInChildren<WildCardChooseBoard>(true);
		var store = Core.UI.GetWindow<CardsStoreModal>();
		window.tutorialParameters = new List<TutorialUIWindow.TutorialUIStepParameters>
		{
			Step(TutorialUIWindow.eSteps.OpenStoreCards, null, canvas.GetComponentInChildren<ExtendedCurrencyHUD>(true).cardButtonObj),
			Step(TutorialUIWindow.eSteps.OpenPack, store, store.chests[0].transform.Find("Buy").gameObject),
			Step(TutorialUIWindow.eSteps.RewardForFirstLevel, null),
			Step(TutorialUIWindow.eSteps.PressPickACard, stake),
			Step(TutorialUIWindow.eSteps.SelectMultiplayerCard, cards),
			Step(TutorialUIWindow.eSteps.PerfectNowGetBack, cards)
		};
		if (canvas.GetComponentInChildren<TutorialHUD>(true) == null)
		{
			var hud = View.Window<TutorialHUD>(canvas, "TutorialHUD");
			hud.background = Spotlight(hud.transform).GetComponent<CheeseBackgroundScript>();
			View.Fill(hud);
		}
	}

	/// <summary>
	/// A step of the menu's hint tutorial: its message and, where it points at a window, the
	/// window it waits for and the hole over it; where it points at a button, the hole is over the
	/// button and the step lays a copy of it in the hole, whose press does the button's job and
	/// ends the step.
	/// </summary>
	static TutorialUIWindow.TutorialUIStepParameters Step(TutorialUIWindow.eSteps step, Window window, GameObject button = null)
	{
		return new TutorialUIWindow.TutorialUIStepParameters
		{
			tutorialUIStep = step,
			msgKey = "TutorialUI" + step,
			window = window,
			tutorialGO = button,
			isButton = button != null,
			holePosition = button == null && window != null ? window.transform : null,
			heightFraction = 0.1f,
			owlPosition = 0.5f
		};
	}

	/// <summary>
	/// The darkened background with a hole over what the tutorial points at.
	/// </summary>
	static UnityEngine.UI.Image Spotlight(Transform parent)
	{
		var image = View.Add<UnityEngine.UI.Image>(parent, "background");
		image.gameObject.AddComponent<CheeseBackgroundScript>().image = image;
		return image;
	}

	/// <summary>
	/// A number tile: its sprite and collider on the board layer (so a piece dropped on it is
	/// refused), its number, and the number's shadow renderer.
	/// </summary>
	static GameObject Tile(Transform prefabs)
	{
		var tile = View.Add<SpriteRenderer>(prefabs, "Tile").gameObject;
		tile.tag = "NumberTile";
		tile.layer = BoardLayer;
		tile.AddComponent<CircleCollider2D>().radius = DragAndMatchScript.DefaultColliderRadius / 2f;
		tile.AddComponent<BlockLockTileName>();
		var number = View.Add<exSpriteFont>(tile.transform, "Number");
		number.gameObject.AddComponent<MeshRenderer>();
		number.gameObject.AddComponent<SetSortingOrder>().SortingOrder = 12;
		number.gameObject.AddComponent<RefreshText>();
		View.Add<SpriteRenderer>(number.transform, "Shadow");
		return tile;
	}

	/// <summary>
	/// A cell of the board: tagged BaseTile on the board layer, with its hover marker as child 0.
	/// </summary>
	static GameObject BaseCell(Transform prefabs)
	{
		var cell = View.Add<SpriteRenderer>(prefabs, "Cell").gameObject;
		cell.tag = "BaseTile";
		cell.layer = BoardLayer;
		View.Add<SpriteRenderer>(cell.transform, "Hover").gameObject.layer = BoardLayer;
		cell.AddComponent<GamePlayCell>();
		cell.AddComponent<CircleCollider2D>().radius = DragAndMatchScript.DefaultColliderRadius / 2f;
		return cell;
	}

	/// <summary>
	/// The score that flies from a merge to the score label.
	/// </summary>
	static GameObject ScoreText(Transform prefabs)
	{
		var text = new GameObject("ScoreText");
		text.transform.SetParent(prefabs, false);
		View.Add<TextMesh>(text.transform, "Text");
		View.Add<TrailRenderer>(text.transform, "Trail");
		return text;
	}
}
