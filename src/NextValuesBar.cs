/*
 * Shows a row of images, one per upcoming value, reusing already instantiated images and growing
 * or shrinking the pool to match each new array; AlphaTo fades all current images together.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NextValuesBar : MonoBehaviour
{
	public GameObject imagePrefab;
	public SerializableDictionaries.IntSpriteDictionary valuesImages;
	public Sprite defaultImage;

	private List<Image> images = new List<Image>();

	/// <summary>
	/// Values with no sprite in the dictionary fall back to defaultImage, and an empty array
	/// removes every image.
	/// </summary>
	public void SetValues(int[] values)
	{
		if (images.Count < values.Length)
		{
			for (int i = images.Count; i < values.Length; i++)
			{
				Image image = PrefabsFactory.Instantiate(imagePrefab, transform).GetComponent<Image>();
				image.rectTransform.localScale = Vector3.one;
				images.Add(image);
			}
		}
		if (images.Count > values.Length)
		{
			for (int i = images.Count - 1; i >= values.Length; i--)
			{
				PrefabsFactory.Destroy(images[i].gameObject);
				images.RemoveAt(i);
			}
		}

		for (int i = 0; i < values.Length; i++)
		{
			images[i].sprite = valuesImages.ContainsKey(values[i]) ? valuesImages[values[i]] : defaultImage;
		}
	}

	public void Clear()
	{
		for (int i = images.Count - 1; i >= 0; i--)
		{
			PrefabsFactory.Destroy(images[i].gameObject);
			images.RemoveAt(i);
		}
	}

	public void AlphaTo(float alpha, float duration)
	{
		bTween.instance.Stop(gameObject);
		for (int i = 0; i < images.Count; i++)
		{
			// Tweens are registered under this object, so the Stop call at the top cancels them on
			// the next call.
			bTween.instance.RegisterID(gameObject, bTween.instance.AlphaTo(images[i], alpha, duration, bTween.eLoopType.None, Ease.Linear));
		}
	}
}
