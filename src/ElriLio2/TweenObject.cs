/*
 * Animates a UI element into and out of view in response to screen broadcasts. Awake records the
 * element's resting local position and scale, then moves it off-screen or scales it to zero. Every
 * enabled instance subscribes to the static delegates, and each handler ignores screens other than
 * its own screenType. StartTween animates back to the recorded rest values and records the active
 * screen, SendBackTween returns to the off-screen start, and DisableTween deactivates the object,
 * which also unsubscribes it through OnDisable.
 */
using UnityEngine;
namespace ElriLio2 {
public class TweenObject : MonoBehaviour {

	public TweenType tweenType;
	public ScreenType screenType;
	[HideInInspector]
	public Vector3 StartPos;

	/// <summary>
	/// Resting local values captured in Awake before the element is moved away; StartTween animates
	/// back to them.
	/// </summary>
	float ToValueX,ToValueY;
	Vector3 ToScale;

	#region Events
	public delegate void StartMyTween (ScreenType screen);
	/// <summary>
	/// Static multicast delegates invoked with a ScreenType; only instances enabled at the time of
	/// the call receive it.
	/// </summary>
	public static StartMyTween StartTheTween;
	public static StartMyTween SendBackTheTween;
	public static StartMyTween DisableTheTween;


	public delegate void SetForceScale (ScreenType screen, bool isBig);
	public static SetForceScale ForceScale;

	float originalYValue;

	void OnEnable()
	{
		ForceScale += SetMyScale;
		StartTheTween += StartTween;
		SendBackTheTween += SendBackTween;
		DisableTheTween += DisableTween;
	}

	void OnDisable()
	{
		ForceScale -= SetMyScale;
		StartTheTween -= StartTween;
		SendBackTheTween -= SendBackTween;
		DisableTheTween -= DisableTween;
	}
	#endregion



	void Awake () {
		originalYValue = transform.localPosition.y;
		ToValueX = transform.localPosition.x;
		ToValueY = transform.localPosition.y;
		ToScale = transform.localScale;	

		// Off-screen placements are world coordinates: x = -20 or 20, y = 10 or -10. TweenScale
		// starts at zero scale instead.
		switch (tweenType) {
			case TweenType.TweenFromLeft:
				transform.position = new Vector3(-20f,transform.position.y,transform.position.z);
				break;
			case TweenType.TweenFromRight:
				transform.position = new Vector3(20f,transform.position.y,transform.position.z);
				break;
			case TweenType.TweenFromTop:
				transform.position = new Vector3(transform.position.x,10f,transform.position.z);
				break;
			case TweenType.TweenFromBottom:
				transform.position = new Vector3(transform.position.x,-10f,transform.position.z);
				break;
			case TweenType.TweenScale:
				transform.localScale = Vector3.zero;
				break;
		}
		// Captured after the move, so StartPos is the off-screen local position that SendBackTween
		// returns to.
		StartPos = transform.localPosition;
	}

	public void SetMyScale (ScreenType screen, bool isBig) {
		// CommonScreen elements react to every screen here, and only TweenScale elements are
		// affected. The scale snaps instantly to (0,0,1) or to the recorded scale.
		if(screen != screenType && screenType != ScreenType.CommonScreen)
			return;

		if(!tweenType.Equals(TweenType.TweenScale))
			return;

		Vector3 scale;

		if(!isBig)
			scale = new Vector3(0,0,1f);
		else
			scale = ToScale;

		transform.localScale = scale;
	}

