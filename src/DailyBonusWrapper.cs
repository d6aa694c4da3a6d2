/*
 * Mail entry for the daily bonus. It is offered while DailyBonusManager reports the bonus
 * available, and its priority of 10 sorts it ahead of priority-0 mails.
 */
using UnityEngine;

public class DailyBonusWrapper : MonoBehaviour, MailSystem.IMail {
	[ResourcePicker]
	public string prefab;

	#region implemented members of MailSystem.IMail
	public bool IsMailAvailable ()
	{
		return DailyBonusManager.DailyBonusIsAvailable();
	}
	
	public string GetPrefabResource ()
	{
		return prefab;
	}
	#endregion
	
	#region implemented members of MailSystem.IMail
	public int GetPriority ()
	{
		return 10;
	}
	#endregion
}
