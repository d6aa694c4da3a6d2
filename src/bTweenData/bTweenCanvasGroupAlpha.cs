/*
 * Tweens a CanvasGroup's alpha from its value at Init time to a given end, and ends once the group
 * is null or destroyed.
 */
using UnityEngine;

namespace bTweenData
{
	public class bTweenCanvasGroupAlpha : bTweenElement
	{
		public override eElementType type { get; protected set; }
		protected float startAlpha;
		protected float endAlpha;

		protected CanvasGroup canvasGroup;

		public void Init(ref CanvasGroup canvasGroup, ref float endAlpha, ref float duration, 
			ref bTween.eLoopType loopType, ref Ease easeType, ref bool useUnscaledTime)
		{
			Init(ref duration, ref loopType, ref easeType, ref useUnscaledTime);

			type = eElementType.CanvasGroupAlpha;
			this.canvasGroup = canvasGroup;

			if (canvasGroup != null)
				startAlpha = canvasGroup.alpha;

			this.endAlpha = endAlpha;
		}

		protected override bool SetProgress()
		{
			if (canvasGroup != null)
			{
				// Mathf.Lerp clamps t to 0..1, so eased values outside that range stop at the
				// ends.
				canvasGroup.alpha = Mathf.Lerp(startAlpha, endAlpha, t);
				return false;
			}

			return true;
		}
	}
}
