/*
 * Gates a timed free-coins claim using remote config values for the amount and for the interval in
 * seconds, plus a last-claim time stored in cloud-persisted data. CheckStatus estimates the
 * current server time and reports the seconds remaining. ClaimButton shows the reward, reports the
 * amount and stores the claim time.
 */
using UnityEngine;
using System;
using Valtanix;

public class FreeCoinsManager : MonoBehaviour
{
    static readonly string freeCoinsPropertyName = "LastFreeCoins";

    public struct FreeCoinsStatus
    {
        public bool isAvailable;
        public int secondsToNextFreeCoins;
    }

    public static Action<bool> OnAvailabilityChange;

    public static FreeCoinsStatus CheckStatus()
    {
        FreeCoinsStatus status;
        status.isAvailable = false;
        // These defaults, not available and -1 seconds, are returned when the amount is not
        // positive or server time was never retrieved.
        status.secondsToNextFreeCoins = -1;

        int cachedParam;
        int freeCoinsAmount = 0;

        // A config value that fails to parse leaves 0 in cachedParam, which turns the feature off
        // below.
        int.TryParse(Core.Plugins.Config.GetParameter<string>("Game_FreeCoinsAmount", "250"), out cachedParam);
        freeCoinsAmount = cachedParam;

        if(freeCoinsAmount > 0 && ServerTimeManager.isServerTimeRetrieved)
        {
            int freeCoinsInterval;

            int.TryParse(Core.Plugins.Config.GetParameter<string>("Game_FreeCoinsInterval", "3600"), out cachedParam);
            freeCoinsInterval = cachedParam;

            // Current server time is estimated as the last received server time plus the local UTC
            // time elapsed since it arrived.
            TimeSpan offset = DateTime.UtcNow.Subtract(ServerTimeManager.serverTimeLastUpdate);
            DateTime serverTime = ServerTimeManager.serverTimeData.AddSeconds(offset.TotalSeconds);

            DateTime lastFreeCoinsTime = Core.Data.GetProperty(freeCoinsPropertyName, serverTime.AddSeconds(-freeCoinsInterval), Valtanix.Data.Preferences.Persistence.Cloud).Value;

            // Remaining equals last claim minus (now minus interval). Example: with an interval of
            // 3600 and a claim 600 seconds ago, the result is 3000. With no saved claim, the
            // default equals now minus interval, which gives 0 and makes the claim available.
            status.secondsToNextFreeCoins = (int)(lastFreeCoinsTime - (serverTime.AddSeconds(-freeCoinsInterval))).TotalSeconds;
            status.isAvailable = status.secondsToNextFreeCoins <= 0;

            return status;
        }

        return status;
    }

    static void SaveClaimTime()
    {
        TimeSpan offset = DateTime.UtcNow.Subtract(ServerTimeManager.serverTimeLastUpdate);
        DateTime serverTime = ServerTimeManager.serverTimeData.AddSeconds(offset.TotalSeconds);

        Core.Data.GetProperty<DateTime>(freeCoinsPropertyName).Value = serverTime;
        Core.Data.SaveAll();
    }

    public static void ClaimButton()
    {
        int cachedParam;
        int freeCoinsAmount = 0;

        int.TryParse(Core.Plugins.Config.GetParameter<string>("Game_FreeCoinsAmount", "250"), out cachedParam);
        freeCoinsAmount = cachedParam;

        Core.UI.GetWindow<RewardPopup>().Show(RewardsConfig.RewardType.Coins, freeCoinsAmount);
        ElriLio.GamesCurrencyProduce.Produce(ElriLio.eGetCurrencyPlace.GetFreeCoins, freeCoinsAmount);

        SaveClaimTime();
    }
}
