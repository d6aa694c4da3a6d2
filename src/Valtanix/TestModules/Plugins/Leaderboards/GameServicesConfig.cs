/*
 * Serializable test settings for game services: availability, login state and result, player name,
 * and per-achievement progress.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Valtanix.TestModules.Plugins.Leaderboards
{
    [Serializable]
    public class GameServicesConfig
    {
        public bool isAvailable;
        public bool isLoggedIn;
        public TestConfig.ActionResult loginResult;

        public string playerName = "Player1";

        public List<AchievementState> achievementStates = new List<AchievementState>();
    }

    [Serializable]
    public class AchievementState
    {
        /// <summary>
        /// Only progress exactly equal to this counts as completed. The inspector Range keeps
        /// edited values between 0 and this.
        /// </summary>
        public const float maxAchievementProgress = 1.0f;

        public string achievementId;
        [Range(0.0f, maxAchievementProgress)]
        public float achievementProgress;
    }
}
