/*
 * Tweens the color of one of three component kinds between two given colors. Each Init overload
 * stores one target and records its kind, and SetProgress writes Color.Lerp(start, end, t) only to
 * that kind's field. A null or destroyed target ends the tween.
 */
using UnityEngine;

namespace bTweenData
{
    public class bTweenColor : bTweenElement
    {
        public override eElementType type { get; protected set; }
        public enum eComponentType
        {
            SpriteRenderer,
            TextMesh,
            Graphic
        };
        /// <summary>
        /// Chooses which of the three target fields SetProgress reads; the other two may still hold
        /// targets from an earlier use of this pooled element, but they are not read.
        /// </summary>
        protected eComponentType componentType;

        protected Color startColor;
        protected Color endColor;

        protected SpriteRenderer spriteToColor;
        protected TextMesh textMeshToColor;
        protected UnityEngine.UI.Graphic graphicToColor;

        public void Init(ref SpriteRenderer spriteToColor, ref Color startColor, ref Color endColor,
			ref float duration, ref bTween.eLoopType loopType, ref Ease easeType, ref bool useUnscaledTime)
        {
            // The shared Init runs first because it resets type to None; the kind-specific type is
            // set after it.
            Init(ref duration, ref loopType, ref easeType, ref useUnscaledTime);

            type = eElementType.Color;

            componentType = eComponentType.SpriteRenderer;

            this.spriteToColor = spriteToColor;
            this.startColor = startColor;
            this.endColor = endColor;
        }

        public void Init(ref TextMesh textMeshToColor, ref Color startColor, ref Color endColor,
			ref float duration, ref bTween.eLoopType loopType, ref Ease easeType, ref bool useUnscaledTime)
        {
            Init(ref duration, ref loopType, ref easeType, ref useUnscaledTime);

            type = eElementType.Color;

            componentType = eComponentType.TextMesh;

            this.textMeshToColor = textMeshToColor;
            this.startColor = startColor;
            this.endColor = endColor;
        }

		public void Init(ref UnityEngine.UI.Graphic imageToColor, ref Color startColor, ref Color endColor,
			ref float duration, ref bTween.eLoopType loopType, ref Ease easeType, ref bool useUnscaledTime)
		{
			Init(ref duration, ref loopType, ref easeType, ref useUnscaledTime);

			type = eElementType.Color;

			componentType = eComponentType.Graphic;

			this.graphicToColor = imageToColor;
			this.startColor = startColor;
			this.endColor = endColor;
		}

        protected override bool SetProgress()
        {
            switch (componentType)
            {
                case eComponentType.SpriteRenderer:
                    if (spriteToColor != null)
                    {
                        // Color.Lerp clamps t to 0..1: with t 0.5 from black (0, 0, 0, 1) to white
                        // (1, 1, 1, 1) the sprite becomes (0.5, 0.5, 0.5, 1).
                        spriteToColor.color = Color.Lerp(startColor, endColor, t);
                        return false;
                    }
                    // Unity's == treats a destroyed component as null, so returning true here ends
                    // the tween through NextFrame.
                    return true;
                case eComponentType.TextMesh:
                    if (textMeshToColor != null)
                    {
                        textMeshToColor.color = Color.Lerp(startColor, endColor, t);
                        return false;
                    }
                    return true;
				case eComponentType.Graphic:
					if (graphicToColor != null)	
					{
						graphicToColor.color = Color.Lerp(startColor, endColor, t);
						return false;
					}
					return true;
            }

            // Any other componentType value ends the tween.
            return true;
        }
    }
}
