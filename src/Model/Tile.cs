using System.Collections.Generic;
using PathFind;
using System.Linq;

namespace Model
{
    /// <summary>
    /// Equality is by reference, so path search and its HashSet depend on each coordinate having
    /// exactly one Tile object.
    /// </summary>
    public class Tile : SpacialObject, IHasNeighbours<Tile>
    {
        //// Constructor with X and Y values

        public TileBoardPos boardPos = new TileBoardPos(-1, -1);

        public Tile(int x, int y)
            : base(x, y) // x and y are passed on to the spacial object, and also stored in the board position.
        {
            // Every new tile starts Free.
            Status = TileStatus.Free;
            boardPos.X = x;
            boardPos.Y = y;
        }

        /// Accessors ////

        // return status of selected tile
        public TileStatus Status
        {
            get;
            set;
        }

        // The neighbour tiles, filled in by FindNeighbours.
        public IEnumerable<Tile> AllNeighbours
        {
            // Null until FindNeighbours runs; every neighbour query throws before that.
            get;
            set;
        }

        // Same as above but return tiles that are free / unmarked
        public IEnumerable<Tile> EmptyNeighbours
        {
            get
            {
                return AllNeighbours.Where(o => o.Status == TileStatus.Free);
            }
        }

        // same as above but returns tiles that have the same status as the orignal which is the free/mark
        public IEnumerable<Tile> FilledNeighbours
        {
            get
            {
                // Compares against this tile's current status, so a Blocked tile returns its
                // Blocked neighbours.
                return AllNeighbours.Where(o => o.Status == Status);
            }
        }

        // returns a IEnumerable of the free neighbours
        public IEnumerable<Tile> Neighbours
        {
            // Same filter as EmptyNeighbours. Path search walks only through Free tiles.
            get
            {
                return AllNeighbours.Where(o => o.Status == TileStatus.Free);
            }
        }

        // Same as above but return tiles that are filled / marked
        public IEnumerable<Tile> FilledAnyNeighbours
        {
            get
            {
                return AllNeighbours.Where(o => o.Status == TileStatus.Filled);
            }
        }

        //// HOW THIS WORKS
        //// Used to populate AllNeighbours (The actual list)
        //// Picks the even or odd column offsets depending on the tile's X location
        //// and adds every tile of the game board found at those offsets that lies inside the board.

        public void FindNeighbours(Tile[,] gameBoard)
        {
            // Off-board offsets are skipped, so edge and corner tiles have fewer than six
            // neighbours.
            var list = new List<Tile>();

            // In column layout a hex's diagonal neighbours depend on column parity. For example,
            // tile (2,3) reaches (3,2), while tile (1,3) reaches (2,4).
            var evenOffsets = X % 2 == 0 ? EvenNeighbours : OddNeighbours;

            foreach (var point in evenOffsets)
            {
                int nx = X + point.X;
                int ny = Y + point.Y;

                if (nx >= 0 && nx < gameBoard.GetLength(0) && ny >= 0 && ny < gameBoard.GetLength(1))
                {
                    list.Add(gameBoard[nx, ny]);
                }
            }
            AllNeighbours = list;
        }

        //// X and Y offsets of the neighbours (hexagon "board" type grid) for tiles in even columns.

        // X and Y offsets of the neighbours (hexagon "board" type grid) for tiles in odd columns.

        // point is XY

        public List<Point> EvenNeighbours
        {
            // Builds a new list on each read, so the caller can change it without affecting other
            // tiles.
            get
            {
                return new List<Point>
        {
            new Point(0, 1),
            new Point(1, 0),
            new Point(1, -1),
            new Point(0, -1),

            new Point(-1, -1),
            new Point(-1, 0)
        };
            }
        }

        public List<Point> OddNeighbours
        {
            get
            {
                return new List<Point>
        {
            new Point(0, 1),
            new Point(1, 1),
            new Point(1, 0),
            new Point(0, -1),

            new Point(-1, 0),
            new Point(-1, 1)
        };
            }
        }
    }
}
