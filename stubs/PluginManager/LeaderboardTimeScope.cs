// Stand-in for the plugin manager's leaderboard time scopes: which scores PluginManager.ShowLeaderboards shows.
public enum LeaderboardTimeScope
{
	all
}
