// Stand-in for Tapjoy's Android API binding: there is no Android here, so installing it binds nothing.
namespace TapjoyUnity.Internal
{
	public static class ApiBindingAndroid
	{
		public static void Install() { }
	}
}
