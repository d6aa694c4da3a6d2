using System.Collections.Generic;
using Multiplayer;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Valtanix.UI;
using ZENVINIA;
using Button = Valtanix.UI.Button;

/// <summary>
/// The views of multiplayer, brawls, mail and rankings.
/// </summary>
public static class MultiplayerViews
{
	const string BrawlMailPath = "Mails/BrawlMail";
	const string RewardMailPath = "Mails/MultiplayerReward";

	/// <summary>
	/// Builds the online objects that live across scenes, under the Init scene's root.
	/// </summary>
	public static void BuildInit(Transform root)
	{
		// The tutorial's guided moves reach the cells (6,7) and (3,6): the multiplayer board is 7 by 8.
		var utility = root.GetComponentInChildren<GUtility>(true);
		var modes = utility.EMode;
		// A serialized mode is never null: the brawl timers read the current one before any game.
		if (utility.CurEMode == null)
		{
			utility.CurEMode = new Mode();
		}
		modes[(int)GameModes.Multiplayer].Column = 7;
		modes[(int)GameModes.Multiplayer].Row = 8;

		// The match's effects: the growing score and combo text of a merge, the countdown of a
		// time-out, the battery's gain, the power-ups' throws and blasts, and the background's
		// stripes that light up on a big merge.
		var particles = root.GetComponentInChildren<CustomParticlesHandler>(true);
		foreach (var particle in new[] { particles.growingNumberParticle, particles.floatingTextParticle, particles.timesUpParticle, particles.energyGainParticle })
		{
			var text = particle.GetComponent<CustomParticle>() ?? particle.AddComponent<CustomParticle>();
			text.valueFont = particle.GetComponent<TextMesh>() ?? particle.AddComponent<TextMesh>();
			text.duration = 0.5f;
		}
		foreach (var particle in new[] { particles.explosionParticles, particles.multiplayerExplosion, particles.bombThrowParticle, particles.bombExplodeParticle, particles.attack1x5Particle, particles.freezeBombThrowParticle, particles.freezeParticle })
		{
			if (particle.GetComponent<ParticleSystem>() == null) particle.AddComponent<ParticleSystem>();
		}
		// The images that a used power-up's button sends flying.
		var pools = root.GetComponentInChildren<ObjectPools>(true);
		if (pools.imagesPool.imageSample == null)
		{
			pools.imagesPool.imageSample = View.Add<Image>(pools.transform, "imageSample").gameObject;
			pools.imagesPool.imageSample.SetActive(false);
			pools.imagesPool.imagesWarehouse = View.Add<RectTransform>(pools.transform, "imagesWarehouse").gameObject;
		}
		var backgrounds = root.GetComponentInChildren<GameBackgroundsHandler>(true);
		backgrounds.aslGradient.GetComponent<SpriteRenderer>().sharedMaterial = Resources.Load<Material>("Materials/ASLine");
		// The match window lasts from the search for an opponent to the result after the match; the
		// game's side starts the match once the opponent is drawn.
		var online = View.Add<Canvas>(root, "ZENVINIACanvas").transform;
		var drawing = View.Fill(View.Window<DrawingOpponentWindowControl>(online, "DrawingOpponentWindow"));
		View.Button<Button>(drawing.transform, "Close", drawing, "CloseResult");
		View.Add<MatchStarter>(root, "MatchStarter");

		var brawls = root.GetComponentInChildren<BrawlsDataHandler>(true);
		brawls.newBrawlMail = BrawlMailPath;
		brawls.brawlsColors = new Color[7];
		// The countdowns live with the game, so the menu's tiles hear the new week after the times are counted.
		View.Add<BrawlsTimersHandler>(root, "BrawlsTimersHandler");
		View.Add<ServerTime>(root, "ServerTime");

		// Its Start tells the mail system, which wakes with the splash scene (BuildMail).
		brawls.enabled = false;
	}

