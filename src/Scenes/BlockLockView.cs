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
		game.gameObject.AddComponent<GUtilityForElriLio2>();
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

		if (canvas.GetComponentInChildren<CheeseWindow>(true) == null)
		{
			var cheese = View.Window<CheeseWindow>(canvas, AppModule.CheeseWindowName);
			cheese.background = Spotlight(cheese.transform).GetComponent<CheeseBackgroundScript>();
			var close = cheese.background.gameObject.AddComponent<CheeseButton>();
			close.onClick.AddPersistentListener(close, "ButtonPressed");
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
		window.tutorialParameters = new List<TutorialUIWindow.TutorialUIStepParameters>
		{
			Step(TutorialUIWindow.eSteps.OpenStoreCards, null),
			Step(TutorialUIWindow.eSteps.OpenPack, null),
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
	/// window it waits for and the hole over it.
	/// </summary>
	static TutorialUIWindow.TutorialUIStepParameters Step(TutorialUIWindow.eSteps step, Window window)
	{
		return new TutorialUIWindow.TutorialUIStepParameters
		{
			tutorialUIStep = step,
			msgKey = "TutorialUI" + step,
			window = window,
			holePosition = window != null ? window.transform : null,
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
