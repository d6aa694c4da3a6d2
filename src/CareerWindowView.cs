using UnityEngine;
using Valtanix.UI;
using ZENVINIA;

/// <summary>
/// The ranking window's leaderboard part: the player's best score in the mode and its place in
/// the country and in the world, as the online service last ranked it ("-" for no place).
/// </summary>
public class CareerWindowView : MonoBehaviour
{
	/// <summary>
	/// Which ranking the full leaderboard opens on.
	/// </summary>
	public ChallengeRankingFilter filter = ChallengeRankingFilter.Global;
	public Label highscoreLabel;
	public Label countryRankLabel;
	public Label globalRankLabel;

	/// <summary>
	/// Shows the places in the category (a mode's name on the online service).
	/// </summary>
	public void Show(string category)
	{
		gameObject.SetActive(true);
		MultiplayerStats.Ranks ranks = MultiplayerStats.GetRanks(category);
		countryRankLabel.SetTextDirectly(RankText(ranks.countryRank));
		globalRankLabel.SetTextDirectly(RankText(ranks.globalRank));
	}

	public void SetHighscore(int score)
	{
		highscoreLabel.SetTextDirectly(score.ToString());
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	private static string RankText(int rank)
	{
		return rank < 0 ? "-" : rank.ToString();
	}
}
