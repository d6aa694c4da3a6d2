using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace PathFind
{

    /// <summary>
    /// A* search over Tile.Neighbours, so only Free tiles can become steps.
    /// </summary>
    public static class PathFind
    {
        //// HOW THIS WORKS
        //// 1) before running need the paramaters of the game board ( start destination, distance between tiles, estimated cost to the destination)
        //// 2) adds the start position to the queue
        //// 3) whilst there are potential positions in the queue...
        ////    a)     Call the next step (using Dequeue), skip it if checked before
        ////    b)     If it is the destination return the path
        ////    c)     For each free neighbour, gets the step cost to this
        ////    d)     New path with one extra step added
        ////    e)     Enqueue it, the lowest total plus estimate comes out first
        //// 4) if the queue runs empty return null
        public static Path FindPath(Tile start, Tile destination,Func<Tile, Tile, double> distance, Func<Tile, double> estimate)
        {
            // A tile is closed only once it is dequeued, so the same tile can sit in the queue
            // several times. Stale copies are skipped on the way out.
            var closed = new HashSet<Tile>();
            var queue = new PriorityQueue();
            queue.Enqueue(0, new Path(start));
            while (!queue.IsEmpty)
            {
                var path = queue.Dequeue();
                if (closed.Contains(path.LastStep))
                    continue;
                // This test runs before the neighbour expansion, so a destination that is not Free
                // is never enqueued and the search returns null for it.
                if (path.LastStep.Equals(destination))
                    return path;

                closed.Add(path.LastStep);
                foreach (var n in path.LastStep.Neighbours)
                {
                    var d = distance(path.LastStep, n);
                    var newPath = path.AddStep(n, d);
                    // The priority is cost so far plus the estimate. The result is shortest only
                    // if the estimate never overestimates the remaining distance.
                    queue.Enqueue(newPath.TotalCost + estimate(n), newPath);
                }
            }
            return null;
        }
    }
}
