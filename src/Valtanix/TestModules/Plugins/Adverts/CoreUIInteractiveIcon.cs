/*
 * Animates an advert icon inside a UI window. The icon's effect plays forward when the parent
 * window shows and backward when it hides; a click plays it backward and then forward again. Awake
 * subscribes to the window events, and OnDestroy removes them from the parent window again.
 */
namespace Valtanix.TestModules.Plugins.Adverts
{
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.EventSystems;
	using Valtanix;
	using Valtanix.Effects;
	using Valtanix.UI;

	public class CoreUIInteractiveIcon : MonoBehaviour, IPointerClickHandler, IPointerDownHandler
	{
		public Effect showEffect;
		public RawImage image;

		/// <summary>
		/// Missing inspector references are filled from children before the window events are
		/// wired, because the handlers use showEffect.
		/// </summary>
		protected void Awake ()
		{
			if (showEffect == null) {
				showEffect = GetComponentInChildren<Effect> ();
			}

			if (image == null) {
				image = GetComponentInChildren<RawImage> ();
			}
			InitializeWindowEvents ();
		}

		protected void OnDestroy ()
		{
			IWindow window = transform.GetComponentInParent<IWindow> ();
			if (window == null) {
				return;
			}

			window.WillShow -= Window_WillShow;
			window.WillHide -= Window_WillHide;
		}

		private void InitializeWindowEvents ()
		{
			Log.Info ("InitializeWindowEvents");
			IWindow window = transform.GetComponentInParent<IWindow> ();
			if (window == null) {
				Log.Error ("Core UI Interactive Icon has to be placed in a window to work");
				return;
			}
				
			// An already showing or visible window shows the icon now instead of waiting for the
			// next WillShow.
			if (window.IsShowing || window.IsVisible) {
				Window_WillShow ();
			} 
			
			window.WillShow += Window_WillShow;
			window.WillHide += Window_WillHide;
		}

		private void Window_WillShow ()
		{
			Log.Info ("Advert icon will show.");
			Show ();
		}

		private void Window_WillHide ()
		{
			Log.Info ("Advert icon will hide");
			Hide ();
		}
		#region IPointerClickHandler implementation

		public void OnPointerClick (PointerEventData eventData)
		{
			// Clicks are ignored while the effect plays, so one click cannot start a second
			// reverse-and-replay cycle.
			if (!showEffect.IsPlaying) {
				Click ();
			}
		}
		#endregion

		#region IPointerDownHandler implementation

		public void OnPointerDown (PointerEventData eventData)
		{
		}
		#endregion
		private void Click ()
		{
			showEffect.PlayFinished += ShowEffectPlayFinished;
			showEffect.PlayReverse ();
		}

		private void ShowEffectPlayFinished ()
		{
			// Unsubscribes first so that later reverse plays, such as on window hide, do not
			// trigger the replay. It then plays forward after a 0.1 real-time delay.
			showEffect.PlayFinished -= ShowEffectPlayFinished;
			Utils.InvokeAfterRealtime (showEffect.Play, 0.1f);
		}

		private void Show ()
		{
			showEffect.Play ();
		}

		private void Hide ()
		{
			showEffect.PlayReverse ();
		}
	}
}
