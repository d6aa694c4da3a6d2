// Stand-in for Unity's Camera: an orthographic view onto the 1080 x 1920 screen with its conversions; nothing is rendered.
namespace UnityEngine
{
	/// <summary>
	/// Every conversion here is orthographic, mapping points linearly through orthographicSize and
	/// aspect. Unlike a Unity camera, there is no perspective case, and Unity projects in
	/// perspective unless the camera is set to orthographic.
	/// </summary>
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		float? fixedAspect;

		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public RenderTexture targetTexture { get; set; }

		/// <summary>The part of the screen the camera draws to, in viewport units.</summary>
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public Rect pixelRect { get { return new Rect(rect.x * ScreenWidth, rect.y * ScreenHeight, pixelWidth, pixelHeight); } }
		public int pixelWidth { get { return (int)(rect.width * ScreenWidth); } }
		public int pixelHeight { get { return (int)(rect.height * ScreenHeight); } }

		public float aspect
		{
			get { return fixedAspect ?? (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); }
			set { fixedAspect = value; }
		}

		int ScreenWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		int ScreenHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		/// <summary>Draws nothing.</summary>
		public void Render() { }

		public Vector3 WorldToViewportPoint(Vector3 world)
		{
			var local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			return new Vector3(local.x / (2f * orthographicSize * aspect) + 0.5f, local.y / (2f * orthographicSize) + 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 viewport)
		{
			var local = new Vector3((viewport.x - 0.5f) * 2f * orthographicSize * aspect, (viewport.y - 0.5f) * 2f * orthographicSize, viewport.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 ViewportToScreenPoint(Vector3 viewport)
		{
			var r = pixelRect;
			return new Vector3(r.x + viewport.x * r.width, r.y + viewport.y * r.height, viewport.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 screen)
		{
			var r = pixelRect;
			return new Vector3(r.width > 0f ? (screen.x - r.x) / r.width : 0f, r.height > 0f ? (screen.y - r.y) / r.height : 0f, screen.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 world) { return ViewportToScreenPoint(WorldToViewportPoint(world)); }

		public Vector3 ScreenToWorldPoint(Vector3 screen) { return ViewportToWorldPoint(ScreenToViewportPoint(screen)); }

		/// <summary>A ray from the near plane along the camera's view, through the screen point.</summary>
		public Ray ScreenPointToRay(Vector3 screen)
		{
			var v = ScreenToViewportPoint(screen);
			v.z = nearClipPlane;
			return new Ray(ViewportToWorldPoint(v), transform.forward);
		}
	}
}
