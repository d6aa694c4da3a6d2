using System;
using System.Collections;
using UnityEngine;

namespace Multiplayer
{
	/// <summary>
	/// The player's power-up energy in a match: it grows with the player's score gains up to
	/// maxEnergy and the power-up buttons spend it. The visible energy follows the actual one at
	/// fillSpeed a second, or runs from empty to full again and again while the loop animation plays.
	/// </summary>
	public class EnergyHandler : MonoBehaviour
	{
		public static EnergyHandler ins;

		public static float actEnergy;
		public static float visibleEnergy;

		/// <summary>
		/// The visible and the actual energy, whenever the visible one changes.
		/// </summary>
		public static Action<float, float> OnVisibleEnergyUpdate;

		/// <summary>
		/// Called with the energy a power-up spends.
		/// </summary>
		public static Action<float> OnEnergyUse;

		public float maxEnergy = 100f;
		public float energyPerScore = 1f;
		public float fillSpeed = 100f;

		private Coroutine loopAnimCoroutine;

		private void Awake()
		{
			ins = this;
		}

		private void OnEnable()
		{
			OnEnergyUse += UseEnergy;
			MessagesHandler.OnMessageSent += HandlePlayerMessage;
			ResetEnergy(true);
		}

		private void OnDisable()
		{
			OnEnergyUse -= UseEnergy;
			MessagesHandler.OnMessageSent -= HandlePlayerMessage;
			StopEnergyLoopAnimCoroutine();
		}

		private void Update()
		{
			if (loopAnimCoroutine == null && visibleEnergy != actEnergy)
			{
				SetVisibleEnergy(Mathf.MoveTowards(visibleEnergy, actEnergy, fillSpeed * Time.deltaTime));
			}
		}

		public bool IsFullEnergy()
		{
			return actEnergy >= maxEnergy;
		}

		public void FullEnergy()
		{
			actEnergy = maxEnergy;
		}

		public void ResetEnergy(bool immediately)
		{
			actEnergy = 0f;
			if (immediately)
			{
				SetVisibleEnergy(0f);
			}
		}

		/// <summary>
		/// Runs the visible energy from empty to full in duration seconds, over and over.
		/// </summary>
		public void StartEnergyLoopAnimCoroutine(float duration)
		{
			StopEnergyLoopAnimCoroutine();
			loopAnimCoroutine = StartCoroutine(EnergyLoopAnim(duration));
		}

		public void StopEnergyLoopAnimCoroutine()
		{
			if (loopAnimCoroutine != null)
			{
				StopCoroutine(loopAnimCoroutine);
				loopAnimCoroutine = null;
			}
		}

		private IEnumerator EnergyLoopAnim(float duration)
		{
			while (true)
			{
				for (float t = 0f; t < 1f; t += Time.deltaTime / duration)
				{
					SetVisibleEnergy(t * maxEnergy);
					yield return null;
				}
			}
		}

		private void UseEnergy(float energy)
		{
			actEnergy = Mathf.Max(0f, actEnergy - energy);
		}

		private void HandlePlayerMessage(byte eventCode, object p0, object p1)
		{
			if (eventCode == MessagesHandler.ScoreCode)
			{
				actEnergy = Mathf.Min(maxEnergy, actEnergy + Convert.ToInt32(p1) * energyPerScore);
			}
		}

		private void SetVisibleEnergy(float energy)
		{
			visibleEnergy = energy;
			if (OnVisibleEnergyUpdate != null)
			{
				OnVisibleEnergyUpdate(visibleEnergy, actEnergy);
			}
		}
	}
}
