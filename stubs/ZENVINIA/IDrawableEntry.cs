// Stand-in for the online service's random draws: an entry that may be drawn with its chance.
namespace ZENVINIA
{
	public abstract class IDrawableEntry
	{
		/// <summary>The entry's weight in a draw; 0 never draws it.</summary>
		public abstract float ChanceToDraw { get; }
	}
}
