/*
 * Adds a step-based progress bar to the loading window: Show with a step count swaps the spinner
 * for the bar and resets it to 0%, SetProgress turns completed steps into a percentage and a bar
 * width, and OnHidden restores the default text and spinner for the next show.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Valtanix.UI;
using Valtanix.UI.Internal;
using Valtanix.Audio;
using Valtanix.UI.DefinedWindows;

namespace Valtanix.UI.DefinedWindows {
	public class LoadingWindowExtension : LoadingWindow {
		public Label textLabel;
		public GameObject LoadingIcon;
		public GameObject ProgressBar;
		public RectTransform Progress;
		public Label ProgressLabel;
		int steps;

		public override int RenderLayer {
			get {
				return int.MaxValue / 3;
			}
		}

		public void Show(int _steps, string _text = "loadingText") {
			Show();
			steps = _steps;
			textLabel.SetText(_text);
			ProgressLabel.SetTextDirectly ("0%");
			Progress.sizeDelta = new Vector2 (0f, Progress.sizeDelta.y);
			LoadingIcon.SetActive (false);
			ProgressBar.SetActive (true);
		}

		public void SetProgress(int completeSteps) {
			// Example: 3 of 4 steps gives 0.75, shown as 75% with a bar width of 525 out of 700;
			// with steps still 0, the float division gives NaN or infinity instead of throwing.
			float percent = (float)completeSteps / (float)steps;
			ProgressLabel.SetTextDirectly ((percent * 100f).ToString ("N0") + "%");
			Progress.sizeDelta = new Vector2 (percent * 700, Progress.sizeDelta.y);
		}

		protected override void OnHidden() {
			textLabel.SetText ("loadingText");
			LoadingIcon.SetActive (true);
			ProgressBar.SetActive (false);
			base.OnHidden ();
		}

		public void ShowWithoutTransition() {
			ShowCallArgs args = new ShowCallArgs();
			args.SkipTransition = true;
			Show(args);
		}

	}
}
