/*
 * Runs the multiplayer score panel: two player panels, a split bar whose share follows the score
 * ratio, effects for power-ups hitting tiles, and the final winner. Score events only set targets.
 * The UpdateScores coroutine, started in OnEnable and stopped in OnDisable, moves each displayed
 * score from its base toward its destination every frame and then resizes the bar. Scores and the
 * bar share use the same base, current and destination pattern, so every change finishes in about
 * 1/animationSpeed seconds whatever its size. blockUpdatingScoreSemaphore freezes all of this once
 * SetBar picks a final bar, until a restart or UpdatingScoreAllow releases it.
 */
using System.Collections;
using System.Collections.Generic;
using Valtanix;
using Valtanix.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Multiplayer {
    public class ScoreHandler : MonoBehaviour {
        public static ScoreHandler instance;

        #region Bar

        [System.Serializable]
        public struct PlayerPanel {
            public RectTransform avatarGroup;
            public Label name;
            public Label score;
            public Image image;
        }

        public PlayerPanel myPlayerPanel;

        public PlayerPanel enemyPlayerPanel;
        public RectTransform playerBarTransform;

        /// <summary>
        /// Clamp range for the bar share during play. SetBar goes outside it with 0 or 1.
        /// </summary>
        public float minT;
        public float maxT;

        public float startBarWidth;
        public float endBarWidth;

        public float baseBarHeight;
        public float hugeBarHeight;

        public Image playerBarImage;
        public Image enemyBarImage;

        public Color baseCameraColor;
        public Color enemyColor;
        public Color playerColor;

        public Sprite defaultPlayerAvatar1;
        public Sprite defaultPlayerAvatar2;

        #endregion

        /// <summary>
        /// Scales the per-frame step of scores and bar. At 1 a change takes about one second, at 2
        /// about half.
        /// </summary>
        public float animationSpeed = 1;

        private int _Progress;
        private int _RightColor;
        private int _LeftColor;

        /// <summary>
        /// Local player's bar share, from 0 to 1; at 1 the player bar is endBarWidth wide and the
        /// enemy bar startBarWidth. animationT_base holds the share when the latest score change
        /// arrived.
        /// </summary>
        private float animationT;
        private float animationT_base;

        /// <summary>
        /// Displayed score, moving each frame from the _base value toward the _destination value,
        /// which holds the real score.
        /// </summary>
        private float myScore;
        private float enemyScore;

        private float myScore_base;
        private float enemyScore_base;

        private float myScore_destination;
        private float enemyScore_destination;

        private Vector2 tempV2;
        private MultiplayerConfig multiplayerConfig;
        /// <summary>
        /// While locked, incoming scores are ignored and UpdateScores leaves scores and bar alone.
        /// </summary>
        private Semaphore blockUpdatingScoreSemaphore = new Semaphore();
        private Coroutine updateScoresCoroutine;

        public static System.Action<float> OnMyScoreUpdate;

        public Vector3 baseAvatarScale = Vector3.one;
        public Vector3 hugeAvatarScale = new Vector3(1.5f, 1.5f, 1.5f);

        /// <summary>
        /// Gap between target and displayed score at which a bar reaches hugeBarHeight.
        /// </summary>
        public float maxBarScore = 100;

        private void Awake() {
            instance = this;
            _Progress = Shader.PropertyToID("_Progress");
            _RightColor = Shader.PropertyToID("_RightColor");
            _LeftColor = Shader.PropertyToID("_LeftColor");

            multiplayerConfig = Core.Config.GetDeserializedContainer<MultiplayerConfig>("CCMultiplayer");
        }

        private void OnEnable() {
            // A previous match may have left updates blocked by SetBar.
            if (blockUpdatingScoreSemaphore.IsLocked) {
                blockUpdatingScoreSemaphore.Release();
            }

            myScore = 0;
            myScore_base = 0;
            myScore_destination = 0;
            myPlayerPanel.score.SetTextDirectly("0");

            enemyScore = 0;
            enemyScore_base = 0;
            enemyScore_destination = 0;
            enemyPlayerPanel.score.SetTextDirectly("0");

            animationT = 0.5f;
            SetBarState(animationT);

            UpdateZENVINIAData();

            MessagesHandler.OnEnemyScoreReceived += OnEnemyScoreReceived;
            MessagesHandler.OnEnemyPowerupUse += OnEnemyPowerupUse;
            GUtility.OnScoreUpdate += UpdateMyScore;
            BoardBehaviour.OnTileChangeValue += OnTileChangeValue;
            GUtility.OnGameRestart += OnGameRestart;
            // Creating a new board also unblocks score updates.
            GUtility.OnBoardCreate += OnGameRestart;

            updateScoresCoroutine = StartCoroutine(UpdateScores());
            Core.Adverts.Banners.DisplayRestrictions.Raise();
        }

        private void OnDisable() {
            MessagesHandler.OnEnemyScoreReceived -= OnEnemyScoreReceived;
            MessagesHandler.OnEnemyPowerupUse -= OnEnemyPowerupUse;
            GUtility.OnScoreUpdate -= UpdateMyScore;
            BoardBehaviour.OnTileChangeValue -= OnTileChangeValue;
            GUtility.OnGameRestart -= OnGameRestart;
            GUtility.OnBoardCreate -= OnGameRestart;

            StopCoroutine(updateScoresCoroutine);
            if (Core.Adverts.Banners.DisplayRestrictions.IsLocked) {
                Core.Adverts.Banners.DisplayRestrictions.Release();
            }
        }

        private void OnGameRestart() {
            if (blockUpdatingScoreSemaphore.IsLocked) {
                blockUpdatingScoreSemaphore.Release();
            }
        }

        /// <summary>
        /// Tutorial matches show fixed names and default avatars; otherwise the local profile and
        /// the opponent's data fill the panels.
        /// </summary>
        private void UpdateZENVINIAData() {
            if (TutorialMultiplayer.IsTutorialMultiplayer) {
                UpdateTutorialData();
            } else {
                myPlayerPanel.name.SetTextDirectly(ZENVINIA.PlayerProfile.myNickname);
                enemyPlayerPanel.name.SetTextDirectly(ZENVINIA.Betting.opponentData.name);
                myPlayerPanel.image.sprite = ZENVINIA.PlayerProfile.playerPicture;
                enemyPlayerPanel.image.sprite = ZENVINIA.Betting.opponentAvatar;
            }
        }

        private void UpdateTutorialData() {
            myPlayerPanel.name.SetText("You");
            enemyPlayerPanel.name.SetText("Guest");
            myPlayerPanel.image.sprite = defaultPlayerAvatar1;
            enemyPlayerPanel.image.sprite = defaultPlayerAvatar2;
        }

        public void SetEnemyScore(int score, int scoreGain, bool animation = true) {
            OnEnemyScoreReceived(score, scoreGain, animation);
        }

        private Vector3 GetPowerUpSourcePosition() {
            var position = enemyPlayerPanel.avatarGroup.position;
            position.z = -4;
            return position;
        }

        private GameObject GetPowerUpAnimationGO(int powerupID) {
            return ResourcesHandler.Instantiate(
                multiplayerConfig.powerUps.GetPowerUp(powerupID).animationGOResourcePath);
        }


        private void OnTileChangeValue(TileBehaviour tb, int newValue, float animationDuration) {
            GameObject animationGO;
            // The new tile value selects the effect. -1 uses power-up config 2 with the bomb sound
            // and explosion particles delayed by animationDuration. -2 uses config 0 with the
            // freeze sound, and any other value uses config 1 with the ones sound.
            switch (newValue) {
                case -1:
                    animationGO = GetPowerUpAnimationGO(2);
                    Core.Audio.Play("powerup_bomb_tile");
                    CustomParticlesHandler.instance.DelayedPlayUnityParticles(animationDuration, CustomParticlesHandler.instance.explosionParticles, tb.transform.position, -1f);
                    break;
                case -2:
                    animationGO = GetPowerUpAnimationGO(0);
                    Core.Audio.Play("powerup_freeze_tile");
                    break;
                default:
                    animationGO = GetPowerUpAnimationGO(1);
                    Core.Audio.Play("powerup_ones_tile");
                    break;
            }

            // The effect flies from the enemy avatar to the tile. The tile position is converted
            // from the board camera to the UI camera so both ends are in the same space.
            // ReturnAnimationGO, registered with the tween, destroys the object.
            int id = bTween.instance.Move(animationGO.transform, GetPowerUpSourcePosition(),
                Singleton<GUtility>.Me.ConvertVector3BetweenCameras(tb.transform.position,
                    Singleton<BoardBehaviour>.Me.GPCam, Core.UI.Camera), animationDuration, true);
            bTween.instance.RegisterID(animationGO, id, ReturnAnimationGO);
        }

        private void ReturnAnimationGO(GameObject animationGO) {
            ResourcesHandler.Destroy(animationGO);
        }

        private void OnEnemyPowerupUse(int powerupID, Dictionary<string,int> param = null) {
            var p = (ChangeEnemyTiles)multiplayerConfig.powerUps.GetPowerUp(powerupID);
            ePowerupType powerupType = multiplayerConfig.powerUps.GetPowerUpType(powerupID);
            // Only ChangeXTilesIntoY power-ups react. The enemy avatar pulses between
            // baseAvatarScale and hugeAvatarScale for 0.1 s plus each changed tile's animation
            // time, so 3 tiles at 0.2 s give 0.7 s.
            switch (powerupType) {
                case ePowerupType.ChangeXTilesIntoY:
                    bTween.instance.Stop(enemyPlayerPanel.avatarGroup.gameObject);
                    int id = bTween.instance.Scale(enemyPlayerPanel.avatarGroup.transform,
                        baseAvatarScale,
                        hugeAvatarScale, 0.1f + p.parameters.noTilesToChange * p.eachAnimationDuration,
                        bTween.eLoopType.SinglePingPong, Ease.EaseOutQuint);
                    bTween.instance.RegisterID(enemyPlayerPanel.avatarGroup.gameObject, id);
                    break;
            }
        }

        /// <summary>
        /// Overload matching the network event's signature.
        /// </summary>
        private void OnEnemyScoreReceived(int score, int scoreGain) {
            OnEnemyScoreReceived(score, scoreGain, true);
        }

        private void OnEnemyScoreReceived(int score, int scoreGain, bool animation) {
            if (blockUpdatingScoreSemaphore.IsLocked == false) {
                // Re-basing at the displayed values makes the next animation start from what is on
                // screen, even if the previous one was unfinished.
                enemyScore_destination = score;
                enemyScore_base = enemyScore;
                animationT_base = animationT;
            }
        }

        private void UpdateMyScore(int score, int scoreGain, bool animation = true) {
            if (blockUpdatingScoreSemaphore.IsLocked == false) {
                // The local score is sent to the opponent before it is shown, and not at all while
                // updates are blocked.
                MessagesHandler.SendScoreMessage(score, scoreGain);
                myScore_destination = score;
                myScore_base = myScore;
                animationT_base = animationT;
            }
        }

        private bool UpdateBarSize() {
            float score = myScore + enemyScore;

            // With no points yet the bar stays even. Otherwise the share is the player's fraction:
            // 300 against 100 gives 0.75 before the clamp to minT..maxT.
            float t = score < 1 ? 0.5f : myScore / score;
            t = Mathf.Clamp(t, minT, maxT);

            return UpdateBarSize(t);
        }

        private bool UpdateBarSize(float t) {
            // Moves animationT toward t by (t - animationT_base) per second times animationSpeed,
            // clamped so it cannot pass t. Going from 0.5 to 0.75 at speed 1 takes about a second.
            // Returns false once t is reached, which ends ResizeBar.
            bool leftSide = animationT_base > t;
            float min = Mathf.Min(animationT_base, t);
            float max = Mathf.Max(animationT_base, t);

            if ((leftSide ? animationT > min : animationT < max)) {
                animationT += (t - animationT_base) * Time.deltaTime * animationSpeed;
                animationT = Mathf.Clamp(animationT, min, max);
                SetBarState(animationT);

                if (OnMyScoreUpdate != null) {
                    OnMyScoreUpdate(animationT);
                }

                return true;
            }

            return false;
        }

        private void SetBarState(float t) {
            tempV2 = playerBarTransform.sizeDelta;

            tempV2.x = Mathf.Lerp(startBarWidth, endBarWidth, t);
            // Height shows how far the displayed score lags its target. With destination 200,
            // displayed 150 and maxBarScore 100, heightT is 0.5, halfway to hugeBarHeight.
            // Mathf.Lerp clamps to 0..1, so the bar returns to base height once caught up.
            float heightT = (myScore_destination - myScore) / maxBarScore;
            tempV2.y = Mathf.Lerp(baseBarHeight, hugeBarHeight, heightT);
            playerBarTransform.sizeDelta = tempV2;

            tempV2 = enemyBarImage.rectTransform.sizeDelta;
            // The enemy bar takes the other share, so the two widths move in opposite directions.
            tempV2.x = Mathf.Lerp(startBarWidth, endBarWidth, 1f - t);
            heightT = (enemyScore_destination - enemyScore) / maxBarScore;
            tempV2.y = Mathf.Lerp(baseBarHeight, hugeBarHeight, heightT);
            enemyBarImage.rectTransform.sizeDelta = tempV2;
        }

        private IEnumerator UpdateScores() {
            // Runs until OnDisable stops it. While blocked it does nothing, so it cannot undo the
            // final bar set by SetBar.
            while (true) {
                if (blockUpdatingScoreSemaphore.IsLocked == false) {
                    #region My score

                    bool leftSide = myScore_base > myScore_destination;
                    float min = Mathf.Min(myScore_base, myScore_destination);
                    float max = Mathf.Max(myScore_base, myScore_destination);

                    if ((leftSide ? myScore > min : myScore < max)) {
                        // The step uses the whole change (destination minus base), not the
                        // remaining gap, so motion is linear and the clamp stops it exactly at the
                        // destination. Going from 100 to 200 at speed 1 adds about 100 per second.
                        myScore += (myScore_destination - myScore_base) * Time.deltaTime * animationSpeed;
                        myScore = Mathf.Clamp(myScore, min, max);
                        myPlayerPanel.score.SetTextDirectly(myScore.ToString("N0"));
                    }

                    #endregion

                    #region Enemy score

                    leftSide = enemyScore_base > enemyScore_destination;
                    min = Mathf.Min(enemyScore_base, enemyScore_destination);
                    max = Mathf.Max(enemyScore_base, enemyScore_destination);

                    if ((leftSide ? enemyScore > min : enemyScore < max)) {
                        enemyScore += (enemyScore_destination - enemyScore_base) * Time.deltaTime * animationSpeed;
                        enemyScore = Mathf.Clamp(enemyScore, min, max);
                        enemyPlayerPanel.score.SetTextDirectly(enemyScore.ToString("N0"));
                    }

                    #endregion

                    UpdateBarSize();
                }

                yield return new WaitForEndOfFrame();
            }
        }

        private IEnumerator ResizeBar(float t) {
            // Re-bases at the current share so the final move starts from what is shown.
            animationT_base = animationT;

            while (UpdateBarSize(t)) {
                yield return new WaitForEndOfFrame();
            }
        }

        public int GetMyScore() {
            // Returns the target, not the displayed value, so the result holds even mid-animation.
            return (int)myScore_destination;
        }

        public int GetEnemyScore() {
            return (int)enemyScore_destination;
        }

        public ZENVINIA.EloWinner GetWinState() {
            if (myScore_destination == enemyScore_destination) {
                return ZENVINIA.EloWinner.Draw;
            }

            return myScore_destination > enemyScore_destination
                ? ZENVINIA.EloWinner.Player
                : ZENVINIA.EloWinner.Opponent;
        }

        /// <summary>
        /// Returns winner and sets score bar.
        /// </summary>
        public ZENVINIA.EloWinner GetWinStateAndSetBar() {
            ZENVINIA.EloWinner winner = GetWinState();
            SetBar(winner);
            return winner;
        }

        public void SetBar(ZENVINIA.EloWinner winner) {
            switch (winner) {
                case ZENVINIA.EloWinner.Draw:
                    // Blocking first keeps UpdateScores from pulling the bar back during the final
                    // move.
                    blockUpdatingScoreSemaphore.Raise();
                    StartCoroutine(ResizeBar(0.5f));
                    break;
                case ZENVINIA.EloWinner.Player:
                    blockUpdatingScoreSemaphore.Raise();
                    StartCoroutine(ResizeBar(1));
                    break;
                case ZENVINIA.EloWinner.Opponent:
                    blockUpdatingScoreSemaphore.Raise();
                    StartCoroutine(ResizeBar(0));
                    break;
            }
        }

        public Vector3 GetMyAvatarPosition() {
            return myPlayerPanel.image.transform.position;
        }

        public Vector3 GetEnemyAvatarPosition() {
            return enemyPlayerPanel.image.transform.position;
        }

        public void BarsViewAlpha(float alpha, float time) {
            bTween.instance.AlphaTo(playerBarImage, alpha, time);
            bTween.instance.AlphaTo(enemyBarImage, alpha, time);
        }

        /// <summary>
        /// true releases the block only if it is locked; false raises it.
        /// </summary>
        public void UpdatingScoreAllow(bool state) {
            if (state) {
                if (blockUpdatingScoreSemaphore.IsLocked) {
                    blockUpdatingScoreSemaphore.Release();
                }
            }
            else {
                blockUpdatingScoreSemaphore.Raise();
            }
        }
    }
}
