// Stand-in for Unity's SceneManager: scenes are built by the game's scene builders, by name; single loads replace every object that was not kept.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Hosting;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal int handle;
		internal string sceneName;
		internal int index;

		public string name { get { return sceneName; } }
		public bool IsValid() { return handle != 0; }

		public GameObject[] GetRootGameObjects()
		{
			// An invalid or unloaded scene gives an empty array here, unlike Unity, which throws
			// an ArgumentException for a scene that is not loaded.
			int h = handle;
			return Engine.AllGameObjects().Where(g => g.transform.parent == null && !g.persistent && g.scene.handle == h).ToArray();
		}

		public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
		public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
		public override bool Equals(object o) { return o is Scene s && s.handle == handle; }
		public override int GetHashCode() { return handle; }
	}

	public static class SceneManager
	{
		internal static readonly List<Scene> loaded = new List<Scene>();
		static readonly List<Action> pending = new List<Action>();
		static int nextHandle = 1;
		static Scene active;
		static Scene building;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;

		internal static Scene LoadingScene { get { return building.handle != 0 ? building : active; } }

		public static int sceneCount { get { return loaded.Count; } }

		public static Scene GetSceneAt(int i) { return loaded[i]; }

		public static Scene GetSceneByName(string name) { return loaded.FirstOrDefault(s => s.name == name); }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(Builders.Scene(sceneName), sceneName, mode, null); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			Queue(Builders.Scene(sceneName), sceneName, mode, op);
			return op;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation();
			pending.Add(() => { Unload(GetSceneByName(sceneName)); op.Complete(); });
			return op;
		}

		static void Queue((SceneBuilderAttribute, System.Reflection.MethodInfo) builder, string name, LoadSceneMode mode, AsyncOperation op)
		{
			if (builder.Item2 == null)
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			pending.Add(() => { Load(builder.Item1, builder.Item2, mode); op?.Complete(); });
		}

		static void Load(SceneBuilderAttribute info, System.Reflection.MethodInfo build, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (var s in loaded.ToList()) Unload(s);
			}
			var scene = new Scene { handle = nextHandle++, sceneName = info.Name, index = info.BuildIndex };
			loaded.Add(scene);
			if (mode == LoadSceneMode.Single || active.handle == 0) active = scene;
			building = scene;
			try { Engine.Load(() => { build.Invoke(null, null); return 0; }); }
			catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
			finally { building = default(Scene); }
			// The game keeps deadlines on this clock across its additive loads, so only a single load restarts it.
			if (mode == LoadSceneMode.Single) Time.LevelLoadTime = Time.time;
			sceneLoaded?.Invoke(scene, mode);
		}

		static void Unload(Scene scene)
		{
			if (!scene.IsValid() || !loaded.Contains(scene)) return;
			foreach (var go in scene.GetRootGameObjects()) if (!go.destroyed) go.DestroyNow();
			loaded.Remove(scene);
			if (active == scene) active = loaded.LastOrDefault();
			sceneUnloaded?.Invoke(scene);
		}

		/// <summary>Carries out the loads and unloads asked for since the last frame.</summary>
		internal static void ProcessPending()
		{
			while (pending.Count > 0)
			{
				var next = pending[0];
				pending.RemoveAt(0);
				next();
			}
		}

		internal static void Reset()
		{
			loaded.Clear();
			pending.Clear();
			active = default(Scene);
			building = default(Scene);
		}
	}
}
