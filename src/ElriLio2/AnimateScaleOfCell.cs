using UnityEngine;
using System.Collections;

namespace ElriLio2 {
    /// <summary>
    /// this script animates scale of cell during tutorial
    /// </summary>
    public class AnimateScaleOfCell : MonoBehaviour {

        public Vector3 originalScale = Vector3.zero;
        public bool IsAnimate = false;

        /// <summary>
        /// unity method
        /// </summary>
        void Awake() {
            // The rest scale is captured once, so pulses are relative to it and never compound.
            originalScale = transform.localScale;
        }

        /// <summary>
        /// this method animates scale of cell
        /// </summary>
        public IEnumerator AnimateScale() {
            // Pulses between 1.15x and 0.9x of the rest scale. It stops only after a wait once
            // IsAnimate is false.
            while (IsAnimate) {
                iTween.ScaleTo(gameObject, originalScale * 1.15f, 0.3f);
                yield return new WaitForSeconds(0.31f);
                if (IsAnimate) {
                    iTween.ScaleTo(gameObject, originalScale * 0.9f, 0.3f);
                }
                yield return new WaitForSeconds(0.31f);
            }
        }
    }
}
