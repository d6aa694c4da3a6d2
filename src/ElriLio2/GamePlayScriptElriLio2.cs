/*
 * Runs a number-merging game on a 6×6 grid of offset cells, filled from a random, saved, undo or
 * fixed tutorial layout. Scans find groups of equal tiles. A merge doubles the base tile once per
 * absorbed tile, adds score and forces a rescan from that cell, so merges can cascade. A scan with
 * no merge checks whether any option still fits and whether the board is full, and either check
 * can end the game. Scan state lives in shared fields guarded by IsChecking and IsLoopRunning, and
 * boards, options and power-up costs persist through the progress singleton.
 */
namespace ElriLio2
{
    using ElriLio;
    using Valtanix.Audio;
    using Valtanix.States;
    using Valtanix.UI;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Main class handling the game play of Cell Connect2.
    /// </summary>
    public class GamePlayScriptElriLio2 : MonoBehaviour
    {
        /// <summary>
        /// Parameterless signatures for the static hooks RefreshBoardObjects, SetOptionsIfPossible
        /// and DestroyOptionsPresent declared below. Because the fields are public and static, any
        /// component can assign or invoke them without a reference to this instance.
        /// </summary>
        public delegate void DestroyOptions();
        public delegate void Refresh();
        public delegate void SetOptions();

        #region Variables for PowerUp Icons and Reference

        /// <summary>
        /// The UI camera for display.
        /// </summary>
        private Camera uiCam;
        /// <summary>
        /// The temporary power icon.
        /// </summary>
        private GameObject tempPowerIcon;
        /// <summary>
        /// temporary undo icon
        /// </summary>
        private GameObject tempUndoIcon;
        /// <summary>
        /// temporary switch icon
        /// </summary>
        private GameObject tempSwitchIcon;
        /// <summary>
        /// temporary reroll icon
        /// </summary>
        private GameObject tempRerollIcon;
        /// <summary>
        /// the power icon handle
        /// </summary>
        private GameObject PowerIcon;
        /// <summary>
        /// undo icon handle
        /// </summary>
        private GameObject UndoIcon;
        /// <summary>
        /// switch a tile icon handle
        /// </summary>
        private GameObject SwitchIcon;
        /// <summary>
        /// reroll options icon handle
        /// </summary>
        private GameObject RerollIcon;
        #endregion Variables for PowerUp Icons and Reference

        /// <summary>
        /// State of the tutorial.
        /// </summary>
        public TutorialStates CurrentState;
        /// <summary>
        /// Singleton instance of the Main game play script. 
        /// </summary>
        public static GamePlayScriptElriLio2 Instance;
        /// <summary>
        /// The sprite to be used for each grid tile.
        /// </summary>
        public Sprite GamePlayCellsSprite;
        /// <summary>
        /// The game play cell colors.
        /// </summary>
        public List<Color> GamePlayCellColors;
        /// <summary>
        /// The generated cells in grid structure.
        /// </summary>
        public List<List<GamePlayCell>> GeneratedCells;
        /// <summary>
        /// The game play cell.
        /// </summary>
        public GameObject GamePlayCell;
        /// <summary>
        /// The game play cell base object.
        /// </summary>
        public GameObject GamePlayCellBase;
        /// <summary>
        /// The Animation Text mesh.
        /// </summary>
        public GameObject AnimTextMesh;
        /// <summary>
        /// The hand object showing the gesture.
        /// </summary>
        public GameObject TutorialHand;
        /// <summary>
        /// The reference of the delegate called when board objects are refreshed.
        /// </summary>
        public static Refresh RefreshBoardObjects;
        /// <summary>
        /// Coins qty text.
        /// </summary>
        public TextMesh CoinsText;
        /// <summary>
        /// Coins qty button.
        /// </summary>
        public Button CoinsButton;
        /// <summary>
        /// Transform of the score object.
        /// </summary>
        public Transform ScoreTransform;
        /// <summary>
        /// The reference of the delegate called when the options may be set.
        /// </summary>
        public static SetOptions SetOptionsIfPossible;
        /// <summary>
        /// The destroy options present.
        /// </summary>
        public static DestroyOptions DestroyOptionsPresent;
        /// <summary>
        /// The mode text.
        /// </summary>
        public TextMesh ModeText;
        /// <summary>
        /// The game play camera.
        /// </summary>
        public Camera GamePlayCamera;
        /// <summary>
        /// The board parent.
        /// </summary>
        [HideInInspector]
        public GameObject BoardParent;
        /// <summary>
        /// The current score.
        /// </summary>
        [HideInInspector]
        public int CurrentScore;
        /// <summary>
        /// The earned coins.
        /// </summary>
        [HideInInspector]
        public int EarnedCoins;

        /// <summary>
        /// The option ring indicating generated options.
        /// </summary>
        public GameObject OptionRing;

        /// <summary>
        /// The generated options.
        /// </summary>
        public GameObject[] GeneratedOptions;

        /// <summary>
        /// To be used for telling if the board is a moveable board type.
        /// </summary>
        private bool ismoveChecking;
        /// <summary>
        /// To be used for telling if a game is created.
        /// </summary>
        private bool isGameCreated;
        /// <summary>
        /// The undo options.
        /// </summary>
        public List<OptionProperties> UndoOptions;
        /// <summary>
        /// The saved board for undo.
        /// </summary>
        public List<List<int>> SavedBoardForUndo;
        /// <summary>
        /// To be called when undo is active.
        /// </summary>
        public bool IsUndoActive;
        /// <summary>
        /// The drag script running on the 'Drag And Match Objects Script' game object
        /// </summary>
        GameObject dragScript;
        /// <summary>
        /// The options manager script running on the 'Options Manager' game object
        /// </summary>
        GameObject optionsManager;
        /// <summary>
        /// The numbers in Blocklock
        /// </summary>
        public int[] GamePlayNumbers = new int[] { 1, 2, 4, 8, 16, 32, 64, 128, 256, 512, 1024 };
        /// <summary>
        /// To be called when the board is disposed.
        /// </summary>
        bool IsDisposing;
        /// <summary>
        /// To be called when power up is running.
        /// </summary>
        private bool isClearRunning;
        /// <summary>
        /// The objecs to check around a cell.
        /// </summary>
        private List<GameObject> ObjectsToCheck;

        #region Checking Consecutive numbers

        /// <summary>
        /// The indexes already checked.
        /// </summary>
        private List<string> IndexChecked;
        /// <summary>
        /// The base objects already checked.
        /// </summary>
        private List<GamePlayCell> BaseObjectsChecked;
        /// <summary>
        /// The number of objects around present
        /// </summary>
        private int numberOfObjectsAround;
        #endregion Checking Consecutive numbers

        /// <summary>
        /// The number of cells to match for one connection.
        /// </summary>
        public int NumberOfCellsToMatch = 3;

        #region Cell Check Parameters and Variables
        /// <summary>
        /// The check delay time.
        /// </summary>
        private float CheckDelay;
        /// <summary>
        /// The forced check loop iterationi.
        /// </summary>
        private int iI;
        /// <summary>
        /// The forced check loop iterationj.
        /// </summary>
        private int jJ;

        /// <summary>
        /// To be used if the check was forced.
        /// </summary>
        private bool IsForcedCalled;
        /// <summary>
        /// The possible matches forr cells joining.
        /// </summary>
        private List<GridIndexNew> PossibleMatches;
        /// <summary>
        /// To be used if it is a forced smallest check.
        /// </summary>
        private bool IsSmallestCheckk;
        /// <summary>
        /// To be used if the loop is running.
        /// </summary>
        private bool IsLoopRunning;
        #endregion Cell Check Parameters and Variables

