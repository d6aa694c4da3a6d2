/*
 * Sample mail, offered whenever ResourcesHandler reports its prefab resource available. Its
 * priority of 0 sorts it after the priority-10 mails.
 */
using UnityEngine;

public class MailSample : MonoBehaviour, MailSystem.IMail {
	[ResourcePicker]
	public string prefab;

	#region implemented members of MailSystem.IMail
	public bool IsMailAvailable ()
	{
		return ResourcesHandler.IsAvailable(prefab);
	}

	public string GetPrefabResource ()
	{
		return prefab;
	}
	#endregion

	#region implemented members of MailSystem.IMail
	public int GetPriority ()
	{
		return 0;
	}
	#endregion
}
