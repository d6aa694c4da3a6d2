/*
 * A singleton MonoBehaviour that keeps the player's saved progress and drives the start, autosave
 * and restart of the game board. Awake registers the instance and loads PProgress, and Start then
 * launches the autosave loop and the delayed grid creation. Saving pushes scores to
 * HighscoreHandler, serializes PProgress to XML, optionally encrypts it and stores it under
 * "Config". Loading reverses that path and falls back to a fresh, immediately saved default
 * whenever reading fails. The class also holds board queries over GamePlayScriptElriLio2's cells,
 * a score formatter and an iTween helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElriLio2.IxlaVel.Gaming.Engine;
using UnityEngine;
using WildCards;


namespace ElriLio2
{

    /// <summary>
    /// G utility for cell connect2.
    /// </summary>
    public class GUtilityForElriLio2 : Singleton<GUtilityForElriLio2>
    {
        /// <summary>
        /// Set to Classic both when the game starts and when it restarts.
        /// </summary>
        [HideInInspector] public GamePlayModes CurrentGamePlayMode;
        /// <summary>
        /// AutoSave saves the board only while this equals GameStates.GamePlay.
        /// </summary>
        public GameStates CurrentGamePlayState;
        /// <summary>
        /// SavePProgres encrypts with this key and LoadPProgres decrypts with it, so both must see
        /// the same value for an encrypted save to load back.
        /// </summary>
        public String EncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";
        /// <summary>
        /// Only saving reads this flag. Loading decides from the stored text itself, so turning the
        /// flag off does not stop older encrypted saves from loading.
        /// </summary>
        public bool IsEncryptDataFile = false;
        public bool IsInAppAndGetFreeEnabled = true;
        /// <summary>
        /// OnApplicationPause and OnApplicationQuit use this to choose between SaveBoard and
        /// SavePProgres.
        /// </summary>
        public ScreenType ActiveScreen;
        public bool IsLoading = false;

        /// <summary>
        /// PProgres class is main class which will store total info of game play like Score, Boards, Position of tiles.
        /// It will save automatically on Pause,Destroy and Quit event to local PlayerPrefs.
        /// and  it will load from PlayerPrefs on Awake.
        /// </summary>
        [HideInInspector]
        public PlayerPrefrence PProgress;

        // Awake game.
        private void Awake()
        {
            // Registering here, before Start, lets LoadPProgres and any other script's Start reach
            // Singleton<GUtilityForElriLio2>.Me.
            Singleton<GUtilityForElriLio2>.Me = this;
            // A fresh object exists first; LoadPProgres then replaces it with the loaded data or
            // with a new default.
            PProgress = new PlayerPrefrence();
            LoadPProgres();
        }

        // Use this for initialization
        void Start()
        {
            ActiveScreen = ScreenType.GamePlay;
            // The autosave loop runs for the life of this component unless the remote interval
            // turns zero or negative.
            StartCoroutine(AutoSave());
            StartCoroutine(StartGame());
            // Invoke finds the method by its name string, so renaming HideBlockingTint silently
            // breaks this one-second delayed call.
            Invoke("HideBlockingTint", 1.0f);
        }

        /// <summary>
        /// The tint over the board that blocks it while the game starts.
        /// </summary>
        public GameObject BlockingTint;

        void HideBlockingTint()
        {
            BlockingTint.SetActive(false);
        }

        /// <summary>
        /// Saves game progress data to local storage.
        /// </summary>
        /// <returns><c>true</c>, if game data was progress, <c>false</c> otherwise.</returns>
        public bool SavePProgres()
        {
            // The scores go to HighscoreHandler before PProgress is serialized, so both stores
            // hold the same values.
            HighscoreHandler.SetCC2ClassicHighScore(PProgress.BestScoreClassic);
            HighscoreHandler.SetCC2ClassicScore(PProgress.SavedClassicScore);
            HighscoreHandler.SetScoresToPrefs();

            Singleton<GUtility>.Me.SetDataToiCould();
            bool success;
            try
            {
                string serializedData = IxlaVel.Gaming.Engine.GameEngine.Serialize(typeof(PlayerPrefrence), PProgress, SerializationType.XML);

                if (IsEncryptDataFile)
                {
                    serializedData = Encryption.Encrypt(serializedData, EncryptionKey);
                }

                // The result of SavePlayerData becomes this method's return value.
                success = IxlaVel.Gaming.Engine.GameEngine.SavePlayerData("Config", serializedData);
            }
            catch (Exception exception)
            {
                MyDebug.LogError(exception.Message + '\n' + exception.Data + "  " + (exception.InnerException != null ? exception.InnerException.Message : string.Empty));
                success = false;
                // Any exception in serializing, encrypting or storing is logged and the
                // application is asked to quit. The method still returns false.
                Application.Quit();
            }

            return success;
        }

        /// <summary>
        /// Loads game progress to PProgres from local storage.
        /// </summary>
        /// <returns><c>true</c>, if game data was progress, <c>false</c> otherwise.</returns>
        public bool LoadPProgres()
        {
            bool success = false;
            bool isDataLoaded;
            string serializedData = string.Empty;
            try
            {
                isDataLoaded = IxlaVel.Gaming.Engine.GameEngine.LoadPlayerData("Config", ref serializedData);
                // Plain XML saves begin with "<?xml" and are read as they are; any other loaded
                // text is treated as encrypted. A save made with IsEncryptDataFile on therefore
                // loads even after the flag is turned off.
                bool isDataDecryptRequired = isDataLoaded && !serializedData.StartsWith("<?xml");
                if (!string.IsNullOrEmpty(serializedData) && isDataDecryptRequired)
                {
                    serializedData = Encryption.Decrypt(serializedData, EncryptionKey);
                }

                // A missing or empty save takes the default path below.
                if (isDataLoaded && !string.IsNullOrEmpty(serializedData))
                {
                    PlayerPrefrence checkProgress =
                        (PlayerPrefrence)IxlaVel.Gaming.Engine.GameEngine.Deserialize(typeof(PlayerPrefrence), serializedData, SerializationType.XML);
                    // A null result from Deserialize is treated like missing data.
                    if (checkProgress != null)
                    {
                        PProgress = checkProgress;
                        serializedData = string.Empty;
                        success = true;
                    }
                    else
                    {
                        // GeDefaultProgress also saves, so unreadable stored data is overwritten
                        // by a blank default.
                        GeDefaultProgress();
                    }
                }
                else
                {
                    GeDefaultProgress();
                }
            }
            catch (Exception exception)
            {
                // A failed decrypt or deserialize lands here and also resets and saves a default.
                MyDebug.LogError(exception.Message + '\n' + exception.Data);
                GeDefaultProgress();
                success = false;
            }

            // This runs after every load path. The higher of the cloud and PlayerPrefs best scores
            // wins: cloud 1200 and local 900 give 1200, which then replaces any best score held in
            // the loaded progress.
            int score = Mathf.Max(PM.CloudSave.GetInt("BlockLockBestScore"), PlayerPrefs.GetInt("BlockLockBestScore"));
            PProgress.BestScoreClassic = HighscoreHandler.SetCC2ClassicHighScore(score);

            return success;
        }

        /// <summary>
        /// Sets to default progres.
        /// </summary>
        private void GeDefaultProgress()
        {
            // Also used when the stored data is missing or broken. The save that follows
            // overwrites "Config" at once.
            PProgress = new PlayerPrefrence();
            SavePProgres();
            MyDebug.Log("GeDefaultProgress => Save Progress");
        }

        /// <summary>
        /// Gets auto save interval from the remote parameters.
        /// </summary>
        /// <value>The auto save interval.</value>
        private float autoSaveInterval
        {
            get
            {
                float autosaveTime = 60;
                // The remote value, when present, overrides the 60-second default.
                string timer = Singleton<GUtility>.Me.GetValvitixRemoteParameter("GAME_AUTOSAVE_INTERVAL");
                if (!string.IsNullOrEmpty(timer))
                {
                    // TryParse sets autosaveTime to 0 when it fails, which would stop AutoSave's
                    // loop, so the default is restored.
                    if (!float.TryParse(timer, out autosaveTime))
                    {
                        autosaveTime = 60;
                    }
                }
                return autosaveTime;
            }
        }

        /// <summary>
        /// Autos saving.
        /// </summary>
        /// <returns>The save.</returns>
        IEnumerator AutoSave()
        {
            // The interval is read again on every pass, so a remote value of "0" or below ends
            // autosaving at the next check.
            while (autoSaveInterval > 0)
            {
                yield return new WaitForSeconds(autoSaveInterval);
                // Outside gameplay the loop keeps waiting but saves nothing.
                if (CurrentGamePlayState.Equals(GameStates.GamePlay))
                {
                    GamePlayScriptElriLio2.Instance.SaveBoard();
                }
            }
        }

        /// <summary>
        /// Determines whether this instance is remove tiles available.
        /// </summary>
        /// <returns><c>true</c> if this instance is remove tiles available; otherwise, <c>false</c>.</returns>
        public bool IsRemoveTilesAvailable()
        {
            // This list is used only for its count.
            List<GamePlayCell> availableForRemove = new List<GamePlayCell>();
            for (int i = 0; i < GamePlayScriptElriLio2.Instance.GeneratedCells.Count; i++)
            {
                for (int j = 0; j < GamePlayScriptElriLio2.Instance.GeneratedCells[i].Count; j++)
                {
                    // Each linked object must have a first child carrying an exSpriteFont. Only
                    // tiles whose text is at most two characters long are counted.
                    if (GamePlayScriptElriLio2.Instance.GeneratedCells[i][j].LinkedObject != null &&
                        GamePlayScriptElriLio2.Instance.GeneratedCells[i][j].LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text.Length <= 2)
                    {
                        availableForRemove.Add(GamePlayScriptElriLio2.Instance.GeneratedCells[i][j]);
                    }
                }
            }

            // A used RemoveTilesImprovement card raises the threshold: a parameter of 2 means at
            // least 7 qualifying tiles are needed.
            int improvedEffect = WildCardsHandler.instance.GetUsedCardIntParam(eCardType.RemoveTilesImprovement);
            return availableForRemove.Count >= (5 + improvedEffect);
        }

        /// <summary>
        /// Determines whether this instance is  tiles available for move.
        /// </summary>
        /// <returns><c>true</c> if this instance is Tile available to move; otherwise, <c>false</c>.</returns>
        public bool IsTileAvailableToMove()
        {
            // Only the count matters, so the result is true as soon as any cell holds a linked
            // object.
            List<GamePlayCell> availableForRemove = new List<GamePlayCell>();
            for (int i = 0; i < GamePlayScriptElriLio2.Instance.GeneratedCells.Count; i++)
            {
                for (int j = 0; j < GamePlayScriptElriLio2.Instance.GeneratedCells[i].Count; j++)
                {
                    if (GamePlayScriptElriLio2.Instance.GeneratedCells[i][j].LinkedObject != null)
                    {
                        availableForRemove.Add(GamePlayScriptElriLio2.Instance.GeneratedCells[i][j]);
                    }
                }
            }
            return availableForRemove.Count > 0;
        }

        /// <summary>
        /// Event is called when game states goes on PAUSE or RESUME.
        /// State is true if game is on Pause otherwise false.
        /// </summary>
        /// <param name="state">If set to <c>true</c> state.</param>
        void OnApplicationPause(bool state)
        {
            // Save game progress on pause
            if (Singleton<GUtilityForElriLio2>.Me.ActiveScreen.Equals(ScreenType.GamePlay))
            {
                // The state argument is not checked, so saving happens both on pause and on
                // resume.
                GamePlayScriptElriLio2.Instance.SaveBoard();
            }
            else
            {
                Singleton<GUtilityForElriLio2>.Me.SavePProgres();
            }
        }

        /// <summary>
        /// Event is called when game states goes on quit.
        /// </summary>
        void OnApplicationQuit()
        {
            // Save game progress on exit 
            if (Singleton<GUtilityForElriLio2>.Me.ActiveScreen.Equals(ScreenType.GamePlay))
            {
                // On the gameplay screen only the board is saved here; PProgress is saved directly
                // on other screens.
                GamePlayScriptElriLio2.Instance.SaveBoard();
            }
            else
            {
                Singleton<GUtilityForElriLio2>.Me.SavePProgres();
            }
        }

        /// <summary>
        /// Create a comma separated string for provided value.
        /// </summary>
        /// <returns>The comma string.</returns>
        /// <param name="amount">Amount.</param>
        public static String GetCommaString(int amount)
        {
            // Each range puts commas before fixed digit positions counted from the left. For
            // example, 1234 becomes "1,234".
            if (amount >= 1000 && amount < 10000)
            {
                string scoreString = amount.ToString();
                string result = string.Empty;
                for (int i = 0; i < scoreString.Length; i++)
                {
                    if (i == 1)
                    {
                        result += ",";
                    }
                    result += scoreString.ToCharArray()[i];
                }
                return result;
            }
            // In this range 12345 becomes "12,345", with a comma before index 2.
            if (amount >= 10000 && amount < 100000)
            {
                string scoreString = amount.ToString();
                string result = string.Empty;
                for (int i = 0; i < scoreString.Length; i++)
                {
                    if (i == 2)
                    {
                        result += ",";
                    }
                    result += scoreString.ToCharArray()[i];
                }
                return result;
            }
            // In this range 123456 becomes "123,456".
            if (amount >= 100000 && amount < 1000000)
            {
                string scoreString = amount.ToString();
                string result = string.Empty;
                for (int i = 0; i < scoreString.Length; i++)
                {
                    if (i == 3)
                    {
                        result += ",";
                    }
                    result += scoreString.ToCharArray()[i];
                }
                return result;
            }
            // In this range two commas go before indexes 1 and 4, so 1234567 becomes "1,234,567".
            if (amount >= 1000000 && amount < 10000000)
            {
                string scoreString = amount.ToString();
                string result = string.Empty;
                for (int i = 0; i < scoreString.Length; i++)
                {
                    if (i == 1)
                    {
                        result += ",";
                    }
                    if (i == 4)
                    {
                        result += ",";
                    }
                    result += scoreString.ToCharArray()[i];
                }
                return result;
            }
            // In this range 12345678 becomes "12,345,678".
            if (amount >= 10000000 && amount < 100000000)
            {
                string scoreString = amount.ToString();
                string result = string.Empty;
                for (int i = 0; i < scoreString.Length; i++)
                {
                    if (i == 2)
                    {
                        result += ",";
                    }
                    if (i == 5)
                    {
                        result += ",";
                    }
                    result += scoreString.ToCharArray()[i];
                }
                return result;
            }
            // Values below 1000, negatives included, and values of 100,000,000 or more are
            // returned without commas.
            return amount.ToString();
        }

        /// <summary>
        /// Adds move animation on provide game object.
        /// </summary>
        /// <param name="obj">Game object.</param>
        /// <param name="yPos">y pos.</param>
        /// <param name="moveTime">Move time.</param>
        public void MoveY(GameObject obj, float yPos, float moveTime)
        {
            // The move uses local y, a linear ease and ignores Time.timeScale, so it also runs
            // while the game is paused by timescale.
            Hashtable hashTable = iTween.Hash(
                "y", yPos,
                "time", moveTime,
                "ignoretimescale", true,
                "easeType", iTween.EaseType.linear,
                "islocal", true);

            // Only the y coordinate is given, so iTween leaves x and z where they are.
            iTween.MoveTo(obj, hashTable);
        }

        /// <summary>
        /// Starts the game.
        /// </summary>
        /// <returns>The game.</returns>
        private IEnumerator StartGame()
        {
            // The grid is created half a second after Start, once the mode is set to Classic and
            // GUtility's status is set to Gameplay.
            Singleton<GUtilityForElriLio2>.Me.CurrentGamePlayMode = GamePlayModes.Classic;
            yield return new WaitForSeconds(0.5f);
            Singleton<GUtility>.Me.GameStatus = GamePlayState.Gameplay;
            GamePlayScriptElriLio2.Instance.CreateNewGrid();
        }

        /// <summary>
        /// Restarts the game.
        /// </summary>
        public void RestartGame()
        {
            StartCoroutine(RestartGameCoro());
        }

        /// <summary>
        /// Restarts the game coro.
        /// </summary>
        /// <returns>The game coro.</returns>
        public IEnumerator RestartGameCoro()
        {
            // The progress is cleared first so the save at the end stores the restarted state.
            Singleton<GUtilityForElriLio2>.Me.PProgress.Clear();
            // Disposal runs as its own coroutine and is not awaited. The fixed 0.3-second wait
            // below is all that separates it from the new grid.
            StartCoroutine(GamePlayScriptElriLio2.Instance.DisposeAndDestroyCurrentCells(false));

            // Indexes 0 to 2 are read, so GeneratedOptions must hold at least three entries. Empty
            // slots are skipped.
            for (int i = 0; i < 3; i++)
            {
                if (GamePlayScriptElriLio2.Instance.GeneratedOptions[i] != null)
                {
                    Destroy(GamePlayScriptElriLio2.Instance.GeneratedOptions[i]);
                }
            }

            yield return new WaitForSeconds(0.3f);
            // The board parent is reactivated before CreateNewGrid builds the new grid.
            GamePlayScriptElriLio2.Instance.BoardParent.SetActive(true);
            Singleton<GUtilityForElriLio2>.Me.CurrentGamePlayMode = GamePlayModes.Classic;
            GamePlayScriptElriLio2.Instance.CreateNewGrid();
            yield return new WaitForSeconds(0.5f);
            // The save runs half a second after the new grid is created.
            Singleton<GUtilityForElriLio2>.Me.SavePProgres();
            // The menu and status are restored last, after the save.
            Singleton<GUtility>.Me.CurMenu = GUtility.Menus.ElriLio2GamePlay;
            Singleton<GUtility>.Me.GameStatus = GamePlayState.Gameplay;
        }
    }
}
