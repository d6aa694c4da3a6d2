namespace ElriLio {
	/// <summary>
	/// The outcome of a connection speed check. Nothing runs such a check in this build.
	/// </summary>
	public struct SpeedCheckResult {
		public double bytesPerSecond;
	}
}
