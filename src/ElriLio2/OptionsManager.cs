using System.Collections.Generic;
using UnityEngine;

namespace ElriLio2
{
	/// <summary>
	/// Makes the pieces the player drags onto the hex board and keeps the three slots under it
	/// filled: new pieces, the pieces saved with the board or before the last move, the fixed
	/// pieces of the first-run tutorial, and a paid reroll of all three. The pieces are saved
	/// whenever they change.
	/// </summary>
	public class OptionsManager : MonoBehaviour
	{
		public static OptionsManager Instance;

		/// <summary>
		/// A new piece has one to this many cells.
		/// </summary>
		const int MaxCellsInOption = 3;
		/// <summary>
		/// The piece is picked up by a circle this wide around its centre, which covers its cells.
		/// </summary>
		const float OptionColliderRadius = 1.2f;
		/// <summary>
		/// A cell lights the board tiles its small circle overlaps.
		/// </summary>
		const float CellColliderRadius = 0.3f;
		/// <summary>
		/// The tutorial pieces rise into their slots from this far below.
		/// </summary>
		static readonly Vector3 TutorialRise = new Vector3(0f, -4f, 0f);

		int createdOptions;

		void Awake()
		{
			Instance = this;
			GamePlayScriptElriLio2.DestroyOptionsPresent += DestroyOptions;
		}

		void OnDestroy()
		{
			GamePlayScriptElriLio2.DestroyOptionsPresent -= DestroyOptions;
			if (Instance == this)
				Instance = null;
		}

		GameObject[] Options
		{
			get { return GamePlayScriptElriLio2.Instance.GeneratedOptions; }
		}

		Vector3[] SlotPositions
		{
			get
			{
				return GUtilityForElriLio2.Me.CurrentGamePlayMode == GamePlayModes.Extreme
					? DragAndMatchScript.Instance.ExtremeOptionPositions : DragAndMatchScript.Instance.ClassicOptionPositions;
			}
		}

		List<OptionProperties> SavedOptions
		{
			get
			{
				return GUtilityForElriLio2.Me.CurrentGamePlayMode == GamePlayModes.Extreme
					? GUtilityForElriLio2.Me.PProgress.OptionsForExtreme : GUtilityForElriLio2.Me.PProgress.OptionsForClassic;
			}
		}

		/// <summary>
		/// Fills the empty slots, or all of them when replacePresent is set. In the tutorial they get
		/// its fixed pieces, hidden until MoveGeneratedOptionsForTutorial, and the tutorial's first
		/// message is started. Otherwise the pieces come from the snapshot before the last move
		/// (fromUndo), from the save, or are new. A reroll paid with coins or a video always makes new
		/// pieces; with too few coins nothing happens, and a paid reroll doubles the next price.
		/// </summary>
		public void GenerateOptionSets(bool isTutorial, bool replacePresent, bool fromUndo = false, PowerUpButton.PaymentType payType = PowerUpButton.PaymentType.None)
		{
			GamePlayScriptElriLio2 game = GamePlayScriptElriLio2.Instance;
			bool isReroll = payType == PowerUpButton.PaymentType.Coins || payType == PowerUpButton.PaymentType.Video;
			if (payType == PowerUpButton.PaymentType.Coins)
			{
				if (!Core.Store.TryReduceCurrency(game.CurrentNewSetsCost))
					return;
				game.CurrentNewSetsCost *= 2;
				GUtilityForElriLio2.Me.PProgress.CurrentOptionCostClassic = game.CurrentNewSetsCost;
			}
			else if (payType == PowerUpButton.PaymentType.Video)
			{
				GUtilityForElriLio2.Me.PProgress.OptionForVideoClassic++;
			}

			if (replacePresent)
				RemoveOptions();

			List<OptionProperties> saved = fromUndo ? game.UndoOptions : isReroll ? null : SavedOptions;
			for (int i = 0; i < SlotPositions.Length; i++)
			{
				if (Options[i] != null)
					continue;
				if (isTutorial)
					Options[i] = CreateTutorialOption(i);
				else if (saved != null && i < saved.Count && saved[i].ColorIndexesAtPosition.Count > 0)
					Options[i] = CreateOption(i, saved[i].NumberOfCells, saved[i].ColorIndexesAtPosition, saved[i].ColorObjectsPositions);
				else
					Options[i] = CreateRandomOption(i);
			}
			game.SaveOptions();

			if (isTutorial)
				game.StartCoroutine(game.StartTutorial(1f));
			if (isReroll)
				game.CheckIfMovePossible();
		}

		/// <summary>
		/// Puts a new piece in the empty slot, which is slot 0 once a placed piece has made the others
		/// move up, moves those to their new slots, saves the pieces and looks whether any still fits.
		/// </summary>
		public void GenerateOptionSetsOnlyOne()
		{
			for (int i = 0; i < SlotPositions.Length; i++)
			{
				if (Options[i] == null)
				{
					Options[i] = CreateRandomOption(i);
				}
				else
				{
					// The pieces that the placement renumbered move to their new slots.
					iTween.MoveTo(Options[i], SlotPositions[i], 0.1f);
				}
			}
			GamePlayScriptElriLio2.Instance.SaveOptions();
			GamePlayScriptElriLio2.Instance.CheckIfMovePossible();
		}

		/// <summary>
		/// Brings the hidden tutorial pieces up into their slots.
		/// </summary>
		public void MoveGeneratedOptionsForTutorial()
		{
			for (int i = 0; i < SlotPositions.Length; i++)
			{
				if (Options[i] == null)
					continue;
				iTween.MoveTo(Options[i], SlotPositions[i], 0.4f);
				iTween.ScaleTo(Options[i], Vector3.one, 0.4f);
			}
		}

