/*
 * Shows one multiplayer power-up as a button whose look follows the player's visible energy and
 * any free uses granted by the active wild card. OnEnable reads the free uses, forces a state
 * refresh and subscribes UpdateView to energy updates. UpdateView turns energy into an Available
 * or Unavailable state, and UpdateState changes icon scale, images and particles only when that
 * state changes. UsePowerUp spends a free use or the energy cost, then ApplyPowerUp sends the
 * power-up message and flies a pooled image toward the enemy avatar. The texture rendered once in
 * Start feeds both the particles and that flying image.
 */
#region

using System.Collections;
using System.Collections.Generic;
using Valtanix.UI;
using UnityEngine;
using UnityEngine.UI;
using WildCards;

#endregion

namespace Multiplayer {
    public class PowerUpButton : MonoBehaviour {
        protected enum PowerupState {
            None,
            Available,
            Unavailable,
        }

        /// <summary>
        /// Last applied state. None never comes out of GetState, so setting it forces the next
        /// UpdateState to redo all visuals.
        /// </summary>
        private PowerupState lastState;

        [SerializeField]
        protected float maxFillWidth;

        [SerializeField]
        protected RectTransform iconRectTransform;

        [SerializeField]
        protected Image iconImage;

        [SerializeField]
        protected Vector3 unavailableIconSize;

        [SerializeField]
        protected Vector3 availableIconSize;

        [SerializeField]
        protected GameObject powerUpActiveImages;

        [SerializeField]
        protected GameObject powerUpInactiveImages;

        [SerializeField]
        protected ParticleSystem particlesOnAvailable;

        [SerializeField]
        protected Material particlesMaterial;

        [SerializeField]
        protected GameObject freeUsesObject;

        [SerializeField]
        protected Label freeUsesLabel;

        [SerializeField]
        protected Transform animationsParent;

        [SerializeField]
        protected Vector2 animationsImageSize;

        [SerializeField]
        protected float animationDuration = 0.25f;

        private RectTransform rectTransform;
        private Vector2 tempV2;
        private PowerUp powerup;
        private Texture2D powerupTexture;
        private Sprite powerupSprite;

        /// <summary>
        /// Pooled images still in flight, kept so OnDisable can return them to the pool.
        /// </summary>
        private List<Image> usedImages = new List<Image>();

        private bool texturesCreated;
        public PowerUpType_Multiplayer powerUpID;
        private int freePowerupUses;

        public Image handPointer;

        private void Awake() {
            // The enum value doubles as the index into the configured power-ups.
            powerup = MultiplayerConfig.Instance.powerUps.GetPowerUp((int)powerUpID);
            rectTransform = GetComponent<RectTransform>();
            handPointer.gameObject.SetActive(false);
        }

        private void Start() {
            // Start runs after OnEnable, so lastState is already set when CreateTextures decides
            // whether to leave the active images shown.
            CreateTextures();
        }

        private void CreateTextures() {
            if (!texturesCreated) {
                // The active images must be active to be rendered. Afterwards they stay shown only
                // if the button is currently Available.
                powerUpActiveImages.SetActive(true);
                powerupTexture = RenderUiTexture.instance.RenderToTexture(
                    powerUpActiveImages.GetComponent<RectTransform>());
                particlesMaterial.mainTexture = powerupTexture;
                powerupSprite = RenderUiTexture.instance.TextureToSprite(powerupTexture);
                texturesCreated = true;
                powerUpActiveImages.SetActive(lastState == PowerupState.Available ? true : false);
            }
        }

        private void OnEnable() {
            SetupCard();
            // Reset before UpdateState so the refresh always runs on enable, even if the state
            // matches the one from the last time the button was shown.
            lastState = PowerupState.None;
            UpdateState();
            iconRectTransform.localScale = unavailableIconSize;
            // Both arguments are the actual energy, so the button reflects it at once instead of
            // waiting for the next visible-energy event.
            UpdateView(EnergyHandler.actEnergy, EnergyHandler.actEnergy);
            EnergyHandler.OnVisibleEnergyUpdate += UpdateView;
        }

        private void OnDisable() {
            for (int i = 0; i < usedImages.Count; i++) {
                ObjectPools.instance.imagesPool.Release(usedImages[i]);
            }

            usedImages.Clear();
            // Matches the subscription in OnEnable, so re-enabling never adds a second handler.
            EnergyHandler.OnVisibleEnergyUpdate -= UpdateView;
        }

        /// <summary>
        /// A wild card grants free uses only to the power-up that matches its type. A card with a
        /// non-matching power-up sets freePowerupUses to zero.
        /// </summary>
        private void SetupCard() {
            // Called from OnEnable, so the free-use count is re-read from the current wild card
            // each time the button is shown, and uses left from before are dropped.
            UserWildCard card = WildCardsHandler.instance.usedWildCard;
            if (card != null) {
                freePowerupUses = 0;
                switch (card.type) {
                    case eCardType.FreeFreeze:
                        if (powerUpID == PowerUpType_Multiplayer.Freeze) {
                            freePowerupUses = WildCardsHandler.instance.usedRarityData.intParam;
                        }

                        break;

                    case eCardType.FreeChangeToOnes:
                        if (powerUpID == PowerUpType_Multiplayer.SetOnes) {
                            freePowerupUses = WildCardsHandler.instance.usedRarityData.intParam;
                        }

                        break;

                    case eCardType.FreeBomb:
                        if (powerUpID == PowerUpType_Multiplayer.Bomb) {
                            freePowerupUses = WildCardsHandler.instance.usedRarityData.intParam;
                        }

                        break;

                    default:
                        freePowerupUses = 0;
                        break;
                }
            } else {
                freePowerupUses = 0;
            }
        }
        //end SetupCard

