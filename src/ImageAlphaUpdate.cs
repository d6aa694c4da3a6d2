/*
 * Fades the attached Image between transparent and opaque white without end. After Delay realtime
 * seconds it starts a half-second fade down, and each tween's completion starts the opposite
 * tween.
 */
using Valtanix;
using UnityEngine;
using UnityEngine.UI;

public class ImageAlphaUpdate : MonoBehaviour
{
	private Image image;

	public float Delay;

	private void Start()
	{
		this.image = base.GetComponent<Image>();
		Utils.InvokeAfterRealtime(new System.Action(this.alphaDown), this.Delay);
	}

	private void alphaUp()
	{
		LeanTween.value(base.gameObject, delegate(float _value)
		{
			// The color is forced to white, so any tint set on the Image is replaced on the first
			// tween frame.
			this.image.color = new Color(1f, 1f, 1f, _value);
		}, 0f, 1f, 0.5f).setOnComplete(new System.Action(this.alphaDown));
	}

	private void alphaDown()
	{
		LeanTween.value(base.gameObject, delegate(float _value)
		{
			this.image.color = new Color(1f, 1f, 1f, _value);
		}, 1f, 0f, 0.5f).setOnComplete(new System.Action(this.alphaUp));
	}
}