        #region Delegate Properties
        /// <summary>
        /// Gets a value indicating whether this instance is action.
        /// </summary>
        /// <value><c>true</c> if this instance is action; otherwise, <c>false</c>.</value>
        public bool IsAction
        {
            get
            {
                // Operator precedence groups this as checking OR joining OR (drag script exists
                // AND reports an action) OR clear running, so the null test guards only the drag
                // script call. The result is true while a scan's merge, a tile clear or a drag is
                // in progress.
                return this.isChecking || this.isJoiningTiles
                    || DragAndMatchScript.Instance != null && DragAndMatchScript.Instance.IsAction()
                    || this.isClearRunning;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is checking.
        /// </summary>
        /// <value><c>true</c> if this instance is checking; otherwise, <c>false</c>.</value>
        public bool IsChecking
        {
            // Backed by isChecking. CheckForMatchesInternal sets it true before its first yield,
            // and that is what stops the scan loop from starting a second merge in the same pass.
            get { return this.isChecking; }
            set
            {
                if (this.isChecking != value)
                {
                    this.isChecking = value;
                }
            }
        }

        /// <summary>
        /// The is checking.
        /// </summary>
        private bool isChecking;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is joining tiles.
        /// </summary>
        /// <value><c>true</c> if this instance is joining tiles; otherwise, <c>false</c>.</value>
        public bool IsJoiningTiles
        {
            // isJoiningTiles is also a public field, so it can change without this accessor.
            // CheckForMatchesInternal reads it after its animations and skips SetNewFormedCell if
            // a forced rescan cleared it in the meantime.
            get { return this.isJoiningTiles; }
            set
            {
                if (this.isJoiningTiles != value)
                {
                    this.isJoiningTiles = value;
                }
            }
        }

        /// <summary>
        /// The is joining tiles.
        /// </summary>
        public bool isJoiningTiles;

        #endregion Delegate Properties

        #region Game Variables
        /// <summary>
        /// The number available for each cell.
        /// </summary>
        private List<int> NumberAvailableForEachCell;
        /// <summary>
        /// The hand displayed for highlight.
        /// </summary>
        private bool HandDisplayed;
        /// <summary>
        /// To be called when  BestScoreAnimated value changes.
        /// </summary>
        private bool BestScoreAnimated;
        /// <summary>
        /// The current five tile cost.
        /// </summary>
        [HideInInspector]
        public int CurrentFiveTileCost = 50;
        /// <summary>
        /// The current switch tile cost.
        /// </summary>
        [HideInInspector]
        public int CurrentSwitchTileCost = 250;
        /// <summary>
        /// The current new sets cost.
        /// </summary>
        [HideInInspector]
        public int CurrentNewSetsCost = 50;
        /// <summary>
        /// The current undo cost.
        /// </summary>
        [HideInInspector]
        public int CurrentUndoCost = 50;

        /// <summary>
        /// TO be changed by the gameplay.
        /// </summary>
        private Color[] BGColors = new Color[] { new Color((float)67 / 255, (float)90 / 255, (float)113 / 255, 1), new Color((float)200 / 255, 1, (float)200 / 255, 1), new Color((float)233 / 255, (float)166 / 255, (float)150 / 255, 1) };

        #endregion Game Variables

        /// <summary>
        /// The text of the high score cell being animated.
        /// </summary>
        private exSpriteFont tempTextHighScoreCell;

        /// <summary>
        /// The power help pop up in middle called.
        /// </summary>
        bool IsPowerHelpPopUpInMiddleCalled;
        /// <summary>
        /// To be called when the game is restarted.
        /// </summary>
        [HideInInspector]
        public bool IsGameInIdleState = true;

        /// <summary>
        /// The max number of option.
        /// </summary>
        public int maxNumberOfOption = 4;
        /// <summary>
        /// The actual number to check, remaing to check.
        /// </summary>
        private int numberToCheck = 1;
        /// <summary>
        /// To be used when the game is restarted
        /// </summary>
        public bool isGameRestarting;

        /// <summary>
        /// Awake this instance.
        /// </summary>
        void Awake()
        {
            // Publishes this component as the static Instance, which ScoreChanged, UndoCurrentMove
            // and the game-over checks use. An Awake on another copy would overwrite it.
            Instance = this;
            // Registers this object with the notification centre under the name ClearFiveTiles,
            // the same name as the coroutine below.
            SingletonAuto<NotificationCentre>.Me.AddObserver(this, "ClearFiveTiles");
        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        void Start()
        {
            // Caches the UI camera. GetMoveObj converts positions into its space, and the
            // power-help popup places its holes with it.
            this.uiCam = Core.UI.Camera;
            // The gameplay camera is found by its scene name, so Start requires an active scene
            // object with exactly this name that carries a Camera.
            this.GamePlayCamera = GameObject.Find("03-GamePlay Camera").GetComponent<Camera>();
            // Shows the HUD after 0.6 s, and only once the global game state is active; see
            // ShowGameHUD.
            this.StartCoroutine(this.ShowGameHUD(0.6f));

            // Creates the parent for every cell and tile as a sibling of this object.
            // CreateClassicGamePlay looks it up again by the name set two lines down, so that name
            // must stay unique.
            this.BoardParent = new GameObject();
            this.BoardParent.transform.SetParent(this.transform.parent);
            this.BoardParent.name = "BoardParent";
            // Starts empty, so the dispose and save loops see Count 0 until a grid is built.
            this.GeneratedCells = new List<List<GamePlayCell>>();
        }

        void OnEnable()
        {
            // Each power-up button announces itself through this static event. Caching the buttons
            // here is what gives CheckMinimumNumberOfOptionToPlace the positions for its help
            // overlay.
            PowerUpButton.OnPowerUpButtonStart += UpdatePowerUpButton;
        }

        void OnDisable()
        {
            // Unsubscribes, so a disabled or destroyed board no longer receives button
            // announcements through the static event.
            PowerUpButton.OnPowerUpButtonStart -= UpdatePowerUpButton;
        }

        /// <summary>
        /// Raises the application pause event.
        /// </summary>
        /// <param name="pause">If set to <c>true</c> pause.</param>
        void OnApplicationPause(bool pause)
        {
            // On pause, pushes the stored best score to the high-score handler and reports the
            // larger of the current and best score under "Block_Lock". Resuming does nothing here.
            if (pause)
            {
                var highestScore =
                    (Singleton<GUtilityForElriLio2>.Me.PProgress.BestScoreClassic);

                HighscoreHandler.SetCC2ClassicHighScore(Singleton<GUtilityForElriLio2>.Me.PProgress.BestScoreClassic);

                // Example: a current score of 1200 with a best of 900 reports 1200, and a current
                // score of 300 reports 900.
                Singleton<GUtility>.Me.ReportZENVINIAHighScore(this.CurrentScore > highestScore
                        ? this.CurrentScore : highestScore, "Block_Lock");
            }
        }

        /// <summary>
        /// Updates the power up button.
        /// </summary>
        /// <param name="button">Button.</param>
        void UpdatePowerUpButton (PowerUpButton button)
        {
            // Caches each button's GameObject by its power-up type, and ignores any other type. A
            // later button of the same type replaces the earlier reference.
            switch (button.powerupType)
            {
                    case PowerUpButton.ePowerUpType.RemoveTiles:
                        PowerIcon = button.gameObject;
                        break;
                    case PowerUpButton.ePowerUpType.Undo:
                        UndoIcon = button.gameObject;
                        break;
                    case PowerUpButton.ePowerUpType.SwitchTiles:
                        SwitchIcon = button.gameObject;
                        break;
                    case PowerUpButton.ePowerUpType.RerollOptions:
                        RerollIcon = button.gameObject;
                        break;
            }
        }

        /// <summary>
        /// Shows the game HUD.
        /// </summary>
        /// <returns>The game HUD.</returns>
        /// <param name="delay">Delay.</param>
        IEnumerator ShowGameHUD(float delay)
        {
            // Waits the fixed delay first, then polls once per end of frame until the global game
            // state becomes active.
            yield return new WaitForSeconds(delay);

            while (!GameState.GameStateActive)
            {
                yield return new WaitForEndOfFrame();
            }

            // During the tutorial this coroutine leaves the HUD hidden.
            if (!Singleton<GUtilityForElriLio2>.Me.PProgress.IsTutorial)
            {
                AppModule.ShowGameHUD(true);
            }
        }
        /// <summary>
        /// Restarts the parameters.
        /// </summary>
        public void RestartParameters()
        {
            // Restores the default prices (50 for clear, new sets and undo, 250 for switch) and
            // copies them into the progress object. No SavePProgres call is made here, so a later
            // save is needed to keep them on storage.
            this.CurrentFiveTileCost = 50;
            this.CurrentNewSetsCost = 50;
            this.CurrentUndoCost = 50;
            this.CurrentSwitchTileCost = 250;

            Singleton<GUtilityForElriLio2>.Me.PProgress.CurrentFiveTileCostClassic = this.CurrentFiveTileCost;
            Singleton<GUtilityForElriLio2>.Me.PProgress.CurrentSwitchTileClassic = this.CurrentSwitchTileCost;
            Singleton<GUtilityForElriLio2>.Me.PProgress.CurrentOptionCostClassic = this.CurrentNewSetsCost;
            Singleton<GUtilityForElriLio2>.Me.PProgress.CurrentUndoCostClassic = this.CurrentUndoCost;
            // Also clears the used wild card and the per-game video and wild-card counters, so the
            // next game starts with none of them.
            Singleton<GUtilityForElriLio2>.Me.PProgress.usedWildCard = null;
            Singleton<GUtilityForElriLio2>.Me.PProgress.UndoForVideoClassic = 0;
            Singleton<GUtilityForElriLio2>.Me.PProgress.FiveTileForVideoClassic = 0;
            Singleton<GUtilityForElriLio2>.Me.PProgress.RemoveATileForWildCard = 0;


        }

        /// <summary>
        /// Creates the new grid.
        /// </summary>
        public void CreateNewGrid()
        {
            // Resets the per-game help flags so the in-game checks allow the popup and hand
            // gesture again. The persisted IsPowerHelpPopUpCalled flag still gates the popup.
            this.IsPowerHelpPopUpInMiddleCalled = false;
            this.HandDisplayed = false;
            this.BestScoreAnimated = false;
            // None and Classic both build the classic layout. Any other mode leaves the grid
            // untouched, but the state below still switches to gameplay.
            switch (Singleton<GUtilityForElriLio2>.Me.CurrentGamePlayMode)
            {
                case GamePlayModes.None:
                case GamePlayModes.Classic:
                    Debug.LogError(ElriLio.GameEngine.GetAspectModifier(0.9f));
                    // The orthographic size is 8.2 divided by the aspect modifier for 0.9. For
                    // example, a modifier of 1.025 gives a size of 8.0. The log call above prints
                    // that same modifier.
                    this.GamePlayCamera.orthographicSize = 8.2f / ElriLio.GameEngine.GetAspectModifier(0.9f);
                    this.GamePlayCamera.transform.position = new Vector3(0f, -0.15f, -9f);
                    this.CreateClassicGamePlay();
                    break;
            }
            Singleton<GUtilityForElriLio2>.Me.CurrentGamePlayState = GameStates.GamePlay;
            // isGameCreated gates CloseTheGameplay, so a board closed before this point is neither
            // saved nor reported.
            this.isGameCreated = true;
        }

        /// <summary>
        /// Saves the board.
        /// </summary>
        public void SaveBoard()
        {
            // Builds a row-by-row copy of the grid holding each cell's ColorIndex, or -1 where no
            // tile is linked, which includes the disabled corner cells. The shape matches
            // GeneratedCells, which CreateSavedBoard relies on when it indexes the snapshot.
            List<List<int>> tempGrid = new List<List<int>>();
            for (int i = 0; i < this.GeneratedCells.Count; i++)
            {
                tempGrid.Add(new List<int>());
                for (int j = 0; j < this.GeneratedCells[i].Count; j++)
                {
                    if (this.GeneratedCells[i][j].LinkedObject != null)
                    {
                        tempGrid[i].Add(this.GeneratedCells[i][j].ColorIndex);
                    }
                    else
                    {
                        tempGrid[i].Add(-1);
                    }
                }
            }
            // Costs are normalised and copied into progress before the single SavePProgres call at
            // the end, so costs, score and board are written together.
            this.SavePowerupCosts();
            // Classic writes the classic slots. Every other mode, None included, writes the
            // extreme slots.
            if (Singleton<GUtilityForElriLio2>.Me.CurrentGamePlayMode == GamePlayModes.Classic)
            {
                Singleton<GUtilityForElriLio2>.Me.PProgress.SavedClassicScore = this.CurrentScore;
                Singleton<GUtilityForElriLio2>.Me.PProgress.SavedBoardClassic = tempGrid;

            }
            else
            {
                Singleton<GUtilityForElriLio2>.Me.PProgress.SavedExtremeScore = this.CurrentScore;
                Singleton<GUtilityForElriLio2>.Me.PProgress.SavedBoardExtreme = tempGrid;
            }


            Singleton<GUtilityForElriLio2>.Me.SavePProgres();
        }

        /// <summary>
        /// Saves the powerup costs.
        /// </summary>
        private void SavePowerupCosts()
        {
            // A zero price is replaced by the default 50. Non-zero prices are kept, including
            // doubled ones such as 200.
            if (this.CurrentFiveTileCost == 0)
            {
                this.CurrentFiveTileCost = 50;
            }

            if (this.CurrentNewSetsCost == 0)
            {
                this.CurrentNewSetsCost = 50;
            }

            if (this.CurrentUndoCost == 0)
            {
                this.CurrentUndoCost = 50;
            }

            // The switch price is floored at 250: 100 or 250 becomes 250, while 500 stays 500.
            if (this.CurrentSwitchTileCost <= 250)
            {
                this.CurrentSwitchTileCost = 250;
            }
            Singleton<GUtilityForElriLio2>.Me.PProgress.CurrentFiveTileCostClassic = this.CurrentFiveTileCost;
            Singleton<GUtilityForElriLio2>.Me.PProgress.CurrentSwitchTileClassic = this.CurrentSwitchTileCost;
            Singleton<GUtilityForElriLio2>.Me.PProgress.CurrentOptionCostClassic = this.CurrentNewSetsCost;
            Singleton<GUtilityForElriLio2>.Me.PProgress.CurrentUndoCostClassic = this.CurrentUndoCost;
        }

        /// <summary>
        /// Saves the board for undo.
        /// </summary>
        public void SaveBoardForUndo()
        {
            // Same snapshot format as SaveBoard, ColorIndex or -1 per cell, but kept only in
            // memory. CreateClassicGamePlay replays it through CreateSavedBoard when IsUndoActive
            // is set.
            List<List<int>> tempGrid = new List<List<int>>();
            for (int i = 0; i < this.GeneratedCells.Count; i++)
            {
                tempGrid.Add(new List<int>());
                for (int j = 0; j < this.GeneratedCells[i].Count; j++)
                {
                    if (this.GeneratedCells[i][j].LinkedObject != null)
                    {
                        tempGrid[i].Add(this.GeneratedCells[i][j].ColorIndex);
                    }
                    else
                    {
                        tempGrid[i].Add(-1);
                    }
                }
            }
            this.SavedBoardForUndo = tempGrid;
        }

        /// <summary>
        /// Saves the undo options.
        /// </summary>
        public void SaveUndoOptions()
        {
            // Rebuilds the undo list with one entry per option slot. A null slot still gets an
            // entry with empty lists, so the indexes stay aligned with GeneratedOptions.
            this.UndoOptions = new List<OptionProperties>();
            for (int i = 0; i < this.GeneratedOptions.Length; i++)
            {
                this.UndoOptions.Add(new OptionProperties());
                this.UndoOptions[i].ColorIndexesAtPosition = new List<int>();
                this.UndoOptions[i].ColorObjectsPositions = new List<Vector3>();
                if (this.GeneratedOptions[i] == null)
                {
                    continue;
                }
                // For each position, records the option cell's ColorIndex and local position, or
                // -1 and (-1,-1,-1) for an empty position, so both lists hold one entry per
                // position. NumberOfCells and IndexOfPosition are assigned inside this loop, so an
                // option with no positions keeps their default values.
                for (int j = 0; j < this.GeneratedOptions[i].GetComponent<OptionScript>().ObjectsAtPositions.Length; j++)
                {
                    this.UndoOptions[i].NumberOfCells = this.GeneratedOptions[i].GetComponent
                        <OptionScript>().NumberOfCellsIncluded;
                    this.UndoOptions[i].IndexOfPosition = this.GeneratedOptions[i].GetComponent
                        <OptionScript>().IndexOfPosition;
                    if (this.GeneratedOptions[i].GetComponent<OptionScript>().ObjectsAtPositions[j] != null)
                    {
                        this.UndoOptions[i].ColorIndexesAtPosition.Add(this.GeneratedOptions[i].
                            GetComponent<OptionScript>().ObjectsAtPositions[j].GetComponent<OptionCell>().ColorIndex);
                        this.UndoOptions[i].ColorObjectsPositions.Add(this.GeneratedOptions[i].GetComponent
                            <OptionScript>().ObjectsAtPositions[j].transform.localPosition);

                    }
                    else
                    {
                        this.UndoOptions[i].ColorObjectsPositions.Add(new Vector3(-1, -1, -1));
                        this.UndoOptions[i].ColorIndexesAtPosition.Add(-1);
                    }
                }
            }

            // Tells the power-up buttons that a new undo snapshot exists. The event is checked for
            // subscribers first.
            if (PowerUpButton.OnUndoStateUpdate != null)
                PowerUpButton.OnUndoStateUpdate();
        }

        /// <summary>
        /// Saves the options.
        /// </summary>
        public void SaveOptions()
        {
            // Persists the current options in the same format as SaveUndoOptions, into the classic
            // slot for Classic and into the extreme slot for every other mode, and then writes
            // progress.
            if (Singleton<GUtilityForElriLio2>.Me.CurrentGamePlayMode == GamePlayModes.Classic)
            {
                Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForClassic = new List<OptionProperties>();
                for (int i = 0; i < this.GeneratedOptions.Length; i++)
                {
                    Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForClassic.Add(new OptionProperties());
                    Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForClassic[i].ColorIndexesAtPosition = new List<int>();
                    Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForClassic[i].ColorObjectsPositions = new List<Vector3>();
                    if (this.GeneratedOptions[i] == null)
                    {
                        continue;
                    }
                    // Empty positions are stored as -1 with (-1,-1,-1), so each position keeps its
                    // slot when the option is rebuilt.
                    for (int j = 0; j < this.GeneratedOptions[i].GetComponent<OptionScript>().ObjectsAtPositions.Length; j++)
                    {
                        Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForClassic[i].NumberOfCells = this.GeneratedOptions[i].GetComponent
                            <OptionScript>().NumberOfCellsIncluded;
                        Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForClassic[i].IndexOfPosition = this.GeneratedOptions[i].GetComponent
                            <OptionScript>().IndexOfPosition;
                        if (this.GeneratedOptions[i].GetComponent<OptionScript>().ObjectsAtPositions[j] != null)
                        {
                            Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForClassic[i].ColorIndexesAtPosition.Add(this.GeneratedOptions[i].
                                GetComponent<OptionScript>().ObjectsAtPositions[j].GetComponent<OptionCell>().ColorIndex);
                            Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForClassic[i].ColorObjectsPositions.Add(this.GeneratedOptions[i].GetComponent
                                <OptionScript>().ObjectsAtPositions[j].transform.localPosition);

                        }
                        else
                        {
                            Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForClassic[i].ColorObjectsPositions.Add(new Vector3(-1, -1, -1));
                            Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForClassic[i].ColorIndexesAtPosition.Add(-1);
                        }
                    }
                }
            }
            else
            {
                Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForExtreme = new List<OptionProperties>();
                for (int i = 0; i < this.GeneratedOptions.Length; i++)
                {
                    Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForExtreme.Add(new OptionProperties());
                    Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForExtreme[i].ColorIndexesAtPosition = new List<int>();
                    Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForExtreme[i].ColorObjectsPositions = new List<Vector3>();
                    if (this.GeneratedOptions[i] == null)
                    {
                        continue;
                    }
                    for (int j = 0; j < this.GeneratedOptions[i].GetComponent<OptionScript>().ObjectsAtPositions.Length; j++)
                    {
                        Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForExtreme[i].NumberOfCells = this.GeneratedOptions[i].GetComponent
                            <OptionScript>().NumberOfCellsIncluded;
                        Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForExtreme[i].IndexOfPosition = this.GeneratedOptions[i].GetComponent
                            <OptionScript>().IndexOfPosition;
                        if (this.GeneratedOptions[i].GetComponent<OptionScript>().ObjectsAtPositions[j] != null)
                        {
                            Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForExtreme[i].ColorIndexesAtPosition.Add(this.GeneratedOptions[i].
                                GetComponent<OptionScript>().ObjectsAtPositions[j].GetComponent<OptionCell>().ColorIndex);
                            Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForExtreme[i].ColorObjectsPositions.Add(this.GeneratedOptions[i].GetComponent
                                <OptionScript>().ObjectsAtPositions[j].transform.localPosition);

                        }
                        else
                        {
                            Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForExtreme[i].ColorObjectsPositions.Add(new Vector3(-1, -1, -1));
                            Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForExtreme[i].ColorIndexesAtPosition.Add(-1);
                        }
                    }
                }
            }
            // One write after both lists are filled, so a stored set of options is never
            // half-built.
            Singleton<GUtilityForElriLio2>.Me.SavePProgres();
        }

        /// <summary>
        /// Creates the classic game play.
        /// </summary>
        private void CreateClassicGamePlay()
        {
            // Marks the shared utility as running this game in gameplay status and starts the
            // music before any cells exist.
            Singleton<GUtility>.Me.gameMode = GameModes.ElriLio2;
            Singleton<GUtility>.Me.GameStatus = GamePlayState.Gameplay;
            SoundsManager.Ins.PlayMusic(SoundsManager.MusicType.MusicBlockLock);

            // Builds a 6×6 grid of base cells. The column index j sets x, and alternate columns
            // are raised by half a row, which gives the offset layout that the neighbour rules
            // depend on.
            this.GeneratedCells = new List<List<GamePlayCell>>();
            for (int i = 0; i < 6; i++)
            {
                this.GeneratedCells.Add(new List<GamePlayCell>());
                for (int j = 0; j < 6; j++)
                {
                    GameObject newobj = Instantiate(this.GamePlayCellBase);
                    int rowOfset = 1;
                    // Even columns get no offset, and odd columns are lifted by 0.77, about half
                    // of the 1.55 row spacing.
                    if (j % 2 == 0)
                    {
                        rowOfset = 0;
                    }
                    else
                    {
                        rowOfset = 1;
                    }
                    // Example: cell (0,0) sits at (-3.35, 3.85), cell (0,1) at (-2.0, 4.62) and
                    // cell (1,1) at (-2.0, 3.07). Each odd-column cell therefore sits between two
                    // rows of its even-column neighbours.
                    newobj.transform.position = new Vector3(-3.35f + j * 1.35f, 3.85f - i * 1.55f + rowOfset * 0.77f, 1f);
                    // The name joins the row and column digits, e.g. Cell_34 for row 3, column 4.
                    newobj.name = "Cell_" + i + j;
                    newobj.GetComponent<GamePlayCell>().SetDefaults();
                    newobj.GetComponent<GamePlayCell>().RowNumber = i;
                    newobj.GetComponent<GamePlayCell>().ColumnNumber = j;
                    newobj.GetComponent<GamePlayCell>().MyChildHover = newobj.transform.GetChild(0).gameObject;
                    newobj.GetComponent<GamePlayCell>().MyChildHover.SetActive(false);
                    // Parents each cell through a name lookup, which finds the object created in
                    // Start as long as no other object has that name.
                    newobj.transform.parent = GameObject.Find("BoardParent").transform;
                    // Cells start at zero scale and bounce up to 1.05 over 0.3 to 0.6 s.
                    // ignoretimescale lets the intro play even while time is paused.
                    newobj.transform.localScale = Vector3.zero;
                    iTween.ScaleTo(newobj, iTween.Hash("scale", new Vector3(1.05f, 1.05f, 1f), "time", Random.Range(0.3f, 0.6f), "ignoretimescale", true, "easetype", iTween.EaseType.easeOutBounce));
                    this.GeneratedCells[i].Add(newobj.GetComponent<GamePlayCell>());
                    // The two opposite corners, (5,0) and (0,5), are switched off: collider
                    // removed, sprite hidden and IsDisabled set. The random fill, the scans and
                    // the free-space checks therefore treat them as unusable, leaving 34 playable
                    // cells.
                    if (i == 5 && j == 0)
                    {
                        Destroy(this.GeneratedCells[i][j].GetComponent<CircleCollider2D>());
                        this.GeneratedCells[i][j].GetComponent<SpriteRenderer>().enabled = false;
                        this.GeneratedCells[i][j].IsDisabled = true;
                    }
                    if (i == 0 && j == 5)
                    {
                        Destroy(this.GeneratedCells[i][j].GetComponent<CircleCollider2D>());
                        this.GeneratedCells[i][j].GetComponent<SpriteRenderer>().enabled = false;
                        this.GeneratedCells[i][j].IsDisabled = true;
                    }
                }
            }
            // Resets the largest option number to 4 for the new board. SetNewFormedCell raises it
            // as larger tiles are made.
            maxNumberOfOption = 4;

            // Picks the starting layout. The tutorial uses the fixed layout and an undo replays
            // SavedBoardForUndo. Otherwise a saved classic board is restored or, if none exists, a
            // random fill is started.
            if (!Singleton<GUtilityForElriLio2>.Me.PProgress.IsTutorial)
            {
                if (!this.IsUndoActive)
                {
                    if (Singleton<GUtilityForElriLio2>.Me.PProgress.SavedBoardClassic.Count <= 0)
                    {
                        // Random.Range with integer bounds excludes the upper bound, so the fill
                        // asks for 7 to 10 tiles.
                        this.StartCoroutine(this.GenerateNewBoard(UnityEngine.Random.Range(7, 11)));
                    }
                    else
                    {
                        this.CreateSavedBoard(Singleton<GUtilityForElriLio2>.Me.PProgress.SavedBoardClassic);
                    }

                }
                else
                {
                    //undo
                    this.CreateSavedBoard(this.SavedBoardForUndo);

                }
            }
            else
            {
                CreateTutorial();

            }

            //  for option buttons and drags

            if (this.dragScript!=null)
                Destroy(dragScript);

            // The drag helper and the options manager are rebuilt for every grid. Any previous
            // ones are destroyed first, so only one of each stays attached.
            this.dragScript = new GameObject();
            this.dragScript.transform.SetParent(this.transform.parent);
            this.dragScript.name = "Drag And Match Objects Script";
            this.dragScript.AddComponent<DragAndMatchScript>();


            if(this.optionsManager!=null)
                Destroy(this.optionsManager);

            this.optionsManager = new GameObject();
            this.optionsManager.name = "Options Manager";
            // The next block reads OptionsManager.Instance immediately, so it must already point
            // at the component added here. AddComponent runs the new component's Awake before it
            // returns.
            this.optionsManager.AddComponent<OptionsManager>();

            // Option sets are requested with flags that differ for tutorial, normal and undo
            // starts. The third argument is passed only when replaying an undo.
            if (!Singleton<GUtilityForElriLio2>.Me.PProgress.IsTutorial)
            {
                if (!this.IsUndoActive)
                {
                    OptionsManager.Instance.GenerateOptionSets(false,true);
                }
                else
                {
                    OptionsManager.Instance.GenerateOptionSets(false, true, true);
                }
            }
            else {
                OptionsManager.Instance.GenerateOptionSets(true, true);
            }
            // Schedules a full scan from (0,0) after 1 s, so the tiles finish bouncing in before
            // any merge.
            this.CheckForMatchesNew(1f);


        }

        /// <summary>
        /// Creates the tutorial.
        /// </summary>
        void CreateTutorial()
        {
            // Sets tutorial status and resets prices, then places five fixed tiles. Every other
            // cell gets -1.
            Singleton<GUtility>.Me.GameStatus = GamePlayState.Tutorial;
            this.RestartParameters();
            List<List<int>> grid = new List<List<int>>();
            // The values are indexes into GamePlayNumbers and GamePlayCellColors. Indexes 2, 0, 0,
            // 1 and 2 at (1,5), (1,4), (3,3), (2,2) and (1,2) show the numbers 4, 1, 1, 2 and 4.
            for (int i = 0; i < 6; i++)
            {
                grid.Add(new List<int>());
                for (int j = 0; j < 6; j++)
                {
                    if (i == 1 && j == 5)
                    {
                        grid[i].Add(2);
                    }
                    else
                       if (i == 1 && j == 4)
                    {
                        grid[i].Add(0);
                    }
                    else
                       if (i == 3 && j == 3)
                    {
                        grid[i].Add(0);
                    }
                   else
                       if (i == 2 && j == 2)
                    {
                        grid[i].Add(1);
                    }
                    else
                       if (i == 1 && j == 2)
                    {
                        grid[i].Add(2);
                    }
                    else
                    {
                        grid[i].Add(-1);
                    }
                }
            }
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (grid[i][j] != -1)
                    {
                        // Each tile is a separate object drawn 0.5 in front of its cell with
                        // sorting order 11. IsLinked, ColorIndex and LinkedObject link it back to
                        // the cell, and those three fields are what the scans and saves read.
                        GameObject linkedObject = Instantiate(this.GamePlayCell);
                        linkedObject.transform.position = this.GeneratedCells[i][j].transform.position + new Vector3(0f, 0f, -0.5f);
                        linkedObject.GetComponent<SpriteRenderer>().color = this.GamePlayCellColors[grid[i][j]];
                        linkedObject.GetComponent<SpriteRenderer>().sortingOrder = 11;
                        // The number lives only in the child text. Scans parse it back with
                        // int.Parse, so the text must stay a plain integer.
                        linkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text = this.GamePlayNumbers[grid[i][j]].ToString();
                        linkedObject.transform.parent = this.BoardParent.transform;
                        // The grandchild renderer is tinted with the tile colour.
                        // CheckForMatchesInternal later re-parents this grandchild while merging.
                        linkedObject.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = this.GamePlayCellColors[grid[i][j]];
                        this.GeneratedCells[i][j].IsLinked = true;
                        this.GeneratedCells[i][j].ColorIndex = grid[i][j];
                        this.GeneratedCells[i][j].LinkedObject = linkedObject;
                        linkedObject.transform.localScale = Vector3.zero;
                        iTween.ScaleTo(linkedObject, iTween.Hash("scale", new Vector3(1.05f, 1.05f, 1f), "time", Random.Range(0.3f, 0.6f), "ignoretimescale", true, "easetype", iTween.EaseType.easeOutBounce));

                    }
                }
            }
            // Announces the finished board. Unlike CreateSavedBoard, this path does not call
            // CheckIfMovePossible.
            GUtility.OnBoardCreate();
        }

        /// <summary>
        /// Creates the saved board.
        /// </summary>
        /// <param name="savedBoard">Saved board.</param>
        void CreateSavedBoard(List<List<int>> savedBoard)
        {
            // Walks the live grid and reads savedBoard at the same indexes, so the snapshot must
            // have at least the grid's 6×6 shape. An entry of -1 leaves the cell empty, and any
            // other value must be a valid index into both the colour list and GamePlayNumbers.
            for (int i = 0; i < this.GeneratedCells.Count; i++)
            {
                for (int j = 0; j < this.GeneratedCells[i].Count; j++)
                {
                    if (savedBoard[i][j] != -1)
                    {
                        GameObject linkedObject = Instantiate(this.GamePlayCell);
                        linkedObject.transform.position = this.GeneratedCells[i][j].transform.position + new Vector3(0f, 0f, -0.5f);
                        linkedObject.GetComponent<SpriteRenderer>().color = this.GamePlayCellColors[savedBoard[i][j]];
                        linkedObject.GetComponent<SpriteRenderer>().sortingOrder = 11;
                        linkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text = this.GamePlayNumbers[savedBoard[i][j]].ToString();
                        linkedObject.transform.parent = this.BoardParent.transform;
                        linkedObject.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = this.GamePlayCellColors[savedBoard[i][j]];
                        this.GeneratedCells[i][j].IsLinked = true;
                        this.GeneratedCells[i][j].ColorIndex = savedBoard[i][j];
                        this.GeneratedCells[i][j].LinkedObject = linkedObject;
                        linkedObject.transform.localScale = Vector3.zero;
                        iTween.ScaleTo(linkedObject, iTween.Hash("scale", new Vector3(1.05f, 1.05f, 1f), "time", Random.Range(0.3f, 0.6f), "ignoretimescale", true, "easetype", iTween.EaseType.easeOutBounce));

                    }
                }
            }

            // In Classic, prices and score come back from progress and listeners receive the
            // stored best score. Other modes keep the current fields.
            if (Singleton<GUtilityForElriLio2>.Me.CurrentGamePlayMode == GamePlayModes.Classic)
            {
                this.CurrentFiveTileCost = Singleton<GUtilityForElriLio2>.Me.PProgress.CurrentFiveTileCostClassic;
                this.CurrentSwitchTileCost = Singleton<GUtilityForElriLio2>.Me.PProgress.CurrentSwitchTileClassic;
                this.CurrentNewSetsCost = Singleton<GUtilityForElriLio2>.Me.PProgress.CurrentOptionCostClassic;
                this.CurrentUndoCost = Singleton<GUtilityForElriLio2>.Me.PProgress.CurrentUndoCostClassic;
                this.CurrentScore = Singleton<GUtilityForElriLio2>.Me.PProgress.SavedClassicScore;
                if (GUtility.OnHighscoreUpdate != null)
                    GUtility.OnHighscoreUpdate(Singleton<GUtilityForElriLio2>.Me.PProgress.BestScoreClassic);
            }


            // Pushes the score to listeners with a gain of 0. A non-zero score also triggers the
            // star effect in ScoreChanged.
            ScoreChanged(this.CurrentScore, 0);

            // Checks at once whether the options still fit. Game over can fire here only if all
            // three option slots are already filled.
            this.CheckIfMovePossible();


        }


        /// <summary>
        /// Checks the only number of options present on the board
        /// </summary>
        public void CheckIfMovePossible()
        {
            // Re-entry guard: a call that arrives while the flag is set clears the flag and
            // returns without checking.
            if (this.ismoveChecking)
            {
                ismoveChecking = false;
                return;

            }
            this.ismoveChecking = true;
            // Finds the smallest option size, starting from 3 so the result is at most 3, and
            // skips null slots. Example: options of 3, 2 and 3 cells give 2.
            int lowestOption = 3;
            for (int i = 0; i < this.GeneratedOptions.Length; i++)
            {
                if (this.GeneratedOptions[i] != null) {
                    if (lowestOption > this.GeneratedOptions[i].GetComponent<OptionScript>().NumberOfCellsIncluded) {
                        lowestOption = this.GeneratedOptions[i].GetComponent<OptionScript>().NumberOfCellsIncluded;
                    }
                }
            }


            // Game over needs the smallest option to exceed the largest free space from
            // CheckMinimumNumberOfOptionToPlace, all three option slots filled, and no dispose,
            // clear, merge or scan running. Example: a smallest option of 2 with a largest space
            // of 1 ends the game, but a space of 2 does not. Once GeneratedOptions is non-empty,
            // it must hold at least three entries.
            if (lowestOption > CheckMinimumNumberOfOptionToPlace() && !this.IsDisposing && this.GeneratedOptions.Length > 0 && this.GeneratedOptions[0] != null && this.GeneratedOptions[1] != null && this.GeneratedOptions[2] != null && !this.isClearRunning && !this.isJoiningTiles && !this.IsChecking)
            {
                Core.Audio.Play("LockBlockGameOver");
                Instance.CallGameOverNow();
            }

            this.ismoveChecking = false;
        }

        /// <summary>
        ///  Starts the tutorial.
        /// </summary>
        /// <returns>The tutorial.</returns>
        /// <param name="wait">Wait.</param>
        public IEnumerator StartTutorial(float wait)
        {
            // After the wait, raises the banner restrictions and shows the first tutorial message,
            // but only when CurrentState is still None. Any other state makes the coroutine end
            // silently.
            yield return new WaitForSeconds(wait);
            if (this.CurrentState == TutorialStates.None)
            {
                Core.Adverts.Banners.DisplayRestrictions.Raise();
                CC2Tutorial.Ins.ShowTutorialPopUp(CC2Tutorial.TutorialSteps.Msg1, 10);
            }
        }

        /// <summary>
        /// Generates the new classic board.
        /// </summary>
        /// <returns>The new board.</returns>
        /// <param name="count">Count.</param>
        IEnumerator GenerateNewBoard(int count)
        {
            // Resets prices before waiting. The score is then cleared and sent to score listeners
            // twice, 0.2 s apart.
            this.RestartParameters();

            yield return new WaitForSeconds(0.5f);

            this.CurrentScore = 0;

            if (GUtility.OnScoreUpdate != null)
            {
                GUtility.OnScoreUpdate(this.CurrentScore, 0, false);
            }


            //One hack

            yield return new WaitForSeconds(0.2f);

            if (GUtility.OnScoreUpdate != null)
            {
                GUtility.OnScoreUpdate(this.CurrentScore, 0, false);
            }

            //Second hack

            int generatedNumbersCount = 0;
            // The fill starts at a random row 0 to 2 and, in each row, at a random column 0 to 2.
            // It places a tile with a 50% chance on each free, enabled cell. The break leaves only
            // the inner loop, but every later row breaks at once, so count is an upper bound and
            // fewer tiles appear when the coin flips fall short.
            for (int i = UnityEngine.Random.Range(0, 3); i < this.GeneratedCells.Count; i++)
            {
                for (int j = UnityEngine.Random.Range(0, 3); j < this.GeneratedCells[i].Count; j++)
                {
                    if (generatedNumbersCount >= count)
                    {
                        break;
                    }
                    // Random.Range(0, 2) yields 0 or 1.
                    int random = UnityEngine.Random.Range(0, 2);
                    if (random == 1 && !this.GeneratedCells[i][j].IsLinked && !this.GeneratedCells[i][j].IsDisabled)
                    {
                        GameObject linkedObject = Instantiate(this.GamePlayCell);
                        linkedObject.transform.position = this.GeneratedCells[i][j].transform.position + new Vector3(0f, 0f, -0.5f);

                        int numbersindex;
                        // Classic draws index 0 to 3, giving the numbers 1, 2, 4 and 8. Other
                        // modes draw 1 to 3, giving 2, 4 and 8.
                        if (Singleton<GUtilityForElriLio2>.Me.CurrentGamePlayMode == GamePlayModes.Classic)
                        {
                            numbersindex = UnityEngine.Random.Range(0, 4);
                        }
                        else { numbersindex = UnityEngine.Random.Range(1, 4); }
                        linkedObject.GetComponent<SpriteRenderer>().color = this.GamePlayCellColors[numbersindex];
                        linkedObject.GetComponent<SpriteRenderer>().sortingOrder = 11;
                        linkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text = this.GamePlayNumbers[numbersindex].ToString();
                        linkedObject.transform.parent = this.BoardParent.transform;
                        linkedObject.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = this.GamePlayCellColors[numbersindex];
                        generatedNumbersCount++;

                        this.GeneratedCells[i][j].IsLinked = true;
                        this.GeneratedCells[i][j].ColorIndex = numbersindex;
                        this.GeneratedCells[i][j].LinkedObject = linkedObject;
                        linkedObject.transform.localScale = Vector3.zero;
                        Core.Audio.Play("LockBlockCreateBoard");
                        iTween.ScaleTo(linkedObject, iTween.Hash("scale", new Vector3(1.05f, 1.05f, 1f), "time", Random.Range(0.3f, 0.6f), "ignoretimescale", true, "easetype", iTween.EaseType.easeOutBounce));

                    }
                }
            }
            // Notifies the board observers and schedules the move check 1 s later, after the tiles
            // have scaled in.
            RefreshBoardObjects();
            this.Invoke("CheckIfMovePossible", 1f);
            GUtility.OnBoardCreate();

        }

        /// <summary>
        /// Closes the gameplay.
        /// </summary>
        public void CloseTheGameplay()
        {
            // Only a created game is saved, has its options destroyed and has its score reported.
            // Any power-help overlay is removed either way.
            if (this.isGameCreated)
            {

                // Saving must run before the immediate dispose, because SaveBoard reads the linked
                // tiles that the dispose destroys.
                this.SaveBoard();
                if (DestroyOptionsPresent != null)
                    DestroyOptionsPresent();

                this.DisposeAndDestroyCurrentCellsImmediately();
                var highestScore =
                    (Singleton<GUtilityForElriLio2>.Me.PProgress.BestScoreClassic);
                Singleton<GUtility>.Me.ReportZENVINIAHighScore(this.CurrentScore > highestScore
                        ? this.CurrentScore : highestScore, "Block_Lock");
            }
            this.ClearPowerHelp();
        }

        /// <summary>
        /// Disposes and destroys current cells.
        /// </summary>
        /// <returns>The and destroy current cells.</returns>
        public IEnumerator DisposeAndDestroyCurrentCells(bool IsGameEnd = false)
        {
            // Ignores a second dispose while one is running. While IsDisposing is set, both
            // game-over checks are also blocked.
            if(this.IsDisposing)
            {
                yield break;
            }
            this.IsDisposing = true;
            // With IsGameEnd false the loop never yields, so the whole dispose finishes inside the
            // StartCoroutine call. With IsGameEnd true, each cell shrinks over 0.8 s, with a
            // random stagger of up to 0.03 s between cells.
            if (this.GeneratedCells.Count > 0)
            {
                for (int i = 0; i < this.GeneratedCells.Count; i++)
                {
                    for (int j = 0; j < this.GeneratedCells[i].Count; j++)
                    {
                        if (this.GeneratedCells[i][j].LinkedObject != null)
                        {
                            if (IsGameEnd)
                            {
                                // Sorting orders rise with the column, so shrinking objects in
                                // later columns draw over earlier ones: tiles use 25+j, their text
                                // 26+j and base cells 23+j.
                                this.GeneratedCells[i][j].LinkedObject.GetComponent<SpriteRenderer>().sortingOrder = 25 + j;
                                this.GeneratedCells[i][j].LinkedObject.transform.GetChild(0).GetComponent<Renderer>().sortingOrder = 26 + j;
                                iTween.ScaleTo(this.GeneratedCells[i][j].LinkedObject, iTween.Hash("scale", Vector3.zero, "time", 0.8f));

                            }
                            else
                            {
                                Destroy(this.GeneratedCells[i][j].LinkedObject);
                            }
                        }
                        if (IsGameEnd)
                        {
                            this.GeneratedCells[i][j].GetComponent<SpriteRenderer>().sortingOrder = 23 + j;
                            iTween.ScaleTo(this.GeneratedCells[i][j].gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.8f));
                            Core.Audio.Play("LockBlockExit");
                            yield return new WaitForSeconds(Random.Range(0f, 0.03f));
                        }
                        else
                        {
                            Destroy(this.GeneratedCells[i][j].gameObject);
                        }
                    }
                }

                // Also destroys every object tagged NumberTile, not only the tiles linked to a
                // cell.
                var RemainingCells = GameObject.FindGameObjectsWithTag("NumberTile");
                if (RemainingCells != null && RemainingCells.Length > 0)
                {
                    foreach (var Cell in RemainingCells)
                    {
                        Destroy(Cell);
                    }
                }
                if(this.dragScript)
                    Destroy(dragScript);
                if (this.optionsManager != null)
                    Destroy(this.optionsManager);

                // At game end the shrinking objects still exist. The old grid list is therefore
                // handed to InvokeDestroying before the field is replaced with an empty list.
                if (IsGameEnd)
                {
                    this.StartCoroutine(this.InvokeDestroying(this.GeneratedCells));
                }
                this.GeneratedCells = new List<List<GamePlayCell>>();
            }
            // Runs even when the grid was already empty, so OnBoardDestroy fires on every call
            // that gets past the guard.
            this.isGameCreated = false;
            if (GUtility.OnBoardDestroy != null)
                GUtility.OnBoardDestroy();

            this.IsDisposing = false;
        }

