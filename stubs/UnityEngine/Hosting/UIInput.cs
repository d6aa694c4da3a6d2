// Stand-in for Unity's pointer input module, driven by the host (stubs/Player and the tests): presses and drags on UI objects sent through ExecuteEvents as a touch would send them.
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Hosting
{
	public static class UIInput
	{
		/// <summary>True while the host's press or drag is being delivered.</summary>
		internal static bool PointerOverUI { get; private set; }

		/// <summary>Whether a touch can reach the object: active, and no CanvasGroup on it or above it blocks raycasts.</summary>
		public static bool Reachable(GameObject go)
		{
			return go != null && go.activeInHierarchy && CanvasGroup.Allows(go, g => g.blocksRaycasts);
		}

		/// <summary>The active object with this name (or ending in this "parent/child" path) that a touch can reach; of several, the one drawn on top, a live button before a dead one.</summary>
		public static GameObject FindActive(string name)
		{
			// Drawn later (deeper in the tree walk) means on top, within the same sorting order.
			return Engine.AllGameObjects().Where(g => g.transform.parent == null)
				.SelectMany(root => root.Subtree(false))
				.Select((g, drawn) => new { g, drawn })
				.Where(x => Matches(x.g, name) && Reachable(x.g))
				.OrderBy(x => x.g.GetComponents<UI.Selectable>().Any(s => !s.IsActive() || !s.IsInteractable()))
				.ThenByDescending(x => SortingOrder(x.g)).ThenByDescending(x => x.drawn)
				.Select(x => x.g).FirstOrDefault();
		}

		/// <summary>Presses and releases on the object: pointer down, up and click, each to the object or its nearest parent that handles it. False when nothing there handles a press.</summary>
		public static bool Click(GameObject go)
		{
			if (!Reachable(go)) return false;
			var data = Press(go);
			var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
			Release(data, go, clickHandler);
			return data.pointerPress != null;
		}

		/// <summary>Presses on one object, drags over steps moves onto the other, drops there and releases.</summary>
		public static bool Drag(GameObject from, GameObject to, int steps)
		{
			if (!Reachable(from)) return false;
			var data = Press(from);
			data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(from);
			if (data.pointerDrag != null) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
			Vector2 start = data.position, end = to != null ? ScreenPosition(to) : start;
			PointerOverUI = true;
			for (int i = 1; i <= steps; i++)
			{
				var next = Vector2.Lerp(start, end, (float)i / steps);
				data.delta = next - data.position;
				data.position = next;
				if (i == 1)
				{
					data.dragging = true;
					data.eligibleForClick = false;
					if (data.pointerDrag != null) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
				}
				if (data.pointerDrag != null) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
				Engine.Frame();
			}
			var hit = Raycast(to, data.position);
			data.pointerCurrentRaycast = hit;
			data.pointerEnter = hit.gameObject;
			Release(data, to, null);
			return data.pointerDrag != null;
		}

		static PointerEventData Press(GameObject go)
		{
			PointerOverUI = true;
			var position = ScreenPosition(go);
			var hit = Raycast(go, position);
			var data = new PointerEventData(EventSystem.current)
			{
				button = PointerEventData.InputButton.Left,
				position = position,
				pressPosition = position,
				pointerCurrentRaycast = hit,
				pointerPressRaycast = hit,
				pointerEnter = go,
				eligibleForClick = true,
				clickCount = 1,
				clickTime = Time.unscaledTime,
			};
			data.pointerPress = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler)
				?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
			return data;
		}

		static void Release(PointerEventData data, GameObject over, GameObject clickHandler)
		{
			ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
			if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
				ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
			if (over != null && data.dragging) ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.dropHandler);
			if (data.pointerDrag != null && data.dragging)
				ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
			data.dragging = false;
			PointerOverUI = false;
		}

		static RaycastResult Raycast(GameObject go, Vector2 position)
		{
			if (go == null) return new RaycastResult { screenPosition = position };
			return new RaycastResult { gameObject = go, screenPosition = position, worldPosition = go.transform.position, camera = CanvasCamera(go) };
		}

		static Camera CanvasCamera(GameObject go)
		{
			var canvas = go.GetComponentInParent<Canvas>();
			return canvas != null && canvas.rootCanvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.rootCanvas.worldCamera : null;
		}

		/// <summary>Where the object is on the screen: through its canvas camera, or its position itself on an overlay canvas.</summary>
		static Vector2 ScreenPosition(GameObject go)
		{
			var cam = CanvasCamera(go);
			var p = go.transform.position;
			return cam != null ? (Vector2)cam.WorldToScreenPoint(p) : new Vector2(p.x, p.y);
		}

		static int SortingOrder(GameObject go)
		{
			for (var t = go.transform; t != null; t = t.parent)
			{
				var c = t.GetComponent<Canvas>();
				if (c != null && c.enabled && (c.overrideSorting || c.isRootCanvas)) return c.sortingOrder;
			}
			return int.MinValue;
		}

		internal static bool Matches(GameObject go, string name)
		{
			if (!name.Contains("/")) return go.name == name;
			var path = go.name;
			for (var t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
			return path == name || path.EndsWith("/" + name);
		}
	}
}
