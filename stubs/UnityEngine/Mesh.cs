// Stand-in for Unity's Mesh: a named mesh asset; no geometry is kept.
namespace UnityEngine
{
	public class Mesh : Object
	{
	}
}
