/*
 * A tween element that moves a Transform. One Init sets fixed start and end positions, and the
 * other sets a target Transform to follow; both first let the base Init store duration, loop,
 * easing and time mode. SetProgress places the object for the current progress t, in local or
 * world space, and returns true when there is no Transform to move.
 */
using UnityEngine;

namespace bTweenData
{
    public class bTweenMove : bTweenElement
    {
        #region ELEMENT_VARIABLES

        protected Vector3 startPosition;
        protected Vector3 endPosition;
        protected bool useLocalPosition;
        protected Transform componentToMove = null;
        /// <summary>
        /// When set, SetProgress moves toward this Transform instead of using the stored start and
        /// end positions.
        /// </summary>
        protected Transform target = null;

        /// <summary>
        /// Set by Init so that the pool can put the element back into the matching list.
        /// </summary>
        public override eElementType type { get; protected set; }
        #endregion //ELEMENT_VARIABLES


        /// <summary>
        /// Initialises the element.
        /// </summary>
        public void Init(ref Transform componentToMove, ref Vector3 startPosition, ref Vector3 endPosition, ref float duration,
                         ref bool useLocalPosition, ref bTween.eLoopType loopType, ref Ease easeType, ref bool useUnscaledTime)
        {
            Init(ref duration, ref loopType, ref easeType, ref useUnscaledTime);

            type = eElementType.Move;
            this.componentToMove = componentToMove;
            this.useLocalPosition = useLocalPosition;

            this.startPosition = startPosition;
            this.endPosition = endPosition;
            // Clearing the target lets a pooled element that last followed a target use fixed
            // positions again.
            this.target = null;
        }

        /// <summary>
        /// Initialises the element to move to a target.
        /// </summary>
        public void Init(ref Transform componentToMove, ref Transform target, ref float duration,
                         ref bool useLocalPosition, ref bTween.eLoopType loopType, ref Ease easeType, ref bool useUnscaledTime)
        {
            Init(ref duration, ref loopType, ref easeType, ref useUnscaledTime);

            type = eElementType.Move;
            this.componentToMove = componentToMove;
            this.useLocalPosition = useLocalPosition;

            this.target = target;
        }



        /// <summary>
        /// Sets the progress for this element
        /// </summary>
        protected override bool SetProgress()
        {
            if (componentToMove != null)
            {
                if (target != null)
                {
                    if (useLocalPosition)
                    {
                        // Lerps from the object's current position rather than from a fixed start,
                        // so each call covers the fraction t of the remaining distance. At t = 0.5
                        // an object 10 units away ends up 5 units away, and at t = 1 it reaches
                        // the target.
                        componentToMove.localPosition = Vector3.Lerp(componentToMove.localPosition, target.localPosition, t);
                    }
                    else
                    {
                        componentToMove.position = Vector3.Lerp(componentToMove.position, target.position, t);
                    }
                }
                else if (useLocalPosition)
                {
                    componentToMove.localPosition = Vector3.Lerp(startPosition, endPosition, t);
                }
                else
                {
                    componentToMove.position = Vector3.Lerp(startPosition, endPosition, t);
                }

                // False while the Transform exists; true below reports that there is nothing left
                // to move.
                return false;
            }

            return true;
        }
    }
}
