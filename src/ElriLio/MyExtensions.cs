using System.Collections.Generic;

namespace ElriLio {
	public static class MyExtensions {
		/// <summary>
		/// Puts the list in a random order, in place (Fisher-Yates, with Unity's Random).
		/// </summary>
		public static void Shuffle<T>(this IList<T> list) {
			for (int i = list.Count - 1; i > 0; i--) {
				int j = UnityEngine.Random.Range(0, i + 1);
				T item = list[i];
				list[i] = list[j];
				list[j] = item;
			}
		}
	}
}
