/*
 * A multiplayer countdown clock that shows the seconds left as text and as a shader progress fill,
 * tints itself by the local player's score, and shakes near the end. Time comes from
 * BrawlsTimersHandler events, or from a local coroutine when isManualControl is set. Reset
 * re-places the clock, restores normal state and base colour, sets the fill period and restarts
 * the shared game counter. Both time sources feed into OnTimeLeftUpdate.
 */
namespace Multiplayer {
	using UnityEngine;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine.UI;

	public class Timer : MonoBehaviour {

		public enum eTimerState {
			Normal,
			Critical
		}

		public System.Action<int> OnTimeLeftChanged;

		eTimerState state = eTimerState.Normal;

		public  UnityEngine.UI.Image clockImage;
		public  Valtanix.UI.Label timeLeftText;
		public  float criticalTime;
		public  float shakeAmount  = 0;

		Coroutine shakingCoroutine;
		Coroutine shaking2Coroutine;
		public  Color playerColor;
		public  Color enemyColor;
		public  Color baseColor;
		public  AnimationCurve coloringCurve;

		int _Progress;
		int _FilledColor;
		int _EmptyColor;

		Material clockMaterial;
		Vector3 basePosition;

		[HideInInspector]
		public bool isManualControl = false;
		float gameDuration;
		float timeLeft;
		IEnumerator manualTimerCoro;
		int manualTimerSec;

		int timeToEnd;
		float realTime;

		float period;

		/// <summary>
		/// Copies the image's material so shader changes affect only this clock; with no
		/// clockImage, clockMaterial stays null and SetColor and SetProgress do nothing.
		/// </summary>
		void Awake() {
			if(clockImage != null) {
				clockMaterial = new Material(clockImage.material);
				clockImage.material = clockMaterial;
				clockImage.SetMaterialDirty();
				_Progress = Shader.PropertyToID("_Progress");
				_FilledColor = Shader.PropertyToID("_FilledColor");
				_EmptyColor = Shader.PropertyToID("_EmptyColor");
			}
		}

		void OnEnable() {
			// Reset unsubscribes first, so these subscriptions are not doubled; the direct
			// OnTimeLeftUpdate call fills text and progress before the first event arrives.
			Reset();
			BrawlsTimersHandler.OnTimeLeftUpdate += OnTimeLeftUpdate;
			ScoreHandler.OnMyScoreUpdate 	+= OnMyScoreUpdate;
			OnTimeLeftUpdate();
		}

		void OnDisable() {
			transform.localPosition = basePosition;
			BrawlsTimersHandler.OnTimeLeftUpdate -= OnTimeLeftUpdate;
			ScoreHandler.OnMyScoreUpdate    -= OnMyScoreUpdate;
		}

		private void SetPosition() {
			Camera camera = BoardBehaviour.Me.GPCam;
			// Projects board tile (3,3) through the gameplay camera into viewport space, then back
			// out through the UI camera, so the clock sits over that tile; z is kept, and nothing
			// moves if there is no UI camera.
			Vector3 worldToViewportPoint = camera.WorldToViewportPoint(BoardBehaviour.Me.GetTileBehaviour(3,3).GetTile2DWorldPosition);

			Camera camera2D = Core.UI.Camera;
			if(camera2D != null) {
				Vector3 position = camera2D.ViewportToWorldPoint(worldToViewportPoint);
				RectTransform rectTranform = gameObject.GetComponent<RectTransform>();
				rectTranform.position = new Vector3(position.x, position.y, rectTranform.position.z);
			}
		}

		void Reset() {
			BrawlsTimersHandler.OnTimeLeftUpdate -= OnTimeLeftUpdate;
			ScoreHandler.OnMyScoreUpdate 	-= OnMyScoreUpdate;

			SetPosition();
			// Captured after SetPosition; shaking offsets from this point, and OnDisable restores
			// it.
			basePosition = transform.localPosition;

			SetNormal();
			SetColor(baseColor);
			// The duration is truncated to whole seconds, and period keeps it for SetProgress; the
			// shared counter is restarted even in manual mode.
			int gameDuration = (int)GetGameDuration();
			BrawlsTimersHandler.StartGameCounter(gameDuration);
			period = gameDuration;
		}

