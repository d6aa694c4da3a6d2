namespace ElriLio2
{
	/// <summary>
	/// A board cell as row and column, with the tile value found there.
	/// </summary>
	public class GridIndexNew
	{
		public int Row;
		public int Column;
		public int value;
	}
}
