using System;

/// <summary>
/// A value waiting to be placed on the board: the number, its tile status, its entry in the
/// mode's value generators and that entry's font key.
/// </summary>
[Serializable]
public class RandValueInfo
{
	public int Fill;
	public int Status;
	public int Index;
	public string BFontKey;
}
