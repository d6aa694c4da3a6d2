/*
 * Runs a tile-merge board game on a grid of tile GameObjects bound to a Model.Game, in which odd
 * and even columns sit at different heights. Mouse input read in Update picks a filled start tile
 * and then a free destination. PathFind.FindPath finds a route between them, AnimateMove flies the
 * value along it, and CellJointCountCombinationCheck merges groups of MATCH equal connected tiles
 * into one tile of four times the value, then checks that tile again for chain merges. A move that
 * merges nothing calls FillGrid, which places the values GetRand queued in nextCells on random
 * open tiles and then queues the next set. The board is saved as a comma-separated string that
 * also feeds the undo stack, and the class also runs the tutorial, power-ups, enemy power-ups and
 * the game-over sequence. Most methods share _game, _gameBoard, nextCells, startTile, GamePieces
 * and the IsMoving and isFillingGrid flags, so CreateBoard must run before any tile lookup, and
 * ClearGame nulls all of them again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ElriLio;
using Model;
using Multiplayer;
using WildCards;
using ZENVINIA;
using Valtanix;
using Valtanix.Audio;

public class BoardBehaviour : Singleton<BoardBehaviour>
{
	/// <summary>
	/// Raised by MeargeScore with the number of extra fly objects left after the first MATCH-1
	/// tiles of a merge have been removed from its list.
	/// </summary>
	public static System.Action<int> OnTilesMerge;
	/// <summary>
	/// Raised by AnimateMove with the time the moving value needs to reach its destination, plus
	/// 0.01 seconds.
	/// </summary>
	public static System.Action<float> OnTileMove;
	public static System.Action<BonusSetting.eBonusEffect, TileBehaviour> OnTileBonus;
	/// <summary>
	/// Raised by ChangeXTilesIntoYCoroutine before the tile takes its new value; the float is the
	/// wait that follows before SetValue is applied.
	/// </summary>
	public static System.Action<TileBehaviour, int, float> OnTileChangeValue;
	public static System.Action<TileBehaviour, eTileAction> OnTileAction;
	public enum eTileAction
	{
		SelectStartTile,
		SelectDestinationTile,
		DeselectStartTile,
		RemoveTile,
		Release
	}
	/// <summary>
	/// Arguments are column, row, value and a flag; live spawns pass true and FillData passes false
	/// when it rebuilds a saved board.
	/// </summary>
	public static System.Action<int, int, int, bool> OnTileSpawn = null;
	
	#region Private Variables
	private float shakeAmount = 0.0f;
	private float shakeTime = 0.0f;
	private float downSpeed = 0.0f;
	/// <summary>
	/// Value of the last generated tile; GetRand rejects the same value twice in a row, and this
	/// field keeps that rule across calls too.
	/// </summary>
	private int lastGen;
	/// <summary>
	/// Index into the mode's TutorialValues; ReStartGame sets it to -1 so the first TutorialStep
	/// call moves it to 0.
	/// </summary>
	private int tutCurStep;
	/// <summary>
	/// How many values the last GetRand call rolled; CellJointCountCombinationCheck compares it
	/// with GenMatch to decide whether to roll a new set after a merge.
	/// </summary>
	private int lastGenNoCount;
	/// <summary>
	/// Counts GetRand calls; the power-up help is offered only once this is above 1.
	/// </summary>
	private int firstRand;
	private TileBehaviour destinationTile = null;
	private TileBehaviour startTile = null;
	private string[] savedDataArray = null;
	[System.NonSerialized]
	public List<GamePiece> GamePieces = new List<GamePiece>();
	/// <summary>
	/// Queue of pre-rolled values; FillGrid always consumes index 0 and SetUndo copies the queue
	/// into each undo entry.
	/// </summary>
	private List<RandValueInfo> nextCells = new List<RandValueInfo>();
	/// <summary>
	/// World positions built by CreatePathArray for the current move.
	/// </summary>
	private List<Vector3> numberMovePath = new List<Vector3>();
	private	int width = 0;
	private int height = 0;
	/// <summary>
	/// Counts accepted values whose MinEmptyTileToGen is zero or less; a gated value must wait
	/// until this reaches its MinTileBeforeThis, and accepting one resets it to 0.
	/// </summary>
	private float ratio16_32Count = 0.0f;
	private TileStatus sTileStatus = TileStatus.Free;
	/// <summary>
	/// Visited set for the flood fill, keyed by Tile.ToString().
	/// </summary>
	private List<string> vistedCJCCC = null;
	private UndoData ud = null;
	private bool isUserFind = false;
	/// <summary>
	/// Set by FillGrid when more values are queued than there are open tiles; while it is true,
	/// each spawned tile is merge-checked at once, and a new FillGrid call returns at once.
	/// </summary>
	private bool isNoEnoughEmptyCell = false;
	private Vector3 tilePos = Vector3.zero;
	/// <summary>
	/// Value produced by the last merge: the old value times four.
	/// </summary>
	private int combi = 0;
	/// <summary>
	/// Cache filled by IsRemoveTilesAvailable and TryRemoveTile; ClearFewTiles picks from a copy of
	/// it, so one of those must run first.
	/// </summary>
	private List<TileBehaviour> clearableTiles = null;
	[HideInInspector]
	public bool IsBotTurn = false;
	
	// Classic Mode
	public Camera GPCam;
	private Camera HUDCam;
	[Space(5)]
	public TintHandler GPBGTint;
	[Space(5)]
	public ShakeObject[] ShakeCams;
	[Space(5)]
	public GameObject Tile;
	public Transform Parrent;
	public Material CellMaterial;
	public NextValuesBar NextVals;

	[Space(5)]
	public Transform ScoreTransform;
	public GameObject TutHand;
	[HideInInspector]
	public PowerUpButton RemoveTilesPowerup;
	/// <summary>
	/// While true, CheckForFilledBoard does not end the game; ReStartGame and every GetRand call
	/// reset it to false.
	/// </summary>
	private bool gameReturnAfterPowerUpsScreen = false;
	private bool isGameOverAnimation = false;
	/// <summary>
	/// Handle of the running hand-pump coroutine, so PumpHand and StopHand can stop it before
	/// starting or hiding.
	/// </summary>
	private Coroutine pumpHandCoro = null;
	
	/// <summary>
	/// Tutorial steps after which a tile press moves the tutorial on; each entry is matched against
	/// tutCurStep followed by "-".
	/// </summary>
	private List<string> tutNextStepOnEnd = new List<string>() { "0-", "3-", "5-", "8-", "10-", "12-", "13-" };
	private string tutMessage = string.Empty;
	private string lastTutMessage = string.Empty;
	
	/// <summary>
	/// True from SelectStartTile until the start tile is deselected or a destination is chosen;
	/// ButtonMoving highlights free tiles only while it is set.
	/// </summary>
	public static bool isTileSelected;
	public static bool isGamePlay;
	/// <summary>
	/// True while a new game is being set up; IsAction reports it so other code can hold back.
	/// </summary>
	private bool isStartGameAnimation = true;

	/// <summary>
	/// Free tile currently highlighted under a drag; ButtonUp uses it as the release target even if
	/// the ray misses.
	/// </summary>
	private TileBehaviour lastHighlightedTile = null;
	private DateTime pauseStart;
	private DateTime pauseEnd;

	/// <summary>
	/// Reason of the game over in progress; GameOver lets a leave or connection error replace an
	/// unfinished BoardFill.
	/// </summary>
	private	GameOverReason currentReason = GameOverReason.None;

	private bool isCellDull = false;
	private bool isTutorialPopup = false;
	/// <summary>
	/// Previous and current tutorial hand targets; -1 in either coordinate means no target, and
	/// MoveHand runs only when both are valid.
	/// </summary>
	private TileBoardPos lstPoint = new TileBoardPos(-1, -1);
	private TileBoardPos curPoint = new TileBoardPos(-1, -1);
	private Vector2 tutTargetPos = Vector2.zero;
	/// <summary>
	/// Guards FillGrid against running twice at once; every exit path of FillGrid sets it back to
	/// false.
	/// </summary>
	private bool isFillingGrid = false;
	private bool touchWasBlockedByUI;

	[System.NonSerialized]
	public bool IsMoving;

	/// <summary>
	/// Number of tiles the next spawn should place. The TileGenSystem entries are scanned in order
	/// and the first whose ECell is at least the current count of available tiles supplies
	/// GenNumber, less any LessNewTiles wildcard bonus, with a floor of 1. For example, entries
	/// (ECell 10, Gen 5) and (ECell 99, Gen 3) with 20 open tiles pick the second, giving 3; with a
	/// bonus of 4 the result is max(3-4, 1) = 1. If no entry matches, the result is 0.
	/// </summary>
	public int GenMatch
	{
		get
		{
			int count = 0;
			int emCount = _game.AvailableTiles.ToList().Count;

			int tgsC = Singleton<GUtility>.Me.CurEMode.TileGenSystem.Count;
			TileGSystem tgs;
			for(int t=0; t<tgsC; t++)
			{
				tgs = Singleton<GUtility>.Me.CurEMode.TileGenSystem[t];
				if(emCount <= tgs.ECell)
				{
					int noOfNewTilesDecreased = 0;
					if(WildCardsHandler.instance.usedWildCard != null
					   && WildCardsHandler.instance.usedWildCard.type == eCardType.LessNewTiles)
					{
						var t1 = WildCardsHandler.instance.usedWildCard.type;
						var t2 = WildCardsHandler.instance.usedRarityData.intParam;
						
						noOfNewTilesDecreased = WildCardsHandler.instance.usedRarityData.intParam;
					}
					count = System.Math.Max(tgs.GenNumber - noOfNewTilesDecreased, 1);
					break;
				}
			}

			return count;
		}
	}

	/// <summary>
	/// Read again on every access, so the Autosave loop picks up a remote change on its next turn.
	/// An empty or unparseable parameter gives 60 seconds, and a value of 0 or less stops
	/// autosaving.
	/// </summary>
	private float AutoSaveInterval
	{
		get
		{
			float interval = 60.0f;
			var text = Singleton<GUtility>.Me.GetValvitixRemoteParameter("GAME_AUTOSAVE_INTERVAL");
			if(!string.IsNullOrEmpty(text) && !float.TryParse(text, out interval))
			{
				interval = 60.0f;
			}

			return interval;
		}
	}

	public static bool IsTutorial
	{
		get
		{
			return ModeManager.IsClassicTutorialLocalData || Singleton<GUtility>.Me.IsTutorailFromOption;
		}
	}

	#endregion
	#region Tutorial Variables
	private Color ttFadeTempColor;
	#endregion

	#region PowerUp Variables

	private GameObject tempPowerIcon = null;

	#endregion

	#region MultiPlayer variables

	private MultiplayerConfig multiplayerConfig;

	#endregion

	#region Manage Game
	public void BlockInputsOnTilePos(TileBoardPos pos, bool block)
	{
		// Assumes the board exists; GetTileBehaviour reads _gameBoard directly.
		TileBehaviour tb = GetTileBehaviour(pos);
		tb.BlockInputs = block;
	}

	//method to unlock inputs in all tiles
	public void UnlockAllInputsInTiles()
	{
		// Walks every cell and skips cells whose child has no TileBehaviour.
		for (int j = 0; j < width; j++)
		{
			for (int k = 0; k < height; k++)
			{
				TileBehaviour tb = GetTileBehaviour(j, k);
				
				if(tb != null)
				{
					tb.BlockInputs = false;
				}
			}
		}
	}

	public void SetTile(TileBoardPos pos, int value)
	{
		SetTile(pos.X, pos.Y, value);
	}

	public void SetTile(int X, int Y, int value)
	{
		// Marks the tile Filled before SetValue, and plays the spawn particle of the ValueGen
		// entry whose value matches, if there is one.
		TileBehaviour tb = GetTileBehaviour(X, Y);
		tb.Tile.Status = TileStatus.Filled;
		
		tb.SetValue(value);
		var valueGen = Singleton<GUtility>.Me.CurEMode.ValueGen.Find(gen => gen.Value == value);
		if (valueGen != null && valueGen.particleOnSpawn != null)
		{
			CustomParticlesHandler.instance.PlayUnityParticles(valueGen.particleOnSpawn, tb.transform.position, Singleton<GUtility>.Me.CurEMode.GetDefaultCellColor());
		}
		// Listeners get the integer of TileStatus.WallPlus1 as the value, not the value argument.
		if (OnTileSpawn != null)
			OnTileSpawn(X, Y, (int)TileStatus.WallPlus1, true);
	}

	/// <summary>
	/// Starts the coroutine below; OnEnemyPowerupUse calls this with the numbers of an enemy
	/// power-up.
	/// </summary>
	public void ChangeXTilesIntoY(float eachAnimationDuration, int noTiles, int newValue, bool includeEmptyTiles = false, Dictionary<string, int> param = null)
	{
		StartCoroutine(ChangeXTilesIntoYCoroutine(eachAnimationDuration, noTiles, newValue, includeEmptyTiles, param));
	}
	
	/// <summary>
	/// Changes up to noTiles random tiles to newValue, one after another. The count is capped by
	/// how many tiles do not yet hold newValue, and it is taken again after each change so the loop
	/// ends when none are left. A roll that lands on a tile already holding newValue changes
	/// nothing and the loop rolls again. The coroutine stops as soon as the game leaves Gameplay.
	/// </summary>
	public IEnumerator ChangeXTilesIntoYCoroutine(float eachAnimationDuration, int noTiles, int newValue, bool includeEmptyTiles = false, Dictionary<string, int> param = null)
	{
		if (Singleton<GUtility>.Me.GameStatus != GamePlayState.Gameplay) yield break;
		
		var filledTiles = GetBoardTiles(newValue, includeEmptyTiles);
		noTiles = Mathf.Min(noTiles, filledTiles.Count);
		while (noTiles > 0)
		{
			// Waits for a running move to finish so no tile changes under an animation.
			while (IsMoving)
			{
				yield return new WaitForEndOfFrame();
				
				if (Singleton<GUtility>.Me.GameStatus != GamePlayState.Gameplay) yield break;
			}
			
			// The roll is made over all tiles, including those already at newValue; the candidate
			// count above is what keeps the loop finite.
			filledTiles = GetBoardTiles(includeEmptyTiles);
			int counter = 0, minTileYPos = 0;
			
			if (param != null && param.ContainsKey("MinTileYPos"))
				minTileYPos = param["MinTileYPos"];
			
			TileBehaviour tb;
			// With MinTileYPos in param, re-rolls up to 21 times for a tile whose Y is at least
			// that row; after the last roll it keeps whatever tile it has. -1 turns the filter
			// off.
			do
			{
				var rolledID = UnityEngine.Random.Range(0, filledTiles.Count);
				tb = filledTiles[rolledID];
				++counter;
			}
			while (counter <= 20 && minTileYPos != -1 && tb.Tile.Y < minTileYPos);
			
			if (tb.CurrentValue != newValue)
			{
				DeselectStartTile(tb);
				// The tile is marked Obstacle for the length of its change animation, before
				// SetValue gives it the new value.
				tb.Tile.Status = TileStatus.Obstacle;
				
				if (OnTileChangeValue != null)
				{
					OnTileChangeValue(tb, newValue, eachAnimationDuration);
				}
				
				yield return new WaitForSeconds(eachAnimationDuration);
				
				tb.SetValue(newValue);
				
				noTiles--;
				
				// Merge check with autocheck on, so a merge caused by the change does not spawn
				// new tiles.
				StartCoroutine(CellJointCountCombinationCheck(tb, true, true));
			}
			
			filledTiles = GetBoardTiles(newValue, includeEmptyTiles);
			noTiles = Mathf.Min(noTiles, filledTiles.Count);
			
			yield return new WaitForEndOfFrame();
		}
		
		CheckForFilledBoard();
		// A value of zero or less can empty the board, and CheckForEmptyBoard then refills it.
		if (newValue <= 0) CheckForEmptyBoard();
	}

	/// <summary>
	/// Refreshes clearableTiles and requires at least PowerClear + bonus + 2 clearable tiles and
	/// PowerClear + bonus + 3 filled tiles. With PowerClear 5 and no bonus, that means 7 clearable
	/// and 8 filled.
	/// </summary>
	public bool IsRemoveTilesAvailable()
	{
		clearableTiles = GetClearableTile();
		if (_game == null) return false;
		
		var noTiles = _game.FilledTiles;

		var tilesAdded = WildCardsHandler.instance.GetUsedCardIntParam(eCardType.RemoveTilesImprovement);

		return (clearableTiles.Count >= Singleton<GUtility>.Me.CurEMode.PowerClear + tilesAdded + 2 &&
			noTiles.Count() >= Singleton<GUtility>.Me.CurEMode.PowerClear + tilesAdded + 3);
	}

    /// <summary>
    /// Tiles to draw changes from, leaving out those already at excludedValue; includeEmptyTiles
    /// switches the source from FilledTiles to FreeOrFilledTiles.
    /// </summary>
    private List<TileBehaviour> GetBoardTiles(int excludedValue, bool includeEmptyTiles = false)
    {
        if (_game == null) return new List<TileBehaviour>();
        var availableTiles = includeEmptyTiles ? _game.FreeOrFilledTiles : _game.FilledTiles;
        var availableTilesBehaviour = new List<TileBehaviour>();
        foreach (var tile in availableTiles)
        {
            if (_gameBoard[tile.X, tile.Y] != null)
            {
                var tileBehaviour = _gameBoard[tile.X, tile.Y].GetComponentInChildren<TileBehaviour>();
                if (tileBehaviour != null && tileBehaviour.CurrentValue != excludedValue)
                {
                    availableTilesBehaviour.Add(tileBehaviour);
                }
            }
        }
        return availableTilesBehaviour;
    }
    public List<TileBehaviour> GetBoardTiles(bool includeEmptyTiles = false)
    {
        if (_game == null) return new List<TileBehaviour>();
        var availableTiles = includeEmptyTiles ? _game.FreeOrFilledTiles : _game.FilledTiles;
        var availableTilesBehaviour = new List<TileBehaviour>();
        foreach (var tile in availableTiles)
        {
            if (_gameBoard[tile.X, tile.Y] != null)
            {
                var tileBehaviour = _gameBoard[tile.X, tile.Y].GetComponentInChildren<TileBehaviour>();
                if (tileBehaviour != null)
                {
                    availableTilesBehaviour.Add(tileBehaviour);
                }
            }
        }
        return availableTilesBehaviour;
    }

    /// <summary>
    /// Filled tiles whose value appears in the mode's TileToClear list.
    /// </summary>
    public List<TileBehaviour> GetClearableTile()
	{
		if(_game == null) return new List<TileBehaviour>();
		
		var availableTiles = _game.FilledTiles;
		var availableTilesBehaviour = new List<TileBehaviour>();
		foreach (var tile in availableTiles) 
		{
			if(_gameBoard[tile.X, tile.Y] != null)
			{
				var tileBehaviour = _gameBoard[tile.X, tile.Y].GetComponentInChildren<TileBehaviour>();
				if(tileBehaviour!=null && Singleton<GUtility>.Me.CurEMode.TileToClear.Contains(tileBehaviour.CurrentValue))
				{
					availableTilesBehaviour.Add(tileBehaviour);
				}
			}
		}
		return availableTilesBehaviour;
	}

	/// <summary>
	/// Pays for the clear, then clears PowerClear + bonus random tiles from clearableTiles. Coin
	/// payment charges twice LastPowerCost and doubles the stored cost, so a stored 50 costs 100
	/// now and 200 next time; if the charge fails, nothing is cleared. Video payment counts the use
	/// and grants LastPowerCost through GamesCurrencyProduce, and wildcard payment uses one card
	/// charge.
	/// </summary>
	public void ClearFewTiles(PowerUpButton.PaymentType payType = PowerUpButton.PaymentType.Coins)
	{
		if (payType == PowerUpButton.PaymentType.Coins)
		{
			if (Core.Store.TryReduceCurrency(Singleton<GUtility>.Me.CurPMode.LastPowerCost*2))
			{
				Singleton<GUtility>.Me.CurPMode.LastPowerCost *= 2;
			}
			else
			{
				return;
			}
		}
		else if (payType == PowerUpButton.PaymentType.Video)
		{
			Singleton<GUtility>.Me.CurPMode.PowersForVideos++;
			
			ElriLio.GamesCurrencyProduce.Produce(ElriLio.eGetCurrencyPlace.CoinsMinus5And10VideoPop, Singleton<GUtility>.Me.CurPMode.LastPowerCost);
		}
		else if(payType == PowerUpButton.PaymentType.WildCard)
		{
			var t1 = WildCardsHandler.instance.usedWildCard.type;
			var t2 = WildCardsHandler.instance.usedRarityData.intParam;
			
			Singleton<GUtility>.Me.CurPMode.usedCardParams.intParam -= 1;
		}
		
		// Works on a copy so the cached list stays intact while tiles are drawn from this one.
		var newClearableTiles = new List<TileBehaviour>(clearableTiles);
		float lastTime = 0f;
		
		int noTilesAdd = 0;
		if(WildCardsHandler.instance.usedWildCard != null
		   && WildCardsHandler.instance.usedWildCard.type == eCardType.RemoveTilesImprovement)
		{
			var t1 = WildCardsHandler.instance.usedWildCard.type;
			var t2 = WildCardsHandler.instance.usedRarityData.intParam;
			
			noTilesAdd = WildCardsHandler.instance.usedRarityData.intParam;
		}
		
		for(int i = 0 ; i <Singleton<GUtility>.Me.CurEMode.PowerClear + noTilesAdd ; i++)
		{
			// Stops when only one or two candidates remain.
			if(newClearableTiles == null ||newClearableTiles.Count == 1 ||newClearableTiles.Count == 2)
				break;
			
			var index = UnityEngine.Random.Range(0, newClearableTiles.Count);
			var tb = newClearableTiles[index];
			newClearableTiles.Remove(tb);
			// Staggers the clears 0.15 seconds apart: the first at 0.15, the fifth at 0.75.
			lastTime = 0.15f + i*0.15f;
			
			if (tb != null)
			{
				DeselectStartTile(tb);
				StartCoroutine(tb.DelayedSetValue(0, lastTime));
			}
			
			Valtanix.Utils.InvokeAfter(ClearTileSound, lastTime);
		}
		
		// Undo is cleared before saving, so the saved board becomes the only undo entry and the
		// cleared tiles cannot be restored.
		ClearUndo();
		GenData2Save(true);
		// New values are rolled only after the last clear has played.
		StartCoroutine(GetRand(GenMatch, true, lastTime + 0.1f));
		PluginManager.LogEvent("action_remove_5_cells_succes");
	}

	public void Unfrozen()
	{
		if(_game == null) return;
		
		// Calls Unfrozen on the behaviour of each tile the model lists as frozen.
		foreach(var iTile in _game.Frozen)
		{
			var tb = GetTileBehaviour(iTile.boardPos);
			
			tb.Unfrozen();
		}
	}
	
	#region Public Context Menu
	
	/// <summary>
	/// Refuses when the fresh clearable list has exactly one or two entries; otherwise removes the
	/// tile.
	/// </summary>
	public bool TryRemoveTile(TileBehaviour tileToRemove, bool useWildCard = false)
	{
		clearableTiles = GetClearableTile();
		if(this.clearableTiles == null || 
		   this.clearableTiles.Count == 1 ||
		   this.clearableTiles.Count == 2)
			return false;
		
		return RemoveTile(tileToRemove, useWildCard);
	}
	
	/// <summary>
	/// Writes the integer of statusToSet as the tile value, the same way ClearBoard writes 0 and
	/// -1. Undo is cleared before saving, so the removal cannot be undone.
	/// </summary>
	public bool RemoveTile(TileBehaviour tileToRemove, bool useWildCard = false, TileStatus statusToSet = TileStatus.Free)
    {
		if(tileToRemove == null) return false;
        
		DeselectStartTile(tileToRemove);
		
		tileToRemove.SetValue((int)statusToSet);
		
		if (useWildCard)
		{
			Singleton<GUtility>.Me.CurPMode.usedCardParams.intParam -= 1;
		}
		
		ClearUndo();
        
		GenData2Save(true);

		return true;
    }

    /// <summary>
    /// Each RemoveTile call clears undo and saves on its own.
    /// </summary>
    public void RemoveAllTiles()
	{
		List<TileBehaviour> avalabeTilesBehaviours = GetBoardTiles();

		foreach(var tileBehaviour in avalabeTilesBehaviours)
			RemoveTile(tileBehaviour);
	}

	public void RemoveAllTilesAnimated(float duration, bool sound = false)
	{
		StartCoroutine(RemoveAllTilesAnimatedCoro(duration, sound));
	}

	IEnumerator RemoveAllTilesAnimatedCoro(float duration, bool sound = false)
	{		
		List<TileBehaviour> avalabeTilesBehaviours = GetBoardTiles();
		var tilesCount = avalabeTilesBehaviours.Count;
		if (tilesCount == 0) yield break;
		// Spreads the removals over the duration: 2 seconds over 40 tiles is one tile every 0.05
		// seconds.
		var interval = duration / tilesCount;
		
		ResetTilesToValueAnimated(avalabeTilesBehaviours, TileStatus.Free, interval);
	}
	
	void ResetTilesToValueAnimated(List<TileBehaviour> tiles, TileStatus status = TileStatus.Free, float interval = 0f, bool sound = true)
	{
		StartCoroutine(ResetTilesToValueAnimatedCoro(tiles, status, interval, sound));
	}
	
	/// <summary>
	/// When the interval is shorter than a frame, the extra time of each wait builds up in step,
	/// and tiles whose step is larger than a frame are removed without waiting. With an interval of
	/// 0.005 and a frame of 0.016, step goes 0.011 (wait), 0.022 (wait), 0.006 (no wait), 0.017
	/// (wait), 0.001 (no wait), so about three tiles go every two frames.
	/// </summary>
	IEnumerator ResetTilesToValueAnimatedCoro(List<TileBehaviour> tiles, TileStatus status = TileStatus.Free, float interval = 0f, bool sound = true)
	{		
		float step = 0;
		foreach(var tileToRemove in tiles)
        {
			RemoveTile(tileToRemove, false, status);
			
			if(sound) ClearTileSound();
			if(interval > 0f)
			{
				if(step > Time.deltaTime)
				{
					step -= Time.deltaTime;
					continue;
				}
				if(interval < Time.deltaTime) {
					step += Time.deltaTime - interval;
				}
				yield return new WaitForSeconds(interval);		
			}
        }
	}
	
	#endregion

	void ClearTileSound()
	{
		Core.Audio.Play("TileSelected");
	}

	#endregion
	
	#region Board Functions

	/// <summary>
	/// Reads the board size and camera settings from the current mode here, before Start builds the
	/// board from them, and registers for the listed notifications.
	/// </summary>
	private void Awake()
	{
		Singleton<BoardBehaviour>.Me = this;
		
		multiplayerConfig = MultiplayerConfig.Instance;
		HUDCam = Core.UI.Camera;
		
		SingletonAuto<NotificationCentre>.Me.AddObserver(this, "UserPower");
		SingletonAuto<NotificationCentre>.Me.AddObserver(this, "PowerUp");
		SingletonAuto<NotificationCentre>.Me.AddObserver(this, "PowerHelp");
		SingletonAuto<NotificationCentre>.Me.AddObserver(this, "CloseBrawlHelp");
		SingletonAuto<NotificationCentre>.Me.AddObserver(this, "UseUndo");
		SingletonAuto<NotificationCentre>.Me.AddObserver(this, "UndoButton");
		SingletonAuto<NotificationCentre>.Me.AddObserver(this, "NoUndo");

		width = Singleton<GUtility>.Me.CurEMode.Column;
		height = Singleton<GUtility>.Me.CurEMode.Row;
		GPCam.orthographicSize = ElriLio.GameEngine.GetCameraGameplayProperties(Singleton<GUtility>.Me.CurEMode.ModeName).camOrtographicSize;
		GPCam.transform.localPosition = ElriLio.GameEngine.GetCameraGameplayProperties(Singleton<GUtility>.Me.CurEMode.ModeName).camPosition;

		// The autosave loop starts only when the interval read at startup is positive.
		if (AutoSaveInterval > 0)
		{
			StartCoroutine(Autosave());
		}
		SkipHud.Skip += HandleSkip;
	}

	void OnDestroy()
	{
		SkipHud.Skip -= HandleSkip;	
	}

	/// <summary>
	/// The skip button only ends the tutorial and is ignored in normal play.
	/// </summary>
	void HandleSkip()
	{    
		if (BoardBehaviour.IsTutorial) // Tutorial -> Exit Condition
		{
			EndTutorial();
		}
	}

	/// <summary>
	/// Saves every interval, but only during Gameplay; GenData2Save itself also skips multiplayer
	/// and game-over states.
	/// </summary>
	IEnumerator Autosave()
	{
		while (AutoSaveInterval > 0)
		{
			yield return new WaitForSeconds(AutoSaveInterval);
			if (Singleton<GUtility>.Me.GameStatus == GamePlayState.Gameplay)
			{
				GenData2Save(true, true);
			}
		}
	}

	/// <summary>
	/// Defers board setup by one yield. Multiplayer starts with a hard reset, which wipes the saved
	/// board and the undo stack.
	/// </summary>
	IEnumerator Start()
	{
		yield return new WaitForSeconds(0f);
		StartCoroutine(ReStartGame(Singleton<GUtility>.Me.CurEMode.IsMultiplyer));
		yield return new WaitForEndOfFrame();

		while (!GameState.GameStateActive)
		{
			yield return new WaitForEndOfFrame();
		}

		if (!IsTutorial)
		{
			AppModule.ShowGameHUD(true);
		}
	}

	/// <summary>
	/// Sphere-casts from the gameplay camera through the screen point and returns the object of the
	/// first collider hit.
	/// </summary>
	GameObject RaycastInPoint(Vector3 point, float radius = .5f)
	{
		Ray ray = GPCam.ScreenPointToRay(point);
		RaycastHit hit;

		if (Physics.SphereCast(ray, radius, out hit))
		{
			return hit.collider.gameObject;
		}
		return null;
	}

	private TileBehaviour RaycastInPointTB(Vector3 point, float radius = .5f)
	{
		var hitObj = RaycastInPoint(point, radius);
		if (hitObj == null) return null;
		
		var foundTB = hitObj.GetComponent<TileBehaviour>();
		return foundTB;
	}

	private GameObject lastPointedObject = null;
	/// <summary>
	/// On press, clears any drag highlight, sends pointer-up to the previously pressed object if a
	/// different object is now under the pointer, then sends pointer-down to the new one.
	/// </summary>
	private void ButtonDown(Vector3 position)
	{
		if (lastHighlightedTile != null)
		{
			lastHighlightedTile.HideHighlight();
			lastHighlightedTile = null;
		}

		GameObject tempObj = RaycastInPoint(position);

		if (lastPointedObject != null && !lastPointedObject.Equals(tempObj))
		{
			TileBehaviour tempTile = lastPointedObject.GetComponent<TileBehaviour>();
			tempTile.OnPointerUp();
		}

		if (tempObj != null)
		{
			TileBehaviour tempTile = tempObj.GetComponent<TileBehaviour>();
			tempTile.OnPointerDown();
		}

		lastPointedObject = tempObj;
	}

	/// <summary>
	/// On release, uses the highlighted free tile as the target if there is one, otherwise
	/// raycasts. A free target gets OnPointerDown, so releasing a drag over a free tile acts as a
	/// press on it.
	/// </summary>
	private void ButtonUp(Vector3 position)
	{
		GameObject tempObj;
		if (lastHighlightedTile == null)
		{
			tempObj = RaycastInPoint(position);
		}
		else
		{
			tempObj = lastHighlightedTile.gameObject;
		}

		if (tempObj != null)
		{
			var tile = tempObj.GetComponent<TileBehaviour>();
			if (tile != null && tile.Tile.Status == TileStatus.Free)
			{
            	tile.OnPointerDown();
			}
		}

		if (lastPointedObject != null)
		{
			TileBehaviour tempTile = lastPointedObject.GetComponent<TileBehaviour>();
			tempTile.OnPointerUp();
			// Outside the tutorial, releasing away from the pressed tile deselects it, but only if
			// it is the selected start tile, because DeselectStartTile ignores any other tile.
			if (!IsTutorial && lastPointedObject != tempObj)
			{
				DeselectStartTile(tempTile);
			}
		}

		lastPointedObject = null;

		if (lastHighlightedTile != null)
		{
			lastHighlightedTile.HideHighlight();
		}
	}

	/// <summary>
	/// Highlights the free tile under a drag with the start tile's value. Uses a 0.7 radius so a
	/// finger does not slip between cells.
	/// </summary>
	private void ButtonMoving(Vector3 touchPosition)
	{
		Action clearHighLightCb =
			() =>
			{
				if (lastHighlightedTile != null)
				{
					lastHighlightedTile.HideHighlight();
					lastHighlightedTile = null;
				}
			};
        
		var hitObj = RaycastInPoint(touchPosition, 0.7f); //increase the radius for the mobile devices.
		if (hitObj != null)
		{
			TileBehaviour tile = hitObj.GetComponent<TileBehaviour>();
			if (tile == null)
			{
				if (hitObj == lastPointedObject || lastPointedObject == null || isTileSelected == false)
				{
					clearHighLightCb();
				}
			}
			else if (tile.Tile.Status == TileStatus.Free)
			{
				if ((tile != lastHighlightedTile) || lastHighlightedTile == null)
				{
					clearHighLightCb();
					lastHighlightedTile = tile;

					if (startTile != null && isTileSelected)
					{
						tile.ShowHighlight(startTile.CurrentValue);
					}
				}
			}
			else
			{
				// When the wide cast meets a filled tile, a narrow 0.1 cast decides: the highlight
				// is cleared only if the point itself is over a filled tile, so grazing a
				// neighbour keeps the current highlight.
				TileBehaviour recheckTile = RaycastInPointTB(touchPosition, 0.1f);
				if (recheckTile != null)
				{
					if (recheckTile.Tile.Status == TileStatus.Filled)
						clearHighLightCb();
				}
			}
		}
		else
		{
			clearHighLightCb();
		}
	}

	private void OnEnable()
	{
		PowerUpButton.OnPowerUpButtonStart += UpdatePowerUpButton;

		if (Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
		{
			MessagesHandler.OnEnemyPowerupUse += OnEnemyPowerupUse;
		}
		
		// Resets the FillGrid guard so a fill cut short earlier cannot make every later FillGrid
		// call return at once.
		isFillingGrid = false;
	}

	private void OnDisable()
	{
		PowerUpButton.OnPowerUpButtonStart -= UpdatePowerUpButton;
		if (Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
		{
			MessagesHandler.OnEnemyPowerupUse -= OnEnemyPowerupUse;
		}
	}

	#region Tutorial API

	public void FadeOutCells()
	{
		Parrent.gameObject.SetActive(false);
	}

	public void FadeInCells()
	{
		Parrent.gameObject.SetActive(true);
	}
	#endregion

	public void SetCellDullForTutorial(TileBoardPos pos)
	{
		StartCoroutine(SetCellDullForTutorial(pos.X, pos.Y));
	}

	/// <summary>
	/// After 0.1 seconds, fades the target tile's cell and shadow to full transparency and dims
	/// every other tile's empty-cell sprite to alpha 0.3. SetCellFullAfterTutorial restores only
	/// the empty-cell alpha.
	/// </summary>
	public IEnumerator SetCellDullForTutorial(int tx, int ty)
	{
		yield return StartCoroutine(GameEngine.Wait(0.1f));
		
		for (int j = 0; j < width; j++)
		{
			for (int k = 0; k < height; k++)
			{
				if (_gameBoard != null && _gameBoard[j, k] != null)
				{
					TileBehaviour tb = GetTileBehaviour(j, k);
					
					if (tx == j && ty == k)
					{
						bTween.instance.AlphaTo(tb.cell, 0f, 0.3f, bTween.eLoopType.None, Ease.Linear);
						bTween.instance.AlphaTo(tb.shadowCellBorder, 0f, 0.3f, bTween.eLoopType.None, Ease.Linear);
					}
					else
					{
						if(tb == null) continue;
						
						iTween.ColorTo(tb.emptyCell.gameObject,
							iTween.Hash(
								"a", 0.3f,
								"time", 0.25f,
								"easeType", iTween.EaseType.linear));
					}
				}
			}
		}
	}

	public void SetCellFullAfterTutorial()
	{
		for (int j = 0; j < width; j++)
		{
			for (int k = 0; k < height; k++)
			{
				if (_gameBoard != null && _gameBoard[j, k] != null)
				{
					TileBehaviour tb = GetTileBehaviour(j, k);
					if(tb == null) continue;
					
					iTween.ColorTo(tb.emptyCell.gameObject,
						iTween.Hash(
							"a", 1f,
							"time", 0.1f,
							"easeType", iTween.EaseType.linear));
				}
			}
		}
	}

	private bool FillLastBoardState()
	{
		string boardData = Singleton<GUtility>.Me.CurPMode.BoardData;
		return FillData(boardData);
	}

	/// <summary>
	/// Loads a comma-separated board into the tiles and returns whether there was data. Splitting
	/// an empty string still gives one element, so the explicit empty check is what makes an empty
	/// save return false. Cells are read column by column, with rows inside each column, the same
	/// order GenData2Save writes; on a 2x2 board, index 0 is (0,0), 1 is (0,1), 2 is (1,0) and 3 is
	/// (1,1).
	/// </summary>
	private bool FillData(string savedData)
	{
		savedDataArray = savedData.Split(',');
		var arrayCounter = savedData == string.Empty ? -1 : savedDataArray.Length;
		
		int dataIndex = 0;
		int cellValue = 0;

		if (arrayCounter >= 0)
		{
			for (int j = 0; j < width; j++)
			{
				for (int k = 0; k < height; k++)
				{
					TileBehaviour tb = GetTileBehaviour(j, k);
					cellValue = tb.ParseValue(savedDataArray, arrayCounter, dataIndex);
					
					if (OnTileSpawn != null)
						OnTileSpawn(j, k, cellValue, false);
					
					dataIndex++;
				}
			}
		}

		return arrayCounter >= 0;
	}

	/// <summary>
	/// Genlist but it use for
	/// 1.Set Undo data
	/// 2.BoardHash
	/// 3.Save
	/// 4.Report
	/// </summary>
	public void GenData2Save(bool saveToFile = true, bool reportScore = true)
    {
		// Multiplayer boards are never saved, and nothing is saved once the game is over.
		if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer ||
		   Singleton<GUtility>.Me.GameStatus == GamePlayState.Gameover)
			return;
		
        List<string> dataT2G = new List<string>();

        // Column-major order; FillData must read in the same order.
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                var tileBehaviour = GetTileBehaviour(i, j);
                dataT2G.Add(tileBehaviour.ValueToString());
            }
        }

        string data2Save = string.Join(",", dataT2G.ToArray());
        SaveData(data2Save, saveToFile, reportScore);
    }

    /// <summary>
    /// Does nothing in the tutorial. A new undo entry is pushed only when the board differs from
    /// the newest one, so autosaves of an unchanged board add no steps. An empty string, used at
    /// game over and on hard reset, clears the saved board so the next start is a new game.
    /// </summary>
    private void SaveData(string data2Save, bool saveToFile = true, bool reportScore = true)
    {
        if (IsTutorial)
            return;

        string oldBoardDataHash = string.Empty;
        if (Singleton<GUtility>.Me.CurPMode.Undos.Count > 0)
        {
            oldBoardDataHash = Singleton<GUtility>.Me.CurPMode.Undos[0].LastBoard;
        }

        if (!oldBoardDataHash.Equals(data2Save))
        {
			SetUndo(data2Save);
        }
        Singleton<GUtility>.Me.CurPMode.BoardData = data2Save;

        if (saveToFile)
        {
            Singleton<GUtility>.Me.SavePProgres(saveToFile, reportScore);
        }
    }

    /// <summary>
    /// Inserts the current board, score and a copy of the queued values at index 0, then trims to
    /// MaxUndoStep + 1 entries. Index 0 always holds the current board and TakeUndoStep restores
    /// index 1, so MaxUndoStep 3 keeps 4 entries and allows 3 undos.
    /// </summary>
    private void SetUndo(string boardData)
    {
		ud = new UndoData();
		ud.LastBoard = boardData;
		ud.LastScore = Singleton<GUtility>.Me.ElriLioScore;
		ud.LastNext.Clear();
		ud.LastNext.AddRange(nextCells.ToArray());
		Singleton<GUtility>.Me.CurPMode.Undos.Insert(0, ud);
		
		var maxUndoAvalaibleCount = Singleton<GUtility>.Me.CurEMode.MaxUndoStep +1;
		if (Singleton<GUtility>.Me.CurPMode.Undos.Count > maxUndoAvalaibleCount)
		{
			for (int i = Singleton<GUtility>.Me.CurPMode.Undos.Count - 1; i > maxUndoAvalaibleCount-1; i--)
			{
				Singleton<GUtility>.Me.CurPMode.Undos.RemoveAt(i);
			}
		}
		
		if (PowerUpButton.OnUndoStateUpdate != null)
			PowerUpButton.OnUndoStateUpdate();
    }

    private void ClearUndo()
    {
		Singleton<GUtility>.Me.CurPMode.Undos.Clear();

		if (PowerUpButton.OnUndoStateUpdate != null)
			PowerUpButton.OnUndoStateUpdate();
    }

    /// <summary>
    /// Starts a game over with the given reason.
    /// </summary>
    public void EndTheGame(GameOverReason reason)
    {
		StartCoroutine(GameOver(true, reason));
    }
	
	/// <summary>
	/// Ends the game at most once. A second call returns at once unless a leave or connection error
	/// arrives while a BoardFill game over is still unfinished. IsMoving is set so no input is
	/// taken during the sequence.
	/// </summary>
	public IEnumerator GameOver(bool sendPhotnEvent = true, GameOverReason reason = GameOverReason.None, bool reportScore = true)
    {
		if (Multiplayer.TutorialMultiplayer.IsTutorialMultiplayer)
		{
			if (Multiplayer.TutorialMultiplayer.ins != null)
			{
				Multiplayer.TutorialMultiplayer.ins.HandleGameOver(reason);
			}
			yield break;
		}

		var forceGameOver = reason == GameOverReason.YouLeave || reason == GameOverReason.ConnectionError;
		forceGameOver = forceGameOver && currentReason == GameOverReason.BoardFill;
		
		if (Singleton<GUtility>.Me.GameStatus == GamePlayState.Gameover && !forceGameOver) yield break;

		IsMoving = true;
		Singleton<GUtility>.Me.GameStatus = GamePlayState.Gameover;
		currentReason = reason;
		ClearPowerHelp();

		// In single-player, a full board first waits on the game-over popup; if the player
		// continues, the state is rolled back to Gameplay and nothing else happens.
		if (reason == GameOverReason.BoardFill && !Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
		{
			yield return StartCoroutine(GameOverPopup.Instance.WaitingForButton());

			if (!GameOverPopup.Instance.endTheGame)
			{
				isNoEnoughEmptyCell = false;
				IsMoving = false;
				Singleton<GUtility>.Me.GameStatus = GamePlayState.Gameplay;
				yield break;
			}
		}

		if (GUtility.OnEarlyGameOver != null) {
			GUtility.OnEarlyGameOver();
		}
		
		isGameOverAnimation = true;

		EloWinner winner = EloWinner.Draw;
		
		if (Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
		{
			// In multiplayer, a full board reports the end and then waits until the opponent also
			// ends or the brawl timer runs out; the waiting window is shown only if more than 2
			// seconds remain.
			if (reason == GameOverReason.BoardFill)
			{
				CommunicationModule.playerEnd = true;

				if(!CommunicationModule.PlayingVsAI)
					MessagesHandler.SendStatusGameMessage(GameOverReason.BoardFill );
				
				if (!CommunicationModule.opponentEnd && BrawlsTimersHandler.timeToEndGame > 2)
					Core.UI.ShowWindow("boardIsFull");
				
				while (!CommunicationModule.opponentEnd && BrawlsTimersHandler.timeToEndGame > 0)
				{
					yield return new WaitForEndOfFrame();
				}
				Core.UI.HideWindow("boardIsFull");
			}

			switch (reason)
			{
				case GameOverReason.YouLeave:
					winner = EloWinner.Opponent;
					break;
				case GameOverReason.ConnectionTimeout:
					winner = EloWinner.Opponent;
					break;
				case GameOverReason.EnemyLeave:
					winner = EloWinner.Player;
					break;
				case GameOverReason.BoardFill:
					winner = ScoreHandler.instance.GetWinState();
					break;
				default:
					winner = ScoreHandler.instance.GetWinState();
					break;
			}

			if (GUtility.OnSettleMultiplayerWinner != null)
			{
				GUtility.OnSettleMultiplayerWinner(winner);
			}

			ScoreHandler.instance.SetBar(winner);
			yield return new WaitForSeconds(1f/ScoreHandler.instance.animationSpeed);
			CreateWinnerParticle(winner);
		}

		AppModule.HideGameHUD();

		var tmpreason = string.Empty;
		var tmpstatus = string.Empty;
		float soundWait = 0;

		switch (Singleton<GUtility>.Me.CurPMode.ModeName)
		{
			default:
				PluginManager.LogEvent("normal_mode_end");
				Core.Audio.Play("GameOverClassic");
				break;
			case GameModes.Challenge:
				PluginManager.LogEvent("extreme_mode_end");
				Core.Audio.Play("GameOverExtreme");
				break;
		}
		
		yield return StartCoroutine(GameEngine.Wait(0.8f + soundWait));

		// Costs reset to half their base because every coin payment charges twice the stored cost:
		// a PowerCost of 100 stores 50, so the first clear costs 100.
		Singleton<GUtility>.Me.CurPMode.LastPowerCost = Singleton<GUtility>.Me.CurEMode.PowerCost / 2;
		Singleton<GUtility>.Me.CurPMode.LastUndoCost = Singleton<GUtility>.Me.CurEMode.UndoCost / 2;
		Singleton<GUtility>.Me.CurPMode.PowersForVideos = 0;
		Singleton<GUtility>.Me.CurPMode.UndosForVideos = 0;
		ResetParameters();

		Singleton<GUtility>.Me.CurPMode.Undos = new List<UndoData>();
		if (PowerUpButton.OnUndoStateUpdate != null)
			PowerUpButton.OnUndoStateUpdate();


		if(WildCardsHandler.instance.usedWildCard != null
		   && WildCardsHandler.instance.usedWildCard.type == eCardType.CoinsGain)
		{
			var t1 = WildCardsHandler.instance.usedWildCard.type;
			var t2 = WildCardsHandler.instance.usedRarityData.intParam;

			var coinsBefore = Singleton<GUtility>.Me.CurPMode.CoinAwarded;
			// A CoinsGain card adds its parameter as a percentage, rounded up: 150 coins with 10
			// gives ceil(15.0) = 15, for 165.
			Singleton<GUtility>.Me.CurPMode.CoinAwarded +=Mathf.CeilToInt(Singleton<GUtility>.Me.CurPMode.CoinAwarded * WildCardsHandler.instance.usedRarityData.intParam *0.01f);

			var coinsAfter = Singleton<GUtility>.Me.CurPMode.CoinAwarded;
		}
		
		// Coins and score are copied to the result fields before the per-mode counters are reset
		// to 0.
		Singleton<GUtility>.Me.CoinEarned = Singleton<GUtility>.Me.CurPMode.CoinAwarded;
		Singleton<GUtility>.Me.ElriLioScore = Singleton<GUtility>.Me.CurPMode.Score;
		Singleton<GUtility>.Me.SetHighscore();
		Singleton<GUtility>.Me.ReportScore(false);
		HighscoreHandler.CreateScoreRecord(Singleton<GUtility>.Me.ElriLioScore);
		Singleton<GUtility>.Me.CurPMode.CoinAwarded = 0;
		Singleton<GUtility>.Me.CurPMode.Score = 0;

		if (GUtility.OnGameOver != null)
		{
			GUtility.OnGameOver();
		}

		yield return StartCoroutine(GameEngine.Wait(0.1f));

		yield return StartCoroutine(ShakeAndFall());

		// The empty save clears the stored board, so the next ReStartGame begins a new game.
		SaveData(string.Empty, true, reportScore);
		ClearGame();
		HideNextVals();

		isGamePlay = false;
		isGameOverAnimation = false;
		IsMoving = false;
		isStartGameAnimation = false;
		currentReason = GameOverReason.None;
		

		if (Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
		{
			CommunicationModule.ReportResult(winner);
			SoundsManager.Ins.PlayMusic(SoundsManager.MusicType.MusicClassic);
		}
		else
		{
			GameOverWindow.ResetGameOverWindow();
			Core.States.EnterSubstate("gameoversub");
		}
	}

	/// <summary>
	/// Shrinks the board away one row at a time, 0.1 seconds apart. Each tile first stretches
	/// briefly, then scales to zero after 0.14 seconds.
	/// </summary>
	public IEnumerator ShakeAndFall()
	{
		Core.Audio.Play("GameOverHiddingBoard");
		float fallWidth = width % 2 == 1 ? width + 1 : width;
		fallWidth = fallWidth / 2f;

		if (_gameBoard != null)
		{
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					if (_gameBoard.GetLength(0) > x && _gameBoard.GetLength(1) > y && _gameBoard[x, y] != null)
					{
						iTween.ScaleTo(
							_gameBoard[x, y],
							iTween.Hash("isLocal", true, "x", 1.05f, "y", SPACING, "time", 0.10f));
						iTween.ScaleTo(
							_gameBoard[x, y],
							iTween.Hash("isLocal", true, "x", 0, "y", 0, "time", 0.6f, "delay", 0.14f));
					}
				}

				yield return StartCoroutine(GameEngine.Wait(0.1f));
			}
		}
	}

	public TileBehaviour GetTileBehaviour(TileBoardPos tileBoardPos)
	{
		return GetTileBehaviour(tileBoardPos.X, tileBoardPos.Y);
	}

	/// <summary>
	/// Expects the board to exist; the TileBehaviour lives on a child of the cell object.
	/// </summary>
	public TileBehaviour GetTileBehaviour(int x, int y)
	{
		var tgo = _gameBoard[x, y];
		var TB = tgo.GetComponentInChildren<TileBehaviour>();
		return TB;
	}

	/// <summary>
	/// Places the current tutorial step's fixed cells 0.05 seconds apart.
	/// </summary>
	public IEnumerator TutorialSpawnTilesCoro()
	{
		if(Singleton<GUtility>.Me.CurEMode.TutorialValues[tutCurStep].Cells.Count > 0)
		{
			foreach(var tc in Singleton<GUtility>.Me.CurEMode.TutorialValues[tutCurStep].Cells)
			{
				var tempTile = _game.GameBoard[tc.X, tc.Y];
				TileBehaviour tb = GetTileBehaviour(tempTile.X, tempTile.Y);
				tb.Tile.Status = TileStatus.Filled;
				tb.SetValue(tc.Value);
				
				yield return new WaitForSeconds(0.05f);
			}
			
			SoundsManager.Ins.PlaySoundTillApearOnBoard();
		}
	}

	public bool IsAction()
	{
		return IsMoving || isGameOverAnimation || isStartGameAnimation;
	}

	private void EndTutorial()
	{
		StartCoroutine(CompleteTutorial());
		CC1Tutorial.Ins.TutorialFinished();
	}
	
	/// <summary>
	/// Moves the tutorial on by one step and sets up its tiles, message, hand and dimming; returns
	/// false once the tutorial is over. Any pending timed call is cancelled first so a step cannot
	/// run twice. nextCells is emptied so no random values are waiting in the tutorial.
	/// </summary>
	public bool TutorialStep()
	{
		CancelInvoke("TutorialStep");
		
		if (!IsTutorial) return false;
		
		tutCurStep++;
		
		if(tutCurStep == 0)
		{
			CC1Tutorial.Ins.StartTutorial();
		}
		
		if (Singleton<GUtility>.Me.CurEMode.TutorialValues.Count <= tutCurStep)
		{
			EndTutorial();
			return false;
		}
		
		nextCells = new List<RandValueInfo>();
		lstPoint = curPoint;
		tutTargetPos = Singleton<GUtility>.Me.CurEMode.TutorialValues[tutCurStep].TargetPos;
		TileBoardPos startPos = new TileBoardPos((int)tutTargetPos.x, (int)tutTargetPos.y);
		bool isHandMove = Singleton<GUtility>.Me.CurEMode.TutorialValues[tutCurStep].IsHandMove;
		bool isHandPump = Singleton<GUtility>.Me.CurEMode.TutorialValues[tutCurStep].IsHandPump;
		bool isFadeCells = Singleton<GUtility>.Me.CurEMode.TutorialValues[tutCurStep].IsFadeCells;
		bool needAPose = false;
		MyDebug.Log (string.Format("TutStep: {0}, HM: {1}, HP: {2}, FC: {3}", tutCurStep, isHandMove, isHandPump, isFadeCells));
		
		StartCoroutine("TutorialSpawnTilesCoro");
		tutMessage = Singleton<GUtility>.Me.CurEMode.TutorialValues[tutCurStep].Message;
		// A popup is shown only when the message differs from the previous step's.
		if(!string.IsNullOrEmpty(tutMessage) && !tutMessage.Equals(lastTutMessage))
		{
			CC1Tutorial.Ins.ShowTutorialPopUp(tutMessage, 0.5f, 6f, 0.5f);
			isTutorialPopup = true;
		}
		
		lastTutMessage = tutMessage;
		// Steps 15, 7 and 2 move on by themselves after 4.5 seconds, 2 seconds and at once; step
		// 15 also switches the layer and shows the closing help.
		if(tutCurStep == 15)
		{
			GameEngine.CurrentLayer = "Start New Game";
			float waitTime = 4.5f;
			Invoke("TutorialStep", waitTime);
			CC1Tutorial.Ins.ShowTutorialPopUp("helpEnd", 0.5f, waitTime, waitTime);
		}
		
		if(isCellDull)
		{
			isCellDull = false;
			SetCellFullAfterTutorial();
		}
		curPoint = startPos;
		
		iTween.Stop(TutHand);
		if(isFadeCells)
		{
			isCellDull = true;
			StartCoroutine(SetCellDullForTutorial((int)tutTargetPos.x, (int)tutTargetPos.y));
		}
		// A target of Vector2.zero or -1 means the step has no hand, so cell (0,0) cannot be a
		// tutorial target.
		if(tutTargetPos != Vector2.zero && !tutTargetPos.x.Equals(-1) && !tutTargetPos.y.Equals(-1))
		{
			TutHand.transform.position = _gameBoard[(int)tutTargetPos.x, (int)tutTargetPos.y].transform.position-new Vector3(0, 0, 1);
			
			TutHand.SetActive(true);
			
			needAPose = true;
		}
		else
		{
			iTween.Stop(TutHand);
			TutHand.SetActive(false);
		}
		
		if(!curPoint.X.Equals(-1) && !curPoint.Y.Equals(-1) && !lstPoint.X.Equals(-1) && !lstPoint.Y.Equals(-1) && isHandMove)
		{
			MoveHand(lstPoint, curPoint);
		}
		else if (!isHandMove)
		{
			StopHand();
		}
		if(isHandPump)
		{
			PumpHand(startPos);
		}
		
		if(tutCurStep == 7)
		{
			Invoke("TutorialStep", 2f);
		}
		else if(tutCurStep == 2)
		{
			Invoke("TutorialStep", 0);
		}
		
		if(needAPose && !isHandMove)
		{
			CC1Tutorial.Ins.ShowHole(tutCurStep, GPCam, TutHand.transform.position);
		}
		
		return true;
	}

	/// <summary>
	/// Puts the hand on the start cell and moves it to the destination at speed 4, naming
	/// PumpHandCoro as the completion message on this object.
	/// </summary>
	public void MoveHand(TileBoardPos startPos, TileBoardPos desPos)
	{
		TutHand.gameObject.SetActive(true);
		TutHand.transform.position = _gameBoard[startPos.X, startPos.Y].transform.position-new Vector3(0, 0, 1);
		
		var targetPosTmp = _gameBoard[desPos.X, desPos.Y].transform.position;
		
		TutHand.transform.localScale = new Vector3(1,1,1);
		iTween.MoveTo(TutHand, iTween.Hash("x", targetPosTmp.x, "y", targetPosTmp.y, "speed", 4, "isLocal", true, "ignoretimescale", true, "easeType" , iTween.EaseType.linear, "oncomplete", "PumpHandCoro", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// Stops any earlier pump before starting a new one so two scale loops do not stack.
	/// </summary>
	public void PumpHand(TileBoardPos pos)
	{
		if(pumpHandCoro != null) StopCoroutine(pumpHandCoro);
		TutHand.transform.position = _gameBoard[pos.X, pos.Y].transform.position-new Vector3(0, 0, 1);
		pumpHandCoro = StartCoroutine(PumpHandCoro());
	}

	/// <summary>
	/// Resets the hand's scale, then ping-pongs it between full and 0.8 size until iTween.Stop is
	/// called on it.
	/// </summary>
	public IEnumerator PumpHandCoro()
	{
		TutHand.gameObject.SetActive(true);
		TutHand.transform.localScale = new Vector3(1,1,1);
		yield return new WaitForEndOfFrame();
		iTween.ScaleTo(TutHand, iTween.Hash("x", 0.8f, "y", 0.8f, "time", 0.5f, "isLocal", true, "ignoretimescale", true, "looptype", iTween.LoopType.pingPong, "easeType" , iTween.EaseType.linear));
	}

	public void StopHand()
	{
		iTween.Stop(TutHand);
		if(pumpHandCoro != null) StopCoroutine(pumpHandCoro);
		TutHand.SetActive(false);
	}

	/// <summary>
	/// Records completion in the progress data, PlayerPrefs and a cloud property, then saves all
	/// three. The options flag is read before it is cleared: a tutorial replayed from the options
	/// returns to the menu with the settings window, while a first-time tutorial goes on into a
	/// normal game.
	/// </summary>
	IEnumerator CompleteTutorial()
	{
		Singleton<GUtility>.Me.GameStatus = GamePlayState.Gameplay;
		
		bool oldIsTutorailFromOption = Singleton<GUtility>.Me.IsTutorailFromOption;
		
		Singleton<GUtility>.Me.PProgress.IsTutorial = false;
		PlayerPrefs.SetInt("TutorialCompleted", 5);
		Core.Data.GetProperty<bool>("tutorial_is_finished", Valtanix.Data.Preferences.Persistence.Cloud).Value = true;
		Core.Data.SaveAll();
		Singleton<GUtility>.Me.SavePProgres();

		DeselectStartTile();
		StopHand();
		DisableBlockEffects();
		SetCellFullAfterTutorial();

		if (oldIsTutorailFromOption)
		{
			Singleton<GUtility>.Me.IsTutorailFromOption = false;
			Core.UI.ShowWindow("SettingsWindow");
			Singleton<GUtility>.Me.GameStatus = GamePlayState.MainMenu;
			
			Core.States.SwitchState("menu");
			
			yield break;
		}

		GameEngine.CurrentLayer = "Game Play";
		
		// Raises the costs to at least half their base, the same floor ReStartGame applies.
		if (Singleton<GUtility>.Me.CurPMode.LastPowerCost < Singleton<GUtility>.Me.CurEMode.PowerCost / 2)
		{
			Singleton<GUtility>.Me.CurPMode.LastPowerCost = Singleton<GUtility>.Me.CurEMode.PowerCost / 2;
		}
		
		if (Singleton<GUtility>.Me.CurPMode.LastUndoCost < Singleton<GUtility>.Me.CurEMode.UndoCost / 2)
		{
			Singleton<GUtility>.Me.CurPMode.LastUndoCost = Singleton<GUtility>.Me.CurEMode.UndoCost / 2;
		}
		
		Singleton<GUtility>.Me.CurPMode.PowersForVideos = 0;
		Singleton<GUtility>.Me.CurPMode.UndosForVideos = 0;
		

		Singleton<GUtility>.Me.IsTutorailFromOption = false;

		StartCoroutine(FillGrid(0));

		AppModule.ShowGameHUD(false);
		
	}

	public IEnumerator StartGame(ButtonEventArgs args)
	{
		isStartGameAnimation = true;
        
		yield return StartCoroutine(GameEngine.Wait(0.24f));
        
		StartCoroutine(ReStartGame());
	}

    public void ResetParameters()
    {
        Singleton<GUtility>.Me.CurPMode.usedWildCard = null;
    }
    
    /// <summary>
    /// Sets up a game: state flags, music and analytics per mode, then a fresh board. A hard reset
    /// first wipes the saved board and the undo stack so nothing is loaded. Classic mode in the
    /// tutorial runs the first tutorial step. Otherwise a saved board is loaded if there is one; if
    /// not, a new game is counted and seeded. IsMoving stays true until setup is done.
    /// </summary>
    public IEnumerator ReStartGame(bool isHardReset = false)
	{
		isGamePlay = true;
		Singleton<GUtility>.Me.GameStatus = GamePlayState.Gameplay;
		isStartGameAnimation = true;
		isGameOverAnimation = false;
		
		isTileSelected = false;
		
		PluginManager.SetGameState(PMGameState.main_menu);
		
		switch (Singleton<GUtility>.Me.CurPMode.ModeName)
		{
		case GameModes.Classic:
			SoundsManager.Ins.PlayMusic(SoundsManager.MusicType.MusicClassic);
			
			PluginManager.LogEvent("normal_mode_start");
			break;
		case GameModes.Challenge:
			SoundsManager.Ins.PlayMusic(SoundsManager.MusicType.MusicExtreme);
			PluginManager.LogEvent("extreme_mode_start");
			
			if (!IsTutorial)
			{
				ModeManager.IsExtremeTemporaryUnlocked = false;
			}
			break;
		case GameModes.Multiplayer:
			SoundsManager.Ins.PlayMusic(SoundsManager.MusicType.MusicMultiplayer);
			PluginManager.LogEvent(Singleton<GUtility>.Me.CurPMode.ModeName + "_mode_start");
			break;
			
		default:
			SoundsManager.Ins.PlayMusic(SoundsManager.MusicType.MusicBrawls);
			PluginManager.LogEvent(Singleton<GUtility>.Me.CurPMode.ModeName + "_mode_start");
			break;
		}
		
		DisableBlockEffects();
		gameReturnAfterPowerUpsScreen = false;
		IsMoving = true;

		GameEngine.CurrentLayer = "Wait";

		if (isHardReset)
		{
			SaveData(string.Empty, true, true);
			ClearUndo();
		}

		GPCam.backgroundColor = Singleton<GUtility>.Me.CurEMode.BGColor;

		// ClearGame must come before CreateBoard because it nulls _gameBoard and _game.
		ClearGame();

		CreateBoard();

		if (!Singleton<GUtility>.Me.CurPMode.IsPowerHelpShown && BrawlsDataHandler.IsCurModeBrawl())
		{
			ShowBrawlHelp();
		}

		if (GUtility.OnScoreUpdate != null)
		{
			GUtility.OnScoreUpdate(0, 0, false);
		}

		Singleton<GUtility>.Me.UpdateHighscore();
		
		if(Singleton<GUtility>.Me.IsTutorialCompleted())
		{
			Singleton<GUtility>.Me.PProgress.IsTutorial = false;
		}
		
		if (IsTutorial && Singleton<GUtility>.Me.CurPMode.ModeName.Equals(GameModes.Classic))
		{
			Singleton<GUtility>.Me.CurMenu = GUtility.Menus.Tutorial;
			Singleton<GUtility>.Me.GameStatus = GamePlayState.Tutorial;
			tutCurStep = -1;
			TutorialStep();
			ResetParameters();
		}
		else
		{
			// ElriLioScore is zeroed first and restored below only when a saved board with a
			// positive score is loaded.
			bool isDataFiled = FillLastBoardState();
			Singleton<GUtility>.Me.ElriLioScore = 0;	
			if (!isDataFiled)
			{
				ClearUndo();
				
				ResetParameters();
				Singleton<GUtility>.Me.PProgress.GamePlayed ++;

				//Achi : Achi_Gameplay_HexMaster, Play 250 times
				if (Singleton<GUtility>.Me.PProgress.GamePlayed >=250)
					Singleton<AchievementManager>.Me.FindReportAchievement("Achi_Gameplay_HexMaster");

				//Achi : Achi_Gameplay_Talent,	gameplay 50 times
				if (Singleton<GUtility>.Me.PProgress.GamePlayed >=50)
					Singleton<AchievementManager>.Me.FindReportAchievement("Achi_Gameplay_Talent");
				
				MyDebug.Log ("Reset and start with new data");
				// The first tiles are rolled without showing them and placed at once; FillGrid
				// then rolls and shows the following set.
				yield return StartCoroutine(GetRand(Singleton<GUtility>.Me.CurEMode.FirstGenNumber, false, 0));
				yield return StartCoroutine(FillGrid(0));
				
			}
			else
			{
                MyDebug.Log ("data filed and start with old one");
                if(Singleton<GUtility>.Me.CurPMode.Score > 0)
                {	
                    Singleton<GUtility>.Me.ElriLioScore = Singleton<GUtility>.Me.CurPMode.Score;
                }
				// A loaded board needs only a new visible set of queued values.
				yield return StartCoroutine(GetRand(GenMatch, true, 0));
			}
			Singleton<GUtility>.Me.UpdateScoreParameters(0, false);
			
			if (Singleton<GUtility>.Me.CurPMode.LastPowerCost < Singleton<GUtility>.Me.CurEMode.PowerCost / 2)
			{
				Singleton<GUtility>.Me.CurPMode.LastPowerCost = Singleton<GUtility>.Me.CurEMode.PowerCost / 2;
			}
			
			if (Singleton<GUtility>.Me.CurPMode.LastUndoCost < Singleton<GUtility>.Me.CurEMode.UndoCost / 2)
			{
				Singleton<GUtility>.Me.CurPMode.LastUndoCost = Singleton<GUtility>.Me.CurEMode.UndoCost / 2;
			}
			
			Singleton<GUtility>.Me.GameStatus = GamePlayState.Gameplay;
			Singleton<GUtility>.Me.CurMenu = GUtility.Menus.Game;
		}
		
		if (PowerUpButton.OnUndoStateUpdate != null)
			PowerUpButton.OnUndoStateUpdate();
		
		IsMoving = false;
		GameEngine.CurrentLayer = "Game Play";
		
        Singleton<BoardBehaviour>.Me.GenData2Save(true, true);
		
		yield return new WaitForEndOfFrame();

		isStartGameAnimation = false;
		yield return new WaitForSeconds(0.5f);
		PluginManager.SetGameState(PMGameState.gameplay);
	}

	/// <summary>
	/// Destroys every cell object, notifies listeners, removes mode addons and drops all board
	/// references. Tile lookups fail after this until CreateBoard runs.
	/// </summary>
	public void ClearGame()
	{
		GameEngine.CurrentLayer = "Base";

		if (_gameBoard != null)
		{
			for (int i = 0; i < width; i++)
			{
				for (int j = 0; j < height; j++)
				{
					if (_gameBoard[i, j] != null)
					{
						_gameBoard[i, j].SetActive(false);
						Destroy(_gameBoard[i, j]);
						_gameBoard[i, j] = null;
					}
				}
			}
		}

		if (GUtility.OnBoardDestroy != null)
		{
			GUtility.OnBoardDestroy();
		}

		ClearAddons();
		
		isNoEnoughEmptyCell = false;
		
		_game = null;
		_gameBoard = null;
		GamePieces = new List<GamePiece>();
		nextCells = new List<RandValueInfo>();
		numberMovePath = new List<Vector3>();
		startTile = null;
		destinationTile = null;
	}

	private List<GameObject> modeTempAddons = new List<GameObject>();

	public void ClearAddons()
	{
		foreach (var gameObject in modeTempAddons)
		{
			PrefabsFactory.Destroy(gameObject);
		}
		modeTempAddons.Clear();
	}

	/// <summary>
	/// Builds a new model and one cell object per coordinate, each positioned by
	/// GetWorldCoordinates and bound to its model tile. Each cell starts at value 0.
	/// </summary>
	private void CreateBoard()
	{
		_game = new Model.Game(width, height);

		_gameBoard = new GameObject[width, height];
		for (int i = 0; i < width; i++)
		{
			for (int j = 0; j < height; j++)
			{
				GameObject t = Instantiate(Tile);
				t.SetActive(true);
				t.name = string.Format("Hexagon [{0},{1}]", i, j);
				_gameBoard[i, j] = t;
				Transform tileTransform = t.transform;
				tileTransform.parent = Parrent;
				tileTransform.localPosition = GetWorldCoordinates(i, j, 0);

				Transform cilinder = tileTransform.Find("Cylinder");
				// The prefab's TileBehaviour sits on its child named "Cylinder".
				TileBehaviour tb = cilinder.GetComponent<TileBehaviour>();
				tb.Init();
				tb.Tile = _game.GameBoard[i, j];
				
				int value = 0;
				
				tb.SetValue(value);
			}
		}
		
		// With zero duration ClearBoardCoro never yields, so the holes are set to -1 before
		// CreateBoard returns.
		ClearBoard();
		
		foreach (var addon in Singleton<GUtility>.Me.CurEMode.AddonsPrefabs)
		{
			modeTempAddons.Add(ResourcesHandler.Instantiate(addon.prefabPath, Parrent, addon.position));
		}
		
		if (GUtility.OnBoardCreate != null)
		{
			GUtility.OnBoardCreate();
		}
	}

	public void ClearBoardAndFill(float clearTime = 0.5f, float spawnInterval = 0.05f)
	{
		StartCoroutine(ClearBoardAndFillCoro(clearTime, spawnInterval));
	}

	/// <summary>
	/// Clears the board over clearTime, waits 0.1 seconds more, rolls new values, and spawns them
	/// spawnInterval apart.
	/// </summary>
	IEnumerator ClearBoardAndFillCoro(float clearTime = 0.5f, float spawnInterval = 0.05f)
	{
		isNoEnoughEmptyCell = false;
		
		ClearBoard(clearTime);
		
		if (clearTime>0) yield return new WaitForSeconds(clearTime + 0.1f);
		
		GetRandomTiles();
		
		if (spawnInterval>0) yield return new WaitForSeconds(0.1f);
		
		SpawnRandomTilesOnBoard(spawnInterval);
	}

	public void ClearBoard(float duration = 0f)
	{
		StartCoroutine(ClearBoardCoro(duration));
	}
	
	/// <summary>
	/// Writes -1 to cells listed in HolesPositions and 0 to all others, one column per pass, with
	/// the same step build-up as ResetTilesToValueAnimatedCoro between columns.
	/// </summary>
	IEnumerator ClearBoardCoro(float duration)
	{
		float interval = duration / (width * height);
		
		float step = 0;
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				TileBoardPos pos = new TileBoardPos(x, y);
				if (Singleton<GUtility>.Me.CurEMode.HolesPositions.Contains(pos.ToVector2()))
				{
					GetTileBehaviour(pos).SetValue(-1);
				}
				else
				{
					GetTileBehaviour(pos).SetValue(0);
				}
			}
			
			if(interval > 0f)
			{
				if(step > Time.deltaTime)
				{
					step -= Time.deltaTime;
					continue;
				}
				if(interval < Time.deltaTime) {
						step += Time.deltaTime - interval;
				}
				yield return new WaitForSeconds(interval);
			}
		}
		
		isNoEnoughEmptyCell = false;
	}

	/// <summary>
	/// Past the zero check, avTilesCount is positive, so this returns true only when no tile is
	/// available. On a dynamic board, the IsDynamicBoardFilled test only decides whether to start a
	/// refill.
	/// </summary>
	private bool IsBoardFilled(int avTilesCount)
	{
		if (!Singleton<GUtility>.Me.CurEMode.HasDynamicBoard)
			return avTilesCount <= 0;

		if (avTilesCount <= 0)
			return true;
		
		var boardIsFilled = IsDynamicBoardFilled(avTilesCount);
		if(boardIsFilled && avTilesCount>0)
		{
			if(!isFillingGrid)
			{
				StartCoroutine(FillGrid(0));
			}
			return false;
		}

		return boardIsFilled;
	}
	
	/// <summary>
	/// True only when at least one tile is filled and no filled tile has an empty neighbour; an
	/// empty board gives false.
	/// </summary>
	private bool IsDynamicBoardFilled(int avTilesCount)
	{
		var filledTiles = _game.FilledTiles.ToList();
		var filledTilesCount = filledTiles.Count;
		for(var i = 0; i < filledTilesCount; ++i)
		{
			var combinationTiles = filledTiles[i].EmptyNeighbours.ToList();
			var combinationTilesCount = combinationTiles.Count;
			if(combinationTilesCount > 0)
			{
				return false;
			}
		}
		return filledTilesCount > 0;
	}

	/// <summary>
	/// Starts a BoardFill game over and returns true when the board is full, unless
	/// gameReturnAfterPowerUpsScreen holds it back.
	/// </summary>
	private bool CheckForFilledBoard()
	{
		int cCheckForFilledBoard = _game.AvailableTiles.ToList().Count;
		
		if (IsBoardFilled(cCheckForFilledBoard) && !gameReturnAfterPowerUpsScreen)
		{
			StartCoroutine(GameOver(true, GameOverReason.BoardFill));
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Rolls noToGet values into a fresh nextCells after the delay, and shows them unless isPrint
	/// is false or the mode is a brawl. If the board is already full, it ends the game instead of
	/// rolling.
	/// </summary>
	private IEnumerator GetRand(int noToGet, bool isPrint = true, float delay = 0)
	{
		yield return new WaitForSeconds(delay);
		
		int avTilesCount = _game.AvailableTiles.ToList().Count;

		if (CheckForFilledBoard())
			yield break;

		gameReturnAfterPowerUpsScreen = false;

		if (isPrint && !BrawlsDataHandler.IsCurModeBrawl())
		{
			NextVals.AlphaTo(0f, 0.2f);
			
			yield return StartCoroutine(GameEngine.Wait(0.2f));
		}
		
		// Pumps the remove-tiles button while 10 or fewer tiles are free and stops it once more
		// are free.
		if (avTilesCount <= 10 && RemoveTilesPowerup != null && RemoveTilesPowerup.GetComponent<iTween>() == null)
		{
			Singleton<GUtility>.Me.StartPumpObject(RemoveTilesPowerup.gameObject);
			Singleton<GUtility>.Me.StartPumpObject(RemoveTilesPowerup.freeUsesBackground);
		}
		else if (avTilesCount > 10 && RemoveTilesPowerup != null)
		{
			Singleton<GUtility>.Me.StopPumpObject(RemoveTilesPowerup.gameObject);
			Singleton<GUtility>.Me.StopPumpObject(RemoveTilesPowerup.freeUsesBackground);
		}


		// The power-up help appears once per mode, from the second roll on, outside multiplayer
		// and brawls.
		if (avTilesCount <= 10 && !Singleton<GUtility>.Me.CurEMode.IsMultiplyer && !Singleton<GUtility>.Me.CurPMode.IsPowerHelpShown
		   && firstRand > 1 && !BrawlsDataHandler.IsCurModeBrawl())
		{
			ShowPowerHelp();
		}

		nextCells = new List<RandValueInfo>();
        lastGenNoCount = noToGet;

		NextVals.Clear();
		
		for (int i = 0; i < noToGet; i++)
		{
			int rndIndex;
			
			// Rolls ValueGen indices until one is accepted. A value is rejected if it is not
			// marked to generate or equals lastGen. An entry with MinEmptyTileToGen above 0 is
			// gated: it is rejected while more tiles are free than that number, and while the
			// counter is below its MinTileBeforeThis. For example, an entry with 20 and 5 is
			// refused at 30 free tiles, refused at 15 free tiles with a counter of 3, and accepted
			// at a counter of 5, which sets the counter back to 0.
			while (true)
			{
				rndIndex =
					UnityEngine.Random.Range(0, Singleton<GUtility>.Me.CurEMode.ValueGen.Count);
				
				if (!Singleton<GUtility>.Me.CurEMode.ValueGen[rndIndex].IsGentrate)
					continue;

				int iRet = Singleton<GUtility>.Me.CurEMode.ValueGen[rndIndex].Value;

				if (iRet == lastGen)
					continue;

				if (Singleton<GUtility>.Me.CurEMode.ValueGen[rndIndex].MinEmptyTileToGen <= 0)
				{
					ratio16_32Count = ratio16_32Count + 1;
				}
				else if (Singleton<GUtility>.Me.CurEMode.ValueGen[rndIndex].MinEmptyTileToGen > 0 &&
				         Singleton<GUtility>.Me.CurEMode.ValueGen[rndIndex].MinEmptyTileToGen < _game.AvailableTiles.ToList().Count)
				{
					continue;
				}
				else if (Singleton<GUtility>.Me.CurEMode.ValueGen[rndIndex].MinEmptyTileToGen > 0 &&
				         ratio16_32Count < Singleton<GUtility>.Me.CurEMode.ValueGen[rndIndex].MinTileBeforeThis)
				{
					continue;
				}
				else if (Singleton<GUtility>.Me.CurEMode.ValueGen[rndIndex].MinEmptyTileToGen > 0 &&
				         ratio16_32Count >= Singleton<GUtility>.Me.CurEMode.ValueGen[rndIndex].MinTileBeforeThis)
				{
					ratio16_32Count = ratio16_32Count - ratio16_32Count;
				}

				lastGen = iRet;
				var sTileStatus = TileStatus.Filled;
				
				nextCells.Add(new RandValueInfo { Fill = iRet, Status = (int)sTileStatus, Index = rndIndex, BFontKey = Singleton<GUtility>.Me.CurEMode.ValueGen[rndIndex].BFValue});

				break;
			}
		}

		if (isPrint && !BrawlsDataHandler.IsCurModeBrawl())
		{
			PrintNextCells(nextCells);
			
			NextVals.AlphaTo(1f, 0.2f);
		}
		
		firstRand++;
	}

	/// <summary>
	/// Looks up the displayed values through each entry's ValueGen index.
	/// </summary>
	private void PrintNextCells(List<RandValueInfo> cells)
	{
		int[] gValues = new int[cells.Count];
		
		for (int i = 0; i < cells.Count; i++)
		{
			gValues[i] = Singleton<GUtility>.Me.CurEMode.ValueGen[cells[i].Index].Value;
		}
		
		NextVals.SetValues(gValues);
	}

	public void HideNextVals()
	{
		NextVals.Clear();
	}

	public void CreateWinnerParticle(EloWinner winner)
	{
		switch (winner)
		{
			case EloWinner.Draw:
				CustomParticlesHandler.instance.CreateTimesUpParticle(
					Core.Locale.GetString("Draw"), Vector3.zero, Color.black);
				break;
			case EloWinner.Player:
				CustomParticlesHandler.instance.CreateTimesUpParticle(
					Core.Locale.GetString("youWinText"), Vector3.zero, Color.green);
				break;
			
			case EloWinner.Opponent:
				CustomParticlesHandler.instance.CreateTimesUpParticle(
					Core.Locale.GetString("youLoseText"), Vector3.zero, Color.red);
				break;
		}
	}
	
	public void CreateTimesUpParticle(string text)
	{
		CustomParticlesHandler.instance.CreateTimesUpParticle(
			text, Vector3.zero, Color.red);
	}

	public void TimeOutGameOver(bool reportScore = true)
	{
		DeselectStartTile();

		CreateTimesUpParticle(Core.Locale.GetString("TimesUp"));
		
		StartCoroutine(GameOver(true, GameOverReason.Timeout, reportScore));
	}
	
	public void BrawlSpecialGameOver(bool reportScore = true)
	{
		StartCoroutine(GameOver(true, GameOverReason.BrawlSpecial, reportScore));
	}

	public void GetRandomTiles()
	{
		StartCoroutine(GetRand(GenMatch, true, 0f));
	}
	
	public void SpawnRandomTilesOnBoard(float waitTime)
	{
		StartCoroutine(FillGrid(waitTime));
	}
	
	/// <summary>
	/// Places every queued value on a random open tile, then merge-checks and rolls the next set.
	/// If more values are queued than tiles are open, each tile is merge-checked as soon as it is
	/// placed so a merge can make room for the rest; otherwise the checks run after all tiles are
	/// placed. In single-player, spawns are waitTime apart; in multiplayer the wait between spawns
	/// is skipped.
	/// </summary>
	private IEnumerator FillGrid(float waitTime)
	{
		if (isFillingGrid) yield break;

		isFillingGrid = true;
        
		if (isNoEnoughEmptyCell)
		{
			isFillingGrid = false;
			yield break;
		}
        
		List<TileBehaviour> justFiledTBs = new List<TileBehaviour>();
        
		int rndValCount = nextCells.Count;
		int avTilesCount = _game.AvailableTiles.ToList().Count;
        
		isNoEnoughEmptyCell = rndValCount > avTilesCount;

		for (int i = 0; i < rndValCount; i++)
		{
			Tile eT = _game.GetRandOpenTile;
        
			// A full board ends the game here. GameOver sets the Gameover status before its first
			// yield, so outside the multiplayer tutorial the second start exits at its status
			// check.
			if (eT == null || CheckForFilledBoard())
			{
				StartCoroutine(GameOver(true, GameOverReason.BoardFill));
				isFillingGrid = false;
				yield break;
			}

			TileBehaviour tb = GetTileBehaviour(eT.X, eT.Y);
			tb.Tile.Status = (TileStatus)nextCells[0].Status;
			tb.SetValue(nextCells[0].Fill);
			if (Singleton<GUtility>.Me.CurEMode.ValueGen[nextCells[0].Index].particleOnSpawn != null)
			{
				CustomParticlesHandler.instance.PlayUnityParticles(Singleton<GUtility>.Me.CurEMode.ValueGen[nextCells[0].Index].particleOnSpawn, 
				                                                   tb.transform.position, 
				                                                   Singleton<GUtility>.Me.CurEMode.GetDefaultCellColor());
			}
        
			if (OnTileSpawn != null)
				OnTileSpawn(eT.X, eT.Y, nextCells[0].Fill, true);

			nextCells.RemoveAt(0);

			if (!isNoEnoughEmptyCell)
			{
				justFiledTBs.Add(tb);
			}
			else if (tb.CurrentValue > 0)
			{
				yield return StartCoroutine(CellJointCountCombinationCheck(tb, true, true));
				if (i < rndValCount - 1)
				{
					yield return StartCoroutine(GameEngine.Wait(waitTime));
				}
			}

			if (i < rndValCount - 1 && !Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
			{
				yield return StartCoroutine(GameEngine.Wait(waitTime));
			}
		}

		SoundsManager.Ins.PlaySoundTillApearOnBoard();

		// With no wait, the next values are rolled before the merge checks run; with a wait, they
		// are rolled after.
		if (waitTime <= 0f)
        {
			yield return StartCoroutine(GetRand(GenMatch, true, 0f));
        }

		for (int i = 0; i < justFiledTBs.Count; i++)
		{
			if (justFiledTBs[i].CurrentValue > 0)
			{
				yield return StartCoroutine(CellJointCountCombinationCheck(justFiledTBs[i], true, true));
				if (i < justFiledTBs.Count - 1)
				{
					yield return StartCoroutine(GameEngine.Wait(waitTime*0.12f));
				}
			}
		}
		
		isNoEnoughEmptyCell = false;

		if (waitTime > 0f)
        {
			yield return StartCoroutine(GetRand(GenMatch, true, 0f));
        }
        
        // Records the board in memory and undo without writing the file.
        GenData2Save(false, true);

        isFillingGrid = false;

		CheckForFilledBoard();
		CheckForEmptyBoard();
	}

	/// <summary>
	/// A null path means the move is blocked: it plays a sound, shakes the cameras, shows the block
	/// effect and, in the tutorial, calls TutorialStep. Otherwise it tints the destination like the
	/// start tile and animates the value along the path.
	/// </summary>
	private void DrawPath(IEnumerable path, bool isMPEvent)
    {
        if (path == null)
        {
            Core.Audio.Play("WrongMove");

            ShakeCams.ToList().ForEach(o =>
                { 
                    o.Shake(); 
                });

			if (IsTutorial)
			{
				StartCoroutine(ShowBlockMessage());
			}

			StartCoroutine(ShowBlockEffect());

            if (IsTutorial)
            {
                Invoke("TutorialStep", 0);
            }
            
            return;
        }

		bTween.instance.ColorTo(
			destinationTile.cell,
			startTile.cell.color,
			0.35f,
			bTween.eLoopType.None,
			Ease.EaseOutBounce);

		bTween.instance.ColorTo(
			destinationTile.shadowCellBorder,
			startTile.shadowCellBorder.color,
			0.35f,
			bTween.eLoopType.None,
			Ease.EaseOutBounce);

        numberMovePath = new List<Vector3>();

        var enumerator = path.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var tile = (Tile) enumerator.Current;
            CreatePathArray(tile);
        }
        
        StartCoroutine(AnimateMove(numberMovePath.Count, numberMovePath, isMPEvent));
    }

    /// <summary>
    /// Shows the blocked-path message after 0.1 seconds; in the tutorial it uses the tutorial popup
    /// and waits 3 seconds.
    /// </summary>
    private IEnumerator ShowBlockMessage()
    {
	    yield return new WaitForSeconds(0.1f);

	    if (!IsTutorial)
	    {
		    var content = new PopupWindow.PopupContent
			    {
				    title = string.Empty,
				    text = "pathBlocked",
				    forCoinsButton = false,
				    forVideoButton = false,
				    hasCancelButton = false,
				    showBackground = false
			    };
		    var events = new PopupWindow.PopupEvents();
		    events.ButtonPressed += PopupButtonPressed;
		    content.popupPivot = 0.5f;
		    PopupWindow.Instance.Show(content, events, false, false);
	    }
	    else
	    {
		    CC1Tutorial.Ins.ShowTutorialPopUp("pathBlocked", 0.5f, 5f, 1f);
	    }

	    if (IsTutorial)
	    {
			yield return StartCoroutine(GameEngine.Wait(3f));
	    }
	    else
	    {
			yield return StartCoroutine(GameEngine.Wait(2f));
	    	PopupWindow.Instance.HidePopup(PopupButton.eButtonType.Cancel);    
	    }
    }

    private void PopupButtonPressed(PopupButton buttonType)
    {
	    PopupWindow.Instance.Hide();
    }

	/// <summary>
	/// Passing z = 1 puts the path at world z -1, in front of the tiles, because
	/// GetWorldCoordinates negates z.
	/// </summary>
	private void CreatePathArray(SpacialObject tile)
    {
        if (tile == null)
        {
            Core.Audio.Play("WrongMove");

            ShakeCams.ToList().ForEach(o =>
                { 
                    o.Shake(); 
                });

            return;
        }

        numberMovePath.Add(GetWorldCoordinates(tile.Location.X, tile.Location.Y, 1f));
    }

	/// <summary>
	/// True while a RemoveATile card is active and has uses left; PressedTile then removes a start
	/// tile tapped a second time instead of deselecting it.
	/// </summary>
	private bool IsRemoveTileMode()
	{
		if(WildCardsHandler.instance.usedWildCard != null
		   && WildCardsHandler.instance.usedWildCard.type == eCardType.RemoveATile)
		{
			var t1 = WildCardsHandler.instance.usedWildCard.type;
			var t2 = Singleton<GUtility>.Me.CurPMode.usedCardParams.intParam;

			return Singleton<GUtility>.Me.CurPMode.usedCardParams.intParam > 0;
		}
		return false;
	}

    private IEnumerator AnimateMove(float noMoveDuration, List<Vector3> path, bool isMPEvent)
	{
		IsMoving = true;
		noMoveDuration *= 0.09f;
		
		var tmpAniObj = GetMoveObj(startTile);
		int i = startTile.CurrentValue;
		startTile.SetValue(0);
		
		// Reverses the list in place, so iTween travels the positions in the opposite order to the
		// one the path enumerated.
		path.Reverse();
		
		if (OnTileMove != null)
		{
			OnTileMove(0.01f + noMoveDuration);
		}
		
		Core.Audio.Play("TileMoving");
        
		iTween.MoveTo(tmpAniObj,
			iTween.Hash(
				"path", path.ToArray(),
				"time", noMoveDuration,
				"easeType", iTween.EaseType.linear));
				
        PrefabsFactory.Destroy(tmpAniObj, 0.01f + noMoveDuration);

        yield return StartCoroutine(GameEngine.Wait(noMoveDuration));
        
		// The value is written only if the destination is still empty when the flight ends.
		if (destinationTile.CurrentValue == 0)
		{
			destinationTile.SetValue(i);
		}
		
		// The merge check runs only for moves flagged isMPEvent, and not in the first two tutorial
		// steps.
		if (!IsTutorial || tutCurStep > 1)
		{
			// Avoid for tutorial - START
			if (isMPEvent)
			{
				yield return StartCoroutine(CellJointCountCombinationCheck(destinationTile, isMPEvent));
			}
			// Avoid for tutorial - END
		}

		IsMoving = false;
        
		if(IsTutorial)
        {
            TutorialStep();
        }
	}

	/// <summary>
	/// Builds a flying copy of the tile's text with the same font, size and color. It gets a new
	/// material instance so changes to it do not reach the tile's own text.
	/// </summary>
	public GameObject GetMoveObj(TileBehaviour tb)
	{
		var tmpAniObj = Singleton<GUtility>.Me.GetMoveObj(tb.transform.position);
		tmpAniObj.SetActive(true);
		
		var txtCompAni =tmpAniObj.GetComponentInChildren<TextMesh>();
		txtCompAni.font = tb.TextM.font;
		txtCompAni.color = tb.CellCInfo.BG;
		ColorInfo tileTxtInfo = tb.GetCellColor(tb.CurrentValue);
		txtCompAni.characterSize = tileTxtInfo.CharacterSize;
		var newMat = new Material(tb.TextM.GetComponent<Renderer>().material);
		txtCompAni.GetComponent<Renderer>().material = newMat;
		
		txtCompAni.text = tb.TextM.text;

		TrailRenderer tr = tmpAniObj.GetComponentInChildren<TrailRenderer>();
		tr.material.color = tb.CellCInfo.CellShadow;
		tr.Clear();

		return tmpAniObj;
	}

    /// <summary>
    /// Flood-fills from tb through filled neighbours of equal value; tb itself is not in the
    /// matched list. A merge needs MATCH-1 = 3 matches, so four equal tiles in total: a 2 touching
    /// three connected 2s becomes 8. Undo is cleared before merging, so a merge cannot be undone.
    /// When autocheck is false, a move that merges nothing spawns the next tiles, while a merge
    /// rolls new values only if GenMatch changed.
    /// </summary>
    public IEnumerator CellJointCountCombinationCheck(TileBehaviour tb, bool isMPEvent, bool autocheck = false)
    {
        vistedCJCCC = new List<string> {tb.Tile.ToString()};
        
		List<TileBehaviour> cellCombiCheckMatchedTBs = new List<TileBehaviour>();
        
		GetJointMatch(tb, ref vistedCJCCC, ref cellCombiCheckMatchedTBs);
        
        if (cellCombiCheckMatchedTBs.Count >= MATCH - 1)
        {
            ClearUndo();
            
			yield return StartCoroutine(MeargeScore(cellCombiCheckMatchedTBs, tb, isMPEvent));

			if (!autocheck)
			{
				if ( GenMatch != lastGenNoCount)
				{
					StartCoroutine(GetRand(GenMatch, true, 0));
				}
				
				if (!Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
				GenData2Save(false, true);
			}
        }
		else if(!autocheck)
		{		
			yield return StartCoroutine(FillGrid(0.06f));
		}
    }

    /// <summary>
    /// Depth-first walk that adds each unvisited filled neighbour with tb's value and recurses from
    /// it; every tile is visited at most once, and its key is recorded before the value test.
    /// </summary>
    private void GetJointMatch(TileBehaviour tb, ref List<string> vistedTGJM, ref List<TileBehaviour> matched)
    {
        var fAnyNeighbour = new List<Tile>();
        
		fAnyNeighbour = tb.Tile.FilledAnyNeighbours.ToList();

        if (fAnyNeighbour.Count <= 0)
            return;

        foreach (Tile t in fAnyNeighbour)
        {
            if (vistedTGJM.Contains(t.ToString()))
                continue;

            vistedTGJM.Add(t.ToString());
            var fTb = GetTileBehaviour(t.X, t.Y);
            if (fTb.CurrentValue == tb.CurrentValue)
            {
                matched.Add(fTb);
                GetJointMatch(fTb, ref vistedTGJM, ref matched);
            }
        }
    }
    #endregion

	/// <summary>
	/// Plays the merge of matchTiles into destTB. The first MATCH-1 fly objects move onto the
	/// destination; any extra ones scale up and switch to the HUD camera for the bonus effect. All
	/// matched tiles are emptied before the destination takes mValue times four.
	/// </summary>
	private IEnumerator MeargeScore(List<TileBehaviour> matchTiles, TileBehaviour destTB, bool isMPEvent, bool isAutoMrg = false)
	{
		List<GameObject> mrgAniGOs = new List<GameObject>();
		
		for(int i = 0; i < matchTiles.Count; i++)
		{
            DeselectStartTile(matchTiles[i]);
			var moveObj = GetMoveObj(matchTiles[i]);
			moveObj.name = moveObj.name+"_"+i;
			mrgAniGOs.Add(moveObj);
			
			if(i < MATCH-1)
			{
				bTween.instance.MoveTo(
					moveObj.transform,
					destTB.transform.position,
					0.16f,
					false,
					bTween.eLoopType.None,
					Ease.Linear);
			}
			else{
				bTween.instance.ScaleTo(
					moveObj.transform,
					new Vector3(1.3f, 1.3f, 1.3f),
					0.20f,
					bTween.eLoopType.None,
					Ease.Linear);

				Singleton<GUtility>.Me.ChangeCam(moveObj, GPCam, HUDCam);
			}

			matchTiles[i].SetValue(0);
		}

		for(int i = 0; i < matchTiles.Count; i++)
		{
			// Delay is (i-1)*0.25 + 0.16 for extras and 0.16 otherwise: 0.16 for i = 0 to 2, 0.66
			// for i = 3 and 0.91 for i = 4.
			PrefabsFactory.Destroy(mrgAniGOs[i],(i-1)*(i>MATCH-2?0.25f:0)+
			(mrgAniGOs.Count>0?0.16f:0));
		}

		if(mrgAniGOs.Count>0)
		{
			yield return StartCoroutine(GameEngine.Wait(0.16f));
		}

		int extScor = 0;
		extScor = matchTiles.Count - 3;

		// Drops the first MATCH-1 objects from the list so only the extras stay in mrgAniGOs.
		for (int i = 0; i < MATCH - 1; i++)
		{
			mrgAniGOs.RemoveAt(0);
		}

		int mValue = destTB.CurrentValue;
		tilePos = destTB.transform.parent.position;
		combi = 0;
		combi = mValue * 4;
		int extAnimObjCount = mrgAniGOs.Count;
		
		if (OnTilesMerge != null)
		{
			OnTilesMerge(extAnimObjCount);
		}

		CustomParticlesHandler.instance.CreateComboText(extAnimObjCount, mValue * 4, destTB);
		// SetValue reports whether the new value triggers a bonus, which adds a 1-second pause
		// below.
		bool isBonus = destTB.SetValue(combi);

		if(!Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
		{
			Singleton<AchievementManager>.Me.CheckAchievement(combi, AchievementType.Combination, mode: Singleton<GUtility>.Me.CurPMode.ModeName);
		}

		if (!IsTutorial && isMPEvent)
		{
			StartCoroutine(ScoreEffect(GetCornerPosition(), destTB.transform.position, combi, destTB));
		}

		if (mValue >= 4)
		{
			CustomParticlesHandler.instance.CreateGrowingParticle(mValue * 4, destTB);
		}

		if (mrgAniGOs.Count > 0)
		{
			yield return StartCoroutine(GameEngine.Wait(0.12f));
		}
		
		if (extScor > 0)
		{
			yield return StartCoroutine(ExtraTileSocreEffect(mValue, mrgAniGOs, isMPEvent, destTB));
		}

		if (isBonus)
		{
			yield return StartCoroutine(GameEngine.Wait(1f));
		}
		
		// The destination is checked again for a chain merge, in multiplayer only when isMPEvent
		// is set.
		if (Singleton<GUtility>.Me.CurEMode.IsMultiplyer && isMPEvent)
		{
			yield return StartCoroutine(CellJointCountCombinationCheck(destTB, isMPEvent, true));
		}
		else if (!Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
		{
			yield return StartCoroutine(CellJointCountCombinationCheck(destTB, isMPEvent, true));
		}
	}
	
	/// <summary>
	/// Starts a fill when no tile is filled; FillGrid's guard ignores the call if a fill is already
	/// running.
	/// </summary>
	public void CheckForEmptyBoard()
	{
		if (_game != null)
		{
			var checkIfEmpty = _game.FilledTiles.ToList();
			
			// Fill new tiles, if board is empty!
			if(checkIfEmpty.Count == 0)
			{
				StartCoroutine(FillGrid(0f));
			}
		}
	}

	/// <summary>
	/// Converts the HUD score position into gameplay-camera space so objects flying in world space
	/// land on the score.
	/// </summary>
	public Vector3 GetCornerPosition()
	{
		if (Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
		{
			return Singleton<GUtility>.Me.ConvertVector3BetweenCameras(ScoreHandler.instance.GetMyAvatarPosition(), HUDCam, GPCam);
		}
		else
		{
			return Singleton<GUtility>.Me.ConvertVector3BetweenCameras(ScoreTransform.position, HUDCam, GPCam);
		}
	}

	/// <summary>
	/// The raw HUD position, used for particles and for extra merge objects that have already been
	/// moved to the HUD camera.
	/// </summary>
	public Vector3 GetParticlesCornerPosition()
	{
		if (Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
		{
			return ScoreHandler.instance.GetMyAvatarPosition();
		}
		else
		{
			return ScoreTransform.position;
		}
	}

	/// <summary>
	/// Flies the merged value from the tile to the score in 0.5 seconds, in front of the board, and
	/// adds it to the score only when it arrives.
	/// </summary>
	private IEnumerator ScoreEffect(Vector3 destPos, Vector3 startPos, int value, TileBehaviour destTB)
	{
		var scoreDestPos = destPos;
		var tmpTxtAniObj = Singleton<GUtility>.Me.GetMoveObj(startPos);
		startPos.z -= 1;
		scoreDestPos.z -= .5f;
		tmpTxtAniObj.transform.position = startPos;

		var animText = tmpTxtAniObj.GetComponentInChildren<TextMesh>();
		ColorInfo tileTxtInfo = destTB.GetCellColor(value);
		animText.characterSize = tileTxtInfo.CharacterSize;
		animText.text = value.ToString();
		
		//add back complement color to abimation text
		animText.color = destTB.GetCellColor(value).BG;

		float waitTime = 0.5f;
		
		bTween.instance.MoveTo(
			tmpTxtAniObj.transform,
			scoreDestPos,
			waitTime,
			false,
			bTween.eLoopType.None,
			Ease.Linear);

		Core.Audio.Play("NumbersFlyingToScore");

		PrefabsFactory.Destroy(tmpTxtAniObj, waitTime);

		yield return StartCoroutine(GameEngine.Wait(waitTime));
		
		CustomParticlesHandler.instance.CreateScoreSmallBurst(GetParticlesCornerPosition());
		
		Singleton<GUtility>.Me.AddScore(value);
	}

	/// <summary>
	/// Sends each extra merge object to the score with the pre-merge value times 1, 2 and then 4:
	/// merging 2s with three extras adds 2, 4 and 8. Score is added only for isMPEvent merges.
	/// </summary>
	private IEnumerator ExtraTileSocreEffect(int value, IList<GameObject> extAnimGOs, bool isMPEvent, TileBehaviour mainTile)
	{
		int extAnimObjCount = extAnimGOs.Count;

		for (int i = 0; i < extAnimObjCount; i++)
		{
			var t = extAnimGOs[i].GetComponentInChildren<TextMesh>();
			int multip = 0;
			if (i == 0)
			{
				multip = 1;
			}
			if (i == 1)
			{
				multip = 2;
			}
			if (i >= 2)
			{
				multip = 4;
			}

			t.text = (value * multip).ToString();
			CustomParticlesHandler.instance.CreateDustParticle(extAnimGOs[i].transform);
			bTween.instance.ScaleTo(
				extAnimGOs[i].transform,
				new Vector3(1.2f, 1.2f, 1.2f),
				0.5f,
				bTween.eLoopType.None,
				Ease.Linear);

			bTween.instance.MoveTo(
				extAnimGOs[i].transform,
				GetParticlesCornerPosition(),
				0.5f,
				false,
				bTween.eLoopType.None,
				Ease.Linear);

			yield return new WaitForEndOfFrame();
			yield return StartCoroutine(GameEngine.Wait(0.15f));
			
			if (isMPEvent)
				Singleton<GUtility>.Me.AddScore(value * multip);
		}

		for (int i = 0; i < extAnimObjCount; i++)
		{
			extAnimGOs.RemoveAt(0);
		}
	}

	/// <summary>
	/// Moves the selection forward on a tile press. With no selection, a filled tile becomes the
	/// start. With a start selected, tapping the start again removes it in remove-tile mode or
	/// deselects it, and tapping another filled tile switches the start. With a start selected and
	/// no move running, a free tile becomes the destination and the path is tried. In the tutorial,
	/// only the current step's target cell is accepted.
	/// </summary>
	public void PressedTile(TileBehaviour clickedTB, bool isMPEvent)
	{
        if (IsTutorial)
        {
	        if (Singleton<GUtility>.Me.CurEMode.TutorialValues.Count <= tutCurStep)
	            return;
	        
            if (Singleton<GUtility>.Me.CurEMode.TutorialValues[tutCurStep].TargetPos == Vector2.zero)
                return;
            
			if (clickedTB.Tile.X != (int)Singleton<GUtility>.Me.CurEMode.TutorialValues[tutCurStep].TargetPos.x
				|| clickedTB.Tile.Y != (int)Singleton<GUtility>.Me.CurEMode.TutorialValues[tutCurStep].TargetPos.y)
			{
				return;
			}
        }

		if (clickedTB.BlockInputs)
			return;
		
		if (Multiplayer.TutorialMultiplayer.ins != null && !Multiplayer.TutorialMultiplayer.ins.AllowPressTile( clickedTB.Tile.boardPos))
		{
			return;
		}

		// A list holding two pieces is from a finished move, so the next press starts a new one.
		if (GamePieces == null || GamePieces.Count == 0 || GamePieces.Count >=2)
		{
			GamePieces = new List<GamePiece>();
		}

		if (GamePieces.Count <= 0 && clickedTB.Tile.Status == TileStatus.Filled)
		{
			SelectStartTile(clickedTB);
		}
		else if (GamePieces.Count == 1 && clickedTB.Tile.Status == TileStatus.Filled)
		{
			if (startTile.Equals(clickedTB))
			{
				if (IsRemoveTileMode())
				{
					TryRemoveTile(clickedTB, true);
				}
				else
				{
					DeselectStartTile();
				}
			}
			else
			{
				DeselectStartTile();
				SelectStartTile(clickedTB);
			}
			// Switching or dropping the start tile returns here, so the tutorial does not advance
			// on it.
			return;
		}
		else
		{
			if (IsMoving)
			{
				return;
			}

			if (GamePieces.Count == 1 && (int)clickedTB.Tile.Status == (int)TileStatus.Free)
			{
				SelectDestinationTile(clickedTB);
				
				if(IsTutorial) TutHand.SetActive(false);
			}
		}

		if (GamePieces.Count == 2)
		{
			OnGameStateChanged(isMPEvent);
		}

		if(IsTutorial && tutNextStepOnEnd.Contains(tutCurStep + "-"))
		{
			TutorialStep();
		}
	}

	/// <summary>
	/// Starts a looping scale pulse and registers its id on the graphics object so a later Stop
	/// ends it.
	/// </summary>
	private void SelectStartTile(TileBehaviour startTB)
	{
		GamePieces = new List<GamePiece>();

		startTile = startTB;
		startTile.OnTileSelected();
		int id = bTween.instance.Scale(
			startTile.graphicsTransform,
			new Vector3(1f, 1f, 1f),
			new Vector3(.8f, .8f, 1f),
			0.3f,
			bTween.eLoopType.PingPong,
			Ease.Linear); 
		bTween.instance.RegisterID(startTile.graphicsTransform.gameObject, id);
		
		GamePieces.Add(new GamePiece(new Point(startTB.Tile.Location.X, startTB.Tile.Location.Y)));

		Core.Audio.Play("TileSelected");
		isTileSelected = true;

		if (OnTileAction != null)
		{
			OnTileAction(startTB, eTileAction.SelectStartTile);
		}
	}

	/// <summary>
	/// Does nothing when no start tile is selected or when the given tile is not the start tile, so
	/// callers can pass any tile about to change. startTile itself stays set.
	/// </summary>
	public void DeselectStartTile(TileBehaviour deselectedTile = null)
	{
		if (startTile == null)
		{
			return;
		}

		if (deselectedTile != null && !startTile.Equals(deselectedTile))
		{
			return;
		}

		bTween.instance.Stop(startTile.graphicsTransform.gameObject);
		int id = bTween.instance.ScaleTo(
			startTile.graphicsTransform,
			new Vector3(1f, 1f, 1f),
			0.2f,
			bTween.eLoopType.None,
			Ease.Linear);
		bTween.instance.RegisterID(startTile.graphicsTransform.gameObject, id);

		startTile.OnTileDeselected();
		
		GamePieces = new List<GamePiece>();
		
		isTileSelected = false;
		
		if (OnTileAction != null)
		{
			OnTileAction(startTile, eTileAction.DeselectStartTile);
		}
	}

	/// <summary>
	/// Stops the start pulse, records the destination as the second piece and clears isTileSelected
	/// before the path is tried.
	/// </summary>
	private void SelectDestinationTile(TileBehaviour destTB)
	{
		bTween.instance.Stop(startTile.graphicsTransform.gameObject);
		int id = bTween.instance.ScaleTo(
			startTile.graphicsTransform,
			new Vector3(1f, 1f, 1f),
			0.2f,
			bTween.eLoopType.None,
			Ease.Linear); 
		bTween.instance.RegisterID(startTile.graphicsTransform.gameObject, id);
		
		startTile.OnTileDeselected();
		
		destinationTile = destTB;
		destinationTile.OnTileDeselected();
		GamePieces.Add(new GamePiece(new Point(destTB.Tile.Location.X, destTB.Tile.Location.Y)));

		Core.Audio.Play("DestinationTileSelected");
		isTileSelected = false;

		if (OnTileAction != null)
		{
			OnTileAction(destTB, eTileAction.SelectDestinationTile);
		}
	}

	/// <summary>
	/// Columns are 0.99 apart and rows SPACING apart; even columns drop by 0.55, half a row, so
	/// cells interlock. For (2, 3, 0) this gives (1.98, 2.75, 0).
	/// </summary>
	private Vector3 GetWorldCoordinates(int x, int y, float z)
    {
        var z1 = x % 2 == 1 ? 0 : -0.55f;
        return new Vector3(x * 0.99f, y * SPACING + z1, -z);
    }

    private void TileChanged(TileBehaviour changedTB)
    {
        changedTB.SetMaterial();
	}

	private void OnGameStateChanged(bool isMPEvent)
    {
        if (GamePieces.Count != 2)
        {
            MyDebug.Log("Source and destination not found");
            return;
        }
        PathFind.Path path = GetPath(GamePieces);

        DrawPath(path, isMPEvent);
    }

    /// <summary>
    /// Finds the start and destination model tiles, then calls PathFind.FindPath with a cost of 1
    /// per step and the straight-line grid distance to the destination as the estimate. Single
    /// throws unless exactly one tile matches each coordinate. DrawPath treats a null result as a
    /// blocked move.
    /// </summary>
    private PathFind.Path GetPath(List<GamePiece> points)
    {
        GamePiece startPieces = points.First();
        GamePiece destPieces = points.Last();

        Tile source = _game.AllTiles.Single(
            o => o.X == startPieces.Location.X && o.Y == startPieces.Location.Y);

        Tile destination = _game.AllTiles.Single(
            o => o.X == destPieces.Location.X && o.Y == destPieces.Location.Y);

        Func<Tile, Tile, double> distance = (node1, node2) => 1;
        Func<Tile, double> estimate = t => Math.Sqrt(
            Math.Pow((t.X - destination.X), 2) + Math.Pow((t.Y - destination.Y), 2));

        var path = PathFind.PathFind.FindPath(source, destination, distance, estimate);
        return path;
    }

	/// <summary>
	/// Pays like ClearFewTiles, then drops entry 0, which is the current board, and loads entry 1,
	/// so at least two entries must exist. The following save finds the loaded board already at the
	/// head and pushes nothing. Only the board is restored; the entry's score and queued values are
	/// not applied here.
	/// </summary>
	public void TakeUndoStep(PowerUpButton.PaymentType payType = PowerUpButton.PaymentType.Coins)
	{
		DeselectStartTile();
		
		if (payType == PowerUpButton.PaymentType.Coins)
		{
			if (Core.Store.TryReduceCurrency(Singleton<GUtility>.Me.CurPMode.LastUndoCost*2))
			{
				Singleton<GUtility>.Me.CurPMode.LastUndoCost *= 2;
			}
			else
			{
				return;
			}
		}
		else if (payType == PowerUpButton.PaymentType.Video)
		{
			GamesCurrencyProduce.Produce(eGetCurrencyPlace.CoinsUndoVideoPop, Singleton<GUtility>.Me.CurPMode.LastUndoCost);
			Singleton<GUtility>.Me.CurPMode.UndosForVideos++;
		}
		else if(payType == PowerUpButton.PaymentType.WildCard)
		{
			Singleton<GUtility>.Me.CurPMode.usedCardParams.intParam -= 1;
		}

		Singleton<GUtility>.Me.CurPMode.Undos.RemoveAt(0);

		string boardData = Singleton<GUtility>.Me.CurPMode.Undos[0].LastBoard;

		if (PowerUpButton.OnUndoStateUpdate != null)
			PowerUpButton.OnUndoStateUpdate();

		FillData(boardData);
		GenData2Save();

		PluginManager.LogEvent("action_undo_succes");
	}

	/// <summary>
	/// Applies an enemy power-up as a tile change, adding the enemy card's improvement for ids 0, 1
	/// and 2; other ids add nothing.
	/// </summary>
	public void OnEnemyPowerupUse(int powerupID, Dictionary<string, int> param = null)
	{
		var powerUp = multiplayerConfig.powerUps.GetPowerUp(powerupID);
		ChangeEnemyTiles p = (ChangeEnemyTiles)powerUp;
		
		var plusParam1 = 0;
		switch (powerupID)
		{
			//Freeze tiles
			case 0:
				plusParam1 = WildCardsHandler.GetCardIntParam(CommunicationModule.enemyCard, CommunicationModule.enemyRarityData, eCardType.FreezeImprovement);
				break;
			//Block tiles
			case 1:
				plusParam1 = WildCardsHandler.GetCardIntParam(CommunicationModule.enemyCard, CommunicationModule.enemyRarityData, eCardType.ChangeToOnesImprovement);
				break;
			//Convert tiles
			case 2:
				plusParam1 = WildCardsHandler.GetCardIntParam(CommunicationModule.enemyCard, CommunicationModule.enemyRarityData, eCardType.BombImprovement);
				break;
		}
		
		ChangeXTilesIntoY(p.eachAnimationDuration, p.parameters.noTilesToChange + plusParam1, p.parameters.valueToChange, p.parameters.includeEmptyTiles, param);
	}
	
	/// <summary>
	/// Caches the remove-tiles button when it starts; GetRand and ShowPowerHelp need it.
	/// </summary>
	void UpdatePowerUpButton(PowerUpButton button)
	{
		switch(button.powerupType)
		{
			case PowerUpButton.ePowerUpType.RemoveTiles: RemoveTilesPowerup = button; break;
		}
	}

	public static void SetLayerOnAll(GameObject obj, int layer)
	{
		Transform[] transforms = obj.GetComponentsInChildren<Transform>(true);
		foreach (Transform gObj in transforms)
		{
			gObj.gameObject.layer = layer;
		}
	}

	/// <summary>
	/// Points the hand at the remove-tiles button on the HUD, shows the help popup with the
	/// PowerClear count and a copy of the icon over the modals, and records that the help was
	/// shown. Without the cached button it does nothing.
	/// </summary>
	private void ShowPowerHelp()
	{
		Vector3 pos;
		if (RemoveTilesPowerup != null)
		{
			pos = RemoveTilesPowerup.transform.position;
		}
		else
		{
			return;
		}
		pos.x += .5f;
		pos.z = -3;
		pos.y = pos.y + .1f;
		Singleton<GUtility>.Me.ChangeCam(TutHand, GPCam, HUDCam);
		TutHand.transform.position = pos;
		TutHand.transform.localScale = new Vector3(.5f, .5f, 1f);
		TutHand.transform.localEulerAngles = new Vector3(0f, 180f, 245f);
		TutHand.layer = Core.UI.Layer;

		TutHand.SetActive(true);
		iTween.MoveFrom(
			TutHand,
			iTween.Hash(
				"x", (float)-2.3,
				"time", 0.6f,
				"isLocal", true,
				"looptype", iTween.LoopType.pingPong,
				"easeType", iTween.EaseType.linear));
		
		var content = new PopupWindow.PopupContent
		{
			title = "remove cells",
			text = "powerHelp",
			textParams = new[]{Singleton<GUtility>.Me.CurEMode.PowerClear.ToString()},
			buttons = new[] {"ok"},
			hasCancelButton = false
		};
        var events = new PopupWindow.PopupEvents();
        events.ButtonPressed += MessageDialogPressed;
        PopupWindow.Instance.SetHole(HUDCam, RemoveTilesPowerup.transform.position, 0.1f);
        var overModals = Core.UI.GetWindow(AppModule.OverModalsHUDName);
        var window = overModals as Valtanix.UI.Window;
        tempPowerIcon =PrefabsFactory.Instantiate(GUIConfig.instance.powerupsPrefabs.removeTilesPowerup, window.transform);
        tempPowerIcon.transform.localScale = Vector3.one;
        tempPowerIcon.transform.position = RemoveTilesPowerup.transform.position;  
        Core.UI.ShowWindow(AppModule.OverModalsHUDName);
        PopupWindow.Instance.Show(content, events);
        Singleton<GUtility>.Me.CurPMode.IsPowerHelpShown = true;
    }

    private void MessageDialogPressed(PopupButton result)
    {
	    ClearPowerHelp();
    }
    
	/// <summary>
	/// Removes the help icon, stops and hides the hand, and hides the over-modals window.
	/// </summary>
	public void ClearPowerHelp()
	{
		if (tempPowerIcon != null)
		{
			PrefabsFactory.Destroy(tempPowerIcon);
			tempPowerIcon = null;
		}
		if (TutHand != null && TutHand.activeSelf)
		{
			iTween.Stop(TutHand);
			TutHand.SetActive(false);
		}
		Core.UI.HideWindow(AppModule.OverModalsHUDName);
	}

	private void ShowBrawlHelp()
	{
		BrawlsDataHandler.ShowBrawlHelp();
		Singleton<GUtility>.Me.CurPMode.IsPowerHelpShown = true;
	}

	private List<TileBehaviour> tilesWithBlockinAnimation  = new List<TileBehaviour>();
	
	/// <summary>
	/// Marks a blocked move: the start and destination tiles play their blocking animation, other
	/// filled tiles flash, and a line with a pulsing cross joins the two tiles. Everything is
	/// turned off again after 0.5 seconds, or 3 seconds in the tutorial.
	/// </summary>
	private IEnumerator ShowBlockEffect()
	{
		float randTime = 0f;
		
		tilesWithBlockinAnimation.Clear();
		
		for (int j = 0; j < width; j++)
		{
			for (int k = 0; k < height; k++)
			{
				if (_gameBoard != null && _gameBoard[j, k] != null)
				{
					tb = GetTileBehaviour(j, k);
					if(tb == null) continue;
					bTween.instance.Stop(tb.gameObject);

					if (GamePieces.First().X == j && GamePieces.First().Y == k)
					{
						tb.StartBlockinAnimation();
						tilesWithBlockinAnimation.Add(tb);
					}
					else if (GamePieces.Last().X == j && GamePieces.Last().Y == k)
					{
						tb.StartBlockinAnimation();
						tilesWithBlockinAnimation.Add(tb);
					}
					else
					{
						if(tb.CurrentValue <= 0) continue;
						
						randTime = UnityEngine.Random.Range(0.15f, 0.18f);
						int id = bTween.instance.ColorTo(
							tb.TextM,
							tb.CellCInfo.BG,
							randTime,
							bTween.eLoopType.None,
							Ease.Linear);
						bTween.instance.RegisterID(tb.gameObject, id);
						
						id = bTween.instance.AlphaTo(
							tb.cell,
							0,
							randTime,
							bTween.eLoopType.PingPong,
							Ease.Linear);
						bTween.instance.RegisterID(tb.gameObject, id);
						id = bTween.instance.AlphaTo(
							tb.shadowCellBorder,
							0,
							randTime,
							bTween.eLoopType.PingPong,
							Ease.Linear);
						bTween.instance.RegisterID(tb.gameObject, id);
					}
				}
			}
		}

		Singleton<GUtility>.Me.LineRend.gameObject.SetActive(true);
		//START - CODE TO FIND OUT LAST AND FIRST TILE POSITIONS
		Vector3 sp = _gameBoard[GamePieces.First().X, GamePieces.First().Y].transform.position;
		Vector3 ep = _gameBoard[GamePieces.Last().X, GamePieces.Last().Y].transform.position;
		sp.z = 0;
		ep.z = 0;
		//END - CODE TO FIND OUT LAST AND FIRST TILE POSITIONS
		Singleton<GUtility>.Me.LineRend.SetVertexCount(2);
		Singleton<GUtility>.Me.LineRend.SetPosition(0, sp);
		Singleton<GUtility>.Me.LineRend.SetPosition(1, ep);
		
		// Tiles the line texture three times per rounded unit of length: a length of 2.6 rounds to
		// 3 and gives 9 repeats.
		int scaler =
			(int)System.Math.Round(Singleton<GUtility>.Me.LineRend.bounds.size.magnitude, 0, MidpointRounding.AwayFromZero) * 3;
		Singleton<GUtility>.Me.LineRend.material.mainTextureScale = new Vector2(scaler, 1);

		Vector3 crossImagePos = Singleton<GUtility>.Me.LineRend.bounds.center;
		crossImagePos.z -= 1;
		Singleton<GUtility>.Me.BlockImage.position = crossImagePos;
		Singleton<GUtility>.Me.BlockImage.gameObject.SetActive(true);
		iTween.ScaleTo(
			Singleton<GUtility>.Me.BlockImage.gameObject, iTween.Hash(
				"x", 1.2f,
				"y", 1.2f,
				"time", 0.15f,
				"looptype", iTween.LoopType.pingPong,
				"easeType", iTween.EaseType.linear,
				"name", "blockAnimation"));

		yield return StartCoroutine(GameEngine.Wait(IsTutorial ? 3f : 0.5f));
		DisableBlockEffects();
	}

	/// <summary>
	/// Hides the line and cross, stops tile tweens, and returns each tile either from its blocking
	/// animation or to its normal look.
	/// </summary>
	public void DisableBlockEffects()
	{
		Singleton<GUtility>.Me.LineRend.SetVertexCount(0);
		Singleton<GUtility>.Me.LineRend.gameObject.SetActive(false);
		iTween.Stop(Singleton<GUtility>.Me.BlockImage.gameObject);
		Singleton<GUtility>.Me.BlockImage.localScale = new Vector3(1, 1, 1);
		Singleton<GUtility>.Me.BlockImage.gameObject.SetActive(false);

		for (int j = 0; j < width; j++)
		{
			for (int k = 0; k < height; k++)
			{
				if (_gameBoard != null && _gameBoard[j, k] != null)
				{
					tb = GetTileBehaviour(j, k);
					if(tb == null) continue;
					bTween.instance.Stop(tb.gameObject);

					if(tilesWithBlockinAnimation.Contains(tb))
					{
						tb.StopBlockinAnimation();
					}
					else
					{
						tb.UpdateVisual();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Sets every given model tile's behaviour to the same value.
	/// </summary>
	public void SetTilesValues(IEnumerable<Tile> tiles, int value)
	{
		List<Tile> allTiles = tiles.ToList();
		
		int count = allTiles.Count;
		for (int i = 0; i < count; i++)
		{
			TileBehaviour temp = GetTileBehaviour(allTiles[i].X, allTiles[i].Y);
			if (temp != null) 
				temp.SetValue(value);
		}
	}

	public int GetWidth()
	{
		return width;
	}

	public int GetHeight()
	{
		return height;
	}

    public GameObject GetGameTile(int x,int y)
    {
        return _gameBoard[x, y];
    }

	/// <summary>
	/// Mouse only; press, release and hold are handled one per frame, in that priority.
	/// </summary>
	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			ButtonDown(Input.mousePosition);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			ButtonUp(Input.mousePosition);
		}
		else if (Input.GetMouseButton(0))
		{
			ButtonMoving(Input.mousePosition);
		}
		
	}

	#region Tutorial Fields
	
	/// <summary>
	/// Cell objects indexed [column, row]; null outside a game.
	/// </summary>
	private GameObject[,] _gameBoard = null;
	private Game _game = null;
	/// <summary>
	/// Scratch field shared by ShowBlockEffect and DisableBlockEffects.
	/// </summary>
	TileBehaviour tb;
	#endregion
	
	#region Constants

	[System.NonSerialized]
	public const float SPACING = 1.1f;
	[System.NonSerialized]
	public const int MATCH = 4;

	#endregion
}