        /// <summary>
        /// Disposes and destroys current cells immediately.
        /// </summary>
        public void DisposeAndDestroyCurrentCellsImmediately()
        {
            // Same teardown without animation: tiles and cells are destroyed at once, and the drag
            // and options objects go with them. CloseTheGameplay uses this path.
            if (this.IsDisposing)
            {
                return;
            }
            this.IsDisposing = true;
            if (this.GeneratedCells.Count > 0)
            {
                for (int i = 0; i < this.GeneratedCells.Count; i++)
                {
                    for (int j = 0; j < this.GeneratedCells[i].Count; j++)
                    {
                        if (this.GeneratedCells[i][j].LinkedObject != null)
                        {
                            Destroy(this.GeneratedCells[i][j].LinkedObject);
                        }
                        Destroy(this.GeneratedCells[i][j].gameObject);
                    }
                }

                var RemainingCells = GameObject.FindGameObjectsWithTag("NumberTile");
                if (RemainingCells != null && RemainingCells.Length > 0)
                {
                    foreach (var Cell in RemainingCells)
                    {
                        Destroy(Cell);
                    }
                }

                if (this.dragScript)
                    Destroy(this.dragScript);
                if (this.optionsManager != null)
                    Destroy(this.optionsManager);

                this.GeneratedCells = new List<List<GamePlayCell>>();
            }

            this.isGameCreated = false;
            if (GUtility.OnBoardDestroy != null)
                GUtility.OnBoardDestroy();

            this.IsDisposing = false;
        }

