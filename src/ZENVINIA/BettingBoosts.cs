/*
 * Keeps global betting multipliers and safety fractions that the coin logic reads when a bet is
 * won or lost. ResetBoosts sets neutral values: both multipliers become 1 and both safety values
 * become 0.
 */
namespace ZENVINIA
{
	using UnityEngine;
	
	public static class BettingBoosts
	{
		public static float experienceBoost { get; private set; }

		public static float currencyBoost { get; private set; }

		public static float betSafetyBoost { get; private set; }
		
		public static float opponentBetSafetyBoost { get; private set; }

		public static void ResetBoosts()
		{
			experienceBoost = 1;
			currencyBoost = 1;
			betSafetyBoost = 0;
			opponentBetSafetyBoost = 0;
		}

		/// <summary>
		/// A negative multiplier becomes 0; there is no upper limit.
		/// </summary>
		public static void SetExperienceBoost(float _experienceBoost)
		{
			if (_experienceBoost < 0)
			{
				_experienceBoost = 0;
			}

			experienceBoost = _experienceBoost;
		}

		public static void SetCurrencyBoost(float _currencyBoost)
		{
			if (_currencyBoost < 0)
			{
				_currencyBoost = 0;
			}

			currencyBoost = _currencyBoost;
		}

		public static void SetBetSafetyBoost(float _betSafetyBoost)
		{
			// Clamped to 0..1 because it is the fraction of the half-pot refunded on a loss.
			betSafetyBoost = Mathf.Clamp01(_betSafetyBoost);
		}
		
		public static void SetOpponentBetSafetyBoost(float _opponentBetSafetyBoost)
		{
			opponentBetSafetyBoost = Mathf.Clamp01(_opponentBetSafetyBoost);
		}
	}
}
