/*
 * Test game services plugin that answers from the test plugins config node, deserialized in
 * Initialize. Without a node, queries return fixed defaults: available, not logged in, player
 * named Player1, and no achievement completed. LogIn raises LoginSuccess or LoginFail
 * synchronously according to the configured result. LogOut raises LoggedOut. Achievement reports,
 * leaderboard display, score reports and resets only write log messages.
 */
using System.Linq;

using Valtanix.Data.Config;

using Valtanix.Plugins.GameServices;

namespace Valtanix.TestModules.Plugins.Leaderboards
{
    public class GameServicesPlugin : IGameServices
    {
        PluginsConfigNode configNode;

        public void Initialize()
        {
            var container = Core.Config.GetContainer(PluginsConfigNode.configKey);
            if (container != null)
            {
                configNode = container.Deserialize<PluginsConfigNode>();
            }
        }

        public void Deinitialize()
        {
        }

        public bool IsAvailable()
        {
            if (configNode != null)
            {
                return configNode.gameServices.isAvailable;
            }
            // With no config, services are reported available even though nobody is logged in.
            return true;
        }

        public string GetPlayerName()
        {
            if (configNode != null)
            {
                return configNode.gameServices.playerName;
            }
            // This matches the default playerName in GameServicesConfig, so both paths give the
            // same name.
            return "Player1";
        }

        public bool IsLoggedIn()
        {
            if (configNode != null)
            {
                return configNode.gameServices.isLoggedIn;
            }
            return false;
        }

        public void LogIn()
        {
            if (configNode != null)
            {
                // Only Success and Fail are handled. Any other result, or a missing config, raises
                // neither event. The config's isLoggedIn flag is not changed either way.
                switch (configNode.gameServices.loginResult)
                {
                    case TestConfig.ActionResult.Success: if (LoginSuccess != null) LoginSuccess(); break;
                    case TestConfig.ActionResult.Fail: if (LoginFail != null) LoginFail(); break;
                }
            }
        }

        public void LogOut()
        {
            // Raised even without config. The config's isLoggedIn flag is left as it was, so
            // IsLoggedIn may still return true afterwards.
            if (LoggedOut != null)
            {
                LoggedOut();
            }
        }

        public void ShowAchievements()
        {
            Log.Info("Show Achievements Window");
        }

        public bool IsAchivementCompleted(string achievementId)
        {
            if (configNode == null)
            {
                return false;
            }

            // FirstOrDefault takes the first entry with a matching id, so later entries with the
            // same id are not consulted. An unknown id gives false.
            var achievementState = configNode.gameServices.achievementStates.FirstOrDefault(x => x.achievementId == achievementId);
            if (achievementState != null)
            {
                // This is exact float equality: progress 1.0 counts as complete, 0.99 does not.
                return achievementState.achievementProgress == AchievementState.maxAchievementProgress;
            }

            return false;
        }

        public void ReportAchievement(string achievementId, float progressPercentage)
        {
            // Both overloads only warn, so stored progress never changes and IsAchivementCompleted
            // is unaffected.
            Log.Warning("Reporting achievement progress does not work with test plugins at the moment");
        }

        public void ReportAchievement(string achievementId, int progressStep)
        {
            Log.Warning("Reporting achievement progress does not work with test plugins at the moment");
        }

        public void ResetAchievements()
        {
            Log.Info("Resetting Achievements");
        }

        public void ShowLeaderboards(TimeScope timeScope)
        {
            Log.InfoFormat("Showing leaderboards of timescope {0}", timeScope);
        }

        public void ShowLeaderboard(string leaderboardId)
        {
            Log.InfoFormat("Showing leaderboards {0}", leaderboardId);
        }

        /// <summary>
        /// Only logs the score and leaderboard id; nothing is stored.
        /// </summary>
        public void ReportLeaderboardsScore(int score, string leaderboardId)
        {
            Log.InfoFormat("Showing leaderboards score of {0} in leaderboard {1}", score, leaderboardId);
        }

        /// <summary>
        /// These are raised by LogIn and LogOut, each after a null check.
        /// </summary>
        public event System.Action LoginSuccess;
        public event System.Action LoginFail;
        public event System.Action LoggedOut;
    }
}
