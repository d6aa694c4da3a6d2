namespace ElriLio2
{
	/// <summary>
	/// Steps of the first-run tutorial of the hex mode, in the order the player goes through them.
	/// </summary>
	public enum TutorialStates
	{
		None,
		MessageSecondDone,
		PlacedOne,
		RotatedSecondOption,
		TutorialFinished
	}
}
