// Stand-in for Unity's UI RawImage: a texture and the part of it shown, kept as values; nothing is drawn.
namespace UnityEngine.UI
{
	public class RawImage : MaskableGraphic
	{
		[SerializeField] Texture m_Texture;

		public Texture texture { get { return m_Texture; } set { m_Texture = value; SetMaterialDirty(); } }

		public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public override Texture mainTexture { get { return m_Texture; } }
	}
}
