namespace ElriLio {
	/// <summary>
	/// The text form GameEngine.Serialize writes and Deserialize reads.
	/// </summary>
	public enum SerializationType {
		XML
	}
}
