/*
 * Defines the serialized betting settings asset that BettingManager deserializes from the config
 * container under the same "Betting" key that Key returns. It covers currencies, stake levels,
 * leagues, bot behaviour, spin rewards and UI switches.
 */
namespace ZENVINIA
{
    using System.Collections.Generic;
    using Valtanix.Data.Config;
    using Valtanix.Store;
    using UnityEngine;

    [System.Serializable]
    [CreateAssetMenu(fileName = "BettingConfig", menuName = "Core/ZENVINIA/Betting/Create Config")]
    public class BettingConfig : ConfigNode
    {
        private const string configKey = "Betting";

        public const string defaultNodeFileName = "BettingConfig";

        [CurrencySelector]
        public string bettingCurrency;

        public string bettingCurrencyPicturePath;

        [CurrencySelector]
        public string bettingSecondaryCurrency;

        public string bettingSecondaryCurrencyPicturePath;

        [StoreItemSelector]
        public string bettingChestItem;

        public string itemsPicturesPath;

        /// <summary>
        /// Gates experience awards, league-point requests on wins and league threshold updates.
        /// </summary>
        public bool isLevellingEnabled;

        public bool isManualHidingDrawingOpponentWindowEnabled = false;

        public bool isManualShowingLevelUpWindowEnabled = false;

        public bool isNextMatchButtonOnResultScreenEnabled;

        public float waitingForOpponentTimeOut = 10;

        public bool isMatchmakingBotWithNoInternetEnabled = true;

        /// <summary>
        /// LoadConfig appends each stake level's levelPictureName directly to this path, so the
        /// path needs its own trailing slash.
        /// </summary>
        public string levelPicturesPath;

        public string avatarPicturesPath;

        public int botRematchTimeOutInSeconds;

        /// <summary>
        /// Limited to 0..1 in the inspector only; values set in data are not clamped here.
        /// </summary>
        [Range(0,1)]
        public float botAsksForRematchProbability;
        
        public bool dontUseFacebookAvatars = false;

        public bool dontUseFakeBotNames = false;

        public bool shouldShowMessageBoxBeforeOpeningShop;

        /// <summary>
        /// One day: 24 * 60 * 60 = 86400 seconds.
        /// </summary>
        public int dailySpinIntervalInSeconds = 24 * 60 * 60;

        public float botFbAvatarProbability = 0.65f;

        public float botRematchProbability = 0.7f;

        /// <summary>
        /// Name of the window to open in the shop screen
        /// </summary>
        public string shopWindowKey = null;

        public string optionalAfterChooseStakeWindowKey = null;

        /// <summary>
        /// Looked up by levelId in InitNewGameManually and UpdateStakes; LoadConfig fills each
        /// level's sprite.
        /// </summary>
        public List<StakeLevel> stakeLevels;

        public string[] messages;

        public bool rematchDisabledAfterFirstGame = false;

        public int defaultStakeOffset;

        public bool showRewardsAsSum = true;

        public bool displayInvitationPopupForRematches = true;

        /// <summary>
        /// LoadConfig appends the league index directly, so the trailing slash is required, for
        /// example "ZENVINIAResources/LeagueBadges/2".
        /// </summary>
        public string leaguesBadgesPath = "ZENVINIAResources/LeagueBadges/";

        public List<string> categories;

        /// <summary>
        /// LoadConfig overwrites each league's reward with index * 1000 and loads its badge.
        /// UpdateLeagueThresholds rewrites minLevel, maxLevel and index.
        /// </summary>
        public List<League> leagues;

        public List<Statistic> gameStatistics;

        public VanityItemsGroup avatarsGroup;

        public List<VanityItemsGroup> additionalVanityItemsGroups;

        public List<DailySpinReward> dailySpinRewards;

        public List<DailySpinReward> premiumSpinRewards;

        public bool saveStatsOnServer = false;

        public bool setFbPhotoAsAvatarAutomaticaly = true;
        
        public string statsType;

        public string stakePanelVideoAdKey;

        public string gameVersion;

        public override string Key
        {
            get { return configKey; }
        }

        public string GetMessage(int index)
        {
            // Returns null rather than throwing when messages is missing or the index is at or
            // past its end.
            if (messages != null && messages.Length > index)
            {
                return messages[index];
            }

            return null;
        }

        /// <summary>
        /// Ignores the category and returns null.
        /// </summary>
        public string GetStake(string category)
        {
            return null;
        }
    }
}
