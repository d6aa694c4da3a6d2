/*
 * Shows a looping tutorial hand whose gesture is chosen from the gameplay tutorial state at the
 * moment the animation starts. Animate restarts a coroutine that reads
 * GamePlayScriptElriLio2.Instance.CurrentState once and enters one of three loops; any other state
 * ends the coroutine at once. Each loop places the hand at a mode-dependent position, grows it
 * from zero scale with iTween, pulses it, and for two states drags it upward. The loop polls the
 * shared tutorial state and exits once the next expected state is reached. Disable halts the loop
 * and hides the hand.
 */
using UnityEngine;
using System.Collections;

namespace ElriLio2 {
    /// <summary>
    /// this class updates hand position for animating tutorial
    /// </summary>
    public class AnimateHand : MonoBehaviour {

        /// <summary>
        /// Set in Awake, so if several instances exist, the last one to wake is the one used.
        /// </summary>
        public static AnimateHand Instance = null;
        public GameObject HandObj = null;
        bool IsAnimating = false;
        public string TutorialState = "Option1";

        /// <summary>
        /// unity method
        /// </summary>
        void Awake() {
            Instance = this;
            // The hand graphic is the first child, so the object needs at least one child before
            // Awake runs.
            HandObj = transform.GetChild(0).gameObject;
            HandObj.SetActive(false);
        }

        /// <summary>
        /// this method is used to disable tutorial
        /// </summary>
        public void Disable() {
            // Stopping every coroutine on this component ends any running hand loop before it is
            // hidden, so a pending iTween step cannot show it again.
            StopAllCoroutines();
            IsAnimating = false;
            HandObj.SetActive(false);
        }

        /// <summary>
        /// this method is used to animate hand
        /// </summary>
        public void Animate() {
            // Stops the previous loop so two loops never drive the same transform at once.
            StopAllCoroutines();
            if (IsAnimating) {
                HandObj.SetActive(false);
            }
            StartCoroutine(AnimateThis());
        }

