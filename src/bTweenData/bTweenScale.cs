/*
 * A tween element that sets a Transform's local scale by lerping between the start and end scales
 * stored by Init, after the base Init stores duration, loop, easing and time mode. SetProgress
 * returns true when there is no Transform to scale.
 */
using UnityEngine;

namespace bTweenData
{
    public class bTweenScale : bTweenElement
    {
        #region ELEMENT_VARIABLES

        protected Vector3 startScale;
        protected Vector3 endScale;
        protected Transform componentToScale = null;

        public override eElementType type { get; protected set; }
        #endregion //ELEMENT_VARIABLES


        /// <summary>
        /// Initialises the element.
        /// </summary>
        public void Init(ref Transform componentToScale, ref Vector3 startScale, ref Vector3 endScale, ref float duration,
                         ref bTween.eLoopType loopType, ref Ease easeType, ref bool useUnscaledTime)
        {
            Init(ref duration, ref loopType, ref easeType, ref useUnscaledTime);

            type = eElementType.Scale;
            this.componentToScale = componentToScale;

            this.startScale = startScale;
            this.endScale = endScale;
        }


        /// <summary>
        /// Sets the progress for this element
        /// </summary>
        protected override bool SetProgress()
        {
            if (componentToScale != null)
            {
                // Vector3.Lerp clamps t to 0..1, so from (1,1,1) to (2,2,2) at t = 0.25 the scale
                // is (1.25,1.25,1.25), and a t above 1 stays at the end scale.
                componentToScale.localScale = Vector3.Lerp(startScale, endScale, t);
                return false;
            }

            return true;
        }
    }
}
