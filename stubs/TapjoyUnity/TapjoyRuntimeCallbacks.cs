// Stand-in for Tapjoy's runtime callbacks: the user id lookup that a game may override.
namespace TapjoyUnity
{
	public class TapjoyRuntimeCallbacks
	{
		public virtual string GetFyberUserId()
		{
			return string.Empty;
		}
	}
}
