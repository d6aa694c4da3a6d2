// Stand-in for Unity's component lifecycle: Awake, OnEnable, OnDisable and OnDestroy in Unity's order.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Hosting
{
	internal static class Lifecycle
	{
		/// <summary>While a scene or a copy is being built, Awake waits until its fields are set.</summary>
		internal static int loading;

		internal static void ComponentAdded(Component c)
		{
			if (loading > 0 || !(c is MonoBehaviour mb) || !c.gameObject.activeInHierarchy) return;
			Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Messages.Send(mb, "Awake", null, false);
			}
			if (Object.IsAlive(mb) && mb.enabledFlag && mb.gameObject.activeInHierarchy) Messages.Send(mb, "OnEnable", null, false);
		}

		/// <summary>The GameObject has just become active in the hierarchy: wake and enable its subtree.</summary>
		internal static void Activate(GameObject go)
		{
			if (loading > 0) return;
			foreach (var g in go.Subtree(false).ToList())
				foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
					if (Object.IsAlive(mb) && g.activeInHierarchy) Wake(mb);
		}

		/// <summary>The GameObject is about to leave the hierarchy's active part: disable its subtree.</summary>
		internal static void Deactivate(GameObject go) { Deactivate(go.Subtree(false).ToList()); }

		/// <summary>Disables the given part of the hierarchy, listed before it left the active part.</summary>
		internal static void Deactivate(List<GameObject> subtree)
		{
			if (loading > 0) return;
			foreach (var g in subtree)
				foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (!Object.IsAlive(mb) || !mb.awoken) continue;
					Coroutines.StopAll(mb);
					if (mb.enabledFlag) Messages.Send(mb, "OnDisable", null, false);
				}
		}

		internal static void EnabledChanged(Behaviour b, bool wasActive)
		{
			if (!(b is MonoBehaviour mb) || loading > 0 || !b.gameObject.activeInHierarchy) return;
			if (b.enabledFlag)
			{
				if (!mb.awoken) { Wake(mb); return; }
				Messages.Send(mb, "OnEnable", null, false);
			}
			else if (wasActive && mb.awoken) Messages.Send(mb, "OnDisable", null, false);
		}

		internal static void DestroyComponent(Component c, bool single)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (single && mb.awoken && mb.enabledFlag && mb.gameObject.activeInHierarchy) Messages.Send(mb, "OnDisable", null, false);
				Coroutines.StopAll(mb);
				Invokes.Cancel(mb, null);
				if (mb.awoken) Messages.Send(mb, "OnDestroy", null, false);
			}
			c.destroyed = true;
			if (single) c.gameObject.components.Remove(c);
		}

		/// <summary>Ends a load: wakes every object that the load built and that is active.</summary>
		internal static void FinishLoad(IEnumerable<GameObject> built)
		{
			if (loading > 0) return;
			foreach (var go in built.ToList())
				foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
					if (Object.IsAlive(mb) && !mb.awoken && go.activeInHierarchy) Wake(mb);
		}
	}
}
