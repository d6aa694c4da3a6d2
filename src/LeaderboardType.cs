/// <summary>
/// The game's platform leaderboards, in the order of GUtility.LeaderboardKeys.
/// </summary>
public enum LeaderboardType
{
	Multiplayer,
	Classic,
	Extreme
}
