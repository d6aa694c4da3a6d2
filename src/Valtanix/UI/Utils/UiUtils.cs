/*
 * Extension helpers: an ancestor component lookup that skips the object itself, and an IList swap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Valtanix.UI.Utils {
	static class UiUtils {
		public static T GetComponentInParentExcludingSelf<T> (this Component component) where T : Component {
			// Walks up from the parent to the root and returns null if no ancestor has a T.
			for (Transform current = component.transform.parent; current != null; current = current.parent) {
				var result = current.GetComponent<T> ();
				if (result != null) {
					return result;
				}
			}

			return null;
		}

		public static void Swap (this IList list, int indexA, int indexB) {
			// An out-of-range index on either side makes Swap do nothing.
			if ((indexA <= -1) || (indexA >= list.Count)) {
				return;
			}

			if ((indexB <= -1) || (indexB >= list.Count)) {
				return;
			}

			var tmp = list[indexA];
			list[indexA] = list[indexB];
			list[indexB] = tmp;
		}
	}
}
