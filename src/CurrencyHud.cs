using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Valtanix.UI;

/// <summary>
/// The player's coins over the game-over screen and the shops. It follows the store's count; a
/// caller may show another count for a while (SetCurrencyText) and let it run up to the store's
/// count (StartAnimatedCurrency) as the coins fly in.
/// </summary>
public class CurrencyHud : HudWindow
{
	public Label currencyLabel;
	public Image coinImage;
	/// <summary>
	/// How much the coin icon grows while the flying coins arrive.
	/// </summary>
	public float arrivalScale = 0.3f;

	private int shownCount;
	private bool holdCount;
	private Coroutine counting;

	/// <summary>
	/// The coins the store holds.
	/// </summary>
	public int Currency
	{
		get { return Core.Store.GetCurrencyCount(); }
	}

	private void OnEnable()
	{
		Core.Store.CurrencyCountChanged += CurrencyCountChanged;
		if (!holdCount)
		{
			ShowCount(Currency);
		}
	}

	private void OnDisable()
	{
		Core.Store.CurrencyCountChanged -= CurrencyCountChanged;
	}

	private void CurrencyCountChanged(string currencyId, int count)
	{
		if (!holdCount)
		{
			ShowCount(Currency);
		}
	}

	/// <summary>
	/// Shows the count, at once or counting to it; a count other than the store's stays until
	/// StartAnimatedCurrency runs it up.
	/// </summary>
	public void SetCurrencyText(int count, bool animated)
	{
		StopCounting();
		holdCount = count != Currency;
		if (animated && isActiveAndEnabled)
		{
			counting = StartCoroutine(Count(shownCount, count, 0.5f, holdCount));
		}
		else
		{
			ShowCount(count);
		}
	}

	/// <summary>
	/// Counts from the given count up to the store's over the duration, then follows the store
	/// again.
	/// </summary>
	public void StartAnimatedCurrency(int fromCount, float duration)
	{
		StopCounting();
		holdCount = true;
		ShowCount(fromCount);
		if (isActiveAndEnabled)
		{
			counting = StartCoroutine(Count(fromCount, Currency, duration, false));
		}
		else
		{
			holdCount = false;
			ShowCount(Currency);
		}
	}

	/// <summary>
	/// The coin icon swells as the flight of the coins goes on (0 to 1) and is back to its size
	/// when they have all arrived.
	/// </summary>
	public void ScaleCurrencyHud(float progress)
	{
		if (coinImage != null)
		{
			coinImage.transform.localScale = Vector3.one * (1f + arrivalScale * Mathf.Sin(Mathf.Clamp01(progress) * Mathf.PI));
		}
	}

	private IEnumerator Count(int from, int to, float duration, bool hold)
	{
		for (float t = 0f; t < duration; t += Time.deltaTime)
		{
			ShowCount(Mathf.RoundToInt(Mathf.Lerp(from, to, t / duration)));
			yield return null;
		}
		holdCount = hold;
		counting = null;
		ShowCount(hold ? to : Currency);
	}

	private void StopCounting()
	{
		if (counting != null)
		{
			StopCoroutine(counting);
			counting = null;
		}
	}

	private void ShowCount(int count)
	{
		shownCount = count;
		if (currencyLabel != null)
		{
			currencyLabel.SetTextDirectly(count.ToString());
		}
	}
}
