// Stand-in for the phone's touch screen and keys: the host presses, moves, releases and types here, and Input reads it during the next frame.
using System.Collections.Generic;

namespace UnityEngine.Hosting
{
	public static class InputState
	{
		internal static Vector2 position;
		internal static Vector2 delta;
		internal static bool held, pressedNow, releasedNow;
		internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> tapped = new HashSet<KeyCode>();

		/// <summary>The pointer goes down at this screen point (pixels, origin bottom left).</summary>
		public static void Press(Vector2 screenPoint)
		{
			Move(screenPoint);
			held = true;
			pressedNow = true;
		}

		/// <summary>The pointer moves to this screen point.</summary>
		public static void Move(Vector2 screenPoint)
		{
			delta += screenPoint - position;
			position = screenPoint;
		}

		/// <summary>The pointer rises where it is.</summary>
		public static void Release()
		{
			if (!held) return;
			held = false;
			releasedNow = true;
		}

		/// <summary>The key goes down for one frame and rises in the next.</summary>
		public static void Key(KeyCode key)
		{
			keysHeld.Add(key);
			keysDown.Add(key);
			tapped.Add(key);
		}

		/// <summary>Ends the frame: what happened "this frame" is over; keys typed with Key rise.</summary>
		internal static void EndFrame()
		{
			pressedNow = releasedNow = false;
			delta = Vector2.zero;
			keysDown.Clear();
			keysUp.Clear();
			foreach (var k in tapped) { keysHeld.Remove(k); keysUp.Add(k); }
			tapped.Clear();
		}

		/// <summary>Nothing pressed, pointer at the origin.</summary>
		public static void Reset()
		{
			position = delta = Vector2.zero;
			held = pressedNow = releasedNow = false;
			keysHeld.Clear();
			keysDown.Clear();
			keysUp.Clear();
			tapped.Clear();
		}
	}
}
