/*
 * Icon animation that tilts the object back and forth from the local rotation recorded at the
 * start, using rotationDiversity as the offset, and resets that rotation when cleared.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Smooth shake icon animation.
/// </summary>
public class SmoothShake : IconAnimation {
	public Vector3 rotationDiversity;

	Vector3 baseRotation = Vector3.zero, animationRotation;

	#region implemented abstract members of AnimationScript
	protected override IEnumerator Animation()
	{
		float halfOfRotationDuration = animationDuration/2;
		
		float quarterOfRotationDuration = halfOfRotationDuration/2;

		// Two rounds of two tilts, each a quarter-duration ping-pong rotation followed by a
		// half-duration wait. One Animation call therefore lasts twice animationDuration, for
		// example 2 s for a duration of 1.
		for (int i=0; i<2; i++) {
			
			bTween.instance.Rotate(this.transform, baseRotation, animationRotation,
			                    quarterOfRotationDuration, true, bTween.eLoopType.SinglePingPong, animationEase, true);
			
			yield return new WaitForSeconds(halfOfRotationDuration);
			
			
			bTween.instance.Rotate(this.transform, baseRotation, -animationRotation,
			                    quarterOfRotationDuration, true, bTween.eLoopType.SinglePingPong, animationEase, true);
			
			yield return new WaitForSeconds(halfOfRotationDuration);
		}
	}
	#endregion

	protected override void InitAnimation () {
		baseRotation = transform.localRotation.eulerAngles;
		animationRotation = baseRotation + rotationDiversity;
	}

	protected override void ClearAnimation () {
		transform.localRotation = Quaternion.Euler(baseRotation);
	}
}
