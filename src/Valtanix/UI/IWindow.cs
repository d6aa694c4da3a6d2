/*
 * A window the hierarchy finds by key and draws in order of RenderLayer × 1000 + RenderOffset.
 */
using System;
using UnityEngine;

namespace Valtanix.UI {
	public interface IWindow : IUIElement {
		string Key { get; }
		Canvas Canvas { get; }
		string SourceScene { get; }
		string Group { get; }
		int RenderLayer { get; }
		int RenderOffset { get; }
		int HierarchyPower { get; }

		event Action<string, string> KeyChanged;

		void Drop (Action callback);
		void SetKey (string newKey);
	}
}
