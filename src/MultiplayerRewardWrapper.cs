/*
 * Mail entry for multiplayer rewards, available while RewardManager returns rewards, with priority
 * 10. Each RewardsUpdated event is forwarded to MailSystem.MailUpdate so that mail listeners
 * refresh.
 */
using UnityEngine;
using ZENVINIA;

public class MultiplayerRewardWrapper : MonoBehaviour, MailSystem.IMail {
	[ResourcePicker]
	public string prefab;

	void Awake() {
		// The handler is removed in OnDestroy, so the static event holds no destroyed wrapper.
		RewardManager.RewardsUpdated += OnRewardsUpdate;
	}

	void OnDestroy() {
		RewardManager.RewardsUpdated -= OnRewardsUpdate;
	}

	void OnRewardsUpdate(TotalRewards totalRewards) {
		MailSystem.instance.MailUpdate();
	}

	#region implemented members of MailSystem.IMail

	public bool IsMailAvailable ()
	{
		//available when there are rewards
		return RewardManager.GetRewards () != null;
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
