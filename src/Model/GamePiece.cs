/*
 * A board object whose only state is the location held in SpacialObject.
 */
namespace Model
{

    public class GamePiece : SpacialObject
    {
        public GamePiece(Point location): base(location) {}
    }
}
