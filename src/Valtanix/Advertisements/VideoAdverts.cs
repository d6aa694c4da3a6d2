using System;
using Valtanix.Plugins.Adverts;

namespace Valtanix.Advertisements {
	/// <summary>
	/// Rewarded videos: Show ends in PlaybackFinished (watched to the end, so the reward is due),
	/// PlaybackFailed or PlaybackCancelled, each with the variant shown.
	/// </summary>
	public class VideoAdverts {
		readonly IVideo video;

		internal VideoAdverts (IVideo video) {
			this.video = video;
			video.ShowingSuccess += variant => Raise (PlaybackFinished, variant);
			video.ShowingFail += variant => Raise (PlaybackFailed, variant);
			video.ShowingCancel += variant => Raise (PlaybackCancelled, variant);
		}

		public event Action<string> PlaybackFinished;
		public event Action<string> PlaybackFailed;
		public event Action<string> PlaybackCancelled;

		public bool IsAvailable (string variant) {
			return video.IsAvailable (variant);
		}

		/// <summary>
		/// A video that is not available fails at once.
		/// </summary>
		public void Show (string variant) {
			if (!IsAvailable (variant)) {
				Raise (PlaybackFailed, variant);
				return;
			}
			video.Show (variant);
		}

		static void Raise (Action<string> handlers, string variant) {
			if (handlers != null) {
				handlers (variant);
			}
		}
	}
}
