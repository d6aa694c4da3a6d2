/*
 * Scene sound helper reached through a lazily found singleton. It handles board merge and bonus
 * events by looking up a sound type in gameSounds, where a per-mode entry overrides the default
 * clip name. It tracks one music track at a time, cross-fading when the requested type changes,
 * and pauses, resumes or restarts that track on app pause and ad video events.
 */
using UnityEngine;
using SerializableDictionaries;
using Valtanix.Audio;

public class SoundsManager : MonoBehaviour 
{
	private static SoundsManager ins;
	
	public static SoundsManager Ins
	{
		get
		{
			if(ins == null)
			{
				// The search repeats while the cached reference is null, including after the
				// cached object is destroyed.
				ins = (SoundsManager)FindObjectOfType(typeof(SoundsManager));
			}
			
			return ins;
		}
	}

	public enum GameSoundsTypes
	{
		None = 0,
		MergeTiles,
		ComboMerge,
		ComboASL,
		MergeBonus,
		BonusASL
	}

	public enum MusicType
	{
		None = 0,
		MusicClassic,
		MusicExtreme,
		MusicBrawls,
		MusicBlockLock,
		MusicMultiplayer
	}

	/// <summary>
	/// Cycles 1 to 5 to pick which numbered TillApearOnBoard clip plays next.
	/// </summary>
	private int tileAppearOnBoardCounter = 1;

	[System.Serializable]
	public class GameModesSoundsDictionary : EnumDictionary<GameModes, string>{}

	[System.Serializable]
	public class GameSoundsDictionary : SerializableDictionary<GameSoundsTypes, GameSound>{}

	[System.Serializable]
	public struct GameSound
	{

		public string defaultSound;
		public GameModesSoundsDictionary uniqueModeSound;

		public string GetSound(GameModes mode)
		{
			string sound;

			if(!uniqueModeSound.TryGetValue(mode, out sound))
			{
				return defaultSound;
			}

			return sound;
		}
	}


	public GameSoundsDictionary gameSounds;
    public int minComboForSpecialSound = 1;
    public float musicFadeTime = 1f;

    void Awake()
    {
        BoardBehaviour.OnTilesMerge += OnTilesMerge;
        BoardBehaviour.OnTileBonus += OnTileBonus;
    }

    void OnDestroy()
    {
        BoardBehaviour.OnTilesMerge -= OnTilesMerge;
        BoardBehaviour.OnTileBonus -= OnTileBonus;
    }

    void OnTileBonus(BonusSetting.eBonusEffect effect, TileBehaviour tb)
    {
        var mode = GUtility.Me.curMode;

        // Bonus sounds play only when gameMode is Multiplayer, yet the clip is chosen by curMode.
        if(GUtility.Me.gameMode == GameModes.Multiplayer)
            PlayGameSound(mode, GameSoundsTypes.MergeBonus);
    }

    void OnTilesMerge(int combo)
    {
        var mode = GUtility.Me.curMode;

        // Example: with minComboForSpecialSound 1, a combo of 2 plays ComboMerge and a combo of 1
        // plays MergeTiles.
        if(combo > minComboForSpecialSound)
            PlayGameSound(mode, GameSoundsTypes.ComboMerge);
        else
            PlayGameSound(mode, GameSoundsTypes.MergeTiles);
    }

	public void PlaySoundTillApearOnBoard()
	{
		Core.Audio.Play("TillApearOnBoard" + tileAppearOnBoardCounter);
		tileAppearOnBoardCounter++;
		
		// After clip 5 plays, the counter reaches 6 and wraps back to 1.
		if(tileAppearOnBoardCounter >= 6)
		{
			tileAppearOnBoardCounter = 1;
		}
	}
	
    public void PlayGameSound(GameModes gameMode, GameSoundsTypes soundType)
    {
        GameSound gs;

        if(!gameSounds.TryGetValue(soundType, out gs))
            return;

        string s = gs.GetSound(gameMode);

        Core.Audio.Play(s);
    }

    public void PlayGameSound(GameModes gameMode, GameSoundsTypes soundType, float pitch)
    {
        // Fetches an audio source rather than playing by name so the pitch can be set first; an
        // unmapped type does nothing.
        ICoreAudioSource source = GetGameSound(gameMode, soundType);
        if (source == null)
        {
            return;
        }

        source.Pitch = pitch;
        source.Play();
    }

    public ICoreAudioSource GetGameSound(GameModes gameMode, GameSoundsTypes soundType)
    {
        GameSound gs;
        if (!gameSounds.TryGetValue(soundType, out gs))
        {
            return null;
        }

        var audioClipId = gs.GetSound(gameMode);
        return Core.Audio.GetAudioSource(audioClipId);
    }


    private MusicType lastMusicType;
    private ICoreAudioSource lastPlayedMusic;
	public void PlayMusic(MusicType type)
	{
		// Asking for the type already recorded does nothing, so repeated calls do not restart the
		// track.
		if(lastMusicType != type)
		{
			// Types without a case, including None, keep the classic track name.
			var music = "MusicClassic";
			switch(type)
			{
				case MusicType.MusicBlockLock:
					music = "MusicBlockLock";
					break;
				case MusicType.MusicBrawls:
					music = "MusicBrawls";
					break;
                case MusicType.MusicClassic:
                    music = "MusicClassic";
                    break;
                case MusicType.MusicExtreme:
                    music = "MusicExtreme";
                    break;
                case MusicType.MusicMultiplayer:
                    music = "MusicMultiplayer";
                    break;
            }

            // The previous track fades out while the new one fades in over the same musicFadeTime.
            if (lastPlayedMusic != null)
            {
                lastPlayedMusic.FadeOut(musicFadeTime);
            }
			lastPlayedMusic = Core.Audio.FadeIn(music, musicFadeTime);
			lastMusicType = type;
		}
	}

    void OnApplicationPause(bool pause)
    {
        // Acts only when a tracked source has a null clip; otherwise pause changes are ignored
        // here.
        if (lastPlayedMusic == null || lastPlayedMusic.clip != null)
        {
            return;
        }
        if (pause)
        {
            PauseMusic();
        }
        else
        {
            ResumeMusic();
        }
    }

    public void PauseMusic()
    {
        if (lastPlayedMusic != null)
        {
            lastPlayedMusic.Pause();
        }
    }

    public void ResumeMusic()
    {
        if (lastPlayedMusic != null)
        {
            // A paused source continues, one with a clip replays, and one without a clip is
            // rebuilt through PlayMusic.
            if (lastPlayedMusic.IsPaused)
            {
                lastPlayedMusic.Resume();
            }
            else if (lastPlayedMusic.clip != null)
            {
                lastPlayedMusic.Play();
            }
            else
            {
                var music = lastMusicType;
                // Clearing lastMusicType gets PlayMusic past its same-type check so a fresh source
                // fades in.
                lastMusicType = MusicType.None;
                PlayMusic(music);
            }
        }
    }
}