        /// <summary>
        /// Invokes the destroying.
        /// </summary>
        /// <returns>The destroying.</returns>
        /// <param name="OldCells">Old cells.</param>
        IEnumerator InvokeDestroying(List<List<GamePlayCell>> OldCells)
        {
            // Destroys the detached old cells and their tiles 0.6 s after it starts. The list it
            // receives is no longer GeneratedCells, so a grid built in the meantime is not
            // touched.
            yield return new WaitForSeconds(0.6f);
            for (int i = 0; i < OldCells.Count; i++)
            {
                for (int j = 0; j < OldCells[i].Count; j++)
                {
                    if (OldCells[i][j].LinkedObject != null)
                    {
                        Destroy(OldCells[i][j].LinkedObject);
                    }
                    Destroy(OldCells[i][j].gameObject);
                }
            }
        }

        /// <summary>
        /// Sorts the list.
        /// </summary>
        /// <returns>The list.</returns>
        /// <param name="data">Data.</param>
        private List<GamePlayCell> SortList(List<GamePlayCell> data)
        {
            // Sorts the list in place with an exchange sort, ascending by the number parsed from
            // each tile's text, and returns the same list. Example: 8, 2, 4 becomes 2, 8, 4 after
            // the first pass and 2, 4, 8 after the second. Every entry must have a linked tile.
            for (int i = 0; i <= data.Count; i++)
            {
                for (int j = i + 1; j < data.Count; j++)
                {
                    if (int.Parse(data[j].LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text) < int.Parse(data[i].LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text))
                    {

                        GamePlayCell temp = data[j];
                        data[j] = data[i];
                        data[i] = temp;
                    }
                }
            }
            return data;

        }

        /// <summary>
        /// Undos the current move.
        /// </summary>
        /// <returns>The current move.</returns>
        /// <param name="payType"> Payment Type </param>
        public IEnumerator UndoCurrentMove(PowerUpButton.PaymentType payType = PowerUpButton.PaymentType.Coins)
        {
            // Coins: the price is taken and then doubled for the next use (50, 100, 200…). If the
            // store refuses, the coroutine ends with nothing changed. Video adds to the undo video
            // counter and calls GamesCurrencyProduce with the current price, and a wild card
            // spends one of its uses.
            if (payType == PowerUpButton.PaymentType.Coins)
            {
                if (Core.Store.TryReduceCurrency(this.CurrentUndoCost))
                { this.CurrentUndoCost *= 2; }
                else { yield break; }
            }
            else if (payType == PowerUpButton.PaymentType.Video)
            {

                Singleton<GUtilityForElriLio2>.Me.PProgress.UndoForVideoClassic++;
                GamesCurrencyProduce.Produce(eGetCurrencyPlace.CoinsUndoVideoPop, this.CurrentUndoCost);
            }
            else if (payType == PowerUpButton.PaymentType.WildCard)
            {
                Singleton<GUtilityForElriLio2>.Me.PProgress.usedCardParams.intParam--;
            }

            // Stores the possibly doubled price before the board is torn down.
            this.SavePowerupCosts();

            DestroyOptionsPresent();

            // Clears the persisted board and options for the current mode. The rebuilt grid then
            // comes from the in-memory undo snapshot instead of a stored board.
            if (Singleton<GUtilityForElriLio2>.Me.CurrentGamePlayMode == GamePlayModes.Classic)
            {
                Singleton<GUtilityForElriLio2>.Me.PProgress.SavedBoardClassic = new List<List<int>>();
                Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForClassic = new List<OptionProperties>();
            }
            else
            {
                Singleton<GUtilityForElriLio2>.Me.PProgress.SavedBoardExtreme = new List<List<int>>();
                Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForExtreme = new List<OptionProperties>();

            }

            // The non-animated dispose has no yields, so the cells are already gone when this call
            // returns. The first three option objects are destroyed next.
            this.StartCoroutine(Instance.DisposeAndDestroyCurrentCells());
            for (int i = 0; i < 3; i++)
            {
                if (Instance.GeneratedOptions[i] != null)
                {
                    Destroy(Instance.GeneratedOptions[i]);
                }
            }
            yield return new WaitForSeconds(0.3f);
            Instance.BoardParent.SetActive(true);
            // IsUndoActive makes CreateClassicGamePlay replay SavedBoardForUndo and request
            // options in undo mode. Both snapshots are emptied right after, so the same undo
            // cannot be replayed.
            this.IsUndoActive = true;
            Instance.CreateNewGrid();
            this.UndoOptions = new List<OptionProperties>();
            this.SavedBoardForUndo = new List<List<int>>();
            // The flag stays set for 1 s after the rebuild, and then the buttons are told that the
            // undo state changed.
            yield return new WaitForSeconds(1f);
            this.IsUndoActive = false;
            if (PowerUpButton.OnUndoStateUpdate != null)
                PowerUpButton.OnUndoStateUpdate();
        }

        /// <summary>
        /// Clears the five tiles.
        /// </summary>
        /// <returns>The five tiles.</returns>
        /// <param name="paymentType"> Payment Type </param>
        public IEnumerator ClearFiveTiles(PowerUpButton.PaymentType paymentType = PowerUpButton.PaymentType.Coins)
        {

            // A second request while a clear is running ends at once.
            if (this.isClearRunning)
            {
                yield break;

            }



            // Same payment rules as undo: coins are taken and the price doubles, or the coroutine
            // ends if the store refuses. Video counts the use and calls GamesCurrencyProduce, and
            // a wild card spends one use.
            if (paymentType == PowerUpButton.PaymentType.Coins)
            {
                if (Core.Store.TryReduceCurrency(this.CurrentFiveTileCost))
                { this.CurrentFiveTileCost *= 2; }
                else { yield break; }
            }
            else if (paymentType == PowerUpButton.PaymentType.Video)
            {
                GamesCurrencyProduce.Produce(eGetCurrencyPlace.CoinsMinus5And10VideoPop, this.CurrentFiveTileCost);
                Singleton<GUtilityForElriLio2>.Me.PProgress.FiveTileForVideoClassic++;
            }
            else if (paymentType == PowerUpButton.PaymentType.WildCard)
            {
                Singleton<GUtilityForElriLio2>.Me.PProgress.usedCardParams.intParam--;
            }
            // A RemoveTilesImprovement wild card adds its rarity value to the base 5. For example,
            // a value of 2 removes up to 7 tiles.
            int removeTilesImprovement = 0;
            if (WildCards.WildCardsHandler.instance.usedWildCard != null && WildCards.WildCardsHandler.instance.usedWildCard.type == WildCards.eCardType.RemoveTilesImprovement)
            {
                removeTilesImprovement = WildCards.WildCardsHandler.instance.usedRarityData.intParam;
            }
            var numberOfTilesToRemove = 5 + removeTilesImprovement;

            this.isClearRunning = true;
            // The clear flag is up for the whole 0.5 s pause, so IsAction reports busy and the
            // move checks wait.
            yield return new WaitForSeconds(0.5f);
            List<GamePlayCell> ClearableTiles = new List<GamePlayCell>();
            for (int i = 0; i < this.GeneratedCells.Count; i++)
            {
                for (int j = 0; j < this.GeneratedCells[i].Count; j++)
                {
                    if (this.GeneratedCells[i][j].LinkedObject != null)
                    {
                        // Only tiles whose text has at most two characters qualify, which means
                        // the numbers up to 64. Tiles of 128 and above are never cleared.
                        if (this.GeneratedCells[i][j].LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text.Length <= 2)
                        {
                            ClearableTiles.Add(this.GeneratedCells[i][j]);
                        }
                    }

                }

            }
            // With more candidates than the limit, SortList puts the smallest numbers first and
            // those are removed. Otherwise every candidate is removed. Example: a limit of 5 with
            // candidates 1, 2, 2, 4, 8, 16 and 32 removes 1, 2, 2, 4 and 8.
            if (ClearableTiles.Count > numberOfTilesToRemove)
            {
                ClearableTiles = this.SortList(ClearableTiles);
                for (int i = 0; i < numberOfTilesToRemove; i++)
                {
                    this.RemoveTile(ClearableTiles[i]);
                }

            }
            else
            {
                for (int i = 0; i < ClearableTiles.Count; i++)
                {
                    this.RemoveTile(ClearableTiles[i]);

                }
            }
            // RemoveTile returns at once, and each tile is unlinked 0.2 s later in RemoveTileCoro.
            // The clear flag is lowered here, the board is saved, and the move check runs 1 s
            // later.
            this.isClearRunning = false;
            this.SaveBoard();
            this.Invoke("CheckIfMovePossible", 1f);
        }

