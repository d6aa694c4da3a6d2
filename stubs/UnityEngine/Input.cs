// Stand-in for Unity's Input: the pointer, its buttons and the keys that the host sets for each frame (Hosting.InputState).
using UnityEngine.Hosting;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Z = 122, Mouse0 = 323 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return InputState.position; } }

		public static bool GetMouseButton(int button) { return button == 0 && InputState.held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && InputState.pressedNow; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && InputState.releasedNow; }

		public static bool GetKey(KeyCode key) { return InputState.keysHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return InputState.keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return InputState.keysUp.Contains(key); }

		public static bool anyKey { get { return InputState.held || InputState.keysHeld.Count > 0; } }
		public static bool anyKeyDown { get { return InputState.pressedNow || InputState.keysDown.Count > 0; } }

		public static bool multiTouchEnabled { get; set; } = true;

		/// <summary>The pointer counts as one finger while it is down and in the frame it rises.</summary>
		public static int touchCount { get { return InputState.held || InputState.releasedNow ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			var phase = InputState.pressedNow ? TouchPhase.Began : InputState.releasedNow ? TouchPhase.Ended : InputState.delta != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary;
			return new Touch { fingerId = 0, position = InputState.position, deltaPosition = InputState.delta, phase = phase, tapCount = 1 };
		}

		public static Touch[] touches { get { return touchCount > 0 ? new[] { GetTouch(0) } : new Touch[0]; } }
	}
}
