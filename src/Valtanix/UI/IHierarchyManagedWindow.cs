/*
 * Hierarchy.DropWindow calls DropInternal after removing the window from history, drawing and
 * focus.
 */
using System;

namespace Valtanix.UI {
	public interface IHierarchyManagedWindow {
		void DropInternal (Action callback);
	}
}
