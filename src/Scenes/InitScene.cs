using UnityEngine;
using UnityEngine.Hosting;
using Valtanix.Core;

/// <summary>
/// The first scene of the build: the object that starts the framework.
/// </summary>
public static class InitScene
{
	[SceneBuilder("Init", 0)]
	static void Build()
	{
		new GameObject("Core").AddComponent<CoreBootstrap>();
	}
}
