using UnityEngine;
using UnityEngine.Hosting;
using Valtanix.Core;

/// <summary>
/// The first scene of the build: the object that starts the framework and the game's managers,
/// which live as long as the game (the states load their scenes beside this one).
/// </summary>
public static class InitScene
{
	[SceneBuilder("Init", 0)]
	static void Build()
	{
		new GameObject("Core").AddComponent<CoreBootstrap>();
		var root = new GameObject("Managers").transform;

		var utility = View.Add<GUtility>(root, "GUtility");
		utility.EMode = ModeSettings.Build();
		utility.Achievements = SettingsViews.Achievements();
		utility.LineRend = View.Add<LineRenderer>(utility.transform, "LineRend");
		utility.BlockImage = new GameObject("BlockImage").transform;
		utility.BlockImage.SetParent(utility.transform, false);
		View.Fill(utility);

		var sounds = View.Fill(View.Add<SoundsManager>(root, "SoundsManager"));
		foreach (var type in new[] { SoundsManager.GameSoundsTypes.MergeTiles, SoundsManager.GameSoundsTypes.ComboMerge })
		{
			sounds.gameSounds.Add(type, new SoundsManager.GameSound { defaultSound = type.ToString(), uniqueModeSound = new SoundsManager.GameModesSoundsDictionary() });
		}
		View.Add<bTween>(root, "bTween");
		View.Fill(View.Add<PrefabsFactory>(root, "PrefabsFactory"));
		View.Add<ResourcesHandler>(root, "ResourcesHandler");
		View.Fill(View.Add<ObjectPools>(root, "ObjectPools"));
		var modes = View.Add<ModeManager>(root, "ModeManager");
		modes.requiredLevels.Add(GameModes.Challenge, 2);
		modes.extremeUnlockScore = 300;
		View.Add<AchievementManager>(root, "AchievementManager");
		View.Add<HighscoreHandler>(root, "HighscoreHandler");
		View.Add<NotificationCentre>(root, "NotificationCentre");
		View.Add<BrawlsDataHandler>(root, "BrawlsDataHandler");
		Particles(View.Add<CustomParticlesHandler>(root, "CustomParticlesHandler"));
		Backgrounds(View.Add<GameBackgroundsHandler>(root, "GameBackgroundsHandler"));

		BlockLockView.BuildInit(root);
		EconomyViews.BuildInit(root);
		MultiplayerViews.BuildInit(root);
	}

	/// <summary>
	/// The particle samples: the texts and icons that fly from the board are custom particles with
	/// their text mesh and sprite, the others particle systems; the animated score text needs its
	/// text mesh and trail.
	/// </summary>
	static void Particles(CustomParticlesHandler particles)
	{
		View.Fill(particles);
		foreach (var text in new[] { particles.floatingTextParticle, particles.growingNumberParticle, particles.growingSpriteParticle, particles.floatingTextParticleCC2,
			particles.growingNumberParticleCC2, particles.timesUpParticle, particles.energyGainParticle })
		{
			var particle = text.AddComponent<CustomParticle>();
			particle.transform = particle.GetComponent<Transform>();
			particle.duration = 0.5f;
			View.Fill(particle);
		}
		foreach (var system in new[] { particles.coinGainParticle, particles.coinGainParticleBig, particles.explosionParticles, particles.multiplayerExplosion })
		{
			system.AddComponent<ParticleSystem>();
		}
		particles.AnimTextMesh.AddComponent<TextMesh>();
		particles.AnimTextMesh.AddComponent<TrailRenderer>();
		foreach (Transform sample in particles.transform)
		{
			sample.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The backgrounds behind the gameplay, with their camera and canvas.
	/// </summary>
	static void Backgrounds(GameBackgroundsHandler backgrounds)
	{
		View.Fill(backgrounds);
		backgrounds.camera.AddComponent<Camera>().cullingMask = 1 << UIRoot.UILayer;
		backgrounds.aslGradient.AddComponent<SpriteRenderer>();
		foreach (GameBackgroundsHandler.BackgroundType type in System.Enum.GetValues(typeof(GameBackgroundsHandler.BackgroundType)))
		{
			var go = new GameObject(type + "Background");
			go.transform.SetParent(backgrounds.canvas.transform, false);
			go.SetActive(false);
			backgrounds.backgroundsParameters.Add(new GameBackgroundsHandler.BackgroundParameters { type = type, backgrougGO = go, bgCamDepth = GameBackgroundsHandler.DepthType.UnderAll, gpCamFlag = CameraClearFlags.Depth, background = true });
		}
		backgrounds.depthDictionary.Add(GameBackgroundsHandler.DepthType.UnderAll, -10f);
		backgrounds.depthDictionary.Add(GameBackgroundsHandler.DepthType.AboveGameplay, 5f);
		backgrounds.depthDictionary.Add(GameBackgroundsHandler.DepthType.AboveAll, 50f);
	}
}
