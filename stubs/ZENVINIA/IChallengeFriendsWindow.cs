// Stand-in for the online service's friends window: where the player picks a friend to challenge.
namespace ZENVINIA
{
	public interface IChallengeFriendsWindow
	{
		void Show();
	}
}
