// Stand-in for the online service's module: starts betting and the service once per start of the game.
namespace ZENVINIA
{
	public static class BettingModule
	{
		public static void Init()
		{
			if (ZENVINIAHandler.IsInitialized()) return;
			BettingManager.Init();
			ZENVINIAHandler.Init();
		}
	}
}
