/*
 * A tween element that resizes a RectTransform by lerping its sizeDelta between two vectors stored
 * by Init; the fields startScale and endScale hold those size deltas. SetProgress returns true
 * when there is no RectTransform to resize.
 */
using UnityEngine;
using UnityEngine.UI;

namespace bTweenData
{
    public class bTweenSizeDelta : bTweenElement
    {
        #region ELEMENT_VARIABLES

        protected Vector2 startScale;
        protected Vector2 endScale;

        protected RectTransform componentToResize = null;

        public override eElementType type { get; protected set; }
        #endregion //ELEMENT_VARIABLES


        /// <summary>
        /// Initialises the element.
        /// </summary>
        public void Init(ref RectTransform componentToResize, ref Vector2 startDeltaSize, ref Vector2 endDeltaSize, ref float duration,
                         ref bTween.eLoopType loopType, ref Ease easeType, ref bool useUnscaledTime)
        {
            Init(ref duration, ref loopType, ref easeType, ref useUnscaledTime);

            type = eElementType.SizeDelta;
            this.componentToResize = componentToResize;

            this.startScale = startDeltaSize;
            this.endScale = endDeltaSize;
        }


        /// <summary>
        /// Sets the progress for this element
        /// </summary>
        protected override bool SetProgress()
        {
            if (componentToResize != null)
            {
                // Vector2.Lerp clamps t to 0..1, so from (100,50) to (200,50) at t = 0.5 the size
                // delta is (150,50).
                componentToResize.sizeDelta = Vector2.Lerp(startScale, endScale, t);
                return false;
            }

            // Returned only when there is no RectTransform left to resize, as the matching checks
            // in the other element types do.
            return true;
        }
    }
}