	public void StartTween (ScreenType screen) {
		// Unlike the other handlers, this one requires an exact screen match, so CommonScreen
		// elements start only on a CommonScreen broadcast.
		if(screen != screenType )
			return;

		if((screenType == ScreenType.CommonScreen && screen == ScreenType.GamePlaySettings) ||
			(screenType == ScreenType.CommonScreen && screen == ScreenType.GameOverScreen))
		{
			return;
		}

		// During the tutorial, GamePlay elements never animate in.
		if(GUtilityForElriLio2.Me.PProgress.IsTutorial && screen == ScreenType.GamePlay)
			return;
		

		// Records the active screen for the listed screens; any other screen leaves it unchanged.
		switch(screen)
		{
		case ScreenType.MainMenuScreen:
			GUtilityForElriLio2.Me.ActiveScreen = ScreenType.MainMenuScreen;
			break;

		case ScreenType.SettingsScreen:
			GUtilityForElriLio2.Me.ActiveScreen = ScreenType.SettingsScreen;
			break;

		case ScreenType.StoreScreen:
			GUtilityForElriLio2.Me.ActiveScreen = ScreenType.StoreScreen;
			break;

		case ScreenType.CharacterSelectionScreen:
			GUtilityForElriLio2.Me.ActiveScreen = ScreenType.CharacterSelectionScreen;
			break;

        case ScreenType.GameOverScreen:
            GUtilityForElriLio2.Me.ActiveScreen  = ScreenType.GameOverScreen;
            break;

		case ScreenType.GamePlay:
			GUtilityForElriLio2.Me.ActiveScreen  = ScreenType.GamePlay;
			break;
        case ScreenType.MultiPlayer:
            GUtilityForElriLio2.Me.ActiveScreen  = ScreenType.MultiPlayer;
            break;
        case ScreenType.Localization:
            GUtilityForElriLio2.Me.ActiveScreen  = ScreenType.Localization;
            break;
            
        case ScreenType.GetFreeCoins:
            GUtilityForElriLio2.Me.ActiveScreen = ScreenType.GetFreeCoins;
            break;

		}
		// Random durations stagger the elements: moves take 0.2 to 0.4 seconds and scales take 0.2
		// to 0.6 seconds. Ignoring the time scale lets them run while the game is paused.
		float toTime = Random.Range(0.2f,0.4f);
		float scaleToTime = Random.Range (0.2f, 0.6f);
		switch (tweenType) {
			case TweenType.TweenFromLeft:
				// Only the one axis that was moved off-screen in Awake is animated back to its
				// recorded local value.
				iTween.MoveTo(gameObject,iTween.Hash("x",ToValueX, "islocal",true,"time",toTime, "easetype",iTween.EaseType.linear,"ignoretimescale",true));
				break;

			case TweenType.TweenFromRight:
				iTween.MoveTo(gameObject,iTween.Hash("x",ToValueX, "islocal",true,"time",toTime, "easetype",iTween.EaseType.linear,"ignoretimescale",true));
				break;

			case TweenType.TweenFromTop:
				iTween.MoveTo(gameObject,iTween.Hash("y",ToValueY, "islocal",true,"time",toTime, "easetype",iTween.EaseType.linear,"ignoretimescale",true));
				break;

			case TweenType.TweenFromBottom:
				iTween.MoveTo(gameObject,iTween.Hash("y",ToValueY, "islocal",true,"time",toTime, "easetype",iTween.EaseType.linear,"ignoretimescale",true));
				break;

			case TweenType.TweenScale:
				iTween.ScaleTo(gameObject,iTween.Hash("scale",ToScale, "islocal",true,"time",scaleToTime, "easetype",iTween.EaseType.easeOutBack,"ignoretimescale",true));
				break;
		}
	}

	public void SendBackTween (ScreenType screen) {
		if(screen != screenType )
			return;
		// Every move returns to StartPos in 0.5 seconds and scales shrink to zero in 0.3 seconds,
		// with no CommonScreen exception.
		switch (tweenType) {
		case TweenType.TweenFromLeft:
			iTween.MoveTo(gameObject,iTween.Hash("position",StartPos, "islocal",true,"time",0.5f));
			break;

		case TweenType.TweenFromRight:
			iTween.MoveTo(gameObject,iTween.Hash("position",StartPos, "islocal",true,"time",0.5f));
			break;

		case TweenType.TweenFromTop:
			iTween.MoveTo(gameObject,iTween.Hash("position",StartPos, "islocal",true,"time",0.5f));
			break;

		case TweenType.TweenFromBottom:
			iTween.MoveTo(gameObject,iTween.Hash("position",StartPos, "islocal",true,"time",0.5f));
			break;

		case TweenType.TweenScale:
			iTween.ScaleTo(gameObject,iTween.Hash("scale",Vector3.zero, "islocal",true,"time",0.3f));
			break;
		}
	}

	public void DisableTween (ScreenType screen) {
		// CommonScreen elements are deactivated by a disable broadcast for any screen.
		if(screen != screenType && screenType != ScreenType.CommonScreen)
			return;
		gameObject.SetActive(false);
	}
}
}
