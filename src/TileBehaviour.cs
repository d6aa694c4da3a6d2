using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// One cell of the classic board, on the tile prefab's child "Cylinder" with its collider. The
/// value says what the cell holds: 0 empty, a number above 0, -1 a hole or bomb, -2 frozen; the
/// model tile's status follows it. The look comes from the current mode's colours and icons.
/// </summary>
public class TileBehaviour : MonoBehaviour
{
	public SpriteRenderer cell;
	public SpriteRenderer shadowCellBorder;
	/// <summary>
	/// The empty slot drawn under the cell; holes have none.
	/// </summary>
	public SpriteRenderer emptyCell;
	/// <summary>
	/// An icon the mode shows in place of the number.
	/// </summary>
	public SpriteRenderer icon;
	public Transform graphicsTransform;
	public TextMesh TextM;
	/// <summary>
	/// The colour the cells flash when a move is blocked.
	/// </summary>
	public Color blockedColor = new Color(1f, 0.25f, 0.25f, 1f);

	private int currentValue;
	/// <summary>
	/// The number under the ice of a frozen cell.
	/// </summary>
	private int frozenValue;

	private Model.Tile tile;

	/// <summary>
	/// The board's cell; the object takes the cell's name ("Tile 3,4"), by which a touch finds it.
	/// </summary>
	public Model.Tile Tile
	{
		get { return tile; }
		set
		{
			tile = value;
			if (value != null)
			{
				name = "Tile " + value.X + "," + value.Y;
			}
		}
	}

	public bool BlockInputs { get; set; }

	public int CurrentValue
	{
		get { return currentValue; }
	}

	/// <summary>
	/// The colours of the value the cell holds.
	/// </summary>
	public ColorInfo CellCInfo
	{
		get { return GetCellColor(currentValue); }
	}

	/// <summary>
	/// The cell's position on the board's plane (z = 0).
	/// </summary>
	public Vector3 GetTile2DWorldPosition
	{
		get { return new Vector3(transform.position.x, transform.position.y, 0f); }
	}

	private static Mode CurrentMode
	{
		get { return Singleton<GUtility>.Me.CurEMode; }
	}

