/*
 * Runs the end-of-game screen: it collects score and coins, credits them to the store, grants
 * experience, reports ranks, and animates the score and coin counters before revealing the bottom
 * buttons. OnWillShow resets the labels unless the static actionAfterGameOverDone flag says the
 * results were already processed. OnShown then processes them once through ActionAfterGameOver and
 * GainBaseData and starts the animation coroutine. A rewarded video can double the coins:
 * DoubleCoins hooks playback events, and on success the extra coins are added and the counter
 * animates from the old total to the doubled one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Valtanix;
using Valtanix.UI;
using Valtanix.Effects;
using ElriLio;

public class GameOverWindow : StandardWindow
{
	/// <summary>
	/// Raised once per processed game over, with the game mode and final score.
	/// </summary>
	public static event System.Action<GameModes, int> GameOverScore;

	/// <summary>
	/// Static, so the once-per-game guard survives the window being hidden and shown again, until
	/// ResetGameOverWindow or ResetWindow clears it.
	/// </summary>
	private static bool actionAfterGameOverDone = false;
	/// <summary>
	/// True while the score and coin counters run; the double-coins animation waits for it to
	/// become false.
	/// </summary>
	private bool isGameOverAnimation = false;
	private bool isGameOverAnimationDone = false;
	private int score = 0;
	private int coinsEarned = 0;
	private int coinsBeforeGame = 0;

	private bool isHighscore = false;

	private MultiplayerConfig multiplayerConfig = null;

	public GameObject doubleCoinsGO;
	public GameObject leaderboardsGO;
	public GameObject noInternetConnectionGO;
	public GameObject restartButtonGO;

	public Label scoreLabel;
	public Label coinsLabel;
	public Label titleLabel;

	public Label highscoreTextLabel;
	public Label highscoreLabel; // Instance Highscore
	public Label highscoreBarLabel; // HighscoreBar Score
	

	public UnityEngine.UI.Image coinsImage;
	public Effect highscoreEffect;
	public ParticleSystem particleGameplayFinished;
	public ParticleSystem highscoreParticle;

	private CurrencyHud currencyHud;
	public CurrencyHud CurrencyHudRef
	{
		get
		{
			if (currencyHud == null)
			{
				currencyHud = Core.UI.GetWindow<CurrencyHud>();
			}
			return currencyHud;
		}
	}

	public Effect bottomButtons;


	public RewardAnimation rewardAnimation;

	/// <summary>
	/// Seconds a counter takes to run from its start to its final value.
	/// </summary>
	private float pointsAndCoinsAnimTime = 0.4f;

	void Awake()
	{
		multiplayerConfig = MultiplayerConfig.Instance;
	}

	public static void ResetGameOverWindow()
	{
		actionAfterGameOverDone = false;
	}

	/// <summary>
	/// Puts the window in its pre-animation state: buttons scaled to zero, counters at zero, the
	/// stored highscore shown, and the mode title set. The restart button appears only outside
	/// brawl mode or when a brawl is available.
	/// </summary>
	public void ResetWindow()
	{
		bottomButtons.transform.localScale = Vector3.zero;

		isGameOverAnimationDone = false;
		actionAfterGameOverDone = false;

		leaderboardsGO.SetActive(false);
		noInternetConnectionGO.SetActive(false);

		scoreLabel.text = "0";
		coinsLabel.text = "0";
		highscoreLabel.text = HighscoreHandler.GetCurrentHighScore().ToString();

		bool highscoreRestartButtonCondition = !BrawlsDataHandler.IsCurModeBrawl() || BrawlsDataHandler.IsBrawlAvailable();
		restartButtonGO.SetActive(highscoreRestartButtonCondition);

		titleLabel.SetText(GameModesHandler.GetModeNameKey (GUtility.Me.curMode));

		// The font size is chosen from the combined length of the localized highscore word and the
		// number; over 23 characters it uses 35.
		if (Core.Locale.GetString("highscore").Length + highscoreLabel.text.Length > 23)
		{
			highscoreTextLabel.fontSize = 35;
			highscoreLabel.fontSize = 35;
		}
		else if (Core.Locale.GetString("highscore").Length + highscoreLabel.text.Length > 19)
		{
			highscoreTextLabel.fontSize = 40;
			highscoreLabel.fontSize = 40;
		}
		else
		{
			highscoreTextLabel.fontSize = 40;
			highscoreLabel.fontSize = 40;
		}
	}

	protected override void OnWillShow()
	{
		highscoreEffect.gameObject.SetActive(false);
		highscoreEffect.ResetEffect();

		// Releases the banner display restriction up to two times, stopping early once it is no
		// longer locked.
		for (int i = 0; i < 2; i++)
		{
			if (Core.Adverts.Banners.DisplayRestrictions.IsLocked)
			{
				Core.Adverts.Banners.DisplayRestrictions.Release();
			}
		}

		base.OnWillShow();

		bTween.instance.Stop(scoreLabel.gameObject);
		bTween.instance.Stop(highscoreEffect.gameObject);

		rewardAnimation.eventAnimCoinsProgress += HandleAnimCoinsProgress;

		// Skipped when the results were already processed, so showing the window again keeps the
		// current values.
		if (!actionAfterGameOverDone)
		{

			ResetWindow();
		}
	}
	protected override void OnShown()
	{
		base.OnShown();

		Core.UI.ShowWindow(AppModule.CurrencyHUDName);
		Singleton<GUtility>.Me.GameStatus = GamePlayState.Gameover;

		// Must run before the coroutine, which reads the score, coinsEarned and isHighscore values
		// set by GainBaseData.
		ActionAfterGameOver();

		StartCoroutine(OnShownCoroutine());

		Core.Data.SaveAll();
	}
	
	/// <summary>
	/// Waits 0.3 s and for focus, then plays the counters only on the first show. The buttons
	/// appear 1.5 s later with a highscore and 0.5 s later without one, leaving time for the
	/// highscore effect.
	/// </summary>
	IEnumerator OnShownCoroutine()
	{
		yield return new WaitForSeconds(0.3f);

		while (!IsFocused)
		{
			yield return new WaitForEndOfFrame();
		}

		if (!isGameOverAnimationDone)
		{
			yield return StartCoroutine(GameOverAnimations());
			yield return new WaitForSeconds(0.5f);
		}

		if (!isGameOverAnimationDone)
		{
			if (isHighscore)
			{
				Utils.InvokeAfter(() =>
					{
						bottomButtons.Play();
					}, 1.5f);
			}
			else
			{
				Utils.InvokeAfter(() =>
					{
						bottomButtons.Play();
					}, 0.5f);
			}
		}

		if (isHighscore)
		{
			highscoreEffect.ResetEffect();
			highscoreEffect.gameObject.SetActive(true);
			highscoreEffect.Play();
			// The highscore bar grows from 20 by 20 to 80% of this window's width and 165 units
			// high.
			bTween.instance.SizeDelta(highscoreEffect.GetComponent<RectTransform>(), new Vector2(20f, 20f), new Vector2(GetComponent<RectTransform>().rect.width * 0.8f, 165f),
				0.6f, bTween.eLoopType.None, Ease.EaseOutQuart);
			bTween.instance.LetterSpacing(highscoreBarLabel.GetComponent<UnityEngine.UI.LetterSpacing>(), -60f, 0f,
				0.6f, bTween.eLoopType.None, Ease.EaseOutQuart);
			highscoreParticle.Play();
			Core.Audio.Play("Highscore");
		}

		isGameOverAnimationDone = true;
	}

	IEnumerator GameOverAnimations()
	{
		isGameOverAnimation = true;
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		particleGameplayFinished.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.2f);

		while (!IsFocused)
		{
			yield return new WaitForEndOfFrame();
		}

		if (score > 0)
		{
			Core.Audio.Play("ScoreCounter");
			// The step is fixed from a single frame's deltaTime, so the count takes about 0.4 s
			// only at a steady frame rate. At 60 fps the step is about 0.042, giving roughly 24
			// frames, and a score of 1000 shows 500 at t = 0.5. The exact score is set after the
			// loop.
			float delta = Time.deltaTime / pointsAndCoinsAnimTime;
			for (float t = delta; t < 1f; t += delta)
			{
				scoreLabel.text = Mathf.RoundToInt(score * t).ToString();
				yield return new WaitForEndOfFrame();
			}

			scoreLabel.text = score.ToString();
			yield return new WaitForSeconds(0.7f);
		}
		else
		{
			scoreLabel.text = score.ToString();
		}

		yield return StartCoroutine(AnimateGainedCoins(0, coinsEarned));
		isGameOverAnimation = false;

		Core.Data.SaveAll();
	}

	#region After Animation
	private void ActionAfterGameOver()
	{
		if (!actionAfterGameOverDone)
		{
			actionAfterGameOverDone = true;

			Core.Audio.Play("FreamAppear");

			#region GainBaseData
			GainBaseData();
			
			MultiplayerConfig.GameRewards rewards = multiplayerConfig.GetGameReward(Singleton<GUtility>.Me.curMode);
			if (rewards != null)
			{
				// For example, baseExp 10 and expPerCoin 2 with 5 coins grants 20 experience.
				int exp = rewards.baseExp + rewards.expPerCoin * coinsEarned;
				ZENVINIA.LevellingManager.AddExperience(exp);
				ZENVINIA.Betting.CheckLevelUp();
			}
			#endregion

			// The double-coins offer is shown only when a video is available and more than 4 coins
			// were earned.
			doubleCoinsGO.SetActive(AppModule.IsVideoAvailable() && coinsEarned > 4);
			PluginManager.ShowAdIfPossible();
		}
	}

	protected override void OnWillHide()
	{
		base.OnWillHide();

		Core.UI.HideWindow(AppModule.CurrencyHUDName);

		StopAllCoroutines();

		rewardAnimation.eventAnimCoinsProgress -= HandleAnimCoinsProgress;
		rewardAnimation.EndAnimation();

		if (highscoreEffect != null)
		{
			highscoreEffect.gameObject.SetActive(false);
		}
	}

	protected override void OnHidden()
	{
		Core.UI.HideWindow(AppModule.CurrencyHUDName);
		
		isGameOverAnimation = false;
		if (highscoreEffect != null)
		{
			highscoreEffect.gameObject.SetActive(false);
		}

		if (particleGameplayFinished != null)
		{
			particleGameplayFinished.gameObject.SetActive(false);
		}
		
		base.OnHidden();

		PluginManager.CacheAdWithVariant(string.Empty);
	}
	#endregion

	#region GainBaseData

	public string GetCategory()
	{
		// The mode name "classic" is reported as the category "open"; any other name passes
		// through unchanged.
		var _category = GameModesHandler.GetModeZENVINIAName(GUtility.Me.curMode);
        return _category == "classic" ? "open" : _category;
	}

	/// <summary>
	/// ElriLio2 reads score and coins from its own gameplay script and compares them with its best
	/// classic score; other modes use the shared utility values. A score equal to the stored best
	/// counts as a highscore, but a score of zero never does.
	/// </summary>
	private void GainBaseData()
	{
		if (GUtility.Me.gameMode == GameModes.ElriLio2)
		{
            score = ElriLio2.GamePlayScriptElriLio2.Instance.CurrentScore;
            HighscoreHandler.SetCC2ClassicScore(score);
            coinsEarned = ElriLio2.GamePlayScriptElriLio2.Instance.EarnedCoins;
			isHighscore = score >= ElriLio2.GUtilityForElriLio2.Me.PProgress.BestScoreClassic && score > 0;
        }
		else
		{
            score = GUtility.Me.ElriLioScore;
            coinsEarned = GUtility.Me.CoinEarned;
			isHighscore = score >= HighscoreHandler.GetCurrentHighScore() && score > 0;
		}

        if (GameOverScore != null)
        {
            GameOverScore(GUtility.Me.gameMode, score);
        }

		// Coins are credited now, while the HUD is set to the pre-game count so that the later
		// animation can count up to the new total.
		coinsBeforeGame = Core.Store.GetCurrencyCount();
		Core.Store.AddCurrency(coinsEarned);
		
		CurrencyHudRef.SetCurrencyText(coinsBeforeGame, false);
		GamesCurrencyProduce.Produce(eGetCurrencyPlace.CoinsForScore, coinsEarned);

		if (isHighscore)
			RateMePopup.ReportHighscore();

		HighscoreHandler.CreateScoreRecord(score, GUtility.Me.gameMode);
			
		ZENVINIA.MultiplayerStats.Ranks ranks = ZENVINIA.MultiplayerStats.GetRanks(GetCategory());

		// Ranks are shown only when connected and when neither rank is -1; otherwise the
		// no-connection notice is shown.
		if (BrawlsDataHandler.isZENVINIAConnected() && ranks.countryRank != -1 && ranks.globalRank != -1)
		{
			LeaderboardHandler.rank = ranks;
			
			leaderboardsGO.SetActive(true);
			noInternetConnectionGO.SetActive(false);

		}
		else
		{
			leaderboardsGO.SetActive(false);
			noInternetConnectionGO.SetActive(true);
		}
	}
	#endregion

	/// <summary>
	/// Counts the label from coinsEarnedBefore up to gainedCoins, plays the coin fly animation,
	/// then starts the HUD counter from the currency minus the newly added part. When doubling from
	/// 6 to 12 with 112 in the store, the label shows 9 at t = 0.5 and the HUD starts at 106.
	/// </summary>
	IEnumerator AnimateGainedCoins(int coinsEarnedBefore = 0, int gainedCoins = 0)
	{
		coinsLabel.text = 0 + string.Empty;
		if (gainedCoins > 0)
		{
			Core.Audio.Play("ScoreCounter");
			float delta = Time.deltaTime / pointsAndCoinsAnimTime;
			for (float t = delta; t < 1f; t += delta)
			{
				int coinsAtm = Mathf.RoundToInt((gainedCoins - coinsEarnedBefore) * t) + coinsEarnedBefore;
				coinsLabel.text = coinsAtm.ToString();
				yield return new WaitForEndOfFrame();
			}
		}
		
		int animatedCoinsNumber = 0;
		if (gainedCoins >= 1 && gainedCoins <= 3)
		{
			animatedCoinsNumber = 1;
		} 
		else if (gainedCoins >= 4 && gainedCoins <= 10)
		{
			animatedCoinsNumber = 4;
		}
		else if (gainedCoins > 10)
		{
			animatedCoinsNumber = 4;
		}

		if (animatedCoinsNumber > 0)
		{
			rewardAnimation.StartAnimation(RewardAnimation.eRewardType.Coins, 0.7f, 1, coinsImage.transform , CurrencyHudRef.coinImage.transform);
		}

		if (gainedCoins > 0)
		{
			yield return new WaitForSeconds(0.7f);
		}

		CurrencyHudRef.StartAnimatedCurrency(CurrencyHudRef.Currency - (gainedCoins - coinsEarnedBefore), 0.5f);
		coinsLabel.text = gainedCoins.ToString();
		if (gainedCoins > 0)
			CustomParticlesHandler.instance.CreateCoinGainBig(15, Core.UI.GetWindow<CurrencyHud>().coinImage.GetComponent<RectTransform>().position - new Vector3(0f, 0f, 1f));
	}

	private void HandleAnimCoinsProgress(float progress)
	{
		Core.UI.GetWindow<CurrencyHud>().ScaleCurrencyHud(progress);
	}

	/// <summary>
	/// Removing the handlers before adding them keeps each one attached only once, even if the
	/// button is pressed repeatedly.
	/// </summary>
	public void DoubleCoins()
	{
		if (AppModule.IsVideoAvailable())
		{
			Core.Adverts.Videos.PlaybackFailed -= VideoFail;
			Core.Adverts.Videos.PlaybackCancelled -= VideoFail;
			Core.Adverts.Videos.PlaybackFinished -= VideoSuccess;
			Core.Adverts.Videos.PlaybackFailed += VideoFail;
			Core.Adverts.Videos.PlaybackCancelled += VideoFail;
			Core.Adverts.Videos.PlaybackFinished += VideoSuccess;

			AppModule.TryShowWideoAd();
		}
	}

	/// <summary>
	/// Both outcomes detach all three handlers, so a later video shown elsewhere does not trigger
	/// this window.
	/// </summary>
	void VideoFail(string result)
	{
		Core.Adverts.Videos.PlaybackFailed -= VideoFail;
		Core.Adverts.Videos.PlaybackCancelled -= VideoFail;
		Core.Adverts.Videos.PlaybackFinished -= VideoSuccess;

		AppModule.ShowMessageDialog("Video", "VideoIsNotAvailable");
	}

	void VideoSuccess(string result)
	{
		Core.Adverts.Videos.PlaybackFailed -= VideoFail;
		Core.Adverts.Videos.PlaybackCancelled -= VideoFail;
		Core.Adverts.Videos.PlaybackFinished -= VideoSuccess;

		doubleCoinsGO.SetActive(false);
		StartCoroutine(DoubleCoinsAnimation());
	}

	/// <summary>
	/// Waits for the first counters to finish, credits the same coin amount again, and sets the HUD
	/// text to the balance before that credit. It then doubles coinsEarned and replays the coin
	/// count from the old value.
	/// </summary>
	IEnumerator DoubleCoinsAnimation()
	{
		while (isGameOverAnimation)
		{
			yield return new WaitForEndOfFrame();
		}

		int coinsEarnedBefore = coinsEarned;

		GamesCurrencyProduce.Produce(eGetCurrencyPlace.CoinsForGameOverDoubleVideo, coinsEarned);
		Core.Store.AddCurrency(coinsEarned);
		CurrencyHudRef.SetCurrencyText(CurrencyHudRef.Currency - coinsEarned, false);

		coinsEarned *= 2;
		

		StartCoroutine(AnimateGainedCoins(coinsEarnedBefore, coinsEarned));
	}
}
