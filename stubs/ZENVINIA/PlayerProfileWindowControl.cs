// Stand-in for the online service's profile window: the nickname, avatar, level and wins kept on the phone.
using UnityEngine.UI;
using Valtanix.UI;

namespace ZENVINIA
{
	public class PlayerProfileWindowControl : StandardWindow
	{
		public Label nickname;
		public Image avatar;
		public Label level;
		public Label winsAndLoses;

		protected override void OnWillShow()
		{
			base.OnWillShow();
			nickname.SetTextDirectly(PlayerProfile.myNickname);
			avatar.sprite = PlayerProfile.playerPicture;
			level.SetTextDirectly(LevellingManager.visibleLevel.ToString());
			winsAndLoses.SetTextDirectly(BettingStatistics.wins + "/" + BettingStatistics.loses);
		}
	}
}
