// Stand-in for the online service's screens: its windows are found in the game's window system.
namespace ZENVINIA
{
	public static class ScreenControl
	{
		/// <summary>The window of this type or interface, or null when no loaded scene has one.</summary>
		public static T GetWindow<T>() where T : class
		{
			return Core.UI.GetWindow<T>();
		}
	}
}
