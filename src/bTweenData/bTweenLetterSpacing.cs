/*
 * Tweens a LetterSpacing component's spacing between two given values and ends once the component
 * is null or destroyed.
 */
using UnityEngine;

namespace bTweenData
{
    public class bTweenLetterSpacing : bTweenElement
    {
        public override eElementType type { get; protected set; }
        protected float startSpacing;
        protected float endSpacing;

        protected UnityEngine.UI.LetterSpacing componentLetterSpacing;

        public void Init(ref UnityEngine.UI.LetterSpacing componentLetterSpacing, ref float startSpacing, ref float endSpacing,
            ref float duration, ref bTween.eLoopType loopType, ref Ease easeType, ref bool useUnscaledTime)
        {
            Init(ref duration, ref loopType, ref easeType, ref useUnscaledTime);

            type = eElementType.LetterSpacing;

            this.componentLetterSpacing = componentLetterSpacing;
            this.startSpacing = startSpacing;
            this.endSpacing = endSpacing;
        }

        protected override bool SetProgress()
        {
            if (componentLetterSpacing != null)
            {
                // Mathf.Lerp clamps t, so with start 0, end 10 and t 0.3 spacing is 3, and eased
                // values outside 0..1 stop at 0 or 10.
                componentLetterSpacing.spacing = Mathf.Lerp(startSpacing, endSpacing, t);
                return false;
            }
            return true;
        }
    }
}
