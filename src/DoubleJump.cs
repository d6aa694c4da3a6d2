/*
 * Icon animation that makes the object hop twice along jumpDiverstity, starting from its local
 * position at the start, and puts it back at that position when cleared.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Double jump.
/// </summary>
public class DoubleJump : IconAnimation {
	Vector3 basePosition = Vector3.zero, destinationPosition;
	public Vector3 jumpDiverstity;
	
	#region implemented abstract members of AnimationScript
	protected override IEnumerator Animation()
	{
		// Each hop runs a quarter-duration ping-pong move and then waits half the duration, so
		// with a duration of 1 each hop takes 0.5 s.
		float halfOfDuration = animationDuration/2;
		float quarterOfDuration = halfOfDuration/2;

		for (int i=0; i<2; i++) {
			
			bTween.instance.Move(this.transform, basePosition, destinationPosition,
			                    quarterOfDuration, true, bTween.eLoopType.SinglePingPong, animationEase, true);
			
			yield return new WaitForSeconds(halfOfDuration);
		}
	}
	#endregion

	protected override void InitAnimation () {
		basePosition = transform.localPosition;
		destinationPosition = basePosition + jumpDiverstity;
	}

	protected override void ClearAnimation () {
		transform.localPosition = basePosition;
	}
}
