using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace PathFind
{
    /// <summary>
    /// An immutable linked list of steps. AddStep shares the existing chain rather than copying it.
    /// </summary>
    public class Path : IEnumerable
    {
        private Path(Tile lastStep, Path previousSteps, double totalCost)
        {
            LastStep = lastStep;
            PreviousSteps = previousSteps;
            TotalCost = totalCost;
        }

        /// <summary>
        /// The starting path has cost 0 and no previous steps.
        /// </summary>
        public Path(Tile start)
        :this(start, null as Path, 0)
        {
            }

        public Tile LastStep { get; private set; }       //Last step of the path, the path is walked from end to start
        public Path PreviousSteps { get; private set; }       //The path of the previous steps
        public double TotalCost { get; private set; }   //total cost of all steps taken


        //// HOW THIS WORKS
        //// Returns a new path with one extra step added and its cost added to the total.

        public Path AddStep(Tile step, double stepCost)
        {
            // Leaves this path unchanged, so several branches of the search can extend the same
            // prefix.
            return new Path(step, this, TotalCost + stepCost);
        }

        //// Yield return enumerates a collection, required for foreach enumerations of lists etc in other scripts

        public IEnumerator GetEnumerator()
        {
            // Yields from the destination back to the start. Reverse the result to get
            // start-to-destination order.
            for (var p = this; p != null; p = p.PreviousSteps)
            {
                yield return p.LastStep;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
