// Stand-in for the community LetterSpacing text effect: the extra space between a text's letters, kept as a value; nothing is drawn.
namespace UnityEngine.UI
{
	public class LetterSpacing : BaseMeshEffect
	{
		[SerializeField] private float m_spacing = 0f;

		public float spacing
		{
			get { return m_spacing; }
			set
			{
				if (m_spacing == value) return;
				m_spacing = value;
				if (graphic != null) graphic.SetVerticesDirty();
			}
		}
	}
}
