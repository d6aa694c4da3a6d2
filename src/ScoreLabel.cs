/*
 * Shows the current score in a Label, listening to GUtility.OnScoreUpdate from Start until
 * destroyed. Updates that are unanimated, or that arrive while the label is inactive, set the text
 * at once. Animated updates start a coroutine that counts up toward the latest target.
 */
using System.Collections;
using Valtanix.UI;
using UnityEngine;

public class ScoreLabel : MonoBehaviour
{
	private IEnumerator countingCoroutine;

	private float baseValue;

	private float actScore;

	private float destinationValue;

	private Label label;

	private void Start()
	{
		this.label = base.GetComponent<Label>();
		GUtility.OnScoreUpdate += new System.Action<int, int, bool>(this.UpdateScore);
		this.UpdateScore(HighscoreHandler.GetCurrentScore(), 0, false);
	}

	/// <summary>
	/// Clearing the handle lets the next animated update start a fresh count.
	/// </summary>
	private void OnDisable()
	{
		if (this.countingCoroutine != null)
		{
			base.StopCoroutine(this.countingCoroutine);
			this.countingCoroutine = null;
		}
	}

	private void OnDestroy()
	{
		GUtility.OnScoreUpdate -= new System.Action<int, int, bool>(this.UpdateScore);
	}

	private void UpdateScore(int score, int scoreGain, bool animation = false)
	{
		this.destinationValue = score;
		if (!animation || !base.gameObject.activeInHierarchy)
		{
			this.label.SetTextDirectly(score.ToString());
			this.actScore = score;
			if (this.countingCoroutine != null)
			{
				base.StopCoroutine(this.countingCoroutine);
				this.countingCoroutine = null;
			}
			return;
		}
		// A running count keeps its baseValue and simply heads for the new destinationValue, so
		// its rate stays the one set when it began.
		if (this.countingCoroutine == null)
		{
			this.baseValue = this.actScore;
			this.countingCoroutine = this.CountingCoroutine();
			base.StartCoroutine(this.countingCoroutine);
		}
	}

	public IEnumerator CountingCoroutine()
	{
		while (this.actScore < this.destinationValue)
		{
			// Adds the start-to-target gap per second, so a count takes about one second. For
			// example, going from 200 to 1200 adds 1000 per second, clamped at 1200.
			this.actScore = Mathf.Clamp(this.actScore + (this.destinationValue - this.baseValue) * Time.deltaTime, this.baseValue, this.destinationValue);
			this.label.SetTextDirectly(this.actScore.ToString("N0"));
			yield return new WaitForEndOfFrame();
		}
		this.countingCoroutine = null;
		yield break;
	}
}
