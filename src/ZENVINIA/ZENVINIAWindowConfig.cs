/*
 * Defines a config asset keyed "ZENVINIAWindows" that lists window keys grouped by the state named
 * in onState, plus a separate list of window keys for the interstate group.
 */
namespace ZENVINIA
{
	using UnityEngine;
	using System.Collections.Generic;
	
	[System.Serializable]
	public class WindowGroup
	{
		public string onState;
		public List<string> windowKeys;
	}
	
	[CreateAssetMenu(fileName = "ZENVINIAWindowConfig", menuName = "Core/ZENVINIA/Create Window Config")]
	public class ZENVINIAWindowConfig : Valtanix.Data.Config.ConfigNode
	{
	    private const string configKey = "ZENVINIAWindows";

	    public const string defaultNodeFileName = "ZENVINIAWindowConfig";

	    public List<WindowGroup> StateWindowGroups;

	    public List<string> InterstateWindowGroup;

	    public override string Key
	    {
	        get { return configKey; }
	    }
	}
}
