// Stand-in for the CMP SDK's AdMob manager: has no app id and prints the mediation test suite it would open.
using UnityEngine;

public class CMPAdmobManager
{
	public static CMPAdmobManager Instance { get; } = new CMPAdmobManager();

	/// <summary>The AdMob app id of this platform; there is none here.</summary>
	public static string PlatformAdmobAppId { get { return string.Empty; } }

	public void ShowMediationTestSuite(string appId) { Debug.Log("CMP: the AdMob mediation test suite of app \"" + appId + "\" would open"); }
}