        /// <summary>
        /// Removes the tile.
        /// </summary>
        /// <param name="tile">Tile.</param>
        public void RemoveTile(GamePlayCell tile)
        {
            // Starts the removal coroutine and returns without waiting for it.
            this.StartCoroutine(this.RemoveTileCoro(tile));
        }

        /// <summary>
        /// Removes the tile coroutine.
        /// </summary>
        /// <returns>The tile coro.</returns>
        /// <param name="tile">Tile.</param>
        IEnumerator RemoveTileCoro(GamePlayCell tile)
        {
            // Raises the tile above its neighbours (25 for the sprite, 26 for the text) and grows
            // it to 1.2 over 0.15 s. After 0.2 s it destroys the tile and frees the cell, so fills
            // and option placement can use it again.
            tile.LinkedObject.GetComponent<SpriteRenderer>().sortingOrder = 25;
            tile.LinkedObject.transform.GetChild(0).GetComponent<SetSortingOrder>().SortingOrder = 26;
            tile.LinkedObject.transform.GetChild(0).GetComponent<SetSortingOrder>().SetOrder();
            iTween.ScaleTo(tile.LinkedObject, new Vector3(1.2f, 1.2f, 1f), 0.15f);

            yield return new WaitForSeconds(0.2f);
            Destroy(tile.LinkedObject);
            tile.LinkedObject = null;
            tile.IsLinked = false;
            Core.Audio.Play("TileSelected");
        }

        #region Checking Board Cell Values

        /// <summary>
        /// Checks for matches.
        /// </summary>
        /// <returns><c>true</c>, if matches must be checked , <c>false</c> otherwise.</returns>
        public void CheckForMatchesNew(float checkDelay = 0, int ii = 0, int jj = 0, bool isForcedCalled = false)
        {
            // Stores the scan parameters in shared fields that CheckForMatches reads when it
            // starts: delay, start row iI and start column jJ. A forced call also wipes the match
            // lists and clears the checking, idle and joining flags, so a merge that was cut short
            // does not block the scan.
            this.CheckDelay = checkDelay;
            this.iI = ii;
            this.jJ = jj;
            this.IsSmallestCheckk = false;
            this.IsForcedCalled = isForcedCalled;
            this.PossibleMatches = new List<GridIndexNew>();
            if (this.IsForcedCalled)
            {
                this.ObjectsToCheck = new List<GameObject>();
                this.BaseObjectsChecked = new List<GamePlayCell>();
                this.IndexChecked = new List<string>();
                this.numberOfObjectsAround = 0;
                this.IsChecking = false;
                this.IsGameInIdleState = true;
                this.IsJoiningTiles = false;
            }
            // The scan is stopped and started by name, because StopCoroutine with a string only
            // stops coroutines that were started with that string. Any pending scan is cancelled
            // and restarted with the new parameters.
            this.StopCoroutine("CheckForMatches");
            this.StartCoroutine("CheckForMatches");

        }
        /// <summary>
        /// Smallest-check variant. The scan first runs in record-only mode and stores every
        /// mergeable cell in PossibleMatches. After 0.2 s, the candidates that appear in Indexes
        /// are sorted ascending by value, and a merging scan restarts from the smallest one. If
        /// none match, nothing merges.
        /// </summary>
        public IEnumerator CheckForMatchesNew(bool IsSmallestCheck, List<GridIndex> Indexes, float checkDelay = 0, bool isForcedCalled = false)
        {
            this.CheckDelay = checkDelay;
            this.iI = 0;
            this.jJ = 0;
            this.IsSmallestCheckk = IsSmallestCheck;
            this.IsForcedCalled = isForcedCalled;
            this.PossibleMatches = new List<GridIndexNew>();
            if (this.IsForcedCalled)
            {
                this.ObjectsToCheck = new List<GameObject>();
                this.BaseObjectsChecked = new List<GamePlayCell>();
                this.IndexChecked = new List<string>();
                this.numberOfObjectsAround = 0;
                this.IsChecking = false;
                this.IsGameInIdleState = true;
                this.IsJoiningTiles = false;
            }
            this.StopCoroutine("CheckForMatches");
            this.StartCoroutine("CheckForMatches");
            if (this.IsSmallestCheckk)
            {
                yield return new WaitForSeconds(0.2f);
                this.IsSmallestCheckk = false;
                List<GridIndexNew> PossibleMatchesImp = new List<GridIndexNew>();
                // Keeps only the candidates whose row and column both appear in Indexes. A cell
                // listed twice in Indexes is kept twice.
                if (this.PossibleMatches.Count > 0)
                {
                    for (int i = 0; i < this.PossibleMatches.Count; i++)
                    {
                        for (int j = 0; j < Indexes.Count; j++)
                        {
                            if (this.PossibleMatches[i].Row == Indexes[j].Row)
                            {
                                if (this.PossibleMatches[i].Column == Indexes[j].Column)
                                {
                                    PossibleMatchesImp.Add(this.PossibleMatches[i]);
                                }
                            }
                        }
                    }
                }

                if (PossibleMatchesImp.Count <= 0)
                {
                    yield break;
                }
                // Sorts the candidates ascending by value with an exchange sort. Example: values
                // 8, 2 and 4 leave the 2 first.
                for (int i = 0; i < PossibleMatchesImp.Count; i++)
                {
                    for (int j = i + 1; j < PossibleMatchesImp.Count; j++)
                    {
                        if (PossibleMatchesImp[i].value > PossibleMatchesImp[j].value)
                        {
                            if (PossibleMatchesImp[i].value != PossibleMatchesImp[j].value)
                            {
                                GridIndexNew temp = PossibleMatchesImp[i];
                                PossibleMatchesImp[i] = PossibleMatchesImp[j];
                                PossibleMatchesImp[j] = temp;
                            }

                        }

                    }

                }
                // The restart scans from this row and column onward. IsSmallestCheckk is already
                // false, so this pass merges instead of recording.
                this.iI = PossibleMatchesImp[0].Row;
                this.jJ = PossibleMatchesImp[0].Column;
                this.StartCoroutine("CheckForMatches");
            }


        }
        /// <summary>
        /// Checks the cells one by one
        /// </summary>
        /// <returns>The for matches.</returns>
        public IEnumerator CheckForMatches()
        {
            // Waits CheckDelay, then refuses to run while a merge is in progress or another scan
            // loop is mid-way.
            yield return new WaitForSeconds(CheckDelay);

            if (this.IsChecking || this.IsLoopRunning)
            {
                yield break;
            }
            this.IsGameInIdleState = false;
            bool IsGotInside = false;
            this.IsLoopRunning = true;
            // Scans rows from iI and, in every row, columns from jJ, so the default 0, 0 covers
            // the whole grid. Only linked, enabled cells become base cells.
            for (int i = this.iI; i < this.GeneratedCells.Count; i++)
            {
                for (int j = this.jJ; j < this.GeneratedCells[i].Count; j++)
                {

                    if (this.GeneratedCells[i][j].LinkedObject != null && !this.GeneratedCells[i][j].IsDisabled)
                    {
                        //Reset variables for checking
                        this.ObjectsToCheck = new List<GameObject>();
                        // Each base cell starts with empty shared match lists. IndexChecked holds
                        // the row and column digits joined as a string, e.g. "23", which stays
                        // unique because both indexes are below 10.
                        this.BaseObjectsChecked = new List<GamePlayCell>();
                        this.IndexChecked = new List<string>();
                        this.numberOfObjectsAround = 0;



                        //Number to Check around current cell
                        this.numberToCheck = int.Parse(this.GeneratedCells[i][j].LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text);


                        #region check Around cell

                        // The four straight neighbours, one row up, one column left, one row down
                        // and one column right, are always tested. Each equal neighbour is added,
                        // and then CheckForChains flood-fills outward from it with the same
                        // number.
                        if (i - 1 >= 0 && this.GeneratedCells[i - 1][j].LinkedObject != null && this.GeneratedCells[i - 1][j].LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text == this.numberToCheck.ToString())
                        {
                            this.numberOfObjectsAround++;
                            this.ObjectsToCheck.Add(this.GeneratedCells[i - 1][j].LinkedObject);
                            this.BaseObjectsChecked.Add(this.GeneratedCells[i - 1][j]);
                            this.IndexChecked.Add((i - 1).ToString() + j.ToString());
                            this.CheckForChains(i - 1, j);
                        }
                        if (j - 1 >= 0 && this.GeneratedCells[i][j - 1].LinkedObject != null && this.GeneratedCells[i][j - 1].LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text == this.numberToCheck.ToString())
                        {
                            this.numberOfObjectsAround++;
                            this.ObjectsToCheck.Add(this.GeneratedCells[i][j - 1].LinkedObject);
                            this.BaseObjectsChecked.Add(this.GeneratedCells[i][j - 1]);
                            this.IndexChecked.Add(i.ToString() + (j - 1).ToString());
                            this.CheckForChains(i, j - 1);
                        }
                        if (i + 1 < this.GeneratedCells.Count && this.GeneratedCells[i + 1][j].LinkedObject != null && this.GeneratedCells[i + 1][j].LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text == this.numberToCheck.ToString())
                        {
                            this.numberOfObjectsAround++;
                            this.ObjectsToCheck.Add(this.GeneratedCells[i + 1][j].LinkedObject);
                            this.BaseObjectsChecked.Add(this.GeneratedCells[i + 1][j]);
                            this.IndexChecked.Add((i + 1).ToString() + j.ToString());
                            this.CheckForChains(i + 1, j);
                        }
                        if (j + 1 < this.GeneratedCells[i].Count && this.GeneratedCells[i][j + 1].LinkedObject != null && this.GeneratedCells[i][j + 1].LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text == this.numberToCheck.ToString())
                        {
                            this.numberOfObjectsAround++;
                            this.ObjectsToCheck.Add(this.GeneratedCells[i][j + 1].LinkedObject);
                            this.BaseObjectsChecked.Add(this.GeneratedCells[i][j + 1]);
                            this.IndexChecked.Add(i.ToString() + (j + 1).ToString());
                            this.CheckForChains(i, j + 1);
                        }
                        // The parity test reduces to column parity: i and i+j share a parity
                        // exactly when j is even. Even columns therefore also reach (i+1, j-1) and
                        // (i+1, j+1), while odd columns reach (i-1, j-1) and (i-1, j+1). This
                        // matches the lifted odd columns placed in CreateClassicGamePlay.
                        if (i + 1 < this.GeneratedCells.Count && j - 1 > 0)
                        {
                            if ((i % 2 == 0 && (i + j) % 2 == 0)      // if gets to an even row the only avaialble would be (i % 2 == 0) && (i+j)%2 == 0
                                    || (i % 2 != 0 && (i + j) % 2 != 0))// row is odd at that time (i % 2 != 0) && (i+j)%2 != 0
                            {

                                if (this.GeneratedCells[i + 1][j - 1].LinkedObject != null && this.GeneratedCells[i + 1][j - 1].LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text == this.numberToCheck.ToString())
                                {
                                    this.numberOfObjectsAround++;
                                    this.ObjectsToCheck.Add(this.GeneratedCells[i + 1][j - 1].LinkedObject);
                                    this.BaseObjectsChecked.Add(this.GeneratedCells[i + 1][j - 1]);
                                    this.IndexChecked.Add((i + 1).ToString() + (j - 1).ToString());
                                    this.CheckForChains(i + 1, j - 1);
                                }
                            }
                        }
                        // Odd-column diagonal: (i-1, j+1) is adjacent because odd columns sit half
                        // a row higher. Example: (2,1) reaches (1,2), about 0.78 higher and 1.35
                        // to the right.
                        if (i - 1 >= 0 && j + 1 < this.GeneratedCells[i].Count)
                        {
                            if ((i % 2 == 0 && (i + j) % 2 != 0)
                                    || (i % 2 != 0 && (i + j) % 2 == 0))
                            {

                                if (this.GeneratedCells[i - 1][j + 1].LinkedObject != null && this.GeneratedCells[i - 1][j + 1].LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text == this.numberToCheck.ToString())
                                {
                                    this.numberOfObjectsAround++;
                                    this.ObjectsToCheck.Add(this.GeneratedCells[i - 1][j + 1].LinkedObject);
                                    this.BaseObjectsChecked.Add(this.GeneratedCells[i - 1][j + 1]);
                                    this.IndexChecked.Add((i - 1).ToString() + (j + 1).ToString());
                                    this.CheckForChains(i - 1, j + 1);
                                }
                            }
                        }
                        if (i - 1 >= 0 && j - 1 >= 0)
                        {
                            if ((i % 2 == 0 && (i + j) % 2 != 0)
                                    || (i % 2 != 0 && (i + j) % 2 == 0))
                            {
                                if (this.GeneratedCells[i - 1][j - 1].LinkedObject != null && this.GeneratedCells[i - 1][j - 1].LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text == this.numberToCheck.ToString())
                                {
                                    this.numberOfObjectsAround++;
                                    this.ObjectsToCheck.Add(this.GeneratedCells[i - 1][j - 1].LinkedObject);
                                    this.BaseObjectsChecked.Add(this.GeneratedCells[i - 1][j - 1]);
                                    this.IndexChecked.Add((i - 1).ToString() + (j - 1).ToString());
                                    this.CheckForChains(i - 1, j - 1);
                                }
                            }
                        }
                        if (i + 1 < this.GeneratedCells.Count && j + 1 < this.GeneratedCells[i].Count)
                        {
                            if ((i % 2 == 0 && (i + j) % 2 == 0)
                                    || (i % 2 != 0 && (i + j) % 2 != 0))
                            {
                                if (this.GeneratedCells[i + 1][j + 1].LinkedObject != null && this.GeneratedCells[i + 1][j + 1].LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text == this.numberToCheck.ToString())
                                {
                                    this.numberOfObjectsAround++;
                                    this.ObjectsToCheck.Add(this.GeneratedCells[i + 1][j + 1].LinkedObject);
                                    this.BaseObjectsChecked.Add(this.GeneratedCells[i + 1][j + 1]);
                                    this.IndexChecked.Add((i + 1).ToString() + (j + 1).ToString());
                                    this.CheckForChains(i + 1, j + 1);
                                }
                            }
                        }

                        // The flood fill can walk back to the base cell, because the base's own
                        // index is never put in IndexChecked. Its tile is therefore removed from
                        // the list here.
                        if (this.ObjectsToCheck.Contains(this.GeneratedCells[i][j].LinkedObject))
                            this.ObjectsToCheck.Remove(this.GeneratedCells[i][j].LinkedObject);

                        //Remove duplicates
                        this.ObjectsToCheck = this.RemoveDuplicates(this.ObjectsToCheck);
                        // Duplicates are dropped from both lists before the group is counted.
                        this.BaseObjectsChecked = this.RemoveDuplicates(this.BaseObjectsChecked);


                        //Check all included cells and & start operations
                        if (this.ObjectsToCheck.Count >= this.NumberOfCellsToMatch - 1 && !this.IsChecking)
                        {
                            // A group qualifies when the other equal tiles number at least
                            // NumberOfCellsToMatch - 1. With the default of 3, that is the base
                            // plus two. CheckForMatchesInternal sets IsChecking before its first
                            // yield, so later base cells in this pass cannot start a second merge.
                            IsGotInside = true;
                            if (!this.IsSmallestCheckk)
                                this.StartCoroutine(this.CheckForMatchesInternal(this.ObjectsToCheck, int.Parse(this.GeneratedCells[i][j].LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text), this.GeneratedCells[i][j].gameObject, this.GeneratedCells[i][j].GetComponent<GamePlayCell>().LinkedObject));
                            else
                            {
                                // Record-only mode stores the base cell and its number instead of
                                // merging. It also clears IsGotInside, so the pass still ends the
                                // way a no-merge pass does.
                                GridIndexNew tempIti;
                                tempIti = new GridIndexNew();
                                tempIti.Row = i;
                                tempIti.Column = j;
                                tempIti.value = this.numberToCheck;
                                this.PossibleMatches.Add(tempIti);

                                IsGotInside = false;
                            }
                        }


                        #endregion check Around cell
                    }
                }
            }
            // When no merge started, the pass clears IsChecking, runs the move and full-board
            // checks, and marks the game idle. A forced pass that found nothing runs once more as
            // an unforced scan of the whole grid, which covers groups outside the rows and columns
            // the forced pass started from.
            this.IsLoopRunning = false;
            if (!IsGotInside)
            {
                this.IsChecking = false;
                this.CheckIfMovePossible();
                this.CheckIfBoardIsFull();
                this.IsGameInIdleState = true;
                if (this.IsForcedCalled && !this.IsSmallestCheckk)
                {
                    this.IsForcedCalled = false;
                    this.CheckForMatchesNew();
                }
            }

        }

