/// <summary>
/// The game's modes. The number of a mode indexes the saved mode data (PlayerPrefrence.Modes) and
/// the mode settings (GUtility.EMode), so Classic to Brawl7 run 0 to 10 in order; the brawls are
/// 4 to 10 (GameModesHandler). Block Lock keeps -1, the number that the menu's Block Lock tile
/// asks for as Extreme.
/// </summary>
public enum GameModes
{
	ElriLio2 = -1,
	Extreme = ElriLio2,
	Classic = 0,
	Challenge = 1,
	Multiplayer = 2,
	Mutators = 3,
	Brawl1 = 4,
	Brawl2 = 5,
	Brawl3 = 6,
	Brawl4 = 7,
	Brawl5 = 8,
	Brawl6 = 9,
	Brawl7 = 10,
	MPACAMTT = 11
}
