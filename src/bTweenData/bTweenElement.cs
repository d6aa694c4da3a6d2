/*
 * Base for one tween: Init records start time, duration, loop mode, ease and clock, then each
 * NextFrame turns elapsed time into an eased progress t, and the subclass's SetProgress applies t
 * to its target. NextFrame returns true when the tween is done, either because the loop mode has
 * finished or because SetProgress reports its target gone. Equality and hashing use the id set by
 * the runner.
 */
using UnityEngine;
using System;

namespace bTweenData
{
    public abstract class bTweenElement : IEquatable<bTweenElement>
    {
        #region Fields

        public enum eElementType
        {
            None,
            Color,
            Scale,
            Move,
            Rotate,
            SizeDelta,
            LetterSpacing,
            CanvasGroupAlpha
        }
        public virtual eElementType type { get; protected set; }

        /// <summary>
        /// True while a ping-pong mode plays backwards; t is then computed from duration - actTime.
        /// </summary>
        protected bool reversePlay;

        /// <summary>
        /// Eased progress written by the frame routines and read by SetProgress.
        /// </summary>
        protected float t;

        protected float startTime;
        protected float duration;

        protected bTween.eLoopType loopType;
        protected Ease easeType;

        /// <summary>
        /// The runner raises OnAnimationEnd on removal; the frame routines raise OnSequenceEnd at
        /// each loop boundary, or at the end of a run with no loop.
        /// </summary>
        public Action<GameObject> OnAnimationEnd;
        public Action<float> OnSequenceEnd;

        /// <summary>
        /// -1 until the runner assigns an id; GetHashCode and both Equals overloads depend on it.
        /// </summary>
        private int id = -1;
        public int ID { get { return id; } set { id = value; } }

        private float actTime;

        protected bool useUnscaledTime = true;

        #endregion Fields

        #region Initialization

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            bTweenElement p = obj as bTweenElement;
            if ((object)p == null)
            {
                return false;
            }

            return id == p.id;
        }

        public bool Equals(bTweenElement c)
        {
            if (c == null)
            {
                return false;
            }

            return id == c.id;
        }

        protected void Init(ref float duration, ref bTween.eLoopType loopType, ref Ease easeType, ref bool useUnscaledTime)
        {
            type = eElementType.None;

            // NextFrame reads the same clock, so elapsed time is measured consistently with or
            // without timeScale.
            startTime = useUnscaledTime ? Time.unscaledTime : Time.time;
            this.duration = duration;
            this.loopType = loopType;
            this.easeType = easeType;
            this.useUnscaledTime = useUnscaledTime;

            // Reset because pooled elements are reused and may have ended while reversed.
            reversePlay = false;
        }

        #endregion Initialization

        public bool FirstFrame()
        {
            // A zero duration sets t to 1 and finishes; otherwise the loop routines would divide
            // by zero and take a remainder by zero.
            if (duration == 0)
            {
                t = 1f;
                SetProgress();
                return true;
            }
            return NextFrame();
        }

        public bool NextFrame()
        {
            actTime = (useUnscaledTime ? Time.unscaledTime : Time.time) - startTime;

            switch (loopType)
            {
                case bTween.eLoopType.None:
                    return NoLoopFrame();
                case bTween.eLoopType.Forward:
                    return ForwardLoopFrame();
                case bTween.eLoopType.PingPong:
                    return PingPongLoopFrame();
                case bTween.eLoopType.SinglePingPong:
                    return SinglePingPongLoopFrame();
            }

            return false;
        }

        private bool NoLoopFrame()
        {
            t = Equations.ChangeFloat(actTime, 0.0f, 1.0f, duration, easeType);

            // With duration 2 and actTime 2.1, this frame raises OnSequenceEnd and the return
            // below reports completion.
            if (actTime >= duration)
            {
                if (OnSequenceEnd != null)
                    OnSequenceEnd(t);
            }

            return SetProgress() || (actTime >= duration);
        }

        private bool ForwardLoopFrame()
        {
            if (actTime > duration)
            {
                // startTime moves forward and actTime keeps only its overshoot: with duration 2
                // and actTime 2.5, actTime becomes 0.5.
                startTime += duration * (actTime / duration);
                actTime %= duration;
                t = Equations.ChangeFloat(actTime, 0.0f, 1.0f, duration, easeType);

                if (OnSequenceEnd != null)
                    OnSequenceEnd(t);
            }
            else
            {
                t = Equations.ChangeFloat(actTime, 0.0f, 1.0f, duration, easeType);
            }

            // A Forward loop ends only when SetProgress reports its target gone.
            return SetProgress();
        }

        private bool PingPongLoopFrame()
        {
            if (actTime > duration)
            {
                startTime += duration * (actTime / duration);
                actTime %= duration;
                reversePlay = !reversePlay;
                t = Equations.ChangeFloat((reversePlay ? (duration - actTime) : actTime), 0.0f, 1.0f, duration, easeType);

                if (OnSequenceEnd != null)
                    OnSequenceEnd(t);
            }
            else
            {
                t = Equations.ChangeFloat((reversePlay ? (duration - actTime) : actTime), 0.0f, 1.0f, duration, easeType);
            }

            return SetProgress();
        }

        private bool SinglePingPongLoopFrame()
        {
            // After the single flip reversePlay stays true, so later frames take the else branch,
            // and the return below ends the tween once actTime reaches duration on the way back.
            if ((actTime > duration) && !reversePlay)
            {
                startTime += duration * (actTime / duration);
                actTime %= duration;
                reversePlay = !reversePlay;
                t = Equations.ChangeFloat((reversePlay ? (duration - actTime) : actTime), 0.0f, 1.0f, duration, easeType);

                if (OnSequenceEnd != null)
                    OnSequenceEnd(t);
            }
            else
            {
                t = Equations.ChangeFloat((reversePlay ? (duration - actTime) : actTime), 0.0f, 1.0f, duration, easeType);
            }

            return SetProgress() || (actTime >= duration);
        }

        /// <summary>
        /// Applies t to the target; returns true when the target is missing, which ends the tween.
        /// </summary>
        protected abstract bool SetProgress();

        /// <summary>
        /// Called by the runner on removal, before the element goes back to the pool.
        /// </summary>
        public virtual void ClearAnimation() 
        {

        }
    }
}
