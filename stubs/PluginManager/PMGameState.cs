// Stand-in for the plugin manager's game states: what PluginManager.SetGameState is told.
public enum PMGameState
{
	main_menu,
	gameplay
}
