// Stand-in for the online service's stake level: a level's stake, tournament fee and prizes, picture and match settings.
using System.Collections.Generic;
using UnityEngine;

namespace ZENVINIA
{
	[System.Serializable]
	public class StakeLevel
	{
		/// <summary>A text value that the level's texts show in place of a marker.</summary>
		[System.Serializable]
		public class Replacement
		{
			public string value;
		}

		/// <summary>The level's number, as text.</summary>
		public string levelId;
		public int stakeAmount;
		public int TournamentFee;
		/// <summary>The prizes of the tournament places, first place first.</summary>
		public int[] tournamentPrizes;
		public string levelPictureName;
		[System.NonSerialized]
		public Sprite levelSprite;
		/// <summary>The first value is the match length in seconds.</summary>
		public List<Replacement> playersOnlineReplacements;

		/// <summary>The stake a match of this level takes now.</summary>
		public float currentStakeAmount
		{
			get { return stakeAmount; }
		}
	}
}
