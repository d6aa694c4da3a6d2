using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
//// HOW THIS WORKS
//// Game.GameBoard<Tile>: Constructed and accesed via Game.GameBoard[x,y] or Game.GetTileFrom(x,y)
//// FindNeighbours() is run on every "Tile" once the board is built

namespace Model
{

    public class Game
    {
        //////////
        //Variables

        public Tile[,] GameBoard;
        public int Width;
        public int Height;

        /// <summary>
        /// Parameterless constructor for serializers; it leaves GameBoard null and Width and Height
        /// at zero.
        /// </summary>
        private Game()
        {
        }
        // Setting the width,height and building the board
        public Game(int width, int height)
        {
            Width = width;
            Height = height;

            InitialiseGameBoard();
        }

        // Creates a tile for each board[x,y] and then lets every tile find its neighbours.
        private void InitialiseGameBoard()
        {
            GameBoard = new Tile[Width, Height];
            for (int x = 0; x < Width; x++)
            {
                for (int y = 0; y < Height; y++)
                {
                    GameBoard[x, y] = new Tile(x, y);
                }
            }

            // keep this at the end, all tiles must exist before the neighbours are looked up.
            AllTiles
                .ToList()
                .ForEach(o => o.FindNeighbours(GameBoard));
        }


        /// ///////
        /// Accessors
        /// 
        // returns Collection of each tile
        public IEnumerable<Tile> AllTiles
        {

            // Walks column by column (x outer, y inner), so a 2x2 board yields (0,0), (0,1),
            // (1,0), (1,1).
            get
            {
                for (int x = 0; x < Width; x++)
                {
                    for (int y = 0; y < Height; y++)
                    {
                        yield return GameBoard[x, y];
                    }
                }
            }
        }

        // returns Collection of each Free tiles
        public IEnumerable<Tile> AvailableTiles
        {
            get
            {
                // Status is read when the result is enumerated, not when the property is read.
                return AllTiles.ToList().Where(ti => ti.Status == TileStatus.Free);
            }
        }

        // returns Collection of each blocked tiles
        public IEnumerable<Tile> BlockedTiles
        {
            get
            {
                return AllTiles.ToList().Where(ti => ti.Status == TileStatus.Blocked);
            }
        }

        // returns Collection of each filled (with values) tiles
        public IEnumerable<Tile> FilledTiles
        {
            get
            {
                return AllTiles.ToList().Where(ti => ti.Status == TileStatus.Filled);
            }
        }

        // returns Collection of each filled (with values) tiles, both free and filled, used for regen
        public IEnumerable<Tile> FreeOrFilledTiles
        {
            get
            {
                // Takes in both Free and Filled tiles, leaving out Blocked, Frozen and Obstacle.
                return AllTiles.ToList().Where(ti => ti.Status == TileStatus.Free || ti.Status == TileStatus.Filled);
            }
        }

        public IEnumerable<Tile> Frozen
        {
            get
            {
                return AllTiles.ToList().Where(ti => ti.Status == TileStatus.Frozen);
            }
        }
		
		public IEnumerable<Tile> Obstacle
        {
            get
            {
                return AllTiles.ToList().Where(ti => ti.Status == TileStatus.Obstacle);
            }
        }
		

        // Random Available Tile
        public Tile GetRandOpenTile
        {
            get
            {
                // Returns null when no tile is Free. The integer Random.Range excludes its upper
                // bound, so the index stays in range.
                var availables = AvailableTiles.ToList();

                return availables.Any() ? availables[UnityEngine.Random.Range(0, availables.Count)] : null;
            }
        }

        // Random Tile in the board, doesnt take even the free or fill into account
        public Tile GetRandTile
        {
            get
            {
                var availables = AllTiles.ToList();

                // Returns null only on a board with no tiles.
                return availables.Any() ? availables[UnityEngine.Random.Range(0, availables.Count)] : null;
            }
        }

        public int FilledCount
        {
            get
            {
                return FilledTiles.ToList().Count;
            }
        }

        public int TileCount
        {
            get
            {
                return AllTiles.ToList().Count;
            }
        }

        /// <summary>
        /// Truncates toward zero, so 7 filled of 30 gives 23. On a 0x0 board it divides 0 by 0, and
        /// the int cast of NaN is not a defined percentage.
        /// </summary>
        public int FillPer
        {
            get
            {
                return (int)(((float)FilledCount / (float)TileCount) * 100.0f);
            }
        }

        public int EmptyPer
        {
            get
            {
                // Because FillPer truncates, 7 of 30 gives 77 here, not 76.67.
                return 100 - FillPer;
            }
        }

        public Tile GetTileFrom(int x, int y)
        {
            // Throws IndexOutOfRangeException when x or y falls outside the board.
            return GameBoard[x, y];
        }
    }
}