        /// <summary>
        /// Removes the duplicates.
        /// </summary>
        /// <returns>The duplicates.</returns>
        /// <param name="objects">Objects.</param>
        List<GameObject> RemoveDuplicates(List<GameObject> objects)
        {
            // Keeps the first occurrence of each object, in the original order.
            List<GameObject> newObject = new List<GameObject>();
            for (int i = 0; i < objects.Count; i++)
            {
                if (!newObject.Contains(objects[i]))
                {
                    newObject.Add(objects[i]);
                }
            }
            return newObject;
        }

        /// <summary>
        /// Removes the duplicates.
        /// </summary>
        /// <returns>The duplicates.</returns>
        /// <param name="objects">Objects.</param>
        List<GamePlayCell> RemoveDuplicates(List<GamePlayCell> objects)
        {
            // Same first-occurrence filter for base cells, so each cell is unlinked only once.
            List<GamePlayCell> newObject = new List<GamePlayCell>();
            for (int i = 0; i < objects.Count; i++)
            {
                if (!newObject.Contains(objects[i]))
                {
                    newObject.Add(objects[i]);
                }
            }
            return newObject;
        }

        /// <summary>
        /// Checks for chains.
        /// </summary>
        /// <returns>The for chains.</returns>
        /// <param name="i">The index.</param>
        /// <param name="j">J.</param>
        private void CheckForChains(int i, int j)
        {
            // Recursive flood fill from (i, j) over neighbours that show numberToCheck, using the
            // same eight-direction rules as CheckForMatches. IndexChecked stops any cell from
            // being visited twice, so the recursion depth is bounded by the number of equal tiles,
            // at most 34.
            if (i - 1 >= 0 && this.GeneratedCells[i - 1][j].LinkedObject != null && this.GeneratedCells[i - 1][j].LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text == this.numberToCheck.ToString())
            {
                if (!this.IndexChecked.Contains((i - 1).ToString() + j.ToString()))
                {
                    this.numberOfObjectsAround++;
                    this.ObjectsToCheck.Add(this.GeneratedCells[i - 1][j].LinkedObject);
                    this.BaseObjectsChecked.Add(this.GeneratedCells[i - 1][j]);
                    this.IndexChecked.Add((i - 1).ToString() + j.ToString());
                    this.CheckForChains(i - 1, j);
                }
            }
            if (j - 1 >= 0 && this.GeneratedCells[i][j - 1].LinkedObject != null && this.GeneratedCells[i][j - 1].LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text == this.numberToCheck.ToString())
            {
                if (!this.IndexChecked.Contains(i.ToString() + (j - 1).ToString()))
                {
                    this.numberOfObjectsAround++;
                    this.ObjectsToCheck.Add(this.GeneratedCells[i][j - 1].LinkedObject);
                    this.BaseObjectsChecked.Add(this.GeneratedCells[i][j - 1]);
                    this.IndexChecked.Add(i.ToString() + (j - 1).ToString());
                    this.CheckForChains(i, j - 1);
                }
            }
            if (i + 1 < this.GeneratedCells.Count && this.GeneratedCells[i + 1][j].LinkedObject != null && this.GeneratedCells[i + 1][j].LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text == this.numberToCheck.ToString())
            {
                if (!this.IndexChecked.Contains((i + 1).ToString() + j.ToString()))
                {
                    this.numberOfObjectsAround++;
                    this.ObjectsToCheck.Add(this.GeneratedCells[i + 1][j].LinkedObject);
                    this.BaseObjectsChecked.Add(this.GeneratedCells[i + 1][j]);
                    this.IndexChecked.Add((i + 1).ToString() + j.ToString());
                    this.CheckForChains(i + 1, j);
                }
            }
            if (j + 1 < this.GeneratedCells[i].Count && this.GeneratedCells[i][j + 1].LinkedObject != null && this.GeneratedCells[i][j + 1].LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text == this.numberToCheck.ToString())
            {
                if (!this.IndexChecked.Contains(i.ToString() + (j + 1).ToString()))
                {
                    this.numberOfObjectsAround++;
                    this.ObjectsToCheck.Add(this.GeneratedCells[i][j + 1].LinkedObject);
                    this.BaseObjectsChecked.Add(this.GeneratedCells[i][j + 1]);
                    this.IndexChecked.Add(i.ToString() + (j + 1).ToString());
                    this.CheckForChains(i, j + 1);
                }
            }
            // Even-column diagonals, as in CheckForMatches: this parity test is true exactly when
            // j is even.
            if (i + 1 < this.GeneratedCells.Count && j - 1 > 0)
            {
                if ((i % 2 == 0 && (i + j) % 2 == 0)      // if gets to an even row the only avaialble would be (i % 2 == 0) && (i+j)%2 == 0
                        || (i % 2 != 0 && (i + j) % 2 != 0))// row is odd at that time (i % 2 != 0) && (i+j)%2 != 0
                {

                    if (this.GeneratedCells[i + 1][j - 1].LinkedObject != null && this.GeneratedCells[i + 1][j - 1].LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text == this.numberToCheck.ToString())
                    {
                        if (!this.IndexChecked.Contains((i + 1).ToString() + (j - 1).ToString()))
                        {
                            this.numberOfObjectsAround++;
                            this.ObjectsToCheck.Add(this.GeneratedCells[i + 1][j - 1].LinkedObject);
                            this.BaseObjectsChecked.Add(this.GeneratedCells[i + 1][j - 1]);
                            this.IndexChecked.Add((i + 1).ToString() + (j - 1).ToString());
                            this.CheckForChains(i + 1, j - 1);

                        }
                    }
                }
            }
            if (i - 1 >= 0 && j + 1 < this.GeneratedCells[i].Count)
            {
                if ((i % 2 == 0 && (i + j) % 2 != 0)
                        || (i % 2 != 0 && (i + j) % 2 == 0))
                {

                    if (this.GeneratedCells[i - 1][j + 1].LinkedObject != null && this.GeneratedCells[i - 1][j + 1].LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text == this.numberToCheck.ToString())
                    {
                        if (!this.IndexChecked.Contains((i - 1).ToString() + (j + 1).ToString()))
                        {
                            this.numberOfObjectsAround++;
                            this.ObjectsToCheck.Add(this.GeneratedCells[i - 1][j + 1].LinkedObject);
                            this.BaseObjectsChecked.Add(this.GeneratedCells[i - 1][j + 1]);
                            this.IndexChecked.Add((i - 1).ToString() + (j + 1).ToString());
                            this.CheckForChains(i - 1, j + 1);
                        }
                    }
                }
            }
            // Odd-column diagonal up and to the left. Example: (3,1) reaches (2,0).
            if (i - 1 >= 0 && j - 1 >= 0)
            {
                if ((i % 2 == 0 && (i + j) % 2 != 0)
                        || (i % 2 != 0 && (i + j) % 2 == 0))
                {
                    if (this.GeneratedCells[i - 1][j - 1].LinkedObject != null && this.GeneratedCells[i - 1][j - 1].LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text == this.numberToCheck.ToString())
                    {
                        if (!this.IndexChecked.Contains((i - 1).ToString() + (j - 1).ToString()))
                        {
                            this.numberOfObjectsAround++;
                            this.ObjectsToCheck.Add(this.GeneratedCells[i - 1][j - 1].LinkedObject);
                            this.BaseObjectsChecked.Add(this.GeneratedCells[i - 1][j - 1]);
                            this.IndexChecked.Add((i - 1).ToString() + (j - 1).ToString());

                            this.CheckForChains(i - 1, j - 1);
                        }
                    }
                }
            }
            if (i + 1 < this.GeneratedCells.Count && j + 1 < this.GeneratedCells[i].Count)
            {
                if ((i % 2 == 0 && (i + j) % 2 == 0)
                        || (i % 2 != 0 && (i + j) % 2 != 0))
                {
                    if (this.GeneratedCells[i + 1][j + 1].LinkedObject != null && this.GeneratedCells[i + 1][j + 1].LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text == this.numberToCheck.ToString())
                    {
                        if (!this.IndexChecked.Contains((i + 1).ToString() + (j + 1).ToString()))
                        {
                            this.numberOfObjectsAround++;
                            this.ObjectsToCheck.Add(this.GeneratedCells[i + 1][j + 1].LinkedObject);
                            this.BaseObjectsChecked.Add(this.GeneratedCells[i + 1][j + 1]);
                            this.IndexChecked.Add((i + 1).ToString() + (j + 1).ToString());
                            this.CheckForChains(i + 1, j + 1);
                        }
                    }
                }
            }
        }

        #endregion Checking Board Cell Values

        void ScoreEffect(Vector3 destPos, Vector3 startPos, int value, Color c)
        {
            // Spawns a floating text from GetMoveObj at the start point, converted to UI camera
            // space, and tints it. The text is tweened to destPos in 0.5 s and released after the
            // same time.
            GameObject tempobj = this.GetMoveObj(startPos);
            startPos.z -= 1;
            destPos.z -= 0.5f;
            TextMesh textMesh = tempobj.GetComponentInChildren<TextMesh>();
            textMesh.characterSize = 0.05f;
            textMesh.text = value.ToString();
            textMesh.color = c;

            float scoreAnimationTIme = 0.5f;

            bTween.instance.MoveTo(tempobj.transform, destPos, scoreAnimationTIme);

            PrefabsFactory.Destroy(tempobj, scoreAnimationTIme);
        }

        public Vector3 GetCornerPosition()
        {
            // The score transform's world position is the target for flying score text and for the
            // big-tile number.
            return this.ScoreTransform.position;
        }


        /// <summary>
        /// Checks for matches internal.
        /// </summary>
        /// <param name="IncludedCells">Included cells.</param>
        /// <param name="numberToCheck">Number to check.</param>
        /// <param name="BaseCell">Base cell.</param>
        /// <param name="BaseCellLinkedObject">Base cell linked object.</param>
        IEnumerator CheckForMatchesInternal(List<GameObject> IncludedCells, int numberToCheck, GameObject BaseCell, GameObject BaseCellLinkedObject)
        {
            // Runs only for a non-empty group. Both busy flags are set before any yield, and every
            // matched cell is unlinked, so the board data treats those cells as empty while their
            // tiles animate.
            if (IncludedCells.Count > 0)
            {
                this.IsJoiningTiles = true;
                this.IsChecking = true;
                GameObject linkedObj = BaseCell.GetComponent<GamePlayCell>().LinkedObject;
                this.RemoveLinkedObjects(ref this.BaseObjectsChecked);

                yield return new WaitForSeconds(0.15f);

                // Each absorbed tile doubles the number once, so a base 2 with two absorbed 2s
                // goes 2, 4, 8, and a third would reach 16. The colour index is the position of
                // the new number in GamePlayNumbers, and a number missing from the table keeps the
                // previous index.
                int newnumber = numberToCheck;
                int colorIndexCheck = 0;
                for (int i = 0; i < IncludedCells.Count; i++)
                {
                    // Re-parents the text's grandchild renderer onto the tile and puts the
                    // absorbed tile three orders above the base, so it draws on top while it
                    // slides into the base cell.
                    IncludedCells[i].transform.GetChild(0).GetChild(0).GetComponent<Renderer>().sortingOrder = IncludedCells[i].GetComponent<Renderer>().sortingOrder - 1;
                    IncludedCells[i].transform.GetChild(0).GetChild(0).parent = IncludedCells[i].transform;
                    IncludedCells[i].GetComponent<SpriteRenderer>().sortingOrder = linkedObj.GetComponent<SpriteRenderer>().sortingOrder + 3;
                    IncludedCells[i].transform.GetChild(0).GetComponent<SetSortingOrder>().SortingOrder = linkedObj.GetComponent<SpriteRenderer>().sortingOrder + 4;
                    IncludedCells[i].transform.GetChild(0).GetComponent<SetSortingOrder>().SetOrder();
                    Core.Audio.Play("MergeTiles");
                    iTween.ScaleTo(IncludedCells[i], new Vector3(1.15f, 1.15f, 1f), 0.05f);
                    yield return new WaitForSeconds(0.05f);
                    iTween.MoveTo(IncludedCells[i], BaseCell.transform.position + new Vector3(0f, 0f, -1.5f), 0.1f);
                    iTween.ScaleTo(IncludedCells[i], new Vector3(1.05f, 1.05f, 1f), 0.1f);
                    yield return new WaitForSeconds(0.12f);
                    // The doubling happens after the slide, so the base tile shows the new number
                    // only once the absorbed tile has arrived.
                    newnumber *= 2;
                    for (int k = 0; k < this.GamePlayNumbers.Length; k++)
                    {
                        if (newnumber == this.GamePlayNumbers[k])
                        {
                            colorIndexCheck = k;
                            break;
                        }
                    }
                    // After each step the base tile takes the new number and colour. Its text
                    // starts transparent and fades back in while the absorbed tile fades out and
                    // is destroyed.
                    linkedObj.GetComponent<SpriteRenderer>().sprite = IncludedCells[i].GetComponent<SpriteRenderer>().sprite;
                    linkedObj.GetComponent<SpriteRenderer>().color = this.GamePlayCellColors[colorIndexCheck];
                    linkedObj.transform.GetChild(0).GetComponent<exSpriteFont>().text = newnumber.ToString();
                    linkedObj.transform.GetChild(0).GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0f);
                    linkedObj.transform.GetChild(0).GetComponent<RefreshText>().Refresh();
                    iTween.ColorTo(IncludedCells[i], iTween.Hash("a", 0f, "includechildren", false, "time", 0.05f));
                    yield return new WaitForSeconds(0.06f);
                    iTween.ColorTo(linkedObj, iTween.Hash("a", 1f, "includechildren", false, "time", 0.05f));
                    yield return new WaitForSeconds(0.025f);
                    Destroy(IncludedCells[i]);

                }

                // A ScoreGain wild card raises the gain by its rarity value as a percent. For
                // example, a value of 20 turns 8 into (int)9.6, which is 9.
                var scoreMult = 1f;
                if (WildCards.WildCardsHandler.instance.usedWildCard != null && WildCards.WildCardsHandler.instance.usedWildCard.type == WildCards.eCardType.ScoreGain)
                {
                    scoreMult = 1 + WildCards.WildCardsHandler.instance.usedRarityData.intParam * 0.01f;//%
                }
                int scoreGain = (int)(newnumber * scoreMult);

                this.CurrentScore += scoreGain;
                ScoreChanged(this.CurrentScore, scoreGain);
                // Tiles of 16 or more get the growing-number effect. Groups of more than two
                // absorbed tiles show combo text for 1 + count - NumberOfCellsToMatch, e.g. 1 for
                // three absorbed tiles with the default of 3.
                if (newnumber >= 16)
                {
                    CustomParticlesHandler.instance.CreateGrowingParticleCC2((newnumber).ToString(), BaseCell.transform.position, GamePlayCellColors[colorIndexCheck]);
                }
                if (IncludedCells.Count > 2)
                {
                    CustomParticlesHandler.instance.CreateFloatingTextCC2(CustomParticlesHandler.GetComboText(1 + IncludedCells.Count - NumberOfCellsToMatch),
                        BaseCell.transform.position, GamePlayCellColors[colorIndexCheck]);
                }
                this.ScoreEffect(this.GetCornerPosition(), BaseCell.transform.position, newnumber, GamePlayCellColors[colorIndexCheck]);

                yield return new WaitForSeconds(0.1f);

                // If a forced CheckForMatchesNew cleared IsJoiningTiles during the animation, the
                // new tile is not built.
                if (this.IsJoiningTiles)
                {
                    this.StartCoroutine(this.SetNewFormedCell(BaseCell, BaseCellLinkedObject, newnumber));
                }
            }


        }

