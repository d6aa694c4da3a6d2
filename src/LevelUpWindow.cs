using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Proxy for Core.UI.ModalWindow
/// </summary>
public class LevelUpWindow : Valtanix.UI.ModalWindow
{
	private List<LevelUpReward> rewardsElements = new List<LevelUpReward>();

	/// <summary>
	/// Table where keys are levels and values are information about granted rewards.
	/// </summary>
	/// Define it in Unity Inspector.
	[Serializable]
	public class LevelRewardsDictionary : SerializableDictionaries.SerializableDictionary<int, RewardsConfig.RewardsList> { }

	public LevelRewardsDictionary predefinedRewards;

	/// <summary>
	/// Defines where instantiated rewards becomes placed.
	/// </summary>
	/// Define it in Unity Inspector.
	public GameObject rewardsParent;

	/// <summary>
	/// Points label with number of achieved level.
	/// </summary>
	/// Define it in Unity Inspector.
	public Valtanix.UI.Label lvlLabel;

	/// <summary>
	/// Resource path to level up prefab.
	/// </summary>
	[ResourcePicker]
	public string levelUpElement;

	/// <summary>
	/// Effect that changes background color when window becomes shown.
	/// </summary>
	/// Define it in Unity Inspector.
	public Valtanix.Effects.Effect dimmerEffect;

	/// <summary>
	/// Event is raised when window with completed level is showed.
	/// </summary>
	/// Value of event is number of completed level.
	public static Action<int> LevelUpShown;
	
	List<int> waitingLvls;

	int lvl;
	List<RewardsConfig.RewardStruct> rewards;


	int currentRewardID;

	bool deferLevelUp;
	bool showLevelUpAfterHide;

	/// <summary>
	/// Raised at Awake.
	/// </summary>
	void Awake()
	{
		// Subscribed for the window's lifetime, so level-ups can be queued even while it is
		// hidden.
		ZENVINIA.Betting.customLevelUpWindowRequested += QueueLevelUps;
	}

	void OnDestroy()
	{
		ZENVINIA.Betting.customLevelUpWindowRequested -= QueueLevelUps;
	}

	/// <summary>
	/// Creates a prefab, attaches it to LevelUpWindow and fills according to reward.
	/// </summary>
	/// <param name="i">Index of reward that is being generated</param>
	private void InstantiateRewardElements(int i)
	{
		switch (rewards[i].type)
		{
			case RewardsConfig.RewardType.Coins:
			case RewardsConfig.RewardType.Gems:
				// A failed prefab load is logged and skipped, so the window still opens with the
				// other rewards.
				try
				{
					GameObject prefab = ResourcesHandler.Instantiate(levelUpElement);
					prefab.transform.SetParent(rewardsParent.transform);
					prefab.transform.localPosition = Vector3.zero;
					prefab.transform.localScale = Vector3.one;

					var reward = prefab.GetComponent<LevelUpReward>();
					reward.Init(rewards[i]);

					rewardsElements.Add(reward);
				}
				catch (Exception ex)
				{
					MyDebug.LogError("Error while trying to instantiate reward! PrefabPath: " + levelUpElement + ". Message: " + ex.Message);
				}
				break;
		}
	}

	/// <summary>
	/// Destroys and deletes instantiated LevelUpReward prefabs.
	/// </summary>
	private void ClearRewardsElements()
	{
		for (int i = 0; i < rewardsElements.Count; i++)
		{
			ResourcesHandler.Destroy(rewardsElements[i].gameObject);
		}

		rewardsElements.Clear();
	}

	/// <summary>
	/// Creates the prefabs and fills its labels according to config.
	/// </summary>
	private void Init()
	{
		// Builds elements for the current lvl and restarts reward payout at the first entry.
		rewards = GetRewards();

		for (int i = 0; i < rewards.Count; i++)
		{
			InstantiateRewardElements(i);
		}

		currentRewardID = 0;

		lvlLabel.SetTextDirectly(lvl.ToString());
	}

	/// <summary>
	/// Raised when window becomes shown.
	/// </summary>
	protected override void OnShown()
	{
		base.OnShown();
		dimmerEffect.Play();

		Core.Audio.Play("LevelUp");
	}

	/// <summary>
	/// Raised just before window becomes hidden.
	/// </summary>
	protected override void OnWillHide()
	{
		dimmerEffect.PlayReverse();
		base.OnWillHide();
	}

	/// <summary>
	/// Raised when window finishes its hiding.
	/// </summary>
	protected override void OnHidden()
	{
		base.OnHidden();
		// Elements are destroyed only after the hide finishes, so they stay visible during the
		// hide animation.
		ClearRewardsElements();

		if (showLevelUpAfterHide)
		{
			showLevelUpAfterHide = false;
			TryShowLevelUp();
		}
	}