		/// <summary>
		/// The pieces on offer are saved, then removed.
		/// </summary>
		void DestroyOptions()
		{
			GamePlayScriptElriLio2.Instance.SaveOptions();
			RemoveOptions();
		}

		void RemoveOptions()
		{
			for (int i = 0; i < Options.Length; i++)
			{
				if (Options[i] != null)
					Destroy(Options[i]);
				Options[i] = null;
			}
		}

		/// <summary>
		/// The tutorial offers a single 1 in slot 0 ("1_Option"), to join the two 1s on its board,
		/// and in slot 1 ("2_Option") three cells that fit the cells left free for them after one
		/// turn, the 4 meeting two 4s. Slot 2 gets an ordinary piece.
		/// </summary>
		GameObject CreateTutorialOption(int slot)
		{
			GameObject option;
			if (slot == 0)
			{
				option = CreateOption(slot, 1, new List<int> { 0, -1, -1, -1, -1, -1 }, null);
				option.name = "1_Option";
			}
			else if (slot == 1)
			{
				option = CreateOption(slot, 3, new List<int> { -1, 1, -1, 2, -1, 0 }, null);
				option.name = "2_Option";
			}
			else
			{
				option = CreateRandomOption(slot);
			}
			option.transform.position = SlotPositions[slot] + TutorialRise;
			option.transform.localScale = Vector3.zero;
			return option;
		}

		/// <summary>
		/// One to three cells of values below the board's current limit: one cell sits in the middle,
		/// two are neighbours and three make a triangle.
		/// </summary>
		GameObject CreateRandomOption(int slot)
		{
			int cells = Random.Range(1, MaxCellsInOption + 1);
			List<int> colorIndexes = new List<int> { -1, -1, -1, -1, -1, -1 };
			int first = cells == 3 ? Random.Range(0, 2) : Random.Range(0, 6);
			for (int i = 0; i < cells; i++)
				colorIndexes[(first + 2 * i) % 6] = Random.Range(0, GamePlayScriptElriLio2.Instance.maxNumberOfOption);
			return CreateOption(slot, cells, colorIndexes, null);
		}

		/// <summary>
		/// Builds a piece in the given slot with a cell for each position of colorIndexes that is not
		/// -1. A cell stands at the given position, or else at its position around the centre; a
		/// piece of one cell stands in the middle.
		/// </summary>
		GameObject CreateOption(int slot, int numberOfCells, List<int> colorIndexes, List<Vector3> positions)
		{
			GameObject option = new GameObject("Option_" + ++createdOptions);
			option.tag = "Option";
			option.transform.SetParent(transform);
			option.transform.position = SlotPositions[slot];
			option.AddComponent<CircleCollider2D>().radius = OptionColliderRadius;

			OptionScript optionScript = option.AddComponent<OptionScript>();
			optionScript.IndexOfPosition = slot;
			optionScript.NumberOfCellsIncluded = numberOfCells;
			optionScript.ObjectsAtPositions = new GameObject[OptionScript.Positions.Length];
			GameObject ring = GamePlayScriptElriLio2.Instance.OptionRing;
			optionScript.MyRing = ring != null ? Instantiate(ring) : new GameObject("Ring");
			optionScript.MyRing.transform.SetParent(option.transform);
			optionScript.MyRing.transform.localPosition = Vector3.zero;

			for (int j = 0; j < colorIndexes.Count && j < OptionScript.Positions.Length; j++)
			{
				if (colorIndexes[j] < 0)
					continue;
				Vector3 position = positions != null ? positions[j] : numberOfCells == 1 ? Vector3.zero : OptionScript.Positions[j];
				optionScript.ObjectsAtPositions[j] = CreateCell(option.transform, colorIndexes[j], position);
				optionScript.CellsIncluded.Add(optionScript.ObjectsAtPositions[j]);
			}
			optionScript.SetRing();
			return option;
		}

		/// <summary>
		/// A cell is a board tile that also lights the tiles under it and can be linked to the grid.
		/// It is on the Ignore Raycast layer, so a press finds the piece and not the cell.
		/// </summary>
		GameObject CreateCell(Transform option, int colorIndex, Vector3 localPosition)
		{
			GamePlayScriptElriLio2 game = GamePlayScriptElriLio2.Instance;
			Color color = game.GamePlayCellColors[colorIndex];
			GameObject cell = Instantiate(game.GamePlayCell, option);
			cell.layer = 2;
			cell.transform.localPosition = localPosition;
			cell.transform.localScale = Vector3.one;
			cell.GetComponent<SpriteRenderer>().color = color;
			cell.GetComponent<SpriteRenderer>().sortingOrder = 15;

			Transform label = cell.transform.GetChild(0);
			label.GetComponent<exSpriteFont>().text = game.GamePlayNumbers[colorIndex].ToString();
			label.GetChild(0).GetComponent<Renderer>().material.color = color;
			label.GetComponent<SetSortingOrder>().SortingOrder = 16;
			label.GetComponent<RefreshText>().Refresh();

			cell.AddComponent<OptionCell>().ColorIndex = colorIndex;
			CircleCollider2D collider = cell.GetComponent<CircleCollider2D>();
			if (collider == null)
				collider = cell.AddComponent<CircleCollider2D>();
			collider.isTrigger = true;
			collider.radius = CellColliderRadius;
			cell.AddComponent<Rigidbody2D>().isKinematic = true;
			return cell;
		}
	}
}
