// Stand-in for Unity's TextAsset: the text of a file under Resources.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset() : this(string.Empty) { }

		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? string.Empty); }

		internal TextAsset(byte[] bytes) { data = bytes; }

		public string text { get { return Encoding.UTF8.GetString(data); } }
	}
}
