// Stand-in for Unity's coroutine scheduler: steps each coroutine when what it waits on is over.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Hosting
{
	internal static class Coroutines
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine(owner, routine);
			owner.coroutines.Add(c);
			running.Add(c);
			c.lastStepFrame = Time.frameCount;
			Step(c);
			return c;
		}

		internal static void Stop(Coroutine c)
		{
			c.finished = true;
			c.owner.coroutines.Remove(c);
			running.Remove(c);
		}

		/// <summary>Runs the coroutine until its next yield, and notes what that yield waits on.</summary>
		static void Step(Coroutine c)
		{
			while (!c.finished)
			{
				var top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (System.Exception e)
				{
					Debug.LogException(e);
					Stop(c);
					return;
				}
				if (c.finished) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { Stop(c); return; }
					continue;
				}
				var current = top.Current;
				if (current is CustomYieldInstruction custom)
				{
					if (!custom.keepWaiting) continue;
					c.waitingOn = custom;
					return;
				}
				if (current is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				c.waitingOn = current;
				if (current is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				return;
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			var w = c.waitingOn;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (c.lastStepFrame == Time.frameCount) return false;
			switch (w)
			{
				case null: return true;
				case WaitForSeconds _: return Time.time >= c.resumeAt - 1e-5f;
				case CustomYieldInstruction custom: return !custom.keepWaiting;
				case Coroutine other: return other.finished;
				case AsyncOperation op: return op.isDone;
				// Any other yielded value resumes on the next frame with no wait of its own. In
				// Unity, WaitForFixedUpdate waits for the physics step.
				default: return true;
			}
		}

		/// <summary>Steps every coroutine that may go on in this phase of the frame.</summary>
		internal static void Tick(bool endOfFrame)
		{
			foreach (var c in running.ToList())
			{
				if (c.finished) continue;
				if (!Object.IsAlive(c.owner) || !c.owner.gameObject.activeInHierarchy) { Stop(c); continue; }
				if (!Ready(c, endOfFrame)) continue;
				c.lastStepFrame = Time.frameCount;
				c.waitingOn = null;
				Step(c);
			}
		}

		internal static void StopAll(MonoBehaviour owner) { foreach (var c in owner.coroutines.ToList()) Stop(c); }
	}

	internal static class Invokes
	{
		class Entry
		{
			public MonoBehaviour target;
			public string method;
			public float at;
			public float repeat;
		}

		static readonly List<Entry> entries = new List<Entry>();

		internal static void Add(MonoBehaviour target, string method, float time, float repeat)
		{
			entries.Add(new Entry { target = target, method = method, at = Time.time + time, repeat = repeat });
		}

		internal static void Cancel(MonoBehaviour target, string method)
		{
			entries.RemoveAll(e => e.target == (object)target && (method == null || e.method == method));
		}

		internal static void Tick()
		{
			foreach (var e in entries.ToList())
			{
				if (!Object.IsAlive(e.target)) { entries.Remove(e); continue; }
				if (Time.time < e.at - 1e-5f || !e.target.gameObject.activeInHierarchy) continue;
				if (e.repeat > 0f) e.at += e.repeat; else entries.Remove(e);
				if (!Messages.Send(e.target, e.method, null, false))
					Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
			}
		}

		internal static void Clear() { entries.Clear(); }
	}
}
