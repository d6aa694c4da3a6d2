using System.Collections.Generic;

/// <summary>
/// Keeps the game icons that are flying, so that a menu that starts over can take away the ones
/// still on their way.
/// </summary>
public class GameiconAnimationsController
{
	public static readonly GameiconAnimationsController ins = new GameiconAnimationsController();

	private readonly List<GameIcon> icons = new List<GameIcon>();

	public void Add(GameIcon icon)
	{
		if (!icons.Contains(icon))
		{
			icons.Add(icon);
		}
	}

	public void Remove(GameIcon icon)
	{
		icons.Remove(icon);
	}

	public void ClearGameIcons()
	{
		foreach (GameIcon icon in icons.ToArray())
		{
			if (icon != null)
			{
				icon.Destroy();
			}
		}
		icons.Clear();
	}
}
