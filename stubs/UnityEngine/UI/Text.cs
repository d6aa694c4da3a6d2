// Stand-in for Unity's UI Text: the string and its font settings kept as values; its preferred size is a plain estimate from the characters and the font size.
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
	public class Text : MaskableGraphic, ILayoutElement
	{
		/// <summary>Width of an average character as a share of the font size.</summary>
		const float CharWidth = 0.5f;

		static readonly Regex richTextTag = new Regex("<[^>]*>");

		[SerializeField] protected string m_Text = string.Empty;

		public virtual string text
		{
			get { return m_Text; }
			set
			{
				if (m_Text == (value ?? string.Empty)) return;
				m_Text = value ?? string.Empty;
				SetVerticesDirty();
				SetLayoutDirty();
			}
		}
		public int fontSize { get; set; } = 14;
		public float lineSpacing { get; set; } = 1f;
		public bool supportRichText { get; set; } = true;

		string[] Lines { get { return (supportRichText ? richTextTag.Replace(m_Text, string.Empty) : m_Text).Split('\n'); } }

		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }

		/// <summary>The longest line's characters times half the font size.</summary>
		public virtual float preferredWidth { get { return Lines.Max(l => l.Length) * fontSize * CharWidth; } }

		/// <summary>The lines times the font size and line spacing.</summary>
		public virtual float preferredHeight { get { return Lines.Length * fontSize * lineSpacing; } }
	}
}
