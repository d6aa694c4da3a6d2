// Stand-in for the Unity player loop, driven by the host (stubs/Player and the tests): it runs frames at a fixed step and holds every live object. Game code never calls it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.Hosting
{
	public static class Engine
	{
		/// <summary>Game time that one frame advances.</summary>
		public const float FrameStep = 1f / 30f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> delayedDestroys = new List<KeyValuePair<float, Object>>();

		/// <summary>Every line the game logged, with its type; the host prints them.</summary>
		public static event Action<LogType, string> Logged;

		/// <summary>Whether log lines are written to the console.</summary>
		public static bool Echo { get; set; } = true;

		/// <summary>Set when the game asked to quit (Application.Quit).</summary>
		public static bool QuitRequested { get; set; }

		/// <summary>The exceptions that game code threw and Unity would have logged.</summary>
		public static List<Exception> Exceptions { get; } = new List<Exception>();

		internal static void Log(LogType type, string text)
		{
			if (Echo) Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
			Logged?.Invoke(type, text);
		}

		internal static void LogException(Exception e)
		{
			Exceptions.Add(e);
			Log(LogType.Exception, e.ToString());
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void Unregister(GameObject go) { objects.Remove(go); }

		internal static IEnumerable<GameObject> AllGameObjects() { return objects.Where(o => !o.destroyed).ToList(); }

		internal static void QueueDestroy(Object o) { destroyQueue.Add(o); }

		internal static void ScheduleDestroy(Object o, float delay) { delayedDestroys.Add(new KeyValuePair<float, Object>(Time.time + delay, o)); }

		/// <summary>Builds objects with Awake held back until the builder has set their fields, as a scene or prefab load does.</summary>
		public static T Load<T>(Func<T> build)
		{
			int before = objects.Count;
			Lifecycle.loading++;
			T result;
			try { result = build(); }
			finally { Lifecycle.loading--; }
			Lifecycle.FinishLoad(objects.Skip(before).ToList());
			return result;
		}

		/// <summary>Starts the game: a fresh clock and world, then the first scene of the build, which comes to the front as the app does on the phone (OnApplicationPause false).</summary>
		public static void Boot(string firstScene)
		{
			Shutdown();
			Statics.Record();
			SceneManager.LoadScene(firstScene);
			Frame();
			Pause(false);
		}

		/// <summary>Runs one frame: scene loads, invokes, Start, Update, coroutines, LateUpdate, end of frame, destruction.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = FrameStep;
			Time.unscaledTime += FrameStep;
			Time.deltaTime = FrameStep * Time.timeScale;
			Time.time += Time.deltaTime;

			SceneManager.ProcessPending();
			foreach (var d in delayedDestroys.Where(d => d.Key <= Time.time + 1e-5f).ToList())
			{
				delayedDestroys.Remove(d);
				Object.Destroy(d.Value);
			}
			Invokes.Tick();
			foreach (var mb in Behaviours().Where(b => !b.started).ToList())
			{
				if (!mb.isActiveAndEnabled || mb.started) continue;
				mb.started = true;
				Messages.Send(mb, "Start", null, false);
			}
			foreach (var mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Messages.Send(mb, "Update", null, false);
			Coroutines.Tick(false);
			foreach (var mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Messages.Send(mb, "LateUpdate", null, false);
			Coroutines.Tick(true);
			FlushDestroyed();
			InputState.EndFrame();
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in objects.ToList())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (var c in go.components.ToList())
						if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) list.Add(mb);
			return list;
		}

		internal static void FlushDestroyed()
		{
			while (destroyQueue.Count > 0)
			{
				var batch = destroyQueue.ToList();
				destroyQueue.Clear();
				foreach (var o in batch) if (Object.IsAlive(o)) o.DestroyNow();
			}
		}

		/// <summary>Runs frames for this much game time (at least one frame).</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameStep - 1e-4));
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Runs frames until the condition holds or the time is up; true when it held.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			for (float t = 0f; t <= maxSeconds; t += FrameStep)
			{
				if (condition()) return true;
				Frame();
			}
			return condition();
		}

		/// <summary>Sends OnApplicationPause to every script, as the phone does when the app leaves or returns to the front.</summary>
		public static void Pause(bool paused)
		{
			foreach (var mb in Behaviours()) Messages.Send(mb, "OnApplicationPause", paused, true);
		}

		/// <summary>Quits as the phone does: pause, OnApplicationQuit, saved preferences, then every object destroyed.</summary>
		public static void Quit()
		{
			Pause(true);
			foreach (var mb in Behaviours()) Messages.Send(mb, "OnApplicationQuit", null, false);
			PlayerPrefs.Save();
			Shutdown();
		}

		/// <summary>Destroys every object and resets the clock and the game's static fields, as at a new start of the player.</summary>
		public static void Shutdown()
		{
			foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) if (!go.destroyed) go.DestroyNow();
			objects.Clear();
			destroyQueue.Clear();
			delayedDestroys.Clear();
			Invokes.Clear();
			Coroutines.running.Clear();
			SceneManager.Reset();
			Time.frameCount = 0;
			Time.time = 0f;
			Time.unscaledTime = 0f;
			Time.timeScale = 1f;
			Time.deltaTime = 0f;
			Exceptions.Clear();
			PlayerPrefs.Unload();
			InputState.Reset();
			Resources.Reset();
			Statics.Restore();
		}
	}
}
