using System;

namespace Valtanix.Plugins.Social {
	/// <summary>
	/// What a Facebook login hands back.
	/// </summary>
	[Serializable]
	public class FacebookLoginResult {
	}
}
