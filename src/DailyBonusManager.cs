/*
 * Manages a seven-day login bonus whose state lives in persistent properties: the streak day, the
 * reward day being paid out, a counter into that day's reward list, and the last claim time. A
 * claim is allowed only when remote config enables the feature, server time has been received, and
 * a day has passed since the last claim, or a minute in test mode. ClaimButton shows the first
 * reward entry of the current day and passes TryClaimReward as the popup callback, which chains
 * one popup per remaining entry. ClaimOverdue restarts that chain when entries were left unshown.
 */
using UnityEngine;
using System;
using Valtanix;
using Valtanix.Unity;
using Valtanix.UI;
using ElriLio;

public class DailyBonusManager : MonoBehaviour
{
    /// <summary>
    /// Parallel arrays: type[i] pairs with value[i], so both must have the same length.
    /// </summary>
    public class Reward
    {
        public RewardsConfig.RewardType[] type;
        public int[] value;
        public Reward(RewardsConfig.RewardType[] _type, int[] _value)
        {
            type = _type;
            value = _value;
        }

    }

    /// <summary>
    /// Added to server time in CurrentTime; it is zero by default, so it shifts the clock only when
    /// changed.
    /// </summary>
    public static TimeSpan offset = new TimeSpan(0, 0, 0, 0);
    /// <summary>
    /// One entry per day of the cycle; the % 7 getters below index 0 to 6, which matches these
    /// seven entries.
    /// </summary>
    static readonly Reward[] rewards = new Reward[] {
    new Reward( new[] { RewardsConfig.RewardType.Coins }, new int[] { 200 }),
    new Reward( new[] { RewardsConfig.RewardType.Coins }, new int[] { 750 }),
    new Reward( new[] { RewardsConfig.RewardType.Coins, RewardsConfig.RewardType.Gems }, new int[] { 750, 1 }),
    new Reward( new[] { RewardsConfig.RewardType.Coins, RewardsConfig.RewardType.Gems }, new int[] { 1000, 1 }),
    new Reward( new[] { RewardsConfig.RewardType.Coins, RewardsConfig.RewardType.Gems, RewardsConfig.RewardType.Avatar, }, new int[] { 1000, 1, 1 }),
    new Reward( new[] { RewardsConfig.RewardType.Coins, RewardsConfig.RewardType.Gems, RewardsConfig.RewardType.Card }, new int[] { 1250, 2, 1 }),
    new Reward( new[] { RewardsConfig.RewardType.Coins, RewardsConfig.RewardType.Gems, RewardsConfig.RewardType.Chest }, new int[] { 1500, 3, 1 }) };

    public GameObject[] mask;
    public GameObject[] frame;
    public GameObject[] check;

    public Button claimButton;
    private IWindow backHud;

    /// <summary>
    /// The stored value can grow past 6, and reading wraps it, so a stored 8 reads as day 1.
    /// </summary>
    public static int Day
    {
        get { return Core.Data.GetProperty<int>("DailyBonus_Day", 0).Value % 7; }
        set { Core.Data.GetProperty<int>("DailyBonus_Day", 0).Value = value; }
    }

    public static int CurrentRewardDay
    {
        get { return Core.Data.GetProperty<int>("DailyBonus_CurrentRewardDay", 0).Value % 7; }
        set { Core.Data.GetProperty<int>("DailyBonus_CurrentRewardDay", 0).Value = value; }
    }

    /// <summary>
    /// Index of the next entry to show within rewards[CurrentRewardDay]; it wraps at 7 like the
    /// other counters.
    /// </summary>
    public static int CurrentRewardCounter
    {
        get { return Core.Data.GetProperty<int>("DailyBonus_CurrentRewardCounter", 0).Value % 7; }
        set { Core.Data.GetProperty<int>("DailyBonus_CurrentRewardCounter", 0).Value = value; }
    }

    public static DateTime LastDailyBonus
    {
        get { return Core.Data.GetProperty<DateTime>("DailyBonus_LastBonus", DateTime.MinValue); }
        set { Core.Data.GetProperty<DateTime>("DailyBonus_LastBonus").Value = value; }
    }

    public static DateTime CurrentTime
    {
        get { return ServerTime.Current + offset; }
    }

    public static bool DailyBonusEnabled
    {
        get { return Core.Plugins.Config.GetParameter<String>("Game_DailyBonus_Enabled", "FALSE") == "TRUE"; }
    }
    public static bool IsTestMode
    {
        get { return Core.Plugins.Config.GetParameter<String>("Game_DailyBonus_TestMode", "FALSE") == "TRUE"; }
    }

    public static void Reset()
    {
        Debug.Log("Daily Bonus Manager Reset");
        LastDailyBonus = DateTime.MinValue;
        Day = 0;
        CurrentRewardDay = 0;
    }


    static public bool DailyOverdueAvailable()
    {
        if (!DailyBonusEnabled)
        {
            Log.Info("DailyOverdueAvailable: DailyBonusEnabled " + DailyBonusEnabled);
            return false;
        }

        if (!ServerTime.WasReceived)
        {
            Log.Info("DailyOverdueAvailable: ServerTime.WasReceived" + ServerTime.WasReceived);
            return false;
        }

        return IsOverdueAvailable();
    }

