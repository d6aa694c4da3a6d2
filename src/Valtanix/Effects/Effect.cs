using System;
using System.Collections;
using UnityEngine;

namespace Valtanix.Effects {
	/// <summary>
	/// A show or press animation of a UI object: it runs its progress from 0 to 1 (Play) or back
	/// (PlayReverse) over its duration and fades the object's CanvasGroup, if it has one, with it.
	/// </summary>
	public class Effect : MonoBehaviour {
		public float duration = 0.3f;

		float progress;
		float target;
		Coroutine running;

		public bool IsPlaying { get { return running != null; } }

		public event Action PlayFinished;

		public void Play () {
			Run (1f);
		}

		public void PlayReverse () {
			Run (0f);
		}

		public void Stop () {
			if (running != null) {
				StopCoroutine (running);
				running = null;
			}
		}

		/// <summary>
		/// Stops the running play or reverse at its end.
		/// </summary>
		public void Skip () {
			Stop ();
			Apply (target);
		}

		public void ResetEffect () {
			Stop ();
			Apply (0f);
		}

		void Run (float target) {
			Stop ();
			this.target = target;
			if (!gameObject.activeInHierarchy) {
				Apply (target);
				Finished ();
				return;
			}
			running = StartCoroutine (Animate (target));
		}

		IEnumerator Animate (float target) {
			float from = progress;
			for (float time = 0f; time < duration; time += Time.unscaledDeltaTime) {
				Apply (Mathf.Lerp (from, target, time / duration));
				yield return null;
			}
			Apply (target);
			running = null;
			Finished ();
		}

		void Apply (float value) {
			progress = value;
			var group = GetComponent<CanvasGroup> ();
			if (group != null) {
				group.alpha = value;
			}
		}

		void Finished () {
			if (PlayFinished != null) {
				PlayFinished ();
			}
		}
	}
}