        /// <summary>
        /// this coroutine animates hand
        /// </summary>
        IEnumerator AnimateThis() {
            // The state is read only once here; later state changes only end the loop through the
            // break checks and never switch to another case.
            switch (GamePlayScriptElriLio2.Instance.CurrentState) {
                case TutorialStates.MessageSecondDone:
                    yield return new WaitForSeconds(1.5f);
                    HandObj.SetActive(true);
                    // One cycle takes 1 + 0.6 + 0.6 seconds of scaling and then a 2.1 second wait
                    // covering the 2 second move, which is about 4.3 seconds per cycle.
                    while (true) {
                        HandObj.SetActive(true);
                        transform.localScale = Vector3.zero;
						// In Classic mode the start point differs, and a hole is also shown at a
						// fixed point below the hand.
						if(GUtilityForElriLio2.Me.CurrentGamePlayMode == GamePlayModes.Classic){
	                        transform.position = new Vector3(-1.79f, -3.36f, 0);
	                        CC2Tutorial.Ins.ShowHole(new Vector3(-3f, -6.36f, 0f));
						}else{
							transform.position = new Vector3(-1.72f, -3.31f, 0f);
						}
                        // The hand starts each cycle at zero scale, so this tween makes it appear
                        // to pop in at its start point.
                        iTween.ScaleTo(gameObject, new Vector3(1, 1, 1), 0.3f);
                        yield return new WaitForSeconds(1f);
                        iTween.ScaleTo(gameObject, new Vector3(1.2f, 1.2f, 1), 0.5f);
                        yield return new WaitForSeconds(0.6f);
                        iTween.ScaleTo(gameObject, new Vector3(1f, 1f, 1), 0.5f);
                        yield return new WaitForSeconds(0.6f);
						if(GUtilityForElriLio2.Me.CurrentGamePlayMode == GamePlayModes.Classic){
	                        iTween.MoveTo(gameObject, new Vector3(0.46f, 1.03f, 0), 2f);
						}else{
							iTween.MoveTo(gameObject, new Vector3(-0.24f, 1.56f, 0), 2f);
						}
                        // The state is checked right after the move begins, so on exit the hand is
                        // left visible while it finishes moving.
                        if (GamePlayScriptElriLio2.Instance.CurrentState == TutorialStates.PlacedOne) {
                            break;
                        }
                        yield return new WaitForSeconds(2.1f);
                        // Hides the hand by scaling it to zero, not by deactivating it, so the
                        // next cycle can grow it in again.
                        transform.localScale = Vector3.zero;
                        if (GamePlayScriptElriLio2.Instance.CurrentState == TutorialStates.PlacedOne) {
                            break;
                        }
                    }
                    IsAnimating = false;
                    break;
                case TutorialStates.PlacedOne:
                    // A zero-second wait still makes the coroutine yield before the first loop
                    // runs.
                    yield return new WaitForSeconds(0f);
                    HandObj.SetActive(true);
                    // This gesture taps in place without moving. Each cycle takes 1 + 0.6 + 2 + 1
                    // = 4.6 seconds.
                    while (true) {
                        HandObj.SetActive(true);
                        transform.localScale = Vector3.zero;
						if(GUtilityForElriLio2.Me.CurrentGamePlayMode == GamePlayModes.Classic){
	                        transform.position = new Vector3(-0.1f, -3.31f, 0);
	                        CC2Tutorial.Ins.ShowHole(new Vector3(0f, -6.36f, 0f));
	                        iTween.ScaleTo(gameObject, new Vector3(1, 1, 1), 0.3f);
	                        yield return new WaitForSeconds(1f);
	                        iTween.ScaleTo(gameObject, new Vector3(1.2f, 1.2f, 1), 0.5f);
	                        yield return new WaitForSeconds(0.6f);
	                        iTween.ScaleTo(gameObject, new Vector3(1f, 1f, 1), 0.5f);
						}else{
							transform.position = new Vector3(-0.05f, -3.31f, 0f);
	                        iTween.ScaleTo(gameObject, new Vector3(1, 1, 1), 0.3f);
	                        yield return new WaitForSeconds(1f);
	                        iTween.ScaleTo(gameObject, new Vector3(1.2f, 1.2f, 1), 0.5f);
	                        yield return new WaitForSeconds(0.6f);
	                        iTween.ScaleTo(gameObject, new Vector3(1f, 1f, 1), 0.5f);
						}
                        yield return new WaitForSeconds(2f);
                        // This loop exits once the state reaches RotatedSecondOption, which is the
                        // state handled by the next case.
                        if (GamePlayScriptElriLio2.Instance.CurrentState == TutorialStates.RotatedSecondOption) {
                            break;
                        }
                        transform.localScale = Vector3.zero;
                        yield return new WaitForSeconds(1f);
                        if (GamePlayScriptElriLio2.Instance.CurrentState == TutorialStates.RotatedSecondOption) {
                            break;
                        }
                    }
                    IsAnimating = false;
                    break;
                // This loop repeats the drag gesture with higher end points and exits when the
                // tutorial is finished.
                case TutorialStates.RotatedSecondOption:
                    yield return new WaitForSeconds(0f);
                    while (true) {
                        HandObj.SetActive(true);
                        transform.localScale = Vector3.zero;
                        transform.localScale = Vector3.zero;
						if(GUtilityForElriLio2.Me.CurrentGamePlayMode == GamePlayModes.Classic){
	                        transform.position = new Vector3(-0.1f, -3.31f, 0);
	                        iTween.ScaleTo(gameObject, new Vector3(1, 1, 1), 0.3f);
	                        yield return new WaitForSeconds(1f);
	                        iTween.ScaleTo(gameObject, new Vector3(1.2f, 1.2f, 1), 0.5f);
	                        yield return new WaitForSeconds(0.6f);
	                        iTween.ScaleTo(gameObject, new Vector3(1f, 1f, 1), 0.5f);
	                        yield return new WaitForSeconds(0.6f);
	                        iTween.MoveTo(gameObject, new Vector3(0.46f, 2.43f, 0), 2f);
						}else{
							transform.position = new Vector3(-0.05f, -3.31f, 0f);
	                        iTween.ScaleTo(gameObject, new Vector3(1, 1, 1), 0.3f);
	                        yield return new WaitForSeconds(1f);
	                        iTween.ScaleTo(gameObject, new Vector3(1.2f, 1.2f, 1), 0.5f);
	                        yield return new WaitForSeconds(0.6f);
	                        iTween.ScaleTo(gameObject, new Vector3(1f, 1f, 1), 0.5f);
	                        yield return new WaitForSeconds(0.6f);
	                        iTween.MoveTo(gameObject, new Vector3(-0.24f, 2.29f, 0), 2f);
						}
                        if (GamePlayScriptElriLio2.Instance.CurrentState == TutorialStates.TutorialFinished) {
                            break;
                        }
                        yield return new WaitForSeconds(2.1f);
                        transform.localScale = Vector3.zero;
                        if (GamePlayScriptElriLio2.Instance.CurrentState == TutorialStates.TutorialFinished) {
                            break;
                        }
                    }
                    IsAnimating = false;
                    break;
            }
        }
    }
}
