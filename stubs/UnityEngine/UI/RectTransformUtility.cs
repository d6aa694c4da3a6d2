// Stand-in for Unity's RectTransformUtility: screen points onto a RectTransform's plane, through the canvas camera or straight for an overlay canvas.
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			if (cam == null) { worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z); return true; }
			worldPoint = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
			worldPoint.z = rect.position.z;
			return true;
		}
	}
}
