// Stand-in for Unity's TextMesh: a text in the world with its colour and size; nothing is drawn.
namespace UnityEngine
{
	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text { get; set; } = string.Empty;
		public Font font { get; set; }
		public Color color { get; set; } = Color.white;
		public float characterSize { get; set; } = 1f;
	}
}
