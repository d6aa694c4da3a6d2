/*
 * Controls the heads-up bar of multiplayer power-ups, reachable through the static Ins set in
 * Awake. ShowPowerUpsBar activates the bar and fades it in from fully transparent, and the hand
 * methods show or hide a pulsing pointer over the power-up button whose powerUpID matches the
 * requested type.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using Multiplayer;

public class PowerUpsHud : MonoBehaviour {
  public GameObject multiplayersPowerUps;
  public Transform anchor;
  CanvasGroupAlpha canvasGroupAlpha;
  static PowerUpsHud ins = null;

  public static PowerUpsHud Ins {
    get { return ins; }
  }

  public void SetMultiplayerPowerUpsState(bool active) {
    multiplayersPowerUps.SetActive(active);
  }

  public void ShowPowerUpsBar(float targetAlpha, float duration) {
    if (canvasGroupAlpha == null)
      canvasGroupAlpha = GetComponent<CanvasGroupAlpha>();
    SetMultiplayerPowerUpsState(true);
    // Snaps the alpha to zero first so the fade always starts from transparent, whatever alpha the
    // bar had.
    canvasGroupAlpha.FadeAlpha(0, 0);
    canvasGroupAlpha.FadeAlpha(targetAlpha, duration);
  }

  void Awake() {
    ins = this;
  }

  public void ShowMultiplayerPowerupHand(PowerUpType_Multiplayer type) {
    List<Multiplayer.PowerUpButton> buttons = new List<Multiplayer.PowerUpButton>(multiplayersPowerUps.GetComponentsInChildren<Multiplayer.PowerUpButton>());

    // Every pointer is hidden and its button's tweens stopped first, so at most one hand is shown
    // after the call.
    buttons.ForEach(x => {
      bTween.instance.Stop(x.gameObject);
      x.handPointer.gameObject.SetActive(false);
    });

    Multiplayer.PowerUpButton powerUpButton = buttons.Find(x => x.powerUpID == type);
    if (powerUpButton != null) {
      powerUpButton.handPointer.gameObject.SetActive(true);
      Image requiredImage = powerUpButton.handPointer;
      // The pointer is made transparent at once and faded in over 0.3 s.
      requiredImage.CrossFadeAlpha(0.0f, 0.0f, true);
      requiredImage.CrossFadeAlpha(1.0f, 0.3f, true);
      bTween.instance.Stop(requiredImage.gameObject);
      // Pulses the pointer between scale 1 and 1.1 every 0.4 s back and forth; the ID is
      // registered on the pointer object so a later Stop on that object can end the tween.
      int tweenID1 = bTween.instance.Scale(requiredImage.transform, Vector3.one, Vector3.one * 1.1f, 0.4f, bTween.eLoopType.PingPong, Ease.EaseInOutQuart);
      bTween.instance.RegisterID(requiredImage.gameObject, tweenID1);
    }
  }

  public void HideMultiplayerPowerupHand() {
    multiplayersPowerUps.GetComponentsInChildren<Multiplayer.PowerUpButton>().ToList().ForEach(x => {
      x.handPointer.gameObject.SetActive(false);
      bTween.instance.Stop(x.gameObject);
    });
  }
}
