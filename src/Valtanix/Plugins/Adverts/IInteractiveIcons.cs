/*
 * The ad network's icon adverts: icon ids and screen placements are registered, icons are shown
 * and hidden by variant, and events report each change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Valtanix.Plugins.Adverts {
	/// <summary>
	/// Small advert icons placed in the game's own screens.
	/// </summary>
	public interface IInteractiveIcons : IPluginModule {
		List<string> ShownVariants { get; }
		bool IsShown { get; }
		bool IsAvailable ();

		void RegisterSceneInteractiveIcon (int iconId);
		void UnegisterSceneInteractiveIcon (int iconId, float timeToHide);
		/// <summary>
		/// A placement is given by integer position and size; its removal takes the position and a
		/// hide delay instead.
		/// </summary>
		void RegisterInteractiveIconPlacement (int xPos, int yPos, int size);
		void UnregisterInteractiveIconPlacement (int xPos, int yPos, float timeToHide);
		void InitializeCoreUIInteractiveIcon (GameObject gameObject);

		event Action<string> IconsShown;
		event Action<string> IconsHidden;

		void Show (string variant);
		void Hide (string variant);
	}
}
