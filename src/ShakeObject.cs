using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes its object (a camera) for a moment, less and less, then puts it back where it was.
/// </summary>
public class ShakeObject : MonoBehaviour
{
	public float duration = 0.3f;
	public float amount = 0.15f;

	private Vector3 restPosition;
	private Coroutine shaking;

	public void Shake()
	{
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		// A shake during a shake starts over from the same rest position.
		if (shaking != null)
		{
			StopCoroutine(shaking);
		}
		else
		{
			restPosition = transform.localPosition;
		}
		shaking = StartCoroutine(ShakeCoroutine());
	}

	private IEnumerator ShakeCoroutine()
	{
		for (float t = 0f; t < duration; t += Time.deltaTime)
		{
			Vector2 offset = Random.insideUnitCircle * amount * (1f - t / duration);
			transform.localPosition = restPosition + new Vector3(offset.x, offset.y, 0f);
			yield return null;
		}
		transform.localPosition = restPosition;
		shaking = null;
	}
}
