using System.Collections.Generic;

namespace PathFind
{
    /// <summary>
    /// A node of the search: the nodes that a path may step to from it.
    /// </summary>
    public interface IHasNeighbours<T>
    {
        IEnumerable<T> Neighbours { get; }
    }
}
