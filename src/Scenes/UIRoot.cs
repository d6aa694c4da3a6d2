using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Hosting;
using Valtanix.UI;
using Valtanix.UI.DefinedWindows;

/// <summary>
/// The framework's UI root: the UI camera and canvas, the event system, and the defined windows
/// (message dialog, loading window, activity window).
/// </summary>
public static class UIRoot
{
	/// <summary>
	/// The layer of the UI, the only one the UI camera draws.
	/// </summary>
	public const int UILayer = 5;

	[ResourceBuilder("Valtanix/UIRoot")]
	static GameObject Build()
	{
		var root = new GameObject("UIRoot");
		root.AddComponent<EventSystem>();
		var camera = View.Add<Camera>(root.transform, "UICamera");
		camera.cullingMask = 1 << UILayer;
		var canvas = root.AddComponent<Canvas>();
		canvas.renderMode = RenderMode.ScreenSpaceCamera;
		canvas.worldCamera = camera;

		var dialog = View.Window<MessageDialog>(root.transform, "MessageDialog");
		dialog.titleLabel = View.Label(dialog.transform, "Title");
		dialog.textLabel = View.Label(dialog.transform, "Text");
		dialog.buttons = new[] {
			View.Button<Button>(dialog.transform, "Button0"),
			View.Button<Button>(dialog.transform, "Button1"),
			View.Button<Button>(dialog.transform, "Button2")
		};

		var loading = View.Window<LoadingWindowExtension>(root.transform, "LoadingWindow");
		loading.textLabel = View.Label(loading.transform, "Text", "loadingText");
		loading.LoadingIcon = new GameObject("LoadingIcon");
		loading.LoadingIcon.transform.SetParent(loading.transform, false);
		loading.ProgressBar = new GameObject("ProgressBar");
		loading.ProgressBar.transform.SetParent(loading.transform, false);
		loading.ProgressBar.SetActive(false);
		loading.Progress = View.Add<RectTransform>(loading.ProgressBar.transform, "Progress");
		loading.Progress.sizeDelta = new Vector2(0f, 40f);
		loading.ProgressLabel = View.Label(loading.ProgressBar.transform, "ProgressLabel");

		var activity = View.Window<ActivityWindow>(root.transform, "ActivityWindow", true);
		activity.gameObject.AddComponent<Canvas>();
		return root;
	}
}