        /// <summary>
        /// Gets the move object.
        /// </summary>
        /// <returns>The move object.</returns>
        /// <param name="pos">Position.</param>
        public GameObject GetMoveObj(Vector3 pos)
        {
            // Takes a copy of the animated text prefab and converts the gameplay-world point into
            // the UI camera's space. Clearing the trail keeps the copy from drawing a streak from
            // wherever it was before.
            GameObject temp = PrefabsFactory.Instantiate(AnimTextMesh, 1);
            temp.transform.localScale = new Vector3(1f, 1f, 1f);
            temp.SetActive(true);
            temp.transform.position = Singleton<GUtility>.Me.ConvertVector3BetweenCameras(pos, this.GamePlayCamera, this.uiCam);
            pos.z -= 0.25f;
            temp.GetComponentInChildren<TrailRenderer>().Clear();
            return temp;
        }


        /// <summary>
        /// Animates the current score.
        /// </summary>
        /// <param name="val">Value.</param>
        void AnimateCurrentScore(float val)
        {

        }

        /// <summary>
        /// Animates the best score.
        /// </summary>
        /// <param name="val">Value.</param>
        void AnimateBestScore(float val)
        { }

        /// <summary>
        /// Unlinks the objects and Base Cells.
        /// </summary>
        /// <param name="BaseCellsToUnLink">Base cells to un link.</param>
        void RemoveLinkedObjects(ref List<GamePlayCell> BaseCellsToUnLink)
        {
            // Only the link fields are cleared. The tile objects stay alive so that
            // CheckForMatchesInternal can animate and destroy them.
            foreach (GamePlayCell cell in BaseCellsToUnLink)
            {
                cell.IsLinked = false;
                cell.LinkedObject = null;
            }
        }

        /// <summary>
        /// Sets the new formed cell.
        /// </summary>
        /// <returns>The new formed cell.</returns>
        /// <param name="cell">Cell.</param>
        /// <param name="linkedObj">Linked object.</param>
        /// <param name="numberToSet">Number to set.</param>
        IEnumerator SetNewFormedCell(GameObject cell, GameObject linkedObj, int numberToSet)
        {
            //Get Index of values
            int colorIndexCheck = -1;
            // Finds the new number's index in GamePlayNumbers, or leaves -1 if it is absent.
            for (int i = 0; i < this.GamePlayNumbers.Length; i++)
            {
                if (numberToSet == this.GamePlayNumbers[i])
                {
                    colorIndexCheck = i;
                    break;
                }
            }
            //Decide max number available for option after convertion
            if (colorIndexCheck > this.maxNumberOfOption - 1 && numberToSet < 256)
            {
                this.maxNumberOfOption = colorIndexCheck + 1;
            }
            if (Singleton<GUtilityForElriLio2>.Me.CurrentGamePlayMode == GamePlayModes.Classic)
                this.maxNumberOfOption = Mathf.Clamp(this.maxNumberOfOption, 0, 7);


            // The base's old tile is destroyed. A fresh tile is built at the cell's position and
            // scale, then relinked and coloured, and a number missing from the table uses colour
            // index 8.
            if (linkedObj != null)
            {
                Destroy(linkedObj);
            }
            // A cell destroyed during the animation ends the coroutine here, with no rescan.
            if (cell == null)
            {
                yield break;
            }
            GameObject linkedObject = Instantiate(this.GamePlayCell);
            linkedObject.transform.position = cell.transform.position + new Vector3(0f, 0f, -0.5f);
            linkedObject.transform.localScale = cell.transform.localScale;
            linkedObject.GetComponent<SpriteRenderer>().sortingOrder = 11;
            cell.GetComponent<GamePlayCell>().LinkedObject = linkedObject;
            linkedObject.transform.parent = this.BoardParent.transform;
            cell.GetComponent<GamePlayCell>().IsLinked = true;

            if (colorIndexCheck == -1)
            {
                cell.GetComponent<GamePlayCell>().LinkedObject.GetComponent<SpriteRenderer>().color = this.GamePlayCellColors[8];
                cell.GetComponent<GamePlayCell>().ColorIndex = 8;
            }
            else
            {
                cell.GetComponent<GamePlayCell>().LinkedObject.GetComponent<SpriteRenderer>().color = this.GamePlayCellColors[colorIndexCheck];
                cell.GetComponent<GamePlayCell>().ColorIndex = colorIndexCheck;
            }
            cell.GetComponent<GamePlayCell>().LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>().text = numberToSet.ToString();
            // Notifies board observers as soon as the new tile exists, before any bonus animation.
            RefreshBoardObjects();

            // In Classic, tiles of 256 and above cash in. After 0.3 s the tile is lifted over the
            // others, its text counts up from 0 and flies to the score, dust and a camera shake
            // play, and the tile is destroyed so the cell becomes empty.
            if (numberToSet >= 256 && Singleton<GUtilityForElriLio2>.Me.CurrentGamePlayMode == GamePlayModes.Classic)
            {
                yield return new WaitForSeconds(0.3f);
                cell.GetComponent<GamePlayCell>().LinkedObject.GetComponent<SpriteRenderer>().sortingOrder = 22;
                cell.GetComponent<GamePlayCell>().LinkedObject.transform.GetChild(0).GetComponent<Renderer>().sortingOrder = 23;
                this.tempTextHighScoreCell = cell.GetComponent<GamePlayCell>().LinkedObject.transform.GetChild(0).GetComponent<exSpriteFont>();
                var scoreMult = 1f;
                if (WildCards.WildCardsHandler.instance.usedWildCard != null && WildCards.WildCardsHandler.instance.usedWildCard.type == WildCards.eCardType.ScoreGain)
                {

                    Log.Info("GamePlayScriptElriLio2:CheckForMatchesInternal CardType " + WildCards.WildCardsHandler.instance.usedWildCard.type + " ,cardRarity " + WildCards.WildCardsHandler.instance.usedRarityData.intParam + " WildCards", this);
                    scoreMult = 1 + WildCards.WildCardsHandler.instance.usedRarityData.intParam * 0.01f;//%
                }


                int scoreadded = 0;
                float gainedScore = 0;
                // Bonus per tile: 256 adds 744 while the text counts to 1000, 512 adds 1988
                // (counting to 2500), 1024 adds 3976 (counting to 5000), and larger numbers add
                // and show five times the number. Each added value is then scaled by the ScoreGain
                // multiplier.
                if (numberToSet == 256)
                {
                    gainedScore = 744;
                    scoreadded = 1000;

                }
                else if (numberToSet == 512)
                {
                    gainedScore = 1988;
                    scoreadded = 2500;

                }
                else if (numberToSet == 1024)
                {
                    gainedScore = 3976;
                    scoreadded = 5000;

                }
                else if (numberToSet > 1024)
                {
                    gainedScore = numberToSet * 5;
                    scoreadded = numberToSet * 5;
                }
                int scoreGain = (int)(gainedScore * scoreMult);
                if (gainedScore > 0)
                {
                    this.CurrentScore += scoreGain;
                }

                ScoreChanged(this.CurrentScore, scoreGain);

                iTween.ScaleTo(cell.GetComponent<GamePlayCell>().LinkedObject, new Vector3(1.2f, 1.2f, 1f), 0.4f);
                // The count-up calls AnimateBigScoreCellNumber on this object by name on each
                // update, writing into tempTextHighScoreCell.
                iTween.ValueTo(this.tempTextHighScoreCell.gameObject, iTween.Hash("from", 0, "to", scoreadded, "time", 0.3f, "onupdate", "AnimateBigScoreCellNumber", "onupdatetarget", this.gameObject, "oncompletetarget", this.gameObject));

                yield return new WaitForSeconds(0.35f);
                iTween.MoveTo(this.tempTextHighScoreCell.gameObject, this.GetCornerPosition(), 0.3f);
                yield return new WaitForSeconds(0.3f);
                var particle = Singleton<MSOnPSManager>.Me.CreateDust(cell.GetComponent<GamePlayCell>().LinkedObject.transform, Color.red);
                particle.GetComponent<Renderer>().sortingOrder = cell.GetComponent<GamePlayCell>().LinkedObject.GetComponent<SpriteRenderer>().sortingOrder + 1;
                Core.Audio.Play("Effect256");
                iTween.ShakePosition(this.GamePlayCamera.gameObject, new Vector3(0.2f, 0.2f, 0f), 0.2f);
                Destroy(cell.GetComponent<GamePlayCell>().LinkedObject);
                cell.GetComponent<GamePlayCell>().LinkedObject = null;
                cell.GetComponent<GamePlayCell>().IsLinked = false;
            }
            else
            {
                ScoreChanged(this.CurrentScore, 0);
            }
            Core.Audio.Play("NumbersFlyingToScore");

            // Clears the shared scan state and busy flags, then forces a rescan starting at this
            // cell's row and column, so a group formed by the bigger tile is found. A forced pass
            // that finds nothing then rescans the whole grid.
            this.ObjectsToCheck = new List<GameObject>();
            this.BaseObjectsChecked = new List<GamePlayCell>();
            this.IndexChecked = new List<string>();
            this.numberOfObjectsAround = 0;
            this.IsChecking = false;
            this.IsGameInIdleState = true;
            this.IsJoiningTiles = false;
            this.CheckForMatchesNew(0, cell.GetComponent<GamePlayCell>().RowNumber, cell.GetComponent<GamePlayCell>().ColumnNumber,true);


        }

        /// <summary>
        /// To be called when the score changes
        /// </summary>
        /// <param name="currentScore">Current score.</param>
        /// <param name="scoreGain">Score gain.</param>
        public static void ScoreChanged(int currentScore, int scoreGain)
        {
            // Static, so it reaches the board through Instance. Sends the new total and the gain
            // to listeners and hands the total to the high-score handler. BestScoreClassic is
            // raised whenever the total exceeds it, whatever the mode.
            if (GUtility.OnScoreUpdate != null)
                GUtility.OnScoreUpdate(currentScore, scoreGain, true);

            HighscoreHandler.SetCC2ClassicScore(currentScore);

            if (currentScore > Singleton<GUtilityForElriLio2>.Me.PProgress.BestScoreClassic)
            {
                Singleton<GUtilityForElriLio2>.Me.PProgress.BestScoreClassic = currentScore;
            }

            // A zero total skips the star effect, e.g. for a restored board whose score is 0.
            if(currentScore != 0)
            {
                CustomParticlesHandler.instance.CreateStarsExplosion(Instance.ScoreTransform.position);

            }


        }

        /// <summary>
        /// Animates the big score cell number.
        /// </summary>
        /// <param name="value">Value.</param>
        void AnimateBigScoreCellNumber(float value)
        {
            // Rounds the tween value up, so 999.2 shows as 1000.
            this.tempTextHighScoreCell.text = ((int)Mathf.Ceil(value)).ToString();
        }

