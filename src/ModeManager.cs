using System;
using System.Linq;
using UnityEngine;
using SerializableDictionaries;

/// <summary>
/// Which modes the player may play. Classic is always open; another mode opens at the player's
/// level that requiredLevels gives it (none: always open), and Challenge also once a score of
/// extremeUnlockScore was reached or while it is lent for a game. A mode whose condition is met is
/// announced once (UnlockMode, in the menu) and stays open from then on.
/// </summary>
public class ModeManager : Singleton<ModeManager>
{
	[Serializable]
	public class RequiredLevelsDictionary : EnumDictionary<GameModes, int>
	{
	}

	private const string UnlockedKeyPrefix = "ModeUnlocked_";
	private const string ExtremeUnlockedKey = "ExtremeModeUnlocked";

	public RequiredLevelsDictionary requiredLevels = new RequiredLevelsDictionary();
	public int extremeUnlockScore = 1000;

	public static event Action<GameModes> OnModeUnlocked;

	/// <summary>
	/// The classic tutorial is still to be played: the local save says so and the cloud does not
	/// say it was finished.
	/// </summary>
	public static bool IsClassicTutorial
	{
		get
		{
			return IsClassicTutorialLocalData && !Core.Data.GetProperty<bool>("tutorial_is_finished", Valtanix.Data.Preferences.Persistence.Cloud).Value;
		}
	}

	/// <summary>
	/// The local save says the classic tutorial is still to be played.
	/// </summary>
	public static bool IsClassicTutorialLocalData
	{
		get
		{
			GUtility utility = Singleton<GUtility>.Me;
			return utility != null && utility.PProgress != null && utility.PProgress.IsTutorial;
		}
	}

	/// <summary>
	/// Challenge is open for good (kept in the cloud data).
	/// </summary>
	public static bool IsExtremePersistentUnlocked
	{
		get { return Core.Data.GetProperty<int>(ExtremeUnlockedKey, Valtanix.Data.Preferences.Persistence.Cloud).Value > 0; }
		set { Core.Data.GetProperty<int>(ExtremeUnlockedKey, Valtanix.Data.Preferences.Persistence.Cloud).Value = value ? 5 : 0; }
	}

	/// <summary>
	/// Challenge is lent until a Challenge game starts.
	/// </summary>
	public static bool IsExtremeTemporaryUnlocked { get; set; }

	private void Awake()
	{
		Singleton<ModeManager>.Me = this;
	}

	public int RequiredLevel(GameModes mode)
	{
		int level;
		return requiredLevels.TryGetValue(mode, out level) ? level : 0;
	}

	public bool IsModeUnlocked(GameModes mode)
	{
		if (mode == GameModes.Classic || (RequiredLevel(mode) <= 0 && mode != GameModes.Challenge))
		{
			return true;
		}
		if (mode == GameModes.Challenge && IsExtremeTemporaryUnlocked)
		{
			return true;
		}
		return Core.Data.GetProperty<bool>(UnlockedKeyPrefix + mode, Valtanix.Data.Preferences.Persistence.Cloud).Value;
	}

	public bool CanModeBeUnlocked()
	{
		return NextModeToUnlock() != null;
	}

	/// <summary>
	/// Opens the next mode whose condition is met and announces it.
	/// </summary>
	public void UnlockMode()
	{
		GameModes? mode = NextModeToUnlock();
		if (mode == null)
		{
			return;
		}
		Core.Data.GetProperty<bool>(UnlockedKeyPrefix + mode.Value, Valtanix.Data.Preferences.Persistence.Cloud).Value = true;
		Core.Data.SaveAll();
		if (OnModeUnlocked != null)
		{
			OnModeUnlocked(mode.Value);
		}
	}

	/// <summary>
	/// A score of extremeUnlockScore or more opens Challenge for good.
	/// </summary>
	public void UnlockExtremeMode(int score)
	{
		if (score >= extremeUnlockScore && !IsExtremePersistentUnlocked)
		{
			IsExtremePersistentUnlocked = true;
		}
	}

	private GameModes? NextModeToUnlock()
	{
		foreach (GameModes mode in Enum.GetValues(typeof(GameModes)).Cast<GameModes>().Distinct())
		{
			if (!IsModeUnlocked(mode) && IsConditionMet(mode))
			{
				return mode;
			}
		}
		return null;
	}

	private bool IsConditionMet(GameModes mode)
	{
		if (mode == GameModes.Challenge && IsExtremePersistentUnlocked)
		{
			return true;
		}
		int required = RequiredLevel(mode);
		return required > 0 && ZENVINIA.LevellingManager.visibleLevel >= required;
	}
}