    /// <summary>
    /// True when a claim chain started but did not finish: the counter is past zero yet short of
    /// the day's entry count. Example: day 6 has three entries, so counters 1 and 2 mean entries
    /// remain.
    /// </summary>
    static bool IsOverdueAvailable()
    {
        if (rewards[CurrentRewardDay].type.Length > CurrentRewardCounter && CurrentRewardCounter != 0)
        {
            return true;
        }
        return false;
    }

    static public bool DailyBonusIsAvailable()
    { 
        if( !DailyBonusEnabled)
        {
            Log.Info("DailyBonusIsAvailable: DailyBonusEnabled " + DailyBonusEnabled);
            return false;
        }


        if( !ServerTime.WasReceived )
        {
            Log.Info("DailyBonusIsAvailable: !ServerTime.WasReceived" + ServerTime.WasReceived);
            return false;
        }
            
        if(IsTestMode)
        {
            Log.Info("DailyBonusIsAvailable LastDailyBonus: " + LastDailyBonus + 
                                            ", CurrentTime " + CurrentTime +
                                            ", CurrentTime.AddMinutes(-1): " + CurrentTime.AddMinutes(-1));
            // The comparison is strict: in test mode a claim opens once more than a minute has
            // passed since the last one.
            if (LastDailyBonus < CurrentTime.AddMinutes(-1))
            {
                return true;
            }
        }
        else
        {
            Log.Info("DailyBonusIsAvailable LastDailyBonus: " + LastDailyBonus +
                                            ", CurrentTime " + CurrentTime +
                                            ", CurrentTime.AddDays(-1): " + CurrentTime.AddDays(-1));
            // A stored DateTime.MinValue, the never-claimed default, compares earlier than any
            // real server time minus one day.
            if (LastDailyBonus < CurrentTime.AddDays(-1))
            {
                return true;
            }
        }
        return false;
    }

    void OnEnable()
    {
        // Test mode compares minutes and normal mode compares day-of-month. The streak survives
        // only when now matches the last claim plus one unit: a claim on the 14th keeps it on the
        // 15th, and any other day resets Day to 0.
        if (IsTestMode)
        {
            if (LastDailyBonus.AddMinutes(1).Minute != CurrentTime.Minute)
                Day = 0;
        }
        else
        {
            if (LastDailyBonus.AddDays(1).Day != CurrentTime.Day)
                Day = 0;
        }
        // Expects mask, check and frame to have the same length, since all three are indexed by
        // mask's loop.
        for (int i = 0; i < mask.Length; i++)
        {
            mask[i].SetActive(i > Day);
            check[i].SetActive(i < Day);
            frame[i].SetActive(Day == i);
        }
    }

    public void ClaimButton()
    {
        Core.Audio.Play("CoinsCounter");

        // Only the first entry's type decides which currency event is reported, and the amount
        // reported is 0.
        if (rewards[Day].type[0] == RewardsConfig.RewardType.Coins)
            GamesCurrencyProduce.Produce(eGetCurrencyPlace.CoinsDailyBonus, 0);
        else if (rewards[Day].type[0] == RewardsConfig.RewardType.Gems)
            GamesCurrencyProduce.Produce(eGetCurrencyPlace.DiamondsDailyBonus, 0);


        CurrentRewardDay = Day;
        CurrentRewardCounter = 0;

        // Shows entry 0 now; the counter is bumped right after Show, so the TryClaimReward
        // callback continues from entry 1.
        Core.UI.GetWindow<RewardPopup>().Show(rewards[CurrentRewardDay].type[CurrentRewardCounter], rewards[CurrentRewardDay].value[CurrentRewardCounter], TryClaimReward);
        
        CurrentRewardCounter += 1;
        LastDailyBonus = CurrentTime;

        ServerTimeManager.RequestSynch();

        Core.UI.HideWindow(AppModule.DailyBonusWindowName);
        // Day advances after the window closes; a stored 7 reads back as 0 through the getter.
        Day += 1;

    }

    static public void ClaimOverdue()
    {
        TryClaimReward();
    }
    static void TryClaimReward()
    {
        Log.Info("TryClaimReward CurrentRewardDay " + CurrentRewardDay +
                 ", rewards[CurrentRewardDay].type.Length " + rewards[CurrentRewardDay].type.Length +
                 ", CurrentRewardCounter: " + CurrentRewardCounter);

        if(IsOverdueAvailable())
        {
           // Waits 0.1 seconds before each next popup. Every popup passes TryClaimReward again, so
           // the chain runs until IsOverdueAvailable is false.
           Utils.InvokeAfter(() => {
                Core.UI.GetWindow<RewardPopup>().Show( rewards[CurrentRewardDay].type[CurrentRewardCounter], rewards[CurrentRewardDay].value[CurrentRewardCounter],  TryClaimReward );
                CurrentRewardCounter += 1;
               }, 0.1f);

        }
        else
        {
            // No entries are pending, so the counter resets for the next claim.
            CurrentRewardCounter = 0;
        }
    }
 

}
