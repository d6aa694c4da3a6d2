namespace Valtanix.Data.Preferences {
	/// <summary>
	/// Where a Core.Data property is kept: on the device, or also in the player's cloud save.
	/// </summary>
	public enum Persistence {
		Local,
		Cloud
	}
}
