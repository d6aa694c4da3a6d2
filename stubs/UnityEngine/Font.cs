// Stand-in for Unity's Font: a named font asset; no glyphs.
namespace UnityEngine
{
	public class Font : Object
	{
		public Font() { }

		public Font(string name) { this.name = name; }
	}
}
