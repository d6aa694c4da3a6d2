namespace ElriLio2
{
	/// <summary>
	/// How a TweenObject panel comes on screen: sliding in from a side, or growing from zero.
	/// </summary>
	public enum TweenType
	{
		TweenFromLeft,
		TweenFromRight,
		TweenFromTop,
		TweenFromBottom,
		TweenScale
	}
}
