using System.Collections;
using Valtanix.Plugins.Adverts;
using Valtanix.Unity;

namespace Valtanix.Advertisements {
	/// <summary>
	/// The banner: shown while both its own and the adverts' restrictions are unlocked, hidden
	/// while either is locked. It follows them every frame.
	/// </summary>
	public class BannerAdverts {
		readonly IBanner banner;
		readonly Semaphore advertsRestrictions;
		bool requested;

		internal BannerAdverts (IBanner banner, Semaphore advertsRestrictions, ICoroutineHost host) {
			this.banner = banner;
			this.advertsRestrictions = advertsRestrictions;
			DisplayRestrictions = new Semaphore ();
			host.StartCoroutine (Follow ());
		}

		/// <summary>
		/// While locked, the banner is hidden (e.g. during a tutorial or a match).
		/// </summary>
		public Semaphore DisplayRestrictions { get; private set; }

		IEnumerator Follow () {
			while (true) {
				bool allowed = advertsRestrictions.IsUnlocked && DisplayRestrictions.IsUnlocked;
				if (allowed && !requested) {
					requested = true;
					banner.Show ();
				} else if (!allowed && (requested || banner.IsShown)) {
					requested = false;
					banner.Hide ();
				}
				yield return null;
			}
		}
	}
}