        /// <summary>
        /// Checks the minimum number of option to place.
        /// </summary>
        /// <returns>The minimum number of option to place.</returns>
        public int CheckMinimumNumberOfOptionToPlace()
        {
            //reset holder value
            this.NumberAvailableForEachCell = new List<int>();
            // Returns the largest free space where an option could go, 1 to 3 cells, or 0 if no
            // cell is free. Each enabled empty cell stores the larger of two counts, each made of
            // the cell plus up to two adjacent empty cells. Filled or disabled cells store -1. The
            // method also counts empty cells and may open the power-help popup.
            int numberOfCells = 0;
            for (int i = 0; i < this.GeneratedCells.Count; i++)
            {
                for (int j = 0; j < this.GeneratedCells[i].Count; j++)
                {
                    this.NumberAvailableForEachCell.Add(-1);
                    if (this.GeneratedCells[i][j].LinkedObject == null && !this.GeneratedCells[i][j].IsDisabled)
                    {

                        this.NumberAvailableForEachCell[numberOfCells] = 1;
                        // This parity test holds when j is odd. Odd columns add (i-1, j+1) and (i,
                        // j+1), checked only when a row above exists. Even columns add (i, j+1)
                        // and (i+1, j+1).
                        if ((i % 2 != 0 && (i + j) % 2 == 0)
                                || (i % 2 == 0 && (i + j) % 2 != 0))
                        {
                            if (i - 1 >= 0 && j + 1 < this.GeneratedCells[i].Count)
                            {
                                if (this.GeneratedCells[i - 1][j + 1].LinkedObject == null && !this.GeneratedCells[i - 1][j + 1].IsDisabled)
                                {
                                    this.NumberAvailableForEachCell[numberOfCells]++;
                                }
                                if (j + 1 < this.GeneratedCells[i].Count && this.GeneratedCells[i][j + 1].LinkedObject == null && !this.GeneratedCells[i][j + 1].IsDisabled)
                                {
                                    this.NumberAvailableForEachCell[numberOfCells]++;
                                }
                            }
                        }
                        else if ((i % 2 != 0 && (i + j) % 2 != 0)
                                 || (i % 2 == 0 && (i + j) % 2 == 0))
                        {
                            if (j + 1 < this.GeneratedCells[i].Count)
                            {
                                if (this.GeneratedCells[i][j + 1].LinkedObject == null && !this.GeneratedCells[i][j + 1].IsDisabled)
                                {
                                    this.NumberAvailableForEachCell[numberOfCells]++;
                                }
                                if (i + 1 < this.GeneratedCells[i].Count && j + 1 < this.GeneratedCells[i].Count && this.GeneratedCells[i + 1][j + 1].LinkedObject == null && !this.GeneratedCells[i + 1][j + 1].IsDisabled)
                                {
                                    this.NumberAvailableForEachCell[numberOfCells]++;
                                }
                            }
                        }

                        int count = 1;
                        // Second pattern: odd columns add (i+1, j) and (i, j+1), and even columns
                        // add (i+1, j) and (i+1, j+1). Both are checked only when a row below
                        // exists.
                        if ((i % 2 != 0 && (i + j) % 2 == 0)
                                || (i % 2 == 0 && (i + j) % 2 != 0))
                        {
                            if (i + 1 < this.GeneratedCells[i].Count)
                            {
                                if (this.GeneratedCells[i + 1][j].LinkedObject == null && !this.GeneratedCells[i + 1][j].IsDisabled)
                                {
                                    count++;
                                }
                                if (j + 1 < this.GeneratedCells[i].Count && this.GeneratedCells[i][j + 1].LinkedObject == null && !this.GeneratedCells[i][j + 1].IsDisabled)
                                {
                                    count++;
                                }
                            }
                        }
                        else if ((i % 2 != 0 && (i + j) % 2 != 0)
                                 || (i % 2 == 0 && (i + j) % 2 == 0))
                        {
                            if (i + 1 < this.GeneratedCells[i].Count)
                            {
                                if (this.GeneratedCells[i + 1][j].LinkedObject == null && !this.GeneratedCells[i + 1][j].IsDisabled)
                                {
                                    count++;
                                }
                                if (i + 1 < this.GeneratedCells[i].Count && j + 1 < this.GeneratedCells[i].Count && this.GeneratedCells[i + 1][j + 1].LinkedObject == null && !this.GeneratedCells[i + 1][j + 1].IsDisabled)
                                {
                                    count++;
                                }
                            }
                        }

                        // Example: an empty odd-column cell with only (i, j+1) free scores 2 in
                        // the first pattern. If (i+1, j) is also free, the second pattern gives 3
                        // and wins.
                        if (this.NumberAvailableForEachCell[numberOfCells] < count)
                        {
                            this.NumberAvailableForEachCell[numberOfCells] = count;
                        }

                    }
                    numberOfCells++;
                }
            }
            //Get Max Number

            int maxNumber = 0;
            // Counts every enabled empty cell, while maxNumber takes the largest stored value.
            int NumberofEmptyNeighbours = 0;
            for (int i = 0; i < this.NumberAvailableForEachCell.Count; i++)
            {
                if (maxNumber < this.NumberAvailableForEachCell[i] && this.NumberAvailableForEachCell[i] != -1)
                {
                    maxNumber = this.NumberAvailableForEachCell[i];
                }
                if (this.NumberAvailableForEachCell[i] != -1)
                {
                    NumberofEmptyNeighbours++;
                }
            }

            // When 8 or fewer cells are free and the help has not been shown, the popup opens over
            // the modal HUD. It has two holes between pairs of power-up buttons, copies of the
            // power-up icons over the real ones, and the hand gesture. The persisted flag then
            // keeps it from showing again.
            if (NumberofEmptyNeighbours <= 8 && !Singleton<GUtilityForElriLio2>.Me.PProgress.IsPowerHelpPopUpCalled && !this.IsPowerHelpPopUpInMiddleCalled && !Singleton<GUtilityForElriLio2>.Me.PProgress.IsPowerHelpPopUpCalled && this.PowerIcon != null)
            {
                PopupWindow.PopupContent content = new PopupWindow.PopupContent();
                content.title = "tryPowers";
                content.text = "powerHelp2";
                content.textParams = new string[] { "5" };
                content.buttons = new string[] { "ok" };
                content.hasCancelButton = false;
                PopupWindow.PopupEvents events = new PopupWindow.PopupEvents();
                events.ButtonPressed += this.MessageDialogPressed;
                PopupWindow.Instance.SetHole(this.uiCam, (this.PowerIcon.transform.position + this.UndoIcon.transform.position) / 2f, 0.1f, 0);
                PopupWindow.Instance.SetHole(this.uiCam, (this.SwitchIcon.transform.position + this.RerollIcon.transform.position) / 2f, 0.1f, 1);
                IWindow tempWind = Core.UI.GetWindow(AppModule.OverModalsHUDName);
                Window myWind = tempWind as Window;
                this.tempPowerIcon = PrefabsFactory.Instantiate(GUIConfig.instance.powerupsPrefabs.removeTilesPowerup, myWind.transform);
                tempPowerIcon.transform.localScale = Vector3.one;
                tempPowerIcon.transform.position = this.PowerIcon.transform.position;
                // The undo icon copy appears only when the undo snapshot covers at least three
                // option slots.
                if (this.UndoOptions.Count >= 3)
                {
                    this.tempUndoIcon = PrefabsFactory.Instantiate(GUIConfig.instance.powerupsPrefabs.undoPowerup, myWind.transform);
                    tempUndoIcon.transform.localScale = Vector3.one;
                    tempUndoIcon.transform.position = this.UndoIcon.transform.position;
                }

                this.tempSwitchIcon = PrefabsFactory.Instantiate(GUIConfig.instance.powerupsPrefabs.switchTilesPowerup, myWind.transform);
                tempSwitchIcon.transform.localScale = Vector3.one;
                tempSwitchIcon.transform.position = this.SwitchIcon.transform.position;

                this.tempRerollIcon = PrefabsFactory.Instantiate(GUIConfig.instance.powerupsPrefabs.rerollOptionsPowerup, myWind.transform);
                tempRerollIcon.transform.localScale = Vector3.one;
                tempRerollIcon.transform.position = this.RerollIcon.transform.position;

                Core.UI.ShowWindow(AppModule.OverModalsHUDName);
                PopupWindow.Instance.Show(content, events, false, false);

                if (!this.HandDisplayed && this.TutorialHand != null)
                {
                    this.HandDisplayed = true;

                    // Swings the hand between 25 and -65 degrees once per second in a ping-pong
                    // loop, registered so that ClearPowerHelp can stop it.
                    int id1 = bTween.instance.Rotate(this.TutorialHand.transform, new Vector3(0, 0, 25), new Vector3(0, 0, -65), 1.0f, true, bTween.eLoopType.PingPong);
                    bTween.instance.RegisterID(this.TutorialHand, id1);
                    this.TutorialHand.SetActive(true);
                }
                Singleton<GUtilityForElriLio2>.Me.PProgress.IsPowerHelpPopUpCalled = true;

            }
            return maxNumber;
        }
        /// <summary>
        /// Messages the dialog pressed.
        /// </summary>
        /// <param name="result">Result.</param>
        void MessageDialogPressed(PopupButton result)
        {
            // Any popup button removes the help overlay.
            this.ClearPowerHelp();
        }

        /// <summary>
        /// Clears the power help.
        /// </summary>
        void ClearPowerHelp()
        {
            // Every step checks first, so calling this with nothing shown only hides the overlay
            // window. The hand tween is stopped only if the hand was displayed.
            if (this.tempPowerIcon != null)
            {
                PrefabsFactory.Destroy(this.tempPowerIcon);
                this.tempPowerIcon = null;
            }
            if (this.tempUndoIcon != null)
            {
                PrefabsFactory.Destroy(this.tempUndoIcon);
                this.tempUndoIcon = null;
            }
            if (this.tempSwitchIcon != null)
            {
                PrefabsFactory.Destroy(this.tempSwitchIcon);
                this.tempSwitchIcon = null;
            }
            if (this.tempRerollIcon != null)
            {
                PrefabsFactory.Destroy(this.tempRerollIcon);
                this.tempRerollIcon = null;
            }
            if (this.HandDisplayed)
            {
                this.HandDisplayed = false;
                bTween.instance.Stop(this.TutorialHand);
            }
            Core.UI.HideWindow(AppModule.OverModalsHUDName);
        }

        /// <summary>
        /// Checks if the boad has been full and there is no further moveto be called.
        /// </summary>
        void CheckIfBoardIsFull()
        {
            // Skipped during a merge. Looks for any enabled empty cell, and game over follows only
            // when none exists, all three option slots are filled and nothing is merging or
            // disposing.
            if (this.IsChecking)
            {
                return;
            }

            int NumberofEmptyNeighbours = 0;
            for (int i = 0; i < this.GeneratedCells.Count; i++)
            {
                for (int j = 0; j < this.GeneratedCells[i].Count; j++)
                {
                    if (this.GeneratedCells[i][j].LinkedObject == null && !this.GeneratedCells[i][j].IsDisabled)
                    {
                        NumberofEmptyNeighbours = 1;
                        break;
                    }
                }
            }
            if (NumberofEmptyNeighbours == 0 && !this.IsJoiningTiles && this.GeneratedOptions.Length > 0 && this.GeneratedOptions[0] != null && this.GeneratedOptions[1] != null && this.GeneratedOptions[2] != null && !this.IsDisposing && !this.IsChecking)
            {
                Core.Audio.Play("LockBlockGameOver");
                Instance.CallGameOverNow();
            }
        }

        /// <summary>
        /// Calls the end of the game.
        /// </summary>
        public void CallGameOverNow()
        {
            // isGameRestarting allows one game-over sequence at a time. Further calls are ignored
            // until the sequence resets the flag.
            if (!this.isGameRestarting)
            {
                this.isGameRestarting = true;
                this.StartCoroutine(this.AnimateBoardAndDestroy());
            }
        }

        /// <summary>
        /// Animates the board and destroy cells and moves ahead to the next game.
        /// </summary>
        /// <returns>The board and destroy.</returns>
        IEnumerator AnimateBoardAndDestroy()
        {
            // Waits for the player's choice in the game-over popup. If the game is not to end, the
            // flag is reset and the board stays as it is.
            yield return this.StartCoroutine(GameOverPopup.Instance.WaitingForButton());

            this.ClearPowerHelp();

            if (!GameOverPopup.Instance.endTheGame)
            {
                this.isGameRestarting = false;
                yield break;

            }

            if (GUtility.OnEarlyGameOver != null)
                GUtility.OnEarlyGameOver();

            // Hides the HUD, reports the best score and removes the options. The persisted board
            // and options are cleared so that the next start builds a fresh board.
            AppModule.HideGameHUD();
            yield return new WaitForSeconds(0.2f);
            var highestScore = (Singleton<GUtilityForElriLio2>.Me.PProgress.BestScoreClassic);
            Singleton<GUtility>.Me.ReportZENVINIAHighScore(this.CurrentScore > highestScore
                ? this.CurrentScore : highestScore, "Block_Lock");
            DestroyOptionsPresent();

            if (Singleton<GUtilityForElriLio2>.Me.CurrentGamePlayMode == GamePlayModes.Classic)
            {
                Singleton<GUtilityForElriLio2>.Me.PProgress.SavedBoardClassic = new List<List<int>>();
                Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForClassic = new List<OptionProperties>();
            }
            else
            {
                Singleton<GUtilityForElriLio2>.Me.PProgress.OptionsForExtreme = new List<OptionProperties>();
                Singleton<GUtilityForElriLio2>.Me.PProgress.SavedBoardExtreme = new List<List<int>>();


            }
            // The board shrinks with animation while the coins are computed.
            this.StartCoroutine(this.DisposeAndDestroyCurrentCells(true));
            //calculate earned coins with current score

            int costDivisionfactor = Singleton<GUtilityForElriLio2>.Me.CurrentGamePlayMode == GamePlayModes.Classic ? 300 : 300;
            // Coins are the score divided by 300 with integer division, in both modes. A CoinsGain
            // wild card adds its percent, rounded up. Example: a score of 1250 gives 4 coins, and
            // a card value of 50 adds ceil(2.0) = 2 for 6.
            this.EarnedCoins = this.CurrentScore / costDivisionfactor;
            if (WildCards.WildCardsHandler.instance.usedWildCard != null && WildCards.WildCardsHandler.instance.usedWildCard.type == WildCards.eCardType.CoinsGain)
            {
                this.EarnedCoins += Mathf.CeilToInt(this.EarnedCoins * WildCards.WildCardsHandler.instance.usedRarityData.intParam * 0.01f);
            }
            // Progress is written before the score record and the game-over event, so the cleared
            // board is already stored when listeners run.
            Singleton<GUtilityForElriLio2>.Me.SavePProgres();
            HighscoreHandler.CreateScoreRecord(CurrentScore);
            if (GUtility.OnGameOver != null)
                GUtility.OnGameOver();
            // After 1 s the flag is reset, the game-over window is reset and the game-over
            // substate is entered.
            yield return new WaitForSeconds(1f);
            this.isGameRestarting = false;
            GameOverWindow.ResetGameOverWindow();
            Core.States.EnterSubstate("gameoversub");
        }


        /// <summary>
        /// Deactivates the collider of other cells using param strings
        /// </summary>
        /// <param name="cellsToactive">Cellsto activeactive</param>
        public void EnableColliderOfOnlyOneCell(List<string> cellsToactive)
        {
            // Keys are the row and column digits joined, e.g. "14" for row 1, column 4. Listed
            // cells get their collider back and full opacity, and every other enabled cell loses
            // its collider and drops to 40% opacity. Disabled corner cells are left alone.
            for (int i = 0; i < this.GeneratedCells.Count; i++)
            {
                for (int j = 0; j < this.GeneratedCells[i].Count; j++)
                {
                    if (!this.GeneratedCells[i][j].IsDisabled)
                    {
                        if (cellsToactive.Contains(i.ToString() + j.ToString()))
                        {
                            this.GeneratedCells[i][j].GetComponent<CircleCollider2D>().enabled = true;
                            Color temp = this.GeneratedCells[i][j].GetComponent<SpriteRenderer>().color;
                            temp.a = 1;
                            this.GeneratedCells[i][j].GetComponent<SpriteRenderer>().color = temp;
                        }
                        else
                        {
                            this.GeneratedCells[i][j].GetComponent<CircleCollider2D>().enabled = false;
                            Color temp = this.GeneratedCells[i][j].GetComponent<SpriteRenderer>().color;
                            temp.a = 0.4f;
                            this.GeneratedCells[i][j].GetComponent<SpriteRenderer>().color = temp;

                        }
                    }
                }
            }

        }

        /// <summary>
        /// Enables the alpha on cells.
        /// </summary>
        public void EnableAlphaOnCells()
        {
            // Restores full opacity on every cell, disabled ones included, without touching
            // colliders.
            for (int i = 0; i < this.GeneratedCells.Count; i++)
            {
                for (int j = 0; j < this.GeneratedCells[i].Count; j++)
                {
                    Color temp = this.GeneratedCells[i][j].GetComponent<SpriteRenderer>().color;
                    temp.a = 1;
                    this.GeneratedCells[i][j].GetComponent<SpriteRenderer>().color = temp;
                }
            }

        }

        /// <summary>
        /// Enables the collider of all cells.
        /// </summary>
        public void EnableAllCells()
        {
            // Undoes EnableColliderOfOnlyOneCell: every enabled cell gets its collider back and
            // full opacity.
            for (int i = 0; i < this.GeneratedCells.Count; i++)
            {
                for (int j = 0; j < this.GeneratedCells[i].Count; j++)
                {
                    if (!this.GeneratedCells[i][j].IsDisabled)
                    {
                        this.GeneratedCells[i][j].GetComponent<CircleCollider2D>().enabled = true;
                        Color temp = this.GeneratedCells[i][j].GetComponent<SpriteRenderer>().color;
                        temp.a = 1;
                        this.GeneratedCells[i][j].GetComponent<SpriteRenderer>().color = temp;
                    }
                }
            }
        }
    }

}
