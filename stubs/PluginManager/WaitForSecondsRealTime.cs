// Stand-in for the plugin manager's real-time wait: the same as Unity's WaitForSecondsRealtime.
using UnityEngine;

public class WaitForSecondsRealTime : WaitForSecondsRealtime
{
	public WaitForSecondsRealTime(float time) : base(time) { }
}
