/*
 * Passes Unity lifecycle events to the CMP SDK bindings: init on Start, pause or resume on each
 * pause change, and stop on quit; the component survives scene loads.
 */
using UnityEngine;
using Cheetah;

public class CMPSDKManager : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		CMPSDKBindings.CMPInitCMPlaySDK();
		DontDestroyOnLoad(this);
	}
	
	public void OnApplicationPause(bool paused) 
	{
		if(paused)
		{
			CMPSDKBindings.CMPOnGamePause();
		}
		else 
		{
			CMPSDKBindings.CMPOnGameResume();
		}
	}

	public void OnApplicationQuit() {
		CMPSDKBindings.CMPOnGameStop();
	}
}
