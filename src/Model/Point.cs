/*
 * Mutable integer coordinate pair for board positions and neighbour offsets; ToString gives e.g.
 * "X: 2, Y: -1".
 */
namespace Model
{

    public struct Point
    {
        public int X;
        public int Y;

        public Point(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }

        public override string ToString()
        {
            return string.Format("X: {0}, Y: {1}", X, Y);
        }
    }
}