	/// <summary>
	/// Raised when "share" button becomes pushed.
	/// </summary>
	public void CollectAndShareButton()
	{
		ZENVINIA.BettingManager.ButtonSound();
            
		Collect();

        if (!Core.Plugins.Social.Facebook.IsLoggedIn() ) {
            Core.Plugins.Social.Facebook.Login();
        }

		Hide();
	}

	/// <summary>
	/// Adds new levels to queue of levelups. Raised by ZENVINIA.Betting to request
	/// showing new custom level up window.
	/// </summary>
	/// <param name="lvls">list of completed levels</param>
	protected void QueueLevelUps(List<int> lvls)
	{
		for(int i = 0; i < lvls.Count; i++) 
		{
			Debug.LogError(lvls[i]);
		}

		waitingLvls = lvls;

		TryShowLevelUp();
	}

	/// <summary>
	/// Checks if should show new window and shows levelup.
	/// </summary>
	protected void TryShowLevelUp()
	{
		if (waitingLvls.Count > 0)
		{
			// Entries are completed levels, and the window shows the level reached: 4 becomes 5.
			lvl = waitingLvls[0] + 1;
			waitingLvls.RemoveAt(0);

			Init();
			Show();

			if(LevelUpShown != null) LevelUpShown(lvl);
		}
	}

	/// <summary>
	/// Executed when player chooses that he wants to collect reward.
	/// </summary>
	protected void Collect()
	{
		ZENVINIA.Betting.RemoveCollectedLevelUp(lvl);

		// Both buttons hide this window right after, so the next level-up waits until it is hidden.
		deferLevelUp = true;
		TryShowRewardPopup();
		deferLevelUp = false;
	}

	/// <summary>
	/// Checks if remains untransfered rewards and starts process.
	/// </summary>
	protected void TryShowRewardPopup()
	{
		if (rewards.Count > currentRewardID)
		{
			switch (rewards[currentRewardID].type)
			{
				case RewardsConfig.RewardType.Coins:
					ElriLio.GamesCurrencyProduce.Produce(ElriLio.eGetCurrencyPlace.CoinsLevelUp, rewards[currentRewardID].value);

					// The index is advanced inside the claim call, so the recursion continues from
					// the next reward.
					Core.UI.GetWindow<RewardPopup>().ClaimReward(rewards[currentRewardID++], false);

					TryShowRewardPopup();

					break;
				case RewardsConfig.RewardType.Gems:
					ElriLio.GamesCurrencyProduce.Produce(ElriLio.eGetCurrencyPlace.DiamondsLevelUp, rewards[currentRewardID].value);

					Core.UI.GetWindow<RewardPopup>().ClaimReward(rewards[currentRewardID++], false);

					TryShowRewardPopup();

					break;
				default:
					Core.UI.GetWindow<RewardPopup>().Show(rewards[currentRewardID++], () => { TryShowRewardPopup(); });
					break;
			}
		}
		else if (deferLevelUp)
		{
			showLevelUpAfterHide = true;
		}
		else
		{
			TryShowLevelUp();
		}
	}

	/// <summary>
	/// Obtains rewards according to level.
	/// </summary>
	/// <returns></returns>
	protected List<RewardsConfig.RewardStruct> GetRewards()
	{
		RewardsConfig.RewardsList rewards;

		if (predefinedRewards.TryGetValue(lvl, out rewards))
		{
			return rewards.rewards;
		}
		if (lvl % 10 == 0)
		{
			rewards = new RewardsConfig.RewardsList();
			rewards.rewards.Add(new RewardsConfig.RewardStruct(RewardsConfig.RewardType.Card, 3));
			rewards.rewards.Add(new RewardsConfig.RewardStruct(RewardsConfig.RewardType.Gems, 1));
			rewards.rewards.Add(new RewardsConfig.RewardStruct(RewardsConfig.RewardType.Coins, (int)Math.Pow(2, lvl / 10) * 1000));
			return rewards.rewards;
		}

		rewards = new RewardsConfig.RewardsList();
		rewards.rewards.Add(new RewardsConfig.RewardStruct(RewardsConfig.RewardType.Gems, 1));
		rewards.rewards.Add(new RewardsConfig.RewardStruct(RewardsConfig.RewardType.Coins, (int)Math.Pow(2, lvl / 10) * 1000));
		return rewards.rewards;
	}

	/// <summary>
	/// Raised when player presses OK button.
	/// </summary>
	public void OKButton()
	{
		ZENVINIA.BettingManager.ButtonSound();

		Collect();
		Hide();
	}
}
