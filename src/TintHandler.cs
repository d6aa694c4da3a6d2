/*
 * Fades or sets the alpha of the tint on its own object, using the SpriteRenderer or UI Graphic
 * found at Awake. Each call first stops the object's tweens, so a new fade or set replaces a
 * running one; a fade registers its tween id on the object for that stop.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the alpha of its object's tint: a SpriteRenderer or a UI graphic on the same object.
/// </summary>
public class TintHandler : MonoBehaviour
{
	private SpriteRenderer spriteRenderer;
	private Graphic graphic;

	private void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		graphic = GetComponent<Graphic>();
	}

	public void AlphaTo(float alpha, float time)
	{
		bTween.instance.Stop(gameObject);
		int id;
		if (spriteRenderer != null)
		{
			// A SpriteRenderer wins over a Graphic here.
			id = bTween.instance.AlphaTo(spriteRenderer, alpha, time, bTween.eLoopType.None, Ease.Linear);
		}
		else if (graphic != null)
		{
			id = bTween.instance.AlphaTo(graphic, alpha, time, bTween.eLoopType.None, Ease.Linear);
		}
		else
		{
			return;
		}
		bTween.instance.RegisterID(gameObject, id);
	}

	public void SetAlpha(float alpha)
	{
		bTween.instance.Stop(gameObject);
		if (spriteRenderer != null)
		{
			Color color = spriteRenderer.color;
			color.a = alpha;
			spriteRenderer.color = color;
		}
		// Unlike AlphaTo, both tints are set when both exist.
		if (graphic != null)
		{
			Color color = graphic.color;
			color.a = alpha;
			graphic.color = color;
		}
	}
}
