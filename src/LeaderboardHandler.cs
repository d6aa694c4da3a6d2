/*
 * Shows the player's world and country leaderboard positions from the static rank data and
 * refreshes both bars each time the object is enabled. Each LeaderboardBar prints the rank with a
 * leading #, caps the shown gain at MaxRankChange, and restyles its arrow only when the direction
 * of change differs from the last one shown. The static rank field must be set before enabling.
 * The full-screen leaderboard opens for the current mode's category.
 */
using Valtanix;
using Valtanix.UI;
using ZENVINIA;

using UnityEngine;
using UnityEngine.UI;

public class LeaderboardHandler : MonoBehaviour
{
    [System.Serializable]
    public class LeaderboardBar
    {
        private enum eGainType
        {
            None,
            Stagnancy,
            Gain,
            Lose
        }

        /// <summary>
        /// Starts as None, which GetGainType never returns, so the first Setup always applies a
        /// style.
        /// </summary>
        private eGainType lastGainType = eGainType.None;

        /// <summary>
        /// Gain flips the arrow vertically through a negative Y scale; lose keeps its normal
        /// orientation.
        /// </summary>
        private static Vector3 gainScale = new Vector3(1f, -1f, 1f);
        private static Vector3 loseScale = new Vector3(1f, 1f, 1f);

        private int rankBaseFontSize;
        private int rankChangeBaseFontSize;

        public Image icon;
        public Image gainIcon;
        public Label rank;
        public Label rankChange;
        public Color gainColor;
        public Color loseColor;

        public void Setup(Sprite icon, int rank, int rankChange)
        {
            this.icon.sprite = icon;
            Setup(rank, rankChange);
        }

        public void Setup(int rank, int rankChange)
        {
            this.rank.SetTextDirectly("#" + rank.ToString());

            // Only large gains are capped: for example, 1500 shows "999+", while a loss such as
            // -1500 is shown in full.
            if (rankChange <= MaxRankChange)
            {
                this.rankChange.SetTextDirectly(rankChange.ToString());
            }
            else
            {
                this.rankChange.SetTextDirectly(MaxRankChange.ToString() + "+");
            }

            eGainType newState = GetGainType(rankChange);
            // Visibility, colors and scale are rewritten only when the direction changes from the
            // last call.
            if (newState != lastGainType)
            {
                lastGainType = newState;
                SetupRankChange(newState);
            }
        }

        private eGainType GetGainType(int rankChange)
        {
            return rankChange == 0 ? eGainType.Stagnancy : (rankChange > 0 ? eGainType.Gain : eGainType.Lose);
        }

        private void SetupRankChange(eGainType type)
        {
            switch (type)
            {
                case eGainType.Gain:
                    {
                        rankChange.gameObject.SetActive(true);
                        gainIcon.gameObject.SetActive(true);

                        rankChange.color = gainColor;
                        gainIcon.color = gainColor;
                        gainIcon.transform.localScale = gainScale;
                    }
                    break;
                case eGainType.Lose:
                    {
                        rankChange.gameObject.SetActive(true);
                        gainIcon.gameObject.SetActive(true);

                        rankChange.color = loseColor;
                        gainIcon.color = loseColor;
                        gainIcon.transform.localScale = loseScale;
                    }
                    break;
                case eGainType.Stagnancy:
                    {
                        // No change hides both the number and the arrow until a later gain or loss
                        // shows them again.
                        rankChange.gameObject.SetActive(false);
                        gainIcon.gameObject.SetActive(false);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Largest rank change shown as a plain number; bigger gains read as "999+".
    /// </summary>
    private const int MaxRankChange = 999;

    public static MultiplayerStats.Ranks rank;

    public LeaderboardBar worldRankBar;
    public LeaderboardBar countryRankBar;
    
    private void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        worldRankBar.Setup(rank.globalRank, rank.globalJump);
        countryRankBar.Setup(CountryFlag.CountryFlagManager.GetCountryFlag(PlayerProfile.country), rank.countryRank, rank.countryJump);
    }

    public string GetCategory()
    {
        string category = GameModesHandler.GetModeZENVINIAName(GUtility.Me.curMode);
        // The mode name "classic" is reported as "open"; every other name passes through
        // unchanged.
        return category == "classic" ? "open" : category;
    }

    private string GetModeName()
    {
        return Core.Locale.GetString(GameModesHandler.GetModeNameKey(GUtility.Me.curMode));
    }

    public void ShowFullScreenLeaderboards()
    {
        // Opens with the global ranking filter, passing the category and the localized mode name.
        Betting.ShowBasicLeaderboardsWindow(GetCategory(), GetModeName(), ChallengeRankingFilter.Global);
        Core.Audio.Play("Button");
    }
}