	/// <summary>
	/// Builds the mail system under the Init scene's root, with the splash scene: its Awake asks for
	/// the server time, which ServerTime makes in its Start, as a scene loaded after ServerTime's.
	/// The brawls' data handler, which tells it of its mail in Start, starts then.
	/// </summary>
	public static void BuildMail()
	{
		var brawls = BrawlsDataHandler.instance;
		var root = brawls.transform.parent;
		var mailGO = new GameObject("MailSystem");
		mailGO.SetActive(false);
		mailGO.transform.SetParent(root, false);
		var rewards = View.Add<MultiplayerRewardWrapper>(mailGO.transform, "MultiplayerRewardMail");
		rewards.prefab = RewardMailPath;
		var mails = new List<GameObject> { brawls.gameObject, rewards.gameObject };
		var daily = root.GetComponentInChildren<DailyBonusWrapper>(true);
		if (daily != null)
		{
			mails.Add(daily.gameObject);
		}
		typeof(MailSystem).GetField("imailsGOs", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(mailGO.AddComponent<MailSystem>(), mails);
		mailGO.SetActive(true);
		brawls.enabled = true;
	}

	/// <summary>
	/// Builds the multiplayer, brawl, mail and ranking windows under the menu scene's canvas.
	/// </summary>
	public static void BuildMenu(Transform canvas)
	{
		// The ranking window opens the full rankings, also in multiplayer, where its leaderboard is hidden.
		var ranking = canvas.GetComponentInChildren<RankingWindow>(true);
		View.Button<Button>(ranking.transform, "Rankings", ranking, "ShowRankings");

		var mailBox = View.Window<MailBoxWindow>(canvas, MailBoxWindow.windowKey);
		mailBox.scroller = View.Add<RectTransform>(mailBox.transform, "scroller").gameObject.AddComponent<ScrollRectSnap>();
		View.Fill(mailBox.scroller);
		mailBox.prefScrollGO = View.Add<RectTransform>(mailBox.transform, "Page").gameObject;
		mailBox.prefScrollGO.SetActive(false);
		View.Fill(mailBox);
		// The top HUD's mail button opens the box.
		var mailButton = canvas.Find("TopHud/Mail");
		if (mailButton != null)
		{
			mailButton.GetComponent<Button>().onClick.AddPersistentListener(mailBox, "Show");
		}

		var stake = View.Window<ChooseStakeWindowControlExtension>(canvas, "ChooseStakeWindow");
		for (int i = 0; i < BettingManager.bettingConfig.stakeLevels.Count; i++)
		{
			var button = View.Button<Button>(stake.transform, "Stake" + i);
			button.onClick.AddPersistentListener(stake, "ChooseStake", i);
			button.GetComponentInChildren<Label>(true).SetTextDirectly(((int)BettingManager.bettingConfig.stakeLevels[i].currentStakeAmount).ToString());
		}
		View.Button<Button>(stake.transform, "Close", stake, "Hide");
	}

	/// <summary>
	/// Builds the multiplayer HUD, brawl timers and battery screen under the game scene's canvas.
	/// </summary>
	public static void BuildGame(Transform canvas)
	{
		var initializer = Object.FindObjectOfType<GameplayInitializer>();
		var hud = canvas.Find("StandardGameHUD");

		// The match HUD shows with the board; its timer wakes once the board's cells exist.
		var match = View.Add<RectTransform>(canvas, "Multiplayer").gameObject;
		match.SetActive(false);
		var scores = Scores(match.transform);
		Avatars(match.transform);
		var timer = MatchTimer(match.transform);
		timer.gameObject.SetActive(false);
		View.Add<EnergyHandler>(match.transform, "Energy");
		var powerUps = PowerUps(match.transform);
		var bot = View.Add<BotScript>(match.transform, "Bot");

		var tutorialGO = new GameObject("TutorialMultiplayer");
		tutorialGO.transform.SetParent(canvas, false);
		tutorialGO.SetActive(false);
		var tutorial = tutorialGO.AddComponent<TutorialMultiplayer>();
		tutorial.timer = timer;
		tutorial.botScript = bot;
		tutorial.powerUpsHud = powerUps;
		tutorial.enemyPowerUpsIcons = View.Add<RectTransform>(scores.transform, "EnemyPowerUps").gameObject;
		tutorial.steps = new List<TutorialMultiplayer.Step>();
		foreach (TutorialMultiplayer.eSteps step in System.Enum.GetValues(typeof(TutorialMultiplayer.eSteps)))
		{
			if (step != TutorialMultiplayer.eSteps.None)
			{
				tutorial.steps.Add(new TutorialMultiplayer.Step { stepType = step, msgKey = "TutorialMultiplayer" + step });
			}
		}

		var excluded = new List<GameObject>();
		foreach (var name in new[] { "Undo", "RemoveTiles", "Restart", "Score", "Highscore" })
		{
			var child = hud.Find(name);
			if (child != null) excluded.Add(child.gameObject);
		}
		initializer.gameModesObjects.Add(GameModes.Multiplayer, new GameplayInitializer.GameModeObjects { includedObjects = new[] { match, tutorialGO }, excludedObjects = excluded.ToArray() });

		// The brawls' countdown, and the battery of the Battery brawl.
		var brawlTimer = View.Fill(View.Add<RectTransform>(hud, "BrawlTimer").gameObject.AddComponent<BrawlsTimer>());
		brawlTimer.gameObject.SetActive(false);
		var battery = Battery(canvas);
		initializer.brawlsObjects = new GameplayInitializer.GameModeObjects { includedObjects = new[] { brawlTimer.gameObject }, excludedObjects = new GameObject[0] };
		var batteryMode = (GameModes)GameModesHandler.GetBrawlNumber("Battery_issue");
		initializer.gameModesObjects.Add(batteryMode, new GameplayInitializer.GameModeObjects { includedObjects = new[] { battery }, excludedObjects = new GameObject[0] });

		var window = canvas.GetComponentInChildren<GameOverWindow>(true);
		if (window != null && window.leaderboardsGO != null)
		{
			// The rank panel: the world and country ranks with their change, and the button to the full rankings.
			var ranks = window.leaderboardsGO.AddComponent<LeaderboardHandler>();
			ranks.worldRankBar = RankBar(ranks.transform, "WorldRank");
			ranks.countryRankBar = RankBar(ranks.transform, "CountryRank");
			View.Button<Button>(ranks.transform, "Rankings", ranks, "ShowFullScreenLeaderboards");
			View.Label(window.noInternetConnectionGO.transform, "NoConnection", "checkInternet");
		}
	}

	static LeaderboardHandler.LeaderboardBar RankBar(Transform parent, string name)
	{
		var bar = View.Add<RectTransform>(parent, name);
		return new LeaderboardHandler.LeaderboardBar { icon = View.Add<Image>(bar, "Icon"), gainIcon = View.Add<Image>(bar, "Gain"), rank = View.Label(bar, "Rank"), rankChange = View.Label(bar, "Change") };
	}

	/// <summary>
	/// The two players' names, scores and avatars, and the bar that splits the points.
	/// </summary>
	static ScoreHandler Scores(Transform parent)
	{
		var scores = View.Add<RectTransform>(parent, "Scores").gameObject.AddComponent<ScoreHandler>();
		scores.myPlayerPanel = Panel(scores.transform, "Player");
		scores.enemyPlayerPanel = Panel(scores.transform, "Enemy");
		scores.minT = 0.1f;
		scores.maxT = 0.9f;
		scores.startBarWidth = 100f;
		scores.endBarWidth = 900f;
		scores.baseBarHeight = 20f;
		scores.hugeBarHeight = 40f;
		return View.Fill(scores);
	}

	static ScoreHandler.PlayerPanel Panel(Transform parent, string name)
	{
		var panel = View.Add<RectTransform>(parent, name);
		return new ScoreHandler.PlayerPanel
		{
			avatarGroup = View.Add<RectTransform>(panel, "Avatar"),
			name = View.Label(panel, "Name"),
			score = View.Label(panel, "Score"),
			image = View.Add<Image>(panel, "Image")
		};
	}

	static void Avatars(Transform parent)
	{
		var avatars = View.Add<RectTransform>(parent, "Avatars").gameObject.AddComponent<AvatarsController>();
		avatars.p1Animator = View.Add<Animator>(avatars.transform, "EnemyAnimator");
		avatars.p2Animator = View.Add<Animator>(avatars.transform, "PlayerAnimator");
		avatars.enemy = AvatarObjects(avatars.transform, "EnemyAvatar", AvatarsController.PlayerType.Enemy);
		avatars.player = AvatarObjects(avatars.transform, "PlayerAvatar", AvatarsController.PlayerType.My);
		avatars.freezeIcons = new Sprite[3];
		avatars.scoresAnimations = new AvatarsController.ScoreAnimationsThreshold[0];
		View.Fill(avatars);
	}

	static AvatarsController.PlayerObjects AvatarObjects(Transform parent, string name, AvatarsController.PlayerType type)
	{
		var avatar = View.Add<RectTransform>(parent, name);
		return new AvatarsController.PlayerObjects { avatarPosition = avatar, avatarTransform = avatar, icon = new SpriteMorph(), type = type };
	}

	static Multiplayer.Timer MatchTimer(Transform parent)
	{
		var timer = View.Add<RectTransform>(parent, "Timer").gameObject.AddComponent<Multiplayer.Timer>();
		timer.clockImage = View.Add<Image>(timer.transform, "Clock");
		timer.timeLeftText = View.Label(timer.transform, "TimeLeft");
		timer.criticalTime = 10f;
		timer.coloringCurve = new AnimationCurve();
		return View.Fill(timer);
	}

	/// <summary>
	/// The three power-ups the player throws at the opponent: freeze, ones and bomb.
	/// </summary>
	static PowerUpsHud PowerUps(Transform parent)
	{
		var go = View.Add<RectTransform>(parent, "PowerUps").gameObject;
		go.AddComponent<CanvasGroup>();
		go.AddComponent<CanvasGroupAlpha>();
		var powerUps = go.AddComponent<PowerUpsHud>();
		powerUps.anchor = go.transform;
		powerUps.multiplayersPowerUps = View.Add<RectTransform>(go.transform, "Buttons").gameObject;
		foreach (PowerUpType_Multiplayer type in System.Enum.GetValues(typeof(PowerUpType_Multiplayer)))
		{
			var button = View.Add<RectTransform>(powerUps.multiplayersPowerUps.transform, type.ToString()).gameObject.AddComponent<Multiplayer.PowerUpButton>();
			button.powerUpID = type;
			button.gameObject.AddComponent<Button>().onClick.AddPersistentListener(button, "UsePowerUp");
			// The active look is rendered into the texture of the particles that fly to the opponent.
			var active = View.Add<RectTransform>(button.transform, "powerUpActiveImages");
			active.sizeDelta = new Vector2(100f, 100f);
			typeof(Multiplayer.PowerUpButton).GetField("particlesMaterial", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(button, Resources.Load<Material>("Materials/PowerUpParticles"));
			typeof(Multiplayer.PowerUpButton).GetField("powerUpActiveImages", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(button, active.gameObject);
			View.Fill(button);
		}
		return powerUps;
	}

	/// <summary>
	/// The battery of the Battery brawl: its fill and its charge in percent.
	/// </summary>
	static GameObject Battery(Transform canvas)
	{
		var battery = View.Add<Canvas>(canvas, "Battery").gameObject.AddComponent<BatteryIssueScreen>();
		battery.canvas = battery.GetComponent<Canvas>();
		battery.fillImage = View.Add<Image>(battery.transform, "Fill");
		battery.batteryValue = View.Label(battery.transform, "BatteryValue");
		View.Fill(battery);
		battery.gameObject.SetActive(false);
		return battery.gameObject;
	}

	/// <summary>
	/// The power-ups' flights from the opponent's avatar to the changed cells: freeze, ones, bomb.
	/// </summary>
	[ResourceBuilder("Multiplayer/FreezeAnimation")]
	static GameObject FreezeAnimation()
	{
		return View.Add<Image>(null, "FreezeAnimation").gameObject;
	}

	[ResourceBuilder("Multiplayer/OnesAnimation")]
	static GameObject OnesAnimation()
	{
		return View.Add<Image>(null, "OnesAnimation").gameObject;
	}

	[ResourceBuilder("Multiplayer/BombAnimation")]
	static GameObject BombAnimation()
	{
		return View.Add<Image>(null, "BombAnimation").gameObject;
	}

	/// <summary>
	/// The mail of the week's brawl: its title, its board and the button that plays it.
	/// </summary>
	[ResourceBuilder(BrawlMailPath)]
	static GameObject BrawlMailPrefab()
	{
		var mail = View.Add<RectTransform>(null, "BrawlMail").gameObject.AddComponent<BrawlMail>();
		mail.title = View.Label(mail.transform, "Title");
		mail.image = View.Add<Image>(mail.transform, "Board");
		View.Button<Button>(mail.transform, "Play", mail, "PlayGame");
		return mail.gameObject;
	}

	/// <summary>
	/// The mail of the weekly rewards: the coins, gems and place, and the collect button.
	/// </summary>
	[ResourceBuilder(RewardMailPath)]
	static GameObject RewardMailPrefab()
	{
		var reward = View.Add<RectTransform>(null, "MultiplayerRewardMail").gameObject.AddComponent<MultiplayerReward>();
		reward.claimButton = View.Button<Button>(reward.transform, "Collect", reward, "CollectButton").gameObject;
		View.Fill(reward);
		return reward.gameObject;
	}
}
