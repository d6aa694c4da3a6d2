namespace Valtanix {
	/// <summary>
	/// A counting lock: locked while more raises than releases were made.
	/// </summary>
	public class Semaphore {
		int count;

		public bool IsLocked { get { return count > 0; } }
		public bool IsUnlocked { get { return count == 0; } }

		public void Raise () {
			count++;
		}

		/// <summary>
		/// A release with no raise left changes nothing.
		/// </summary>
		public void Release () {
			if (count > 0) {
				count--;
			}
		}
	}
}
