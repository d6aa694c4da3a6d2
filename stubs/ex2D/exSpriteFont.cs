// Stand-in for ex2D's sprite font: a text on screen that keeps its text, scale and camera; nothing is drawn.
using UnityEngine;

public class exSpriteFont : MonoBehaviour
{
	public string text = string.Empty;
	public Vector2 scale = Vector2.one;
	public Camera renderCamera;

	/// <summary>Pushes the text and scale into the mesh; there is no mesh here, so the values simply stand.</summary>
	public void Commit() { }
}
