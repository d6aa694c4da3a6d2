// Stand-in for the online service's sound requests: the sounds its windows ask the game to play.
namespace ZENVINIA
{
	public enum SoundEffect
	{
		Button,
		BoardMoving
	}
}
