/*
 * Min-priority queue of paths: a sorted dictionary maps each priority to a list, so the smallest
 * key comes out first and equal priorities leave in the order they were added.
 */
using System.Collections.Generic;
using System.Linq;
using Model;

namespace PathFind
{
    class PriorityQueue
    {
        SortedDictionary<double, List<Path>> List1 = new SortedDictionary<double, List<Path>>();

        public void Enqueue(double priority, Path value)
        {
            List<Path> list;
            if (!List1.TryGetValue(priority, out list))
            {
                list = new List<Path>();
                List1.Add(priority, list);
            }
            list.Add(value);
        }

        public Path Dequeue()
        {
            // First throws on an empty dictionary, so callers check IsEmpty first; a key is
            // removed once its list empties.
            var pair = List1.First();
            var v = pair.Value[0];
            pair.Value.RemoveAt(0);
            if (pair.Value.Count == 0)
                List1.Remove(pair.Key);
            return v;
        }

        public bool IsEmpty
        {
            get { return !List1.Any(); }
        }

    }
}
