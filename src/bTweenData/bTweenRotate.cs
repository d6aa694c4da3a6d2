/*
 * A tween element that rotates a Transform between two sets of Euler angles. Init converts the
 * angles to quaternions once, and SetProgress writes the local or world rotation for progress t.
 * It returns true when there is no Transform to rotate.
 */
using UnityEngine;

namespace bTweenData
{
    public class bTweenRotate : bTweenElement
    {
        #region ELEMENT_VARIABLES

        protected Quaternion startRotation;
        protected Quaternion endRotation;
        protected bool useLocalRotation;
        protected Transform componentToRotate = null;

        public override eElementType type { get; protected set; }
        #endregion //ELEMENT_VARIABLES


        /// <summary>
        /// Initialises the element.
        /// </summary>
        public void Init(ref Transform componentToRotate, ref Vector3 startRotation, ref Vector3 endRotation, ref float duration,
                         ref bool useLocalRotation, ref bTween.eLoopType loopType, ref Ease easeType, ref bool useUnscaledTime)
        {
            Init(ref duration, ref loopType, ref easeType, ref useUnscaledTime);

            type = eElementType.Rotate;
            this.componentToRotate = componentToRotate;
            this.useLocalRotation = useLocalRotation;

            // The Euler angles in degrees become quaternions here, once, so each progress step
            // only interpolates between the two stored values.
            this.startRotation = Quaternion.Euler(startRotation);
            this.endRotation = Quaternion.Euler(endRotation);
        }


        /// <summary>
        /// Sets the progress for this element
        /// </summary>
        protected override bool SetProgress()
        {
            if (componentToRotate != null)
            {
                if (useLocalRotation)
                {
                    // Unlike bTweenMove's target mode, both ends are fixed, so t = 0 gives the
                    // start orientation, t = 1 gives the end, and t = 0.5 gives the orientation
                    // halfway between them.
                    componentToRotate.localRotation = Quaternion.Lerp(startRotation, endRotation, t);
                }
                else
                {
                    componentToRotate.rotation = Quaternion.Lerp(startRotation, endRotation, t);
                }

                // False while the Transform exists; true below reports that there is nothing left
                // to rotate.
                return false;
            }

            return true;
        }
    }
}
