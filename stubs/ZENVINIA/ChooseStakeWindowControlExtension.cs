// Stand-in for the online service's stake window: the player picks one of the config's stake levels; the stake is taken and the search for an opponent starts, or, with too few coins, the shop opens.
using Valtanix.UI;

namespace ZENVINIA
{
	public class ChooseStakeWindowControlExtension : StandardWindow
	{
		/// <summary>A stake level's button: the level's index in the config.</summary>
		public void ChooseStake(int index)
		{
			BettingManager.ButtonSound();
			BettingConfig config = BettingManager.bettingConfig;
			StakeLevel level = config.stakeLevels[index];
			if (level.currentStakeAmount > BettingCoinsManager.coins)
			{
				if (config.shouldShowMessageBoxBeforeOpeningShop)
				{
					Core.UI.DefinedWindows.MessageDialog.Show("NotEnoughCoins", "NotEnoughCoinsText", new[] { "visitStore" }, button => Core.UI.ShowWindow(config.shopWindowKey));
				}
				else
				{
					Core.UI.ShowWindow(config.shopWindowKey);
				}
				return;
			}

			// The stake is taken; the pot of both stakes is then built without taking it again.
			BettingManager.InitNewGameManually(level.levelId);
			BettingCoinsManager.MakeFreeBet();
			BettingCoinsManager.BetMoney((int)level.currentStakeAmount, 0f);
			BettingManager.ShowDrawingOpponentWindow(level);
		}
	}
}