	/// <summary>
	/// Makes a new copy of the prefab an empty cell that takes input.
	/// </summary>
	public void Init()
	{
		bTween.instance.Stop(gameObject);
		BlockInputs = false;
		currentValue = 0;
		frozenValue = 0;
		if (graphicsTransform != null)
		{
			graphicsTransform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// The colours of a value: the mode's entry for it, or its first entry.
	/// </summary>
	public ColorInfo GetCellColor(int value)
	{
		List<ColorInfo> colors = CurrentMode.CellColors;
		foreach (ColorInfo info in colors)
		{
			if (info.CellValue == value)
			{
				return info;
			}
		}
		return colors.Count > 0 ? colors[0] : new ColorInfo();
	}

	/// <summary>
	/// Sets the value and, when the mode gives the value a bonus, applies it. True when a bonus
	/// applied (OnTileBonus was raised).
	/// </summary>
	public bool SetValue(int value)
	{
		BonusSetting bonus = FindBonus(value);
		if (bonus == null)
		{
			ApplyValue(value);
			return false;
		}

		ApplyValue(bonus.BonusValue);
		if (bonus.BonusEffect == BonusSetting.eBonusEffect.ClearNeighbours)
		{
			ClearNeighbours(Mathf.Max(1, bonus.EffectParam));
		}
		if (BoardBehaviour.OnTileBonus != null)
		{
			BoardBehaviour.OnTileBonus(bonus.BonusEffect, this);
		}
		return true;
	}

	public IEnumerator DelayedSetValue(int value, float delay)
	{
		yield return new WaitForSeconds(delay);
		SetValue(value);
	}

	/// <summary>
	/// Applies the cell's token of a saved board (as ValueToString wrote it) and returns the
	/// value; a missing or unreadable token leaves the cell as it is.
	/// </summary>
	public int ParseValue(string[] data, int count, int index)
	{
		int value;
		if (index < count && index < data.Length && int.TryParse(data[index], NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
		{
			ApplyValue(value);
		}
		return currentValue;
	}

	public string ValueToString()
	{
		return currentValue.ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A frozen cell gets its number back.
	/// </summary>
	public void Unfrozen()
	{
		if (Tile.Status == TileStatus.Frozen)
		{
			ApplyValue(frozenValue);
		}
	}

	/// <summary>
	/// A press on the cell, from the board's touch handling.
	/// </summary>
	public void OnPointerDown()
	{
		if (BlockInputs || Multiplayer.TutorialMultiplayer.BlockTiles)
		{
			return;
		}
		BoardBehaviour.Me.PressedTile(this, true);
	}

	/// <summary>
	/// The finger leaving the cell.
	/// </summary>
	public void OnPointerUp()
	{
		if (BoardBehaviour.OnTileAction != null)
		{
			BoardBehaviour.OnTileAction(this, BoardBehaviour.eTileAction.Release);
		}
	}

	public void OnTileSelected()
	{
		shadowCellBorder.color = CellCInfo.TextOutline;
	}

	public void OnTileDeselected()
	{
		UpdateVisual();
	}

	/// <summary>
	/// Shows on an empty cell, faintly, the value a dragged tile would bring.
	/// </summary>
	public void ShowHighlight(int value)
	{
		if (currentValue != 0)
		{
			return;
		}
		Color color = GetCellColor(value).BG;
		color.a = 0.5f;
		cell.enabled = true;
		cell.color = color;
	}

	public void HideHighlight()
	{
		UpdateVisual();
	}

	/// <summary>
	/// The cell flashes in the blocked colour until StopBlockinAnimation.
	/// </summary>
	public void StartBlockinAnimation()
	{
		bTween.instance.Stop(gameObject);
		cell.enabled = true;
		if (currentValue <= 0)
		{
			cell.color = new Color(blockedColor.r, blockedColor.g, blockedColor.b, 0f);
		}
		int id = bTween.instance.ColorTo(cell, blockedColor, 0.15f, bTween.eLoopType.PingPong, Ease.Linear);
		bTween.instance.RegisterID(gameObject, id);
	}

	public void StopBlockinAnimation()
	{
		bTween.instance.Stop(gameObject);
		UpdateVisual();
	}

	/// <summary>
	/// Draws the cell for its value: colours, number or icon, empty slot or hole.
	/// </summary>
	public void UpdateVisual()
	{
		ColorInfo info = CellCInfo;
		bool filled = currentValue != 0 && (currentValue > 0 || HasColorFor(currentValue));
		bool hole = currentValue < 0 && !filled;

		if (emptyCell != null)
		{
			emptyCell.enabled = !hole;
		}
		cell.enabled = filled;
		shadowCellBorder.enabled = filled;
		cell.color = info.BG;
		shadowCellBorder.color = info.CellShadow;

		TileSpriteSet iconSet;
		bool hasIcon = filled && CurrentMode.ValuesIcons != null && CurrentMode.ValuesIcons.TryGetValue(currentValue, out iconSet);
		if (icon != null)
		{
			icon.enabled = hasIcon;
			icon.sprite = hasIcon ? CurrentMode.ValuesIcons[currentValue].GetSprite() : null;
		}
		TextM.text = currentValue > 0 && !hasIcon ? currentValue.ToString(CultureInfo.InvariantCulture) : string.Empty;
		TextM.color = info.Text;
		if (info.CharacterSize > 0f)
		{
			TextM.characterSize = info.CharacterSize;
		}
	}

	/// <summary>
	/// Gives the cell its own copy of its material, so that a change of it reaches no other cell.
	/// </summary>
	public void SetMaterial()
	{
		cell.material = new Material(cell.sharedMaterial);
	}

	private void ApplyValue(int value)
	{
		if (value == (int)TileStatus.Frozen && currentValue != value)
		{
			frozenValue = Mathf.Max(0, currentValue);
		}
		currentValue = value;
		Tile.Status = value > 0 ? TileStatus.Filled : (TileStatus)value;
		UpdateVisual();
	}

	private bool HasColorFor(int value)
	{
		return CurrentMode.CellColors.Exists(info => info.CellValue == value);
	}

	private BonusSetting FindBonus(int value)
	{
		if (value <= 0 || CurrentMode.Bonuses == null)
		{
			return null;
		}
		return CurrentMode.Bonuses.Find(bonus => bonus.BonusAt == value && bonus.BonusEffect != BonusSetting.eBonusEffect.None);
	}

	/// <summary>
	/// Empties the numbered cells up to the given number of steps away, one after another.
	/// </summary>
	private void ClearNeighbours(int radius)
	{
		var visited = new List<Model.Tile> { Tile };
		var ring = new List<Model.Tile> { Tile };
		float delay = 0f;
		for (int step = 0; step < radius; step++)
		{
			var next = new List<Model.Tile>();
			foreach (Model.Tile tile in ring)
			{
				foreach (Model.Tile neighbour in tile.AllNeighbours)
				{
					if (visited.Contains(neighbour))
					{
						continue;
					}
					visited.Add(neighbour);
					next.Add(neighbour);
					if (neighbour.Status == TileStatus.Filled)
					{
						delay += 0.1f;
						TileBehaviour neighbourTile = BoardBehaviour.Me.GetTileBehaviour(neighbour.X, neighbour.Y);
						BoardBehaviour.Me.StartCoroutine(neighbourTile.DelayedSetValue(0, delay));
					}
				}
			}
			ring = next;
		}
	}
}