        protected void UpdateView(float visibleEnergy, float actEnergy) {
            // Maps energy to progress between the view and use thresholds. With minEnergyToView 20
            // and minEnergyToUse 50, energy 35 gives 0.5 and stays Unavailable, while 50 or more
            // clamps to 1 and makes the button Available.
            float t = Mathf.Clamp(
                (visibleEnergy - powerup.minEnergyToView) / (powerup.minEnergyToUse - powerup.minEnergyToView),
                0, 1);

            UpdateState(t >= 1);
        }

        protected PowerupState GetState(bool enoughEnergy = false) {
            // Free uses make the power-up available whatever the energy.
            return (freePowerupUses > 0 || enoughEnergy) ? PowerupState.Available : PowerupState.Unavailable;
        }

        protected void UpdateState(bool enoughEnergy = false) {
            PowerupState state = GetState(enoughEnergy);
            if (state != lastState) {
                // Any running scale tween on the icon is stopped first so two tweens never fight
                // over its scale. The new one is registered so a later Stop can find it.
                bTween.instance.Stop(iconRectTransform.gameObject);
                int id = bTween.instance.ScaleTo(iconRectTransform,
                    state == PowerupState.Available ? availableIconSize : unavailableIconSize, 0.1f);

                bTween.instance.RegisterID(iconRectTransform.gameObject, id);
                if (state == PowerupState.Available) {
                    particlesOnAvailable.gameObject.SetActive(true);
                    particlesOnAvailable.Play();
                    powerUpActiveImages.SetActive(true);
                    powerUpInactiveImages.SetActive(false);
                } else {
                    powerUpActiveImages.SetActive(false);
                    powerUpInactiveImages.SetActive(true);
                }

                // The free-use badge is refreshed only on state changes; UsePowerUp updates its
                // text directly between them.
                if (freePowerupUses > 0) {
                    freeUsesObject.SetActive(true);
                    freeUsesLabel.SetTextDirectly("x" + freePowerupUses);
                } else {
                    freeUsesObject.SetActive(false);
                }

                lastState = state;
            }
        }

        public void UsePowerUp() {
            if (Singleton<GUtility>.Me.GameStatus == GamePlayState.Gameplay) {
                if (freePowerupUses > 0) {
                    // Free uses are spent before energy, and this path charges no energy.
                    freePowerupUses--;
                    freeUsesLabel.SetTextDirectly("x" + freePowerupUses);
                    ApplyPowerUp();

                    if (Singleton<GUtility>.Me.CurEMode.IsMultiplyer) {
                        MessagesHandler.SendStatusPowerUp(EnergyHandler.actEnergy);
                    }

                    float t = Mathf.Clamp(
                        (EnergyHandler.visibleEnergy - powerup.minEnergyToView) /
                        (powerup.minEnergyToUse - powerup.minEnergyToView), 0, 1);

                    if (freePowerupUses == 0) {
                        // After the last free use the state may still be Available through energy,
                        // so clearing lastState forces UpdateState to hide the badge anyway.
                        lastState = PowerupState.None;
                    }

                    UpdateState(t >= 1);
                } else if (EnergyHandler.actEnergy >= powerup.minEnergyToUse) {
                    // Paid path: the actual energy must reach minEnergyToUse, and that cost is
                    // reported to OnEnergyUse listeners.
                    if (EnergyHandler.OnEnergyUse != null) EnergyHandler.OnEnergyUse(powerup.minEnergyToUse);

                    ApplyPowerUp();

                    if (Singleton<GUtility>.Me.CurEMode.IsMultiplyer) {
                        MessagesHandler.SendStatusPowerUp(EnergyHandler.actEnergy);
                    }
                }
            }
        }

        private IEnumerator PowerUpAnimation() {
            var img = ObjectPools.instance.imagesPool.Get();
            usedImages.Add(img);
            img.gameObject.SetActive(true);
            img.transform.SetParent(animationsParent);
            img.transform.localScale = Vector3.one;
            img.sprite = powerupSprite;
            img.rectTransform.sizeDelta = animationsImageSize;

            var basePosition = rectTransform.position;
            var screenPoint = ScoreHandler.instance.GetEnemyAvatarPosition();

            bTween.instance.ScaleTo(img.transform, Vector3.one * 2.5f, animationDuration);
            // i runs from 0 to 1 over about animationDuration seconds. At 0.25 s and 60 fps it
            // rises by about 0.067 a frame, so the image reaches the enemy avatar in roughly 15
            // frames while the scale tween grows it to 2.5 times.
            for (float i = 0; i < 1; i += Time.deltaTime / animationDuration) {
                img.transform.position = Vector3.Lerp(basePosition, screenPoint, i);
                yield return new WaitForEndOfFrame();
            }

            // Removing it from usedImages before release keeps OnDisable from releasing it a
            // second time.
            usedImages.Remove(img);
            ObjectPools.instance.imagesPool.Release(img);
        }

        public void ApplyPowerUp() {
            MessagesHandler.SendPowerUpMessage((int)powerUpID);
            StartCoroutine(PowerUpAnimation());
        }
    }
}
