namespace Model
{
    //// HOW THIS WORKS
    //// Allows reuse of the "Object" eg: tiles, game pieces
    //// holds the location of the object as other scripts need it.

    public abstract class SpacialObject
    {
        /// <summary>
        /// A public struct field; code can reassign it after construction.
        /// </summary>
        public Point Location;

        public SpacialObject(int x, int y): this(new Point(x,y))
        {
        }
        public SpacialObject(Point location)
        {
            Location = location;
        }

        //XY value can be return
        public int X { get { return Location.X; } }
        public int Y { get { return Location.Y; } }

        /// <summary>
        /// Prints "[x, y]", unlike Point.ToString.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[{0}, {1}]", X, Y);
        }
    }
}
