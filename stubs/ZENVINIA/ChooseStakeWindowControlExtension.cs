// Stand-in for the online service's stake window: the player picks one of the config's stake levels and the search for an opponent starts.
using Valtanix.UI;

namespace ZENVINIA
{
	public class ChooseStakeWindowControlExtension : StandardWindow
	{
		/// <summary>A stake level's button: the level's index in the config.</summary>
		public void ChooseStake(int index)
		{
			BettingManager.ButtonSound();
			BettingManager.ShowDrawingOpponentWindow(BettingManager.bettingConfig.stakeLevels[index]);
		}
	}
}
