/*
 * Runs a scripted multiplayer tutorial as a step machine, driving the board, score bars, timer,
 * energy bar and a scripted opponent while the player is held to one task at a time. Board, score,
 * timer, merge, tile-action and HUD "next" events call handlers that move on to another step when
 * the current step's condition is met. Moving on goes through NextStep or ShowStep, which restart
 * one coroutine that applies the chosen step's setup. Helper coroutines loop the score demo,
 * replay power-ups and simulate the opponent, and EndTutorial or component teardown resets the
 * shared static flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Valtanix.States;
using UnityEngine;

namespace Multiplayer
{
	/// <summary>
	/// The MonoBehaviour subscribes to its events in Awake and unsubscribes in OnDestroy, so only
	/// one live instance, stored in ins, should be handling them at a time.
	/// </summary>
	public class TutorialMultiplayer : MonoBehaviour
	{
		public static TutorialMultiplayer ins = null;

		/// <summary>
		/// Backing field for BlockTiles. It is static, so it outlives this component, and the
		/// getter clears it whenever the tutorial is off.
		/// </summary>
		private static bool blockTiles;

		/// <summary>
		/// Shared flag read by every handler, which each return early or do nothing when it is
		/// false.
		/// </summary>
		public static bool IsTutorialMultiplayer;

		/// <summary>
		/// Step entries filled in the inspector; FindStep takes the first entry whose stepType
		/// matches.
		/// </summary>
		public List<TutorialMultiplayer.Step> steps;

		private float popupShowTime;

		public Timer timer;

		public GameObject enemyPowerUpsIcons;

		public BotScript botScript;

		/// <summary>
		/// Returned to TutorialHUD through the HideCondition delegate. It is false while a step's
		/// setup is still running and true once ShowStepCoro ends.
		/// </summary>
		private bool allowHidePopup;

		private Coroutine tutorialBotCoroutine;

		public PowerUpsHud powerUpsHud;

		/// <summary>
		/// Opponent score kept only here; SetScore and AddScore also send it on through
		/// MessagesHandler so the score bar shows it.
		/// </summary>
		private int enemyScore;

		/// <summary>
		/// isFullEnergy, fullEnergyTime and isFullEnergyStepShowed together time the one-off
		/// RememberThatPowerup prompt during WaitForWin60s.
		/// </summary>
		private bool isFullEnergy;

		private float fullEnergyTime;

		private bool isFullEnergyStepShowed;

		/// <summary>
		/// Set while UsePowersToWin and ToGetPowersFaster rebuild the board, so tile events raised
		/// by that setup can't advance the step.
		/// </summary>
		private bool blockHandleOnTileAction;

		/// <summary>
		/// Board cell where the guided move starts in ToGetPowersFaster. destTilePos is the empty
		/// column-3 cell on row 6 that it must reach.
		/// </summary>
		private TileBoardPos starTilePos = new TileBoardPos(0, 4);

		private TileBoardPos destTilePos = new TileBoardPos(3, 6);

		private Coroutine showStepCoro;

		private Coroutine loopPlayersScoreCoro;

		/// <summary>
		/// Kept as an IEnumerator rather than a Coroutine, so StopCoroutine can stop the power-up
		/// loop that was started from this exact enumerator.
		/// </summary>
		private IEnumerator loopPowerupEnumerator;

		private PowerUpType_Multiplayer lastLoopedPowerup;

		/// <summary>
		/// Reading while the tutorial is off returns false and also clears the stored value, so a
		/// stale block from a finished tutorial never locks tiles in a normal game.
		/// </summary>
		public static bool BlockTiles
		{
			get
			{
				if (!TutorialMultiplayer.IsTutorialMultiplayer)
				{
					TutorialMultiplayer.blockTiles = false;
				}
				return TutorialMultiplayer.blockTiles;
			}
			set
			{
				TutorialMultiplayer.blockTiles = value;
			}
		}

		private TutorialMultiplayer.Step CurrentStep { get; set; }

		private TutorialMultiplayer.Step PrevStep { get; set; }

		public int MyPrevScore { get; set; }

		/// <summary>
		/// The player's score lives in GUtility; setting it goes through GUtility.SetScore, not
		/// through a field here.
		/// </summary>
		public int MyScore
		{
			get
			{
				return Singleton<GUtility>.Me.ElriLioScore;
			}
			set
			{
				Singleton<GUtility>.Me.SetScore(value);
			}
		}

		public int EnemyPrevScore { get; set; }

		public int EnemyScore
		{
			get
			{
				return this.enemyScore;
			}
			set
			{
				this.enemyScore = value;
			}
		}

		/// <summary>
		/// Registers all event handlers and the HUD callbacks. TutorialHUD.Instance and timer must
		/// already exist at this point, since they are dereferenced with no null check.
		/// </summary>
		private void Awake()
		{
			TutorialMultiplayer.ins = this;
			GUtility.OnBoardCreate += new Action(this.HandleOnBoardCreate);
			TutorialHUD.Instance.ButtonNextPressed += new Action(this.HandleButtonNextPressed);
			TutorialHUD.Instance.HideCondition += new TutorialHUD.dBoolReturn(this.AllowHidePopup);
			GUtility.OnScoreUpdate += new Action<int, int, bool>(this.UpdateMyScore);
			this.timer.OnTimeLeftChanged += new Action<int>(this.HandleOnTimeLeftChanged);
			BoardBehaviour.OnTilesMerge += new Action<int>(this.HandleOnTileMerge);
			BoardBehaviour.OnTileAction += new Action<TileBehaviour, BoardBehaviour.eTileAction>(this.HandleOnTileAction);
			SkipHud.Skip += new Action(this.HandleSkip);
			GameState.OnGameExit += new Action(this.HandleOnGameExit);
		}

		/// <summary>
		/// Mirrors every subscription in Awake and also resets the tutorial state through
		/// ClearGameAfterTutorial.
		/// </summary>
		private void OnDestroy()
		{
			GUtility.OnBoardCreate -= new Action(this.HandleOnBoardCreate);
			TutorialHUD.Instance.ButtonNextPressed -= new Action(this.HandleButtonNextPressed);
			TutorialHUD.Instance.HideCondition -= new TutorialHUD.dBoolReturn(this.AllowHidePopup);
			GUtility.OnScoreUpdate -= new Action<int, int, bool>(this.UpdateMyScore);
			this.timer.OnTimeLeftChanged -= new Action<int>(this.HandleOnTimeLeftChanged);
			BoardBehaviour.OnTilesMerge -= new Action<int>(this.HandleOnTileMerge);
			BoardBehaviour.OnTileAction -= new Action<TileBehaviour, BoardBehaviour.eTileAction>(this.HandleOnTileAction);
			this.ClearGameAfterTutorial();
			SkipHud.Skip -= new Action(this.HandleSkip);
			GameState.OnGameExit -= new Action(this.HandleOnGameExit);
		}

		/// <summary>
		/// Hides the skip window when the game is left, so it doesn't stay on screen outside the
		/// tutorial.
		/// </summary>
		private void HandleOnGameExit()
		{
			if (Core.UI.GetWindow<SkipHud>() != null)
			{
				Core.UI.GetWindow<SkipHud>().Hide();
			}
		}

		private void OnDisable()
		{
			this.ClearGameAfterTutorial();
		}

		private void HandleSkip()
		{
			this.EndTutorial();
		}

		/// <summary>
		/// Most steps just advance. Three steps need more: EndTutorial finishes, OkThatAll starts
		/// the 60-second round first, and RememberThatPowerup resumes the paused timer.
		/// RememberThatPowerup is 999, the highest enum value, so NextStep would find no later
		/// value and must be bypassed with an explicit ShowStep.
		/// </summary>
		private void HandleButtonNextPressed()
		{
			if (TutorialMultiplayer.IsTutorialMultiplayer)
			{
				if (this.CurrentStep.stepType == TutorialMultiplayer.eSteps.EndTutorial)
				{
					TutorialMultiplayer.SetDoneTutorialMultiplayer(true);
					TutorialMultiplayer.IsTutorialMultiplayer = false;
					Singleton<GUtility>.Me.gameMode = GameModes.Classic;
					this.EndTutorial();
				}
				else if (this.CurrentStep.stepType == TutorialMultiplayer.eSteps.OkThatAll)
				{
					this.timer.StartManualTimer(60f, 60f, 1f, true);
					this.NextStep();
				}
				else if (this.CurrentStep.stepType == TutorialMultiplayer.eSteps.RememberThatPowerup)
				{
					this.timer.ResumeManualTimer(1f, true);
					this.ShowStep(TutorialMultiplayer.eSteps.WaitForWin60s);
				}
				else
				{
					this.NextStep();
				}
			}
		}

		private bool AllowHidePopup()
		{
			return this.allowHidePopup;
		}

		/// <summary>
		/// Moves on from WaitFor100 the first time a score update reports 100 or more, so 105
		/// counts just as 100 does.
		/// </summary>
		private void UpdateMyScore(int score, int scoreGain, bool animation = true)
		{
			if (!TutorialMultiplayer.IsTutorialMultiplayer)
			{
				return;
			}
			if (score >= 100 && this.CurrentStep.stepType == TutorialMultiplayer.eSteps.WaitFor100)
			{
				this.NextStep();
			}
		}

		/// <summary>
		/// At zero time a tie counts as a win, since the check is MyScore &gt;= EnemyScore. Losing
		/// PlayerPlay refills the board and replays YouHave30S, and losing WaitForWin60s replays
		/// OkThatAll. While time remains in WaitForWin60s, the first tick at full energy records
		/// the time. The prompt shows once, more than 10 seconds later, and energy is not queried
		/// again during that wait.
		/// </summary>
		private void HandleOnTimeLeftChanged(int timeLeft)
		{
			if (timeLeft <= 0)
			{
				if (this.CurrentStep.stepType == TutorialMultiplayer.eSteps.PlayerPlay)
				{
					if (this.MyScore >= this.EnemyScore)
					{
						this.NextStep();
					}
					else
					{
						Singleton<BoardBehaviour>.Me.ClearBoardAndFill(0.5f, 0.05f);
						this.ShowStep(TutorialMultiplayer.eSteps.YouHave30S);
					}
					return;
				}
				if (this.CurrentStep.stepType == TutorialMultiplayer.eSteps.BewareEachMatch)
				{
					TutorialHUD.Instance.ShowNextButton(0f, true);
					return;
				}
				if (this.CurrentStep.stepType == TutorialMultiplayer.eSteps.WaitForWin60s)
				{
					if (this.MyScore >= this.EnemyScore)
					{
						this.NextStep();
					}
					else
					{
						this.ShowStep(TutorialMultiplayer.eSteps.OkThatAll);
					}
					return;
				}
			}
			else if (this.CurrentStep.stepType == TutorialMultiplayer.eSteps.WaitForWin60s && !this.isFullEnergyStepShowed)
			{
				if (this.isFullEnergy)
				{
					if (Time.timeSinceLevelLoad - this.fullEnergyTime > 10f)
					{
						this.isFullEnergy = false;
						this.fullEnergyTime = Time.timeSinceLevelLoad;
						this.timer.PauseManualTimer();
						this.isFullEnergyStepShowed = true;
						this.ShowStep(TutorialMultiplayer.eSteps.RememberThatPowerup);
					}
				}
				else
				{
					this.isFullEnergy = EnergyHandler.ins.IsFullEnergy();
					if (this.isFullEnergy)
					{
						this.fullEnergyTime = Time.timeSinceLevelLoad;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Only a merge reported with type 3 during WaitForMerge advances the step, which leads to
		/// GreatJobNow.
		/// </summary>
		private void HandleOnTileMerge(int mergeType)
		{
			if (TutorialMultiplayer.IsTutorialMultiplayer && mergeType == 3 && this.CurrentStep.stepType == TutorialMultiplayer.eSteps.WaitForMerge)
			{
				this.NextStep();
			}
		}

		/// <summary>
		/// Drives the guided move. Releasing the tile on starTilePos during ToGetPowersFaster
		/// advances to ClickTargetPos. Selecting destTilePos during ClickTargetPos locks that tile
		/// and advances to Connect7Cells.
		/// </summary>
		private void HandleOnTileAction(TileBehaviour tb, BoardBehaviour.eTileAction action)
		{
			if (tb != null && TutorialMultiplayer.IsTutorialMultiplayer && !this.blockHandleOnTileAction)
			{
				if (this.CurrentStep.stepType == TutorialMultiplayer.eSteps.ToGetPowersFaster && action == BoardBehaviour.eTileAction.Release && tb.Tile.boardPos.IsEqual(this.starTilePos))
				{
					Singleton<BoardBehaviour>.Me.SetCellFullAfterTutorial();
					Singleton<BoardBehaviour>.Me.SetCellDullForTutorial(this.destTilePos);
					Singleton<BoardBehaviour>.Me.StopHand();
					this.NextStep();
					return;
				}
				if (this.CurrentStep.stepType == TutorialMultiplayer.eSteps.ClickTargetPos && action == BoardBehaviour.eTileAction.SelectDestinationTile && tb.Tile.boardPos.IsEqual(this.destTilePos))
				{
					Singleton<BoardBehaviour>.Me.SetCellFullAfterTutorial();
					Singleton<BoardBehaviour>.Me.StopHand();
					tb.BlockInputs = true;
					this.NextStep();
					return;
				}
			}
		}

		public void HandleGameOver(GameOverReason gameOverReason)
		{
			base.StartCoroutine(this.HandleGameOverCoro());
		}

		/// <summary>
		/// The coroutine has no yield before its end, so it runs entirely inside StartCoroutine.
		/// Tiles are blocked for that span. A game over during a play step rolls back to that
		/// step's intro: WaitFor100 resets the scores to 50 and 100 and shows NowPlayToMake100.
		/// </summary>
		private IEnumerator HandleGameOverCoro()
		{
			TutorialMultiplayer.BlockTiles = true;
			if (this.CurrentStep.stepType == TutorialMultiplayer.eSteps.WaitFor100)
			{
				this.SetScore(TutorialMultiplayer.ePlayer.My, 50);
				this.SetScore(TutorialMultiplayer.ePlayer.Enemy, 100);
				Singleton<BoardBehaviour>.Me.ClearBoardAndFill(0.5f, 0.05f);
				this.ShowStep(TutorialMultiplayer.eSteps.NowPlayToMake100);
			}
			else if (this.CurrentStep.stepType == TutorialMultiplayer.eSteps.PlayerPlay)
			{
				Singleton<BoardBehaviour>.Me.ClearBoardAndFill(0.5f, 0.05f);
				this.ShowStep(TutorialMultiplayer.eSteps.YouHave30S);
			}
			else if (this.CurrentStep.stepType == TutorialMultiplayer.eSteps.WaitForWin60s)
			{
				Singleton<BoardBehaviour>.Me.ClearBoardAndFill(0.5f, 0.05f);
				this.ShowStep(TutorialMultiplayer.eSteps.OkThatAll);
			}
			TutorialMultiplayer.BlockTiles = false;
			yield break;
		}

		public static void InitTutorial()
		{
			TutorialMultiplayer.IsTutorialMultiplayer = true;
		}

		public static void ResetTutorial()
		{
			TutorialMultiplayer.SetDoneTutorialMultiplayer(false);
			TutorialMultiplayer.IsTutorialMultiplayer = false;
		}

		/// <summary>
		/// Opens the tutorial, and returns true, when it has not been completed or is already
		/// running.
		/// </summary>
		public static bool TryOpenTutorial()
		{
			if (TutorialMultiplayer.ShouldOpenTutorial())
			{
				TutorialMultiplayer.OpenTutorial();
				return true;
			}
			return false;
		}

		/// <summary>
		/// The flag is set before StartGame, so HandleOnBoardCreate sees it when the board is built
		/// and starts the steps.
		/// </summary>
		public static void OpenTutorial()
		{
			TutorialMultiplayer.InitTutorial();
			Singleton<GUtility>.Me.StartGame(2, false);
		}

		/// <summary>
		/// The completion flag is stored as a cloud-persisted preference, so a reset or completion
		/// carries across devices that share that data.
		/// </summary>
		public static void SetDoneTutorialMultiplayer(bool done)
		{
			Core.Data.GetProperty("TutorialMultiplayer_Done", false, Valtanix.Data.Preferences.Persistence.Cloud).Value = done;
		}

		public static bool IsDoneTutorialMultiplayer()
		{
			return (bool)Core.Data.GetProperty("TutorialMultiplayer_Done", false, Valtanix.Data.Preferences.Persistence.Cloud);
		}

		public static bool ShouldOpenTutorial()
		{
			return !TutorialMultiplayer.IsDoneTutorialMultiplayer() || TutorialMultiplayer.IsTutorialMultiplayer;
		}

		/// <summary>
		/// Waits 0.3 s after board creation, then starts at WelcomeInMultiplayer only when the game
		/// mode is Multiplayer. In other modes the flag is set but no step is shown.
		/// </summary>
		private IEnumerator StartTutorialCoro()
		{
			yield return new WaitForSeconds(0.3f);
			TutorialMultiplayer.IsTutorialMultiplayer = true;
			if (Singleton<GUtility>.Me.gameMode == GameModes.Multiplayer)
			{
				this.ShowStep(TutorialMultiplayer.eSteps.WelcomeInMultiplayer);
			}
			yield break;
		}

		private void HandleOnBoardCreate()
		{
			this.StartTutorial(false);
		}

		/// <summary>
		/// Same condition as ShouldOpenTutorial, with force able to override it.
		/// </summary>
		private void StartTutorial(bool force = false)
		{
			if (force || !TutorialMultiplayer.IsDoneTutorialMultiplayer() || TutorialMultiplayer.IsTutorialMultiplayer)
			{
				base.StartCoroutine(this.StartTutorialCoro());
			}
		}

		/// <summary>
		/// Picks the next step by numeric enum value. Enum.GetValues returns values sorted
		/// ascending, so First gives the smallest value above the current one. For example, from
		/// ToGetPowersFaster (55) it picks ClickTargetPos (57). Before any step has been shown,
		/// CurrentStep is the default struct with stepType None (0), so the first call lands on
		/// WelcomeInMultiplayer (5).
		/// </summary>
		public void NextStep()
		{
			if (this.CurrentStep.stepType == TutorialMultiplayer.eSteps.EndTutorial)
			{
				return;
			}
			if (Core.UI.GetWindow<SkipHud>() != null)
			{
				Core.UI.GetWindow<SkipHud>().Show();
			}
			TutorialHUD.Instance.Hide();
			TutorialMultiplayer.eSteps eStepType = (from e in Enum.GetValues(typeof(TutorialMultiplayer.eSteps)).Cast<TutorialMultiplayer.eSteps>()
			where (int)e > (int)this.CurrentStep.stepType
			select e).First<TutorialMultiplayer.eSteps>();
			this.ShowStep(eStepType);
		}

		/// <summary>
		/// Shared teardown for OnDisable, OnDestroy and EndTutorial. The HUD is hidden only while
		/// the flag is still true, so the flag is cleared afterwards. Only the power-up coroutine
		/// is stopped here, without the board undo done by StopLoopPowerup.
		/// </summary>
		private void ClearGameAfterTutorial()
		{
			if (TutorialMultiplayer.IsTutorialMultiplayer && TutorialHUD.Instance != null)
			{
				TutorialHUD.Instance.HideWithoutTransition();
			}
			CheeseWindow window = Core.UI.GetWindow<CheeseWindow>();
			if (window != null)
			{
				window.Hide();
			}
			TutorialMultiplayer.IsTutorialMultiplayer = false;
			this.StopPowerUpsCoro();
			BrawlsTimersHandler.instance.AllowTimeOut(true);
			TutorialMultiplayer.BlockTiles = false;
			this.isFullEnergyStepShowed = false;
		}

		/// <summary>
		/// Coroutines are stopped before the state is cleared and the menu state is loaded, so no
		/// step, bot or loop coroutine keeps changing the board or scores during the switch.
		/// </summary>
		public void EndTutorial()
		{
			if (Core.Adverts.Banners.DisplayRestrictions.IsLocked)
			{
				Core.Adverts.Banners.DisplayRestrictions.Release();
			}
			base.StopAllCoroutines();
			Core.UI.GetWindow<RewardPopup>().Hide();
			Singleton<GUtility>.Me.GameStatus = GamePlayState.MainMenu;
			this.ClearGameAfterTutorial();
			TutorialMultiplayer.SetDoneTutorialMultiplayer(true);
			Singleton<GUtility>.Me.gameMode = GameModes.Classic;
			Singleton<GUtility>.Me.IsTutorailFromMultiplayer = true;
			this.isFullEnergyStepShowed = false;
			TutorialHUD.Instance.Hide();
			if (Core.UI.GetWindow<SkipHud>() != null)
			{
				Core.UI.GetWindow<SkipHud>().Hide();
			}
			Core.States.SwitchState("menu", null, LoadingWindowBehaviour.Default);
		}

		/// <summary>
		/// ShowStepCoro calls this with the outgoing step before switching to the next one.
		/// </summary>
		public void HideStep(TutorialMultiplayer.eSteps stepType)
		{
			base.StartCoroutine(this.HideStepCoro(stepType));
		}

		private IEnumerator HideStepCoro(TutorialMultiplayer.eSteps stepType)
		{
			if (stepType == TutorialMultiplayer.eSteps.BewareEachMatch)
			{
			}
			yield break;
		}

		/// <summary>
		/// Only one step sequence runs at a time; starting a new step stops the previous step's
		/// coroutine first.
		/// </summary>
		private void ShowStep(TutorialMultiplayer.eSteps stepType)
		{
			if (this.showStepCoro != null)
			{
				base.StopCoroutine(this.showStepCoro);
			}
			this.showStepCoro = base.StartCoroutine(this.ShowStepCoro(stepType));
		}

		/// <summary>
		/// Records PrevStep, loads the new step and shows its message after a 0.1 s pause. The
		/// branch for that step then runs. Steps that call NextStep at the end chain straight into
		/// the following step, for example GreatNowYou to BewareEachMatch, GreatButThisIsNot to
		/// UsePowersToWin and Connect7Cells to WaitForMerge.
		/// </summary>
		private IEnumerator ShowStepCoro(TutorialMultiplayer.eSteps stepType)
		{
			this.HideStep(this.CurrentStep.stepType);
			this.allowHidePopup = false;
			yield return new WaitForSeconds(0.1f);
			this.PrevStep = this.CurrentStep;
			this.CurrentStep = this.FindStep(stepType);
			this.ShowTutorialHudMsg(this.CurrentStep.msgKey, false, 0f);
			if (stepType == TutorialMultiplayer.eSteps.WelcomeInMultiplayer)
			{
				this.powerUpsHud.SetMultiplayerPowerUpsState(false);
				this.timer.SetState(false);
				this.enemyPowerUpsIcons.SetActive(false);
				// ScoreHandler, BrawlsTimersHandler and TutorialHUD may not exist yet on the first
				// frames of the game, so each is polled once per frame before use.
				while (ScoreHandler.instance == null)
				{
					yield return new WaitForEndOfFrame();
				}
				if (Core.UI.GetWindow<SkipHud>() != null)
				{
					Core.UI.GetWindow<SkipHud>().Show();
				}
				ScoreHandler.instance.BarsViewAlpha(0f, 0f);
				this.botScript.gameObject.SetActive(false);
				TutorialMultiplayer.BlockTiles = true;
				while (BrawlsTimersHandler.instance == null)
				{
					yield return new WaitForEndOfFrame();
				}
				BrawlsTimersHandler.instance.AllowTimeOut(false);
				while (TutorialHUD.Instance == null)
				{
					yield return new WaitForEndOfFrame();
				}
				this.NextStep();
			}
			else if (stepType == TutorialMultiplayer.eSteps.YourOpponentIs)
			{
				ScoreHandler.instance.BarsViewAlpha(1f, 0.5f);
				TutorialHUD.Instance.SetHole(ScoreHandler.instance.gameObject.transform, 0.25f, 0);
				yield return new WaitForSeconds(0.3f);
				this.loopPlayersScoreCoro = base.StartCoroutine(this.LoopPlayersScoreCoro());
			}
			else if (stepType == TutorialMultiplayer.eSteps.NowPlayToMake100)
			{
				if (this.loopPlayersScoreCoro != null)
				{
					base.StopCoroutine(this.loopPlayersScoreCoro);
				}
				this.loopPlayersScoreCoro = base.StartCoroutine(this.LoopPlayersScoreCoro());
			}
			else if (stepType == TutorialMultiplayer.eSteps.WaitFor100)
			{
				TutorialHUD.Instance.HideHole();
				TutorialMultiplayer.BlockTiles = false;
				if (this.loopPlayersScoreCoro != null)
				{
					base.StopCoroutine(this.loopPlayersScoreCoro);
				}
				// The player starts this play phase at 50 against 100, so UpdateMyScore advances
				// once they earn another 50 points.
				this.SetScore(TutorialMultiplayer.ePlayer.My, 50);
				this.SetScore(TutorialMultiplayer.ePlayer.Enemy, 100);
			}
			else if (stepType == TutorialMultiplayer.eSteps.GreatNowYou)
			{
				TutorialHUD.Instance.SetHole(ScoreHandler.instance.gameObject.transform, 0.25f, 0);
				TutorialMultiplayer.BlockTiles = true;
				// Saves the scores so that YouHave30S can put them back when the round is retried
				// after a loss.
				this.MyPrevScore = this.MyScore;
				this.EnemyPrevScore = this.EnemyScore;
				this.NextStep();
			}
			else if (stepType == TutorialMultiplayer.eSteps.BewareEachMatch)
			{
				TutorialMultiplayer.BlockTiles = true;
				this.MyPrevScore = this.MyScore;
				this.EnemyPrevScore = this.EnemyScore;
				this.timer.StartManualTimer(30f, 30f, 80f, true);
				this.timer.ShowTimerOnAlpha(0.5f);
				this.timer.ShakeEffect();
				this.NextStep();
			}
			else if (stepType == TutorialMultiplayer.eSteps.YouHave30S)
			{
				TutorialHUD.Instance.SetHole(ScoreHandler.instance.gameObject.transform, 0.25f, 0);
				TutorialHUD.Instance.SetHole(this.timer.transform, 0.1f, 1);
				this.SetScore(TutorialMultiplayer.ePlayer.My, this.MyPrevScore);
				this.SetScore(TutorialMultiplayer.ePlayer.Enemy, this.EnemyPrevScore);
				TutorialHUD.Instance.ShowNextButton(0f, true);
			}
			else if (stepType == TutorialMultiplayer.eSteps.PlayerPlay)
			{
				this.timer.StopShakeEffect();
				this.timer.SetTimerOn(30f, true);
				TutorialHUD.Instance.HideHole();
				this.timer.StartManualTimer(30f, 30f, 1f, true);
				TutorialMultiplayer.BlockTiles = false;
				// The opponent gains 50 points over the 30-second round; TutorialBotCoro shows how
				// that is paced.
				this.StartTutorialBot(50, 30f, false);
			}
			else if (stepType == TutorialMultiplayer.eSteps.GreatButThisIsNot)
			{
				TutorialHUD.Instance.RemoveHoles();
				TutorialHUD.Instance.ShowBackground();
				TutorialMultiplayer.BlockTiles = true;
				this.timer.SetTimerOn(90f, true);
				this.NextStep();
			}
			else if (stepType == TutorialMultiplayer.eSteps.UsePowersToWin)
			{
				this.blockHandleOnTileAction = true;
				TutorialMultiplayer.BlockTiles = true;
				// Waits in real time, so this pause runs even if the game's time scale has been
				// changed.
				yield return new WaitForSecondsRealtime(1f);
				EnergyHandler.ins.ResetEnergy(true);
				this.powerUpsHud.ShowPowerUpsBar(1f, 0.5f);
				yield return new WaitForSeconds(0.3f);
				TutorialHUD.Instance.SetHole(this.powerUpsHud.anchor, 0.13f, 0);
				yield return new WaitForSeconds(1.2f);
				EnergyHandler.ins.ResetEnergy(true);
				EnergyHandler.ins.StartEnergyLoopAnimCoroutine(1.5f);
				TutorialMultiplayer.BlockTiles = true;
				yield return new WaitForSeconds(2f);
				TutorialHUD.Instance.ShowNextButton(0f, true);
			}
			else if (stepType == TutorialMultiplayer.eSteps.ToGetPowersFaster)
			{
				TutorialMultiplayer.BlockTiles = true;
				Singleton<BoardBehaviour>.Me.DeselectStartTile(null);
				EnergyHandler.ins.StopEnergyLoopAnimCoroutine();
				TutorialHUD.Instance.HideHole();
				yield return new WaitForSeconds(1.5f);
				TutorialMultiplayer.BlockTiles = true;
				Singleton<BoardBehaviour>.Me.RemoveAllTilesAnimated(1f, true);
				yield return new WaitForSeconds(1.5f);
				Singleton<BoardBehaviour>.Me.SetCellDullForTutorial(this.starTilePos);
				yield return new WaitForSeconds(0.2f);
				TutorialMultiplayer.BlockTiles = true;
				// Fills row 6 except column 3, where destTilePos is, with value-1 tiles and locks
				// each one, so only the star tile can be moved.
				List<TileBoardPos> tilesPosToSpawn = new List<TileBoardPos>
				{
					new TileBoardPos(0, 6),
					new TileBoardPos(1, 6),
					new TileBoardPos(2, 6),
					new TileBoardPos(4, 6),
					new TileBoardPos(5, 6),
					new TileBoardPos(6, 6)
				};
				foreach (TileBoardPos pos in tilesPosToSpawn)
				{
					Singleton<BoardBehaviour>.Me.SetTile(pos, 1);
					Singleton<BoardBehaviour>.Me.BlockInputsOnTilePos(pos, true);
					yield return new WaitForSeconds(0.15f);
				}
				Singleton<BoardBehaviour>.Me.SetTile(this.starTilePos, 1);
				Singleton<BoardBehaviour>.Me.PumpHand(this.starTilePos);
				TutorialMultiplayer.BlockTiles = false;
				this.blockHandleOnTileAction = false;
			}
			else if (stepType == TutorialMultiplayer.eSteps.ClickTargetPos)
			{
				// During this step AllowPressTile accepts only starTilePos and destTilePos.
				Singleton<BoardBehaviour>.Me.SetCellDullForTutorial(this.destTilePos);
				Singleton<BoardBehaviour>.Me.MoveHand(this.starTilePos, this.destTilePos);
			}
			else if (stepType == TutorialMultiplayer.eSteps.Connect7Cells)
			{
				// With the moved tile, row 6 now holds a tile in each of its 7 columns (0 to 6);
				// the resulting merge is awaited in WaitForMerge.
				Singleton<BoardBehaviour>.Me.SetCellFullAfterTutorial();
				this.NextStep();
			}
			else if (stepType == TutorialMultiplayer.eSteps.GreatJobNow)
			{
				TutorialMultiplayer.BlockTiles = true;
				// Leaves the merge result on screen for 4 s before the board is rebuilt with the
				// fixed layout from SetTilesOnBoard.
				yield return new WaitForSeconds(4f);
				Singleton<BoardBehaviour>.Me.RemoveAllTiles();
				Singleton<BoardBehaviour>.Me.UnlockAllInputsInTiles();
				yield return new WaitForSeconds(1f);
				yield return base.StartCoroutine(this.SetTilesOnBoard(0.1f));
				EnergyHandler.ins.FullEnergy();
				yield return new WaitForSeconds(0.5f);
				TutorialHUD.Instance.ShowNextButton(0f, true);
			}
			else if (stepType == TutorialMultiplayer.eSteps.FreezeCanChange)
			{
				EnergyHandler.ins.FullEnergy();
				PowerUpsHud.Ins.ShowMultiplayerPowerupHand(PowerUpType_Multiplayer.Freeze);
				yield return new WaitForSeconds(3f);
				// Each power-up step refills energy and points the hand at its power-up. It then
				// replays that power-up in a loop. StopLoopPowerup first undoes the previous one,
				// for example unfreezing the board before the SetOnes demo.
				this.StartLoopPowerup(PowerUpType_Multiplayer.Freeze);
			}
			else if (stepType == TutorialMultiplayer.eSteps.OnesChangeRandom)
			{
				PowerUpsHud.Ins.ShowMultiplayerPowerupHand(PowerUpType_Multiplayer.SetOnes);
				EnergyHandler.ins.FullEnergy();
				this.StopLoopPowerup();
				yield return new WaitForSeconds(3f);
				this.StartLoopPowerup(PowerUpType_Multiplayer.SetOnes);
			}
			else if (stepType == TutorialMultiplayer.eSteps.BombsDestroys)
			{
				PowerUpsHud.Ins.ShowMultiplayerPowerupHand(PowerUpType_Multiplayer.Bomb);
				EnergyHandler.ins.FullEnergy();
				this.StopLoopPowerup();
				yield return new WaitForSeconds(3f);
				this.StartLoopPowerup(PowerUpType_Multiplayer.Bomb);
				// Advances by itself after 15 s even if the player never presses Next.
				yield return new WaitForSeconds(15f);
				this.NextStep();
			}
			else if (stepType == TutorialMultiplayer.eSteps.UseThemWisely)
			{
				this.StopLoopPowerup();
				this.MyPrevScore = this.MyScore;
				this.EnemyPrevScore = this.EnemyScore;
				this.NextStep();
			}
			else if (stepType == TutorialMultiplayer.eSteps.OkThatAll)
			{
				PowerUpsHud.Ins.HideMultiplayerPowerupHand();
				// Restores the scores saved in UseThemWisely, so each retry of the final round
				// starts from the same position.
				this.SetScore(TutorialMultiplayer.ePlayer.My, this.MyPrevScore);
				this.SetScore(TutorialMultiplayer.ePlayer.Enemy, this.EnemyPrevScore);
				TutorialMultiplayer.BlockTiles = true;
				this.timer.SetTimerOn(60f, true);
				Singleton<BoardBehaviour>.Me.ClearBoardAndFill(0.3f, 0.1f);
				yield return new WaitForSeconds(1f);
				TutorialHUD.Instance.ShowNextButton(0f, true);
			}
			else if (stepType == TutorialMultiplayer.eSteps.WaitForWin60s)
			{
				TutorialHUD.Instance.HideHole();
				TutorialMultiplayer.BlockTiles = false;
				// Re-entering this step after RememberThatPowerup restarts the opponent with a
				// fresh 200-point, 60-second budget, with power-ups on.
				this.StartTutorialBot(200, 60f, true);
			}
			else if (stepType == TutorialMultiplayer.eSteps.RememberThatPowerup)
			{
				TutorialMultiplayer.BlockTiles = true;
				this.StopTutorialBot();
				TutorialHUD.Instance.SetHole(this.powerUpsHud.anchor, 0.13f, 0);
				yield return new WaitForSeconds(0.3f);
				TutorialHUD.Instance.ShowNextButton(0.1f, true);
			}
			else if (stepType == TutorialMultiplayer.eSteps.EndTutorial)
			{
				TutorialHUD.Instance.HideNextButton();
				this.StopTutorialBot();
				this.timer.SetTimerOn(0f, true);
				TutorialMultiplayer.BlockTiles = true;
				// The reward flag is set before any popup, so leaving during the popups can't
				// grant the reward again. Each of the 3 popups waits for its close callback, then
				// 0.3 s.
				if (!Core.Data.GetProperty("Tutorial_Multiplayer_Reward_Gave", false).Value)
				{
					Core.Data.GetProperty("Tutorial_Multiplayer_Reward_Gave", false).Value = true;
					bool block = true;
					for (int i = 0; i < 3; i++)
					{
						block = true;
						RewardPopup p = Core.UI.GetWindow<RewardPopup>();
						p.Show(RewardsConfig.RewardType.MultiplayerCard, 1, delegate()
						{
							block = false;
						});
						yield return new WaitWhile(() => block);
						yield return new WaitForSeconds(0.3f);
					}
					Core.Data.GetProperty("Tutorial_Multiplayer_Reward_Gave", false).Value = true;
				}
				// The next Next press, with EndTutorial as the current step, reaches the
				// EndTutorial branch of HandleButtonNextPressed.
				TutorialHUD.Instance.ShowNextButton(0f, true);
			}
			this.allowHidePopup = true;
			yield break;
		}

		/// <summary>
		/// Repeating 3-second demo cycle: the player shows 50, then the opponent shows 100, then
		/// both reset to 0. The Next button is offered from the first cycle on.
		/// </summary>
		private IEnumerator LoopPlayersScoreCoro()
		{
			for (;;)
			{
				this.SetScore(TutorialMultiplayer.ePlayer.My, 50);
				yield return new WaitForSeconds(1f);
				this.SetScore(TutorialMultiplayer.ePlayer.Enemy, 100);
				yield return new WaitForSeconds(1f);
				TutorialHUD.Instance.ShowNextButton(0f, true);
				this.SetScore(TutorialMultiplayer.ePlayer.My, 0);
				this.SetScore(TutorialMultiplayer.ePlayer.Enemy, 0);
				yield return new WaitForSeconds(1f);
			}
		}

		/// <summary>
		/// Places a fixed layout of 5 tiles with set values. StopLoopPowerup and the SetOnes loop
		/// also use it to restore the board after a power-up changes it.
		/// </summary>
		private IEnumerator SetTilesOnBoard(float tileInterval = 0.1f)
		{
			Singleton<BoardBehaviour>.Me.SetTile(new TileBoardPos(0, 5), 8);
			yield return new WaitForSeconds(tileInterval);
			Singleton<BoardBehaviour>.Me.SetTile(new TileBoardPos(4, 6), 4);
			yield return new WaitForSeconds(tileInterval);
			Singleton<BoardBehaviour>.Me.SetTile(new TileBoardPos(5, 6), 2);
			yield return new WaitForSeconds(tileInterval);
			Singleton<BoardBehaviour>.Me.SetTile(new TileBoardPos(1, 6), 2);
			yield return new WaitForSeconds(tileInterval);
			Singleton<BoardBehaviour>.Me.SetTile(new TileBoardPos(6, 7), 4);
			yield return new WaitForSeconds(tileInterval);
			yield break;
		}

		/// <summary>
		/// Stopping first also undoes the previously looped power-up's effect on the board before
		/// the new loop begins.
		/// </summary>
		private void StartLoopPowerup(PowerUpType_Multiplayer powerup)
		{
			this.StopLoopPowerup();
			this.loopPowerupEnumerator = this.LoopPowerUpCoro(powerup);
			base.StartCoroutine(this.loopPowerupEnumerator);
		}

		private void StopPowerUpsCoro()
		{
			if (this.loopPowerupEnumerator != null)
			{
				base.StopCoroutine(this.loopPowerupEnumerator);
				this.loopPowerupEnumerator = null;
			}
		}

		/// <summary>
		/// Undoes the board effect of the power-up last set in lastLoopedPowerup: Freeze is
		/// unfrozen, and SetOnes or Bomb get the fixed tile layout placed again. That field is not
		/// cleared, so later calls repeat the same undo.
		/// </summary>
		private void StopLoopPowerup()
		{
			this.StopPowerUpsCoro();
			if (this.lastLoopedPowerup == PowerUpType_Multiplayer.Freeze)
			{
				Singleton<BoardBehaviour>.Me.Unfrozen();
				return;
			}
			if (this.lastLoopedPowerup == PowerUpType_Multiplayer.SetOnes)
			{
				base.StartCoroutine(this.SetTilesOnBoard(0f));
				return;
			}
			if (this.lastLoopedPowerup == PowerUpType_Multiplayer.Bomb)
			{
				base.StartCoroutine(this.SetTilesOnBoard(0f));
			}
		}

		/// <summary>
		/// Replays the power-up as if the opponent had sent it through MessagesHandler, with the
		/// power-up index (0, 1 or 2) as the second argument. After each use the Next button is
		/// offered, and the board is reset before the next pass where the loop does that itself.
		/// </summary>
		private IEnumerator LoopPowerUpCoro(PowerUpType_Multiplayer powerup)
		{
			this.lastLoopedPowerup = powerup;
			for (;;)
			{
				yield return new WaitForEndOfFrame();
				if (powerup == PowerUpType_Multiplayer.Freeze)
				{
					MessagesHandler.OnMessageReceived(1, 0, null, null);
					yield return new WaitForSeconds(2f);
					TutorialHUD.Instance.ShowNextButton(0f, true);
					yield return new WaitForSeconds(2f);
					Singleton<BoardBehaviour>.Me.Unfrozen();
					yield return new WaitForSeconds(1f);
				}
				else if (powerup == PowerUpType_Multiplayer.SetOnes)
				{
					MessagesHandler.OnMessageReceived(1, 1, null, null);
					yield return new WaitForSeconds(1f);
					TutorialHUD.Instance.ShowNextButton(0f, true);
					yield return new WaitForSeconds(2f);
					yield return base.StartCoroutine(this.SetTilesOnBoard(0.1f));
					yield return new WaitForSeconds(1f);
				}
				else if (powerup == PowerUpType_Multiplayer.Bomb)
				{
					MessagesHandler.OnMessageReceivedParam(1, 2, 0, 0, new Dictionary<string, int>
					{
						{
							"MinTileYPos",
							4
						}
					});
					yield return new WaitForSeconds(1f);
					TutorialHUD.Instance.ShowNextButton(0f, true);
					yield return new WaitForSeconds(1f);
				}
			}
		}

		/// <summary>
		/// Only the opponent's score is also sent through MessagesHandler; the player's score goes
		/// through GUtility.
		/// </summary>
		public void SetScore(TutorialMultiplayer.ePlayer player, int score = 0)
		{
			if (player == TutorialMultiplayer.ePlayer.My)
			{
				this.MyScore = score;
				return;
			}
			if (player == TutorialMultiplayer.ePlayer.Enemy)
			{
				this.EnemyScore = score;
				MessagesHandler.OnMessageReceived(0, score, 0, null);
			}
		}

		public void AddScore(TutorialMultiplayer.ePlayer player, int addScore = 0)
		{
			if (player == TutorialMultiplayer.ePlayer.My)
			{
				this.MyScore += addScore;
				return;
			}
			if (player == TutorialMultiplayer.ePlayer.Enemy)
			{
				this.EnemyScore += addScore;
				MessagesHandler.OnMessageReceived(0, this.EnemyScore, 0, null);
			}
		}

		/// <summary>
		/// When no entry matches, returns a default Step whose msgKey is null, so
		/// ShowTutorialHudMsg hides the HUD instead of showing text.
		/// </summary>
		private TutorialMultiplayer.Step FindStep(TutorialMultiplayer.eSteps stepType)
		{
			List<TutorialMultiplayer.Step> list = (from step in this.steps
			where step.stepType == stepType
			select step).ToList<TutorialMultiplayer.Step>();
			if (list.Count > 0)
			{
				return list[0];
			}
			return default(TutorialMultiplayer.Step);
		}

		/// <summary>
		/// A null or empty key hides the popup. Otherwise the popup is shown, and popupShowTime
		/// records half a second past the current level time.
		/// </summary>
		private void ShowTutorialHudMsg(string msgLocalKey, bool showNextButton = false, float nextDelay = 0f)
		{
			if (!string.IsNullOrEmpty(msgLocalKey))
			{
				TutorialHUD.Instance.Show(msgLocalKey, false, showNextButton, nextDelay, true, 0f);
				this.popupShowTime = Time.timeSinceLevelLoad + 0.5f;
				return;
			}
			TutorialHUD.Instance.Hide();
		}

		/// <summary>
		/// Outside the tutorial every tile may be pressed. Inside it, presses are limited only
		/// during ClickTargetPos, to the start and destination cells.
		/// </summary>
		public bool AllowPressTile(TileBoardPos pos)
		{
			return !TutorialMultiplayer.IsTutorialMultiplayer || (this.CurrentStep.stepType != TutorialMultiplayer.eSteps.ClickTargetPos || pos.IsEqual(this.destTilePos) || pos.IsEqual(this.starTilePos));
		}

		private void StartTutorialBot(int addScore = 0, float time = 0f, bool usePowerups = false)
		{
			this.StopTutorialBot();
			this.tutorialBotCoroutine = base.StartCoroutine(this.TutorialBotCoro(addScore, time, usePowerups));
		}

		/// <summary>
		/// The stored handle is kept after stopping, so calling this again is harmless.
		/// </summary>
		private void StopTutorialBot()
		{
			if (this.tutorialBotCoroutine != null)
			{
				base.StopCoroutine(this.tutorialBotCoroutine);
			}
		}

		/// <summary>
		/// Paces the opponent's score from a per-second rate. Each 1-second tick computes
		/// scorePerSec * secCount before secCount is incremented. When that reaches the merge size
		/// chosen in nextMerge (4, 8 or 16), the opponent gains that many points and the count
		/// starts over. Example for 50 points in 30 s, about 1.67 per second: the ticks give 0,
		/// 1.67, 3.33, then 5.0, so 4 points land on the fourth tick. At most one power-up is sent,
		/// at a random moment in 20 to 80 percent of the round.
		/// </summary>
		private IEnumerator TutorialBotCoro(int addScore = 0, float time = 0f, bool usePowerups = false)
		{
			float scorePerSec = (float)addScore / time;
			int nextMerge = 0;
			float secCount = 0f;
			float scoreCount = 0f;
			float randomScore = 0f;
			List<float> randomPowerupsTimes = new List<float>();
			// Only one time is drawn, so powerUpsCounter % 3 is 0 whenever a power-up is sent.
			randomPowerupsTimes.Add(UnityEngine.Random.Range(time * 0.2f, time * 0.8f));
			randomPowerupsTimes.Sort();
			float roundTime = time;
			int powerUpsCounter = 0;
			for (;;)
			{
				yield return new WaitForSeconds(1f);
				scoreCount = scorePerSec * secCount + randomScore;
				secCount += 1f;
				if (nextMerge == 0 && scoreCount >= 4f)
				{
					secCount = 0f;
					nextMerge = UnityEngine.Random.Range(0, 3);
					this.AddScore(TutorialMultiplayer.ePlayer.Enemy, 4);
				}
				else if (nextMerge == 1 && scoreCount >= 8f)
				{
					secCount = 0f;
					nextMerge = UnityEngine.Random.Range(0, 3);
					this.AddScore(TutorialMultiplayer.ePlayer.Enemy, 8);
				}
				else if (nextMerge == 2 && scoreCount >= 16f)
				{
					secCount = 0f;
					nextMerge = UnityEngine.Random.Range(0, 3);
					this.AddScore(TutorialMultiplayer.ePlayer.Enemy, 16);
				}
				// Fires on the first tick once the time run in the round (roundTime - time) has
				// reached the drawn time.
				if (randomPowerupsTimes.Count > 0 && randomPowerupsTimes[0] <= roundTime - time && usePowerups)
				{
					MessagesHandler.OnMessageReceived(1, powerUpsCounter % 3, null, null);
					randomPowerupsTimes.RemoveAt(0);
					powerUpsCounter++;
				}
				float timeBefore;
				// time is decremented after the check, and the loop ends when its previous value
				// was below zero. Starting from 30, the tick values run 30 down to -1, so the
				// coroutine lasts 32 ticks.
				time = (timeBefore = time) - 1f;
				if (timeBefore < 0f)
				{
					break;
				}
			}
			yield break;
		}

		[Serializable]
		public struct Step
		{
			public TutorialMultiplayer.eSteps stepType;

			public string msgKey;
		}

		public enum ePlayer
		{
			My,
			Enemy
		}

		/// <summary>
		/// NextStep advances by these numeric values, not by declaration order, so new steps must
		/// be numbered into the flow. RememberThatPowerup (999) is only reached directly and leaves
		/// by an explicit ShowStep. None (0) is the default stepType before any step has been
		/// shown.
		/// </summary>
		public enum eSteps
		{
			None,
			WelcomeInMultiplayer = 5,
			YourOpponentIs = 10,
			NowPlayToMake100 = 15,
			WaitFor100 = 20,
			GreatNowYou = 25,
			BewareEachMatch = 30,
			YouHave30S = 35,
			PlayerPlay = 40,
			GreatButThisIsNot = 45,
			UsePowersToWin = 50,
			ToGetPowersFaster = 55,
			ClickTargetPos = 57,
			Connect7Cells = 60,
			WaitForMerge = 65,
			GreatJobNow = 70,
			FreezeCanChange = 75,
			OnesChangeRandom = 80,
			BombsDestroys = 85,
			UseThemWisely = 90,
			OkThatAll = 95,
			WaitForWin60s = 100,
			RememberThatPowerup = 999,
			EndTutorial = 105
		}
	}
}
