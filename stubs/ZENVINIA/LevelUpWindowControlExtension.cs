// Stand-in for the online service's level-up window: shows a level reached; collecting it shows the next one.
using Valtanix.UI;

namespace ZENVINIA
{
	public class LevelUpWindowControlExtension : ModalWindow
	{
		public Label levelLabel;

		int level;

		public void ShowLevelUp(int completedLevel)
		{
			level = completedLevel + 1;
			levelLabel.SetTextDirectly(level.ToString());
			Show();
		}

		/// <summary>The collect button.</summary>
		public void Collect()
		{
			BettingManager.ButtonSound();
			Betting.RemoveCollectedLevelUp(level);
			Hide();
			Betting.CheckLevelUp();
		}
	}
}
