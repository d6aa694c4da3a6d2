// Stand-in for a finger on the phone's screen over world objects, driven by the host (stubs/Player and the tests): the touch goes through Input at the object's screen point, over frames.
using System.Linq;

namespace UnityEngine.Hosting
{
	public static class WorldInput
	{
		/// <summary>The active object with this name (or ending in this "parent/child" path) that a camera draws.</summary>
		public static GameObject FindActive(string name)
		{
			return Engine.AllGameObjects().Where(g => g.activeInHierarchy && UIInput.Matches(g, name) && CameraFor(g) != null).LastOrDefault();
		}

		/// <summary>The enabled camera that draws the object's layer, the one drawn last first.</summary>
		static Camera CameraFor(GameObject go)
		{
			return Object.FindObjectsOfType<Camera>().Where(c => (c.cullingMask & (1 << go.layer)) != 0).OrderByDescending(c => c.depth).FirstOrDefault();
		}

		public static Vector2 ScreenPoint(GameObject go)
		{
			return CameraFor(go).WorldToScreenPoint(go.transform.position);
		}

		/// <summary>Presses on the object, holds for a few frames, releases.</summary>
		public static void Tap(GameObject go)
		{
			InputState.Press(ScreenPoint(go));
			Engine.Run(0.1f);
			InputState.Release();
			Engine.Frame();
		}

		/// <summary>Presses on one object, moves to the other over some frames, rests there a moment as a finger does, and releases.</summary>
		public static void Drag(GameObject from, GameObject to)
		{
			Vector2 start = ScreenPoint(from), end = ScreenPoint(to);
			InputState.Press(start);
			Engine.Frame();
			const int steps = 10;
			for (int i = 1; i <= steps; i++)
			{
				InputState.Move(Vector2.Lerp(start, end, (float)i / steps));
				Engine.Frame();
			}
			Engine.Run(0.3f);
			InputState.Release();
			Engine.Frame();
		}
	}
}