		private float GetGameDuration() {
			if(isManualControl) {
				return gameDuration;
			}
			else {
				// int.Parse throws if this config value is not an integer string.
				return int.Parse(ZENVINIA.Betting.config.stakeLevels[CommunicationModule.CurrentLevel].playersOnlineReplacements[0].value);
			}
		}

		private float GetTimeLeft() {
			if(isManualControl) {
				return timeLeft;
			}
			else {
				return BrawlsTimersHandler.timeToEndGame;
			}
		}

		private string GetTimeLeftText(float value) {
			return BrawlsTimersHandler.GetDigitFormattedTime((int)value);
		}

		void OnTimeLeftUpdate() {
			float timeLeft = GetTimeLeft();
			timeLeftText.text = GetTimeLeftText(timeLeft);

			if(OnTimeLeftChanged!=null)
				OnTimeLeftChanged((int)timeLeft);

			// Time equal to criticalTime keeps the current state; only strictly lower or higher
			// values switch it.
			switch(state) {
				case eTimerState.Normal:
					if(timeLeft < criticalTime ) {
						SetCritical();
					}
					SetProgress(timeLeft);
					break;

				case eTimerState.Critical:
					if(timeLeft > criticalTime ) {
						SetNormal();
					}
					SetProgress(timeLeft);
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// myScoreT 0.5 is neutral. For 0.75, the curve is evaluated at 0.5 toward playerColor; for
		/// 0.25, at 0.5 toward enemyColor.
		/// </summary>
		void OnMyScoreUpdate(float myScoreT) {
			if(myScoreT > 0.5f) {
				SetColor(Color.Lerp(baseColor, playerColor, coloringCurve.Evaluate((myScoreT - 0.5f) * 2.0f)));
			}
			else {
				SetColor(Color.Lerp(baseColor, enemyColor, coloringCurve.Evaluate(1.0f - myScoreT * 2.0f)));
			}
		}

		void SetColor(Color c) {
			if(clockMaterial != null) {
				clockMaterial.SetColor(_EmptyColor, c);
				// The filled part gets half the alpha of the empty part.
				c.a /= 2f;
				clockMaterial.SetColor(_FilledColor, c);
			}
		}

		public  void SetCritical() {
			state = eTimerState.Critical;

			if(shakeAmount > 0) {

				if(shakingCoroutine != null) {
					StopCoroutine(shakingCoroutine);
				}
				shakingCoroutine = StartCoroutine(ShakeEffectCoro());
			}
		}

		void SetNormal() {
			state = eTimerState.Normal;

			if(shakingCoroutine != null) {
				StopCoroutine(shakingCoroutine);
			}
		}

		void SetProgress(float value) {

			float progress = 0;
			// With period 60 and value 45, progress is 0.75, stored as 0.25, so the fill grows as
			// time runs out. A value equal to period gives 0 instead of 60 % 60 wrapping to a full
			// fill.
			if(value == period) {
				progress = 1.0f;
			}
			else {
				progress = value % period / period;
			}
			progress = Mathf.Clamp(1f-progress, 0f, 1f);

			if(clockMaterial != null) {
				clockMaterial.SetFloat(_Progress, progress);
			}
		}


		/// <summary>
		/// Uses its own handle, so it neither cancels nor is cancelled by the critical-state shake;
		/// StopShakeEffect stops both.
		/// </summary>
		public void ShakeEffect() {
			if(shaking2Coroutine != null) {
				StopCoroutine(shaking2Coroutine);
			}
			shaking2Coroutine = StartCoroutine(ShakeEffectCoro());
		}

		IEnumerator ShakeEffectCoro() {
			while (true) {
				if(GetTimeLeft()<=criticalTime) {
					// The offset grows as time falls: with shakeAmount 10, criticalTime 10 and 4
					// seconds left, the shake is 10 × 0.6 = 6.
					float shake = shakeAmount*(1.0f-GetTimeLeft()/criticalTime);
					transform.localPosition = basePosition + UnityEngine.Random.insideUnitSphere * shake;
				}
				yield return new WaitForEndOfFrame();
			}
		}

		public void StopShakeEffect() {
			if(shakingCoroutine != null) {
				StopCoroutine(shakingCoroutine);
			}
			if(shaking2Coroutine != null) {
				StopCoroutine(shaking2Coroutine);
			}
		}

		void OnApplicationPause(bool pause) {
			if(GUtility.Me.CurEMode.IsMultiplyer && GUtility.Me.gameMode == GameModes.Multiplayer) {
				if(pause) {
					if(BrawlsTimersHandler.timeToEndGame>0) {
						timeToEnd = BrawlsTimersHandler.timeToEndGame;
						realTime = Time.realtimeSinceStartup;
					}
				}
				else if(Time.realtimeSinceStartup-realTime<=30f && timeToEnd-(Time.realtimeSinceStartup-realTime)>2f) {
					BrawlsTimersHandler.timeToEndGame -= (int)(Time.realtimeSinceStartup-realTime);
					MessagesHandler.SendRequestSync();
				}
				else if(BoardBehaviour.Me != null && GUtility.Me != null && GUtility.Me.GameStatus == GamePlayState.Gameplay) {
					BoardBehaviour.Me.EndTheGame(GameOverReason.ConnectionTimeout);
				}
			}
		}

		public void SetState(bool state) {
			gameObject.SetActive(state);
		}

		public void SetTimerOn(float timeLeftSec, bool lockTimer = true) {
			// Duration equals time left, so the text shows the full time and the fill starts
			// empty.
			gameDuration = timeLeftSec;
			timeLeft = timeLeftSec;
			Reset();
			if(lockTimer) {
				StopManualTimerCoro();
			}
			OnTimeLeftUpdate();
		}

		public void StartManualTimer(float gameDuration, float timeLeft, float speed = 1.0f, bool loopAnim = false) {
			// The tick count starts at elapsed seconds: duration 60 and timeLeft 45 give 15, so
			// the first tick shows 45.
			manualTimerSec = (int)(gameDuration - timeLeft);
			SetState(true);
			isManualControl = true;
			this.gameDuration = gameDuration;
			this.timeLeft = timeLeft;
			Reset();
			StopManualTimerCoro();
			manualTimerCoro = ManualTimerCoro(speed, loopAnim);
			StartCoroutine(manualTimerCoro);
		}

		public void PauseManualTimer() {
			// The tick count is kept, so ResumeManualTimer continues from the same second.
			StopManualTimerCoro();
		}

		public void ResumeManualTimer(float speed, bool loopAnim) {
			StopManualTimerCoro();
			manualTimerCoro = ManualTimerCoro(speed, loopAnim);
			StartCoroutine(manualTimerCoro);
		}

		void StopManualTimerCoro() {
			if(manualTimerCoro != null) {
				StopCoroutine(manualTimerCoro);
			}
		}

		IEnumerator ManualTimerCoro(float speed, bool loopAnim) {
			while(true) {
				// The tick count is read before it is incremented, so the first update shows the
				// timeLeft argument the timer was started with.
				timeLeft = gameDuration - manualTimerSec;
				++manualTimerSec;
				OnTimeLeftUpdate();
				// Speed 2 ticks every half second.
				yield return new WaitForSeconds(1f/speed);
				// Checked after the wait, so zero stays shown for one tick; looping resets the
				// count, so the next tick shows the full duration.
				if(timeLeft<=0) {
					if(loopAnim) {
						manualTimerSec = 0;
					}
					else {
						break;
					}
				}
			}
		}

		public void ShowTimerOnAlpha(float duration) {
			SetState(true);
			// Both alphas are set to 0 at once, then faded to 1 over duration.
			timeLeftText.CrossFadeAlpha(0f, 0f, true);
			bTween.instance.AlphaTo(clockImage, 0f, 0f, bTween.eLoopType.None, Ease.Linear, true);
			timeLeftText.CrossFadeAlpha(1f, duration, true);
			bTween.instance.AlphaTo(clockImage, 1f, duration, bTween.eLoopType.None, Ease.Linear, true);
		}


	}
}
