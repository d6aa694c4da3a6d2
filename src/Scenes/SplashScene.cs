using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;

/// <summary>
/// The scene of the "init" state: the splash that fades out while the progress loads.
/// </summary>
public static class SplashScene
{
	[SceneBuilder("Splash", 1)]
	static void Build()
	{
		var splash = new GameObject("Splash").AddComponent<SplashFade>();
		splash.listSplashes = new System.Collections.Generic.List<Image> { View.Add<Image>(splash.transform, "Logo") };
		MultiplayerViews.BuildMail();
	}
}
