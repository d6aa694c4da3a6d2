/*
 * Base for looping icon animations. StartAnimation records the start pose through InitAnimation,
 * then an outer coroutine repeats the subclass's Animation, pausing for delayBetweenAnimations
 * each time, for as long as the component stays active. Stopping or disabling halts both
 * coroutines and calls ClearAnimation to restore the pose. A start requested while the component
 * is inactive waits for the next OnEnable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class IconAnimation : MonoBehaviour {
	private IEnumerator animationCoroutine;
	private IEnumerator innerAnimationCoroutine;
	
	public bool animateOnEnable = true;
	
	public float delayBetweenAnimations;

	public float animationDuration;
	public Ease animationEase;

	private bool startCoroutineOnEnable;
	
	#region implemented abstract members of AnimationScript
	protected abstract IEnumerator Animation();
	#endregion
	
	void OnEnable() {
		if (animateOnEnable || startCoroutineOnEnable) {
			StartAnimation();
			startCoroutineOnEnable = false;
		}
	}
	
	void OnDisable() {
		StopAnimation();
	}

	protected abstract void InitAnimation ();
	protected abstract void ClearAnimation ();

	public void StopAnimation() {
		if (animationCoroutine != null) {
			StopCoroutine(animationCoroutine);
			if (innerAnimationCoroutine != null) {
				StopCoroutine(innerAnimationCoroutine);
				innerAnimationCoroutine = null;
			}
			ClearAnimation();
			animationCoroutine = null;
		}
	}

	public void StartAnimation() {
		// Stopping first keeps a second start from running two loops on the same transform at
		// once.
		StopAnimation();
		
		if (isActiveAndEnabled) {
			InitAnimation();
			
			animationCoroutine = AnimationCoroutine();
			StartCoroutine(animationCoroutine);
				
		} else {
			startCoroutineOnEnable = true;
		}
	}

	IEnumerator AnimationCoroutine() {
		while (isActiveAndEnabled) {
			innerAnimationCoroutine = Animation();
			yield return StartCoroutine(innerAnimationCoroutine);
			innerAnimationCoroutine = null;
			yield return new WaitForSeconds(delayBetweenAnimations);
		}
		ClearAnimation();
		animationCoroutine = null;
	}
}
