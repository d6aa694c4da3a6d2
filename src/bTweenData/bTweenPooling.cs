/*
 * Reuses tween elements and int lists instead of allocating new ones. Get takes the oldest pooled
 * element of the requested type or creates a new one. Return appends an element to the list chosen
 * by its type field, which Init sets, so only initialised elements can be sorted correctly. Int
 * lists are cleared when they come back, so GetEmptyIntList hands out lists that were empty on
 * return.
 */
using System.Collections.Generic;

namespace bTweenData
{
    public class bTweenPooling
    {
        /// <summary>
        /// One FIFO list per element type: elements are taken from the front and returned to the
        /// back.
        /// </summary>
        private LinkedList<bTweenColor> bTweenColorList;
        private LinkedList<bTweenScale> bTweenScaleList;
        private LinkedList<bTweenMove> bTweenMoveList;
        private LinkedList<bTweenRotate> bTweenRotateList;
        private LinkedList<bTweenSizeDelta> bTweenSizeDeltaList;
        private LinkedList<bTweenLetterSpacing> bTweenLetterSpacingList;
        private LinkedList<bTweenCanvasGroupAlpha> bTweenCanvasGroupAlphaList;
        /// <summary>
        /// The pool of cleared List&lt;int&gt; instances handed out by GetEmptyIntList.
        /// </summary>
        private LinkedList<List<int>> listOfEmptyIntLists;


        public bTweenPooling()
        {
            bTweenColorList = new LinkedList<bTweenColor>();
            bTweenScaleList = new LinkedList<bTweenScale>();
            bTweenMoveList = new LinkedList<bTweenMove>();
            bTweenRotateList = new LinkedList<bTweenRotate>();
            bTweenSizeDeltaList = new LinkedList<bTweenSizeDelta>();
            bTweenLetterSpacingList = new LinkedList<bTweenLetterSpacing>();
            listOfEmptyIntLists = new LinkedList<List<int>>();
            bTweenCanvasGroupAlphaList = new LinkedList<bTweenCanvasGroupAlpha>();
        }

        /// <summary>
        /// A reused element keeps its old field values until its Init runs again, so callers must
        /// initialise whatever Get returns.
        /// </summary>
        public bTweenElement Get(bTweenElement.eElementType type)
        {
            // Each case follows the same pattern: take the front element of the matching list if
            // there is one, or else allocate a new element of that class.
            switch (type)
            {
                case bTweenElement.eElementType.Color:
                    if (bTweenColorList.Count > 0)
                    {
                        bTweenColor element = bTweenColorList.First.Value;
                        bTweenColorList.RemoveFirst();
                        return element;
                    }

                    return new bTweenColor();

                case bTweenElement.eElementType.Scale:
                    if (bTweenScaleList.Count > 0)
                    {
                        bTweenScale element = bTweenScaleList.First.Value;
                        bTweenScaleList.RemoveFirst();
                        return element;
                    }

                    return new bTweenScale();

                case bTweenElement.eElementType.Move:
                    if (bTweenMoveList.Count > 0)
                    {
                        bTweenMove element = bTweenMoveList.First.Value;
                        bTweenMoveList.RemoveFirst();
                        return element;
                    }

                    return new bTweenMove();

                case bTweenElement.eElementType.Rotate:
                    if (bTweenRotateList.Count > 0)
                    {
                        bTweenRotate element = bTweenRotateList.First.Value;
                        bTweenRotateList.RemoveFirst();
                        return element;
                    }

                    return new bTweenRotate();

                case bTweenElement.eElementType.SizeDelta:
                    if (bTweenSizeDeltaList.Count > 0)
                    {
                        bTweenSizeDelta element = bTweenSizeDeltaList.First.Value;
                        bTweenSizeDeltaList.RemoveFirst();
                        return element;
                    }

                    return new bTweenSizeDelta();

                case bTweenElement.eElementType.LetterSpacing:
                    if (bTweenLetterSpacingList.Count > 0)
                    {
                        bTweenLetterSpacing element = bTweenLetterSpacingList.First.Value;
                        bTweenLetterSpacingList.RemoveFirst();
                        return element;
                    }

                    return new bTweenLetterSpacing();

                case bTweenElement.eElementType.CanvasGroupAlpha:
                    if (bTweenCanvasGroupAlphaList.Count > 0)
                    {
                        bTweenCanvasGroupAlpha element = bTweenCanvasGroupAlphaList.First.Value;
                        bTweenCanvasGroupAlphaList.RemoveFirst();
                        return element;
                    }

                    return new bTweenCanvasGroupAlpha();
            }

            // Reached only for a type value that none of the cases handle.
            return null;
        }

        /// <summary>
        /// The element is cast according to its type field, so a type that does not match the
        /// element's class throws InvalidCastException, and an unhandled type is simply not pooled.
        /// Returning the same element twice puts it in the pool twice, and Get would then hand it
        /// to two users.
        /// </summary>
        public void Return(bTweenElement element)
        {
            switch (element.type)
            {
                case bTweenElement.eElementType.Color:
                    bTweenColorList.AddLast((bTweenColor)element);
                    break;

                case bTweenElement.eElementType.Scale:
                    bTweenScaleList.AddLast((bTweenScale)element);
                    break;

                case bTweenElement.eElementType.Move:
                    bTweenMoveList.AddLast((bTweenMove)element);
                    break;

                case bTweenElement.eElementType.Rotate:
                    bTweenRotateList.AddLast((bTweenRotate)element);
                    break;

                case bTweenElement.eElementType.SizeDelta:
                    bTweenSizeDeltaList.AddLast((bTweenSizeDelta)element);
                    break;

                case bTweenElement.eElementType.LetterSpacing:
                    bTweenLetterSpacingList.AddLast((bTweenLetterSpacing)element);
                    break;

                case bTweenElement.eElementType.CanvasGroupAlpha:
                    bTweenCanvasGroupAlphaList.AddLast((bTweenCanvasGroupAlpha)element);
                    break;
            }
        }

        /// <summary>
        /// Reuses the front list when one is pooled; otherwise it allocates a new empty list.
        /// </summary>
        public List<int> GetEmptyIntList()
        {
            if (listOfEmptyIntLists.Count > 0)
            {
                List<int> intList = listOfEmptyIntLists.First.Value;
                listOfEmptyIntLists.RemoveFirst();
                return intList;
            }

            return new List<int>();
        }

        /// <summary>
        /// The list is cleared before pooling, and Clear is skipped when it is already empty. A
        /// list returned twice is pooled twice.
        /// </summary>
        public void ReturnEmptyIntList(List<int> list)
        {
            if (list.Count > 0)
            {
                list.Clear();
            }

            listOfEmptyIntLists.AddLast(list);
        }
    }
}
