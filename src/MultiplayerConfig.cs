using System;
using System.Collections.Generic;
using UnityEngine;
using Valtanix.Data.Config;

/// <summary>
/// Settings of the multiplayer mode, read from the "CCMultiplayer" config container.
/// </summary>
[CreateAssetMenu(fileName = "MultiplayerConfig", menuName = "Core/Multiplayer/Create Config")]
public class MultiplayerConfig : ConfigNode
{
	private const string configKey = "CCMultiplayer";

	/// <summary>
	/// The power-ups by id (PowerUpType_Multiplayer); every one changes tiles of the opponent's board.
	/// </summary>
	[Serializable]
	public class PowerUps
	{
		public List<ChangeEnemyTiles> changeEnemyTiles;

		public PowerUp GetPowerUp(int id)
		{
			return changeEnemyTiles[id];
		}

		public ePowerupType GetPowerUpType(int id)
		{
			return GetPowerUp(id) is ChangeEnemyTiles ? ePowerupType.ChangeXTilesIntoY : ePowerupType.None;
		}
	}

	/// <summary>
	/// Experience that a game of the mode gives: the base and a part per coin earned.
	/// </summary>
	[Serializable]
	public class GameRewards
	{
		public GameModes mode;
		public int baseExp;
		public int expPerCoin;
	}

	private static MultiplayerConfig instance;

	public int requiredPlayerLevel;

	public PowerUps powerUps;

	public List<GameRewards> gameRewards;

	public static MultiplayerConfig Instance
	{
		get
		{
			if (instance == null)
			{
				instance = Core.Config.GetDeserializedContainer<MultiplayerConfig>(configKey);
			}

			return instance;
		}
	}

	public override string Key
	{
		get { return configKey; }
	}

	/// <summary>
	/// Whether the player's level has reached the required one.
	/// </summary>
	public static bool IsMultiplayerUnlocked()
	{
		return ZENVINIA.LevellingManager.visibleLevel >= Instance.requiredPlayerLevel;
	}

	/// <summary>
	/// Whether a match can be asked for: unlocked and with a network.
	/// </summary>
	public static bool IsMultiplayerAvailable()
	{
		return IsMultiplayerUnlocked() && Application.internetReachability != NetworkReachability.NotReachable;
	}

	/// <summary>
	/// The experience rewards of the mode, or null when its games give none.
	/// </summary>
	public GameRewards GetGameReward(GameModes mode)
	{
		return gameRewards.Find(rewards => rewards.mode == mode);
	}
}
