// Stand-in for Unity's UI RawImage: a texture, kept as a value; nothing is drawn.
namespace UnityEngine.UI
{
	public class RawImage : MaskableGraphic
	{
		[SerializeField] Texture m_Texture;

		public Texture texture { get { return m_Texture; } set { m_Texture = value; SetMaterialDirty(); } }
	}
}
