using UnityEngine;

namespace Valtanix.Data.Config {
	/// <summary>
	/// A settings asset that Core.Config serves under its Key.
	/// </summary>
	public abstract class ConfigNode : ScriptableObject {
		public abstract string Key { get; }

		/// <summary>
		/// Editor only: whether the node may be filled from Google Sheets.
		/// </summary>
		public virtual bool SupportsGoogleSheets { get { return false; } }

		/// <summary>
		/// Called once the node's fields were read from its container.
		/// </summary>
		public virtual void OnDeserialization (object sender) {
		}
	}
}
