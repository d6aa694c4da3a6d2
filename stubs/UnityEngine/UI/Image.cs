// Stand-in for Unity's UI Image: the sprite and how it fills its rectangle, kept as values; nothing is drawn.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic, ILayoutElement
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

		[SerializeField] Sprite m_Sprite;
		[SerializeField] float m_FillAmount = 1f;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; SetAllDirty(); } }
		public Sprite overrideSprite { get; set; }
		public Type type { get; set; }
		public bool preserveAspect { get; set; }
		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
		public int fillOrigin { get; set; }
		public bool fillClockwise { get; set; } = true;
		public bool fillCenter { get; set; } = true;

		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }

		Sprite activeSprite { get { return overrideSprite != null ? overrideSprite : m_Sprite; } }

		public override Texture mainTexture { get { return activeSprite != null ? activeSprite.texture : null; } }

		/// <summary>Sizes the rectangle to the sprite's pixels.</summary>
		public void SetNativeSize()
		{
			if (activeSprite != null) rectTransform.sizeDelta = new Vector2(activeSprite.rect.width, activeSprite.rect.height);
		}

		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
		public virtual float minWidth { get { return 0f; } }
		public virtual float preferredWidth { get { return activeSprite != null ? activeSprite.rect.width : 0f; } }
		public virtual float flexibleWidth { get { return -1f; } }
		public virtual float minHeight { get { return 0f; } }
		public virtual float preferredHeight { get { return activeSprite != null ? activeSprite.rect.height : 0f; } }
		public virtual float flexibleHeight { get { return -1f; } }
		public virtual int layoutPriority { get { return 0; } }
	}
}
