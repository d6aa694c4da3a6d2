// Stand-in for Unity's Input: the pointer, its buttons and the keys that the host sets for each frame (Hosting.InputState).
using UnityEngine.Hosting;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Z = 122, Mouse0 = 323 }

	public static class Input
	{
		public static Vector3 mousePosition { get { return InputState.position; } }

		public static bool GetMouseButton(int button) { return button == 0 && InputState.held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && InputState.pressedNow; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && InputState.releasedNow; }
		public static bool GetKeyDown(KeyCode key) { return InputState.keysDown.Contains(key); }
		public static bool anyKeyDown { get { return InputState.pressedNow || InputState.keysDown.Count > 0; } }
	}
}
