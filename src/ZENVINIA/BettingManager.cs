/*
 * Coordinates a betting match from stake choice to payout using static state. LoadConfig, or the
 * lazy bettingConfig getter, fills the shared config, and InitNewGameManually picks currentLevel
 * and charges for it. The Report methods later turn a result into coins, statistics, experience
 * and the result window, and they read currentLevel, so it must be set first. Server data can
 * adjust the loaded config through UpdateStakes and UpdateLeagueThresholds. A deferred action lets
 * the opponent-drawing window open only once player settings arrive.
 */
namespace ZENVINIA
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using Valtanix;
    using Valtanix.Audio.Config;
    using Valtanix.Data.Config;
    using Valtanix.UI;
    using Valtanix.Unity;
    using UnityEngine;

    public class BettingManager
    {
        /// <summary>
        /// Backing field for bettingConfig; because it is public, it can be read directly without
        /// triggering the lazy load.
        /// </summary>
        public static BettingConfig _bettingConfig;
        public static AudioConfig audioConfig;
        public static bool forceBot;
        public static bool isFirstMatch = false;
        public static string gameMode;
        public static Friend friendToChallenge;
        public static StakeLevel currentLevel;
        public static PlayerData opponentData;
        public static BettingMode currentMode;

        private static string _opponentSettings;
        public static bool isOptionalAfterChooseStakeWindowEnabled = true;
        /// <summary>
        /// Pending call set by SetDrawingOpponentWindowToBeShownLater and run once by
        /// ShowDrawingOpponentWindowManually.
        /// </summary>
        private static Action showSetDrawingOpponentWindowAction;
        public static bool canTriggerCounter;

        public static event Action<string> OpponentSettingsReceived;

        public static BettingConfig bettingConfig
        {
            get
            {
                // Loads on first access. LoadConfig assigns through the setter, so later reads
                // reuse the same instance.
                if (_bettingConfig == null)
                {
                    LoadConfig();
                }

                return _bettingConfig;
            }

            set { _bettingConfig = value; }
        }

        public static string opponentSettings
        {
            get
            {
                return _opponentSettings;
            }

            // Every assignment raises OpponentSettingsReceived, even when the value is unchanged.
            set
            {
                _opponentSettings = value;
                if (OpponentSettingsReceived != null)
                {
                    OpponentSettingsReceived(value);
                }
            }
        }

        #region API

        
        public static void InitNewGameManually(string levelId, bool tournamentMode = false)
        {
            // currentLevel is replaced even when no level matches, so a bad id leaves it null and
            // nothing is charged.
            currentLevel = bettingConfig.stakeLevels.Find(x => x.levelId == levelId);
            if (currentLevel == null)
            {
                return;
            }

            if (!tournamentMode)
            {
                // Charges the stake directly through TakeCoins rather than BetMoney, so the
                // free-bet flag and the pot are left untouched here.
                BettingCoinsManager.TakeCoins((int)currentLevel.currentStakeAmount);
                Betting.OnLevelSelected(currentLevel.levelId);
            }
            else
            {
                BettingCoinsManager.TakeCoins(currentLevel.TournamentFee);
                Betting.OnTournamentLevelSelected(currentLevel.levelId);
            }
        }

        /// <summary>
        /// Handles a dropped connection. With returnCash, the player's half-pot comes back and the
        /// result counts as a draw; otherwise it counts as a player win for experience and for the
        /// result window.
        /// </summary>
        public static void ReportConnectionLost(bool returnCash)
        {
            if (returnCash)
            {
                BettingCoinsManager.TakeBackPlayersBet();
            }

            if (bettingConfig.isLevellingEnabled)
            {
                LevellingManager.AddExperience(currentLevel, returnCash ? EloWinner.Draw : EloWinner.Player);
            }

            ScreenControl.GetWindow<IDrawingOpponentWindow>().StopLoading();

            ScreenControl.GetWindow<IDrawingOpponentWindow>().Show(returnCash ? EloWinner.Draw : EloWinner.Player, null, RageQuit.ConnectionLost);
            }

        public static void ReportEloResult(EloWinner eloWinner, RageQuit rageQuit, object gameResults)
        {
            if (bettingConfig.isLevellingEnabled)
            {
                LevellingManager.AddExperience(currentLevel, eloWinner);
            }

            // Result string sent to the server. The branches below also settle coins and
            // statistics, and any value other than Player or Opponent is treated as a draw.
            var eloResult = "draw";
            if (eloWinner == EloWinner.Player)
            {
                eloResult = "player";
                BettingCoinsManager.WinBetMoney();
                BettingStatistics.Win();

            }
            else if (eloWinner == EloWinner.Opponent)
            {
                eloResult = "opponent";
                BettingCoinsManager.LoseBetMoney();

                BettingStatistics.Lose();
            }
            else
            {
                BettingCoinsManager.TakeBackPlayersBet();
                BettingStatistics.Draw();
            }

            Client.Instance.ReportEloResultRequest(MultiplayerState.manualEloRankingOpponent, eloResult);

            // A player rage quit cancels the battle instead of showing results.
            if (rageQuit != RageQuit.Player)
            {
                ScreenControl.GetWindow<IDrawingOpponentWindow>().Show(eloWinner, null, rageQuit, gameResults);
            }
            else
            {
                ScreenControl.GetWindow<IDrawingOpponentWindow>().CancelBattle();
            }
        }

        /// <summary>
        /// Refunds the player's half-pot and cancels the battle before showing the failure dialog;
        /// callback is handed to the dialog.
        /// </summary>
        public static void OnPhotonConnectionFailed(Action<int> callback)
        { 
            BettingCoinsManager.TakeBackPlayersBet();

            ScreenControl.GetWindow<IDrawingOpponentWindow>().CancelBattle();

            Core.UI.DefinedWindows.MessageDialog.Show(
                "PhotonFailedTitle",
                "PhotonFailedText",
                new[] { "okText" },
                callback
            );
        }

        public static void ReportTournamentResults(TournamentResult playersPlace, List<TournamentResult> results)
        {
            // Places are 1-based and win only if they fall within both the prize table and the
            // result count. Example: with three prizes and five results, place 2 pays
            // tournamentPrizes[1], and place 4 counts as a loss.
            if (playersPlace.place <= currentLevel.tournamentPrizes.Length &&
                playersPlace.place <= results.Count)
            {
                if (bettingConfig.isLevellingEnabled)
                {
                    LevellingManager.AddExperience(currentLevel, EloWinner.Player);
                }

                BettingStatistics.Win();

                BettingCoinsManager.AddCoins(currentLevel.tournamentPrizes[playersPlace.place - 1]);
            }
            else
            {
                BettingStatistics.Lose();
                if (bettingConfig.isLevellingEnabled)
                {
                    LevellingManager.AddExperience(currentLevel, EloWinner.Opponent);
                }
            }
        }

        public static void ShowChallengeFriendsWindow()
        {
            // In the editor the window opens without any Facebook login.
            if (Application.isEditor)
            {
                ScreenControl.GetWindow<IChallengeFriendsWindow>().Show();
                return;
            }

            if (Core.Plugins.Social.Facebook.IsLoggedIn())
            {
                ScreenControl.GetWindow<IChallengeFriendsWindow>().Show ();
            }
            else
            {
                // The loading window covers the login. After login the friends window opens about
                // 2.5 s later.
                Core.UI.DefinedWindows.LoadingWindow.Show();

                // Each handler unsubscribes both events when either fires, so repeated calls do
                // not stack handlers once a login completes.
                Core.Plugins.Social.Facebook.LoginFail += LoginFailed;
                Client.FBLoggedIn += LoginSuccessful;

                Core.Plugins.Social.Facebook.Login();
            }
        }

        public static bool IsResultWindowShown()
        {
            var window = ScreenControl.GetWindow<IDrawingOpponentWindow>();
            // False when the window is missing, hidden, or not in its result state.
            return window != null && window.IsEnabled && window.isResultState;
        }

        public static void LoginSuccessful()
        {
            Core.Plugins.Social.Facebook.LoginFail -= LoginFailed;
            Client.FBLoggedIn -= LoginSuccessful;

            // The friends window is looked up when the inner call is scheduled, and it is shown
            // 0.16 s after the loading window hides.
            Utils.InvokeAfterRealtime(() =>
            {
                Core.UI.DefinedWindows.LoadingWindow.Hide();
                Utils.InvokeAfterRealtime(ScreenControl.GetWindow<IChallengeFriendsWindow>().Show, 0.16f);
            }, 2.5f);
        }

        public static void LoginFailed()
        {
            Core.Plugins.Social.Facebook.LoginFail -= LoginFailed;
            Client.FBLoggedIn -= LoginSuccessful;
            Core.UI.DefinedWindows.LoadingWindow.Hide();

            Core.UI.DefinedWindows.MessageDialog.Show(
                "oopsieMessage",
                "Login failed",
                new[] { "okText" },
                null
            );
        }

        #endregion

        #region Config

        public static void Init()
        {
            // Config is loaded first because every later step reads bettingConfig.
            LoadConfig();
            if (bettingConfig.isLevellingEnabled)
            {
                LevellingManager.LoadConfig();
            }
            // Level-ups are forwarded to LevelUpManager whether or not levelling is enabled.
            LevellingManager.leveledUp += (levelUp) => LevelUpManager.AddCollectedLevelUp(levelUp);

            BettingBoosts.ResetBoosts();
        }

        public static void LoadConfig()
        {
            var container = Core.Config.GetContainer("Betting");
            bettingConfig = container.Deserialize<BettingConfig>();

            // Stake sprites load from Resources only for levels with a picture name; the other
            // levels keep their current sprite.
            for (int i = 0; i < bettingConfig.stakeLevels.Count; i++)
            {
                StakeLevel level = bettingConfig.stakeLevels[i];
                if (!string.IsNullOrEmpty(level.levelPictureName))
                {
                    level.levelSprite = Resources.Load<Sprite>(bettingConfig.levelPicturesPath + level.levelPictureName);
                }
            }

            int leagueIndex = 0;

            // Each league's reward comes from its position: index 3 gets 3000 and loads the badge
            // at leaguesBadgesPath + "3".
            foreach (var item in bettingConfig.leagues)
            {
                item.leagueName = bettingConfig.leagues[leagueIndex].leagueName;
                item.reward = leagueIndex * 1000;
                item.leagueBadge = Resources.Load<Sprite>(bettingConfig.leaguesBadgesPath + leagueIndex.ToString());
                leagueIndex++;
            }

            ResourcesManager.LoadResources();

            var audioContainer = Core.Config.GetContainer("AudioNode");
            audioConfig = audioContainer.Deserialize<AudioConfig>();
        }


        public static void UpdateLeagueThresholds(int[] leagueThresholds)
        {
            // Does nothing when levelling is off or there are no leagues.
            if (bettingConfig == null || !bettingConfig.isLevellingEnabled || bettingConfig.leagues == null ||
                bettingConfig.leagues.Count == 0) return;

            // Threshold i is the first level of league i + 1. Example: thresholds {10, 20} with
            // three leagues give ranges 0-9, 10-19 and 20 upward. The last league keeps its
            // configured maxLevel and index.
            bettingConfig.leagues[0].minLevel = 0;
            for (var i = 0; i < leagueThresholds.Length; i++)
            {
                // Thresholds beyond the league count are ignored.
                if (i >= bettingConfig.leagues.Count)
                {
                    break;
                }

                bettingConfig.leagues[i].index = i;

                if (i + 1 < bettingConfig.leagues.Count)
                {
                    bettingConfig.leagues[i + 1].minLevel = leagueThresholds[i];
                }

                if (i < bettingConfig.leagues.Count)
                {
                    bettingConfig.leagues[i].maxLevel = leagueThresholds[i] - 1;
                }
            }
        }

        public static void UpdateStakes(string updatedStakesString)
        {
            if (string.IsNullOrEmpty(updatedStakesString))
            {
                return;
            }

            // Expects "levelId,stake" pairs separated by semicolons. Example:
            // "bronze,500;silver,x" sets bronze to 500, while silver parses to 0 and is skipped,
            // as are unknown ids. A stake can therefore never be set to 0 this way.
            var levels = Regex.Split(updatedStakesString, ";");
            foreach (var lvl in levels)
            {
                var splittedLevel = Regex.Split(lvl, ",");
                StakeLevel foundLevel = null;
                if (splittedLevel != null && splittedLevel.Length > 1)
                {
                    foundLevel = bettingConfig.stakeLevels.Find(stakeLevel => stakeLevel.levelId == splittedLevel[0]);
                    if (foundLevel != null)
                    {
                        int stake;
                        Int32.TryParse(splittedLevel[1], out stake);

                        if (stake != 0)
                        {
                            foundLevel.stakeAmount = stake;
                        }
                    }
                }
            }
        }

        public static void ShowDrawingOpponentWindow(StakeLevel selectedLevel, bool isInvitationAccepted = false)
        {
            // When the optional after-stake window is configured and present, it is dropped before
            // the opponent-drawing window opens.
            if (isOptionalAfterChooseStakeWindowEnabled && !string.IsNullOrEmpty(bettingConfig.optionalAfterChooseStakeWindowKey) && Core.UI.GetWindow(bettingConfig.optionalAfterChooseStakeWindowKey) != null)
            {
                Core.UI.GetWindow(bettingConfig.optionalAfterChooseStakeWindowKey).Drop(null);
            }
            ScreenControl.GetWindow<IDrawingOpponentWindow>().Show(selectedLevel, isInvitationAccepted);
        }

        public static void SetDrawingOpponentWindowToBeShownLater(StakeLevel selectedLevel, bool isInvitationAccepted = false)
        {
            // Captures the arguments now; only the latest pending call is kept.
            showSetDrawingOpponentWindowAction = () => ShowDrawingOpponentWindow(selectedLevel, isInvitationAccepted);
        }

        public static void ShowDrawingOpponentWindowManually(string playerSettings)
        {
            // Settings are applied before the deferred show, so the window opens with them;
            // without a pending action, only the settings change.
            Matchmaking.Instance.playerSettings = playerSettings;
            ScreenControl.GetWindow<IDrawingOpponentWindow>().SetCustomPlayerSettings(playerSettings);

            if (showSetDrawingOpponentWindowAction != null)
            {
                showSetDrawingOpponentWindowAction();
                // Cleared after running so a later call does not open the window again.
                showSetDrawingOpponentWindowAction = null;
            }
        }

        public static void HideDrawingOpponentWindowManually()
        {
            canTriggerCounter = true;
        }

        public static void OnDrawingOpponentEffectsFinished()
        {
            Betting.OnDrawingOpponentEffectsFinished();
        }

        #endregion

        public static void LeaveBetting()
        {
            Core.UI.DropWindowsFromGroup("Betting");
        }

        #region Sounds

        public static void ButtonSound()
        {
            // Falls back to the Betting sound event when the core audio system or its click sound
            // is absent.
            if (Core.Audio != null && Core.Audio.PredefinedSounds.ButtonClick != null)
            {
                Core.Audio.PredefinedSounds.ButtonClick.Play();
            }
            else
            {
                Betting.OnSoundRequested(SoundEffect.Button);
            }
        }

        #endregion

        public static void WaitFrameAndHideFocusedWindow()
        {
            Core.MonoBehaviourHost.StartCoroutine(WaitFrameAndHideFocusedWindowCoroutine());
        }

        /// <summary>
        /// Waits through two 0.35 s WaitForSeconds delays, 0.7 s of scaled game time in total,
        /// before raising OnBettingClosed.
        /// </summary>
        static System.Collections.IEnumerator WaitFrameAndHideFocusedWindowCoroutine()
        {
            yield return new WaitForSeconds(0.35f);
            yield return new WaitForSeconds(0.35f);
            Betting.OnBettingClosed();
        }

        public static void SetCurrentPrestige(string prestigeID)
        {
            currentPrestige = prestigeID;
        }

        /// <summary>
        /// Stored in the data property "currentPrestige", so each read fetches the current value;
        /// writes go through SetCurrentPrestige.
        /// </summary>
        public static string currentPrestige
        {
            get
            {
                return Core.Data.GetProperty<string>("currentPrestige").Value;
            }
            private set
            {
                Core.Data.GetProperty<string>("currentPrestige").Value = value;
            }
        }
    }
}
