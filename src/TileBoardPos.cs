using UnityEngine;
using System;

/// <summary>
/// A cell's column (X) and row (Y) on the board.
/// </summary>
[Serializable]
public class TileBoardPos
{
	public int X;
	public int Y;

	public TileBoardPos()
	{
	}

	public TileBoardPos(int x, int y)
	{
		X = x;
		Y = y;
	}

	public Vector2 ToVector2()
	{
		return new Vector2(X, Y);
	}

	public bool IsEqual(TileBoardPos other)
	{
		return other != null && other.X == X && other.Y == Y;
	}
}
