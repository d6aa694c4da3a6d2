// Stand-in for Unity's UI Text: the string and its font settings kept as values; its preferred size is a plain estimate from the characters and the font size.
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public enum HorizontalWrapMode { Wrap, Overflow }

	public enum VerticalWrapMode { Truncate, Overflow }
}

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

		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public float lineSpacing { get; set; } = 1f;
		public bool supportRichText { get; set; } = true;
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMinSize { get; set; } = 10;
		public int resizeTextMaxSize { get; set; } = 40;
		public HorizontalWrapMode horizontalOverflow { get; set; }
		public VerticalWrapMode verticalOverflow { get; set; }

		public override Texture mainTexture { get { return null; } }

		string[] Lines { get { return (supportRichText ? richTextTag.Replace(m_Text, string.Empty) : m_Text).Split('\n'); } }

		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
		public virtual float minWidth { get { return 0f; } }
		public virtual float flexibleWidth { get { return -1f; } }
		public virtual float minHeight { get { return 0f; } }
		public virtual float flexibleHeight { get { return -1f; } }
		public virtual int layoutPriority { get { return 0; } }

		/// <summary>The longest line's characters times half the font size.</summary>
		public virtual float preferredWidth { get { return Lines.Max(l => l.Length) * fontSize * CharWidth; } }

		/// <summary>The lines times the font size and line spacing.</summary>
		public virtual float preferredHeight { get { return Lines.Length * fontSize * lineSpacing; } }
	}
}
