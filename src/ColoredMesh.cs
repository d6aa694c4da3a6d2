using UnityEngine;

/// <summary>
/// UI system mesh. For now it has only utility methods and data class without interface, because it uses Vertex[] struct, which is not accessible from other places
/// </summary>
public class ColoredMesh : MonoBehaviour {
	public bool saveMesh = false;

	//data
	public Vertex[] vertices;
	public Triangle[] triangles;

	public string meshName = "NewMesh";

	//data structure - shall be struct
	[System.Serializable] public struct Vertex {
		//point coordinates
		public Vector3 position;
		//texture coordinagtes
		public Vector2 uv;
		//point color
		public Color color;
		public Color colorInNormal;

		//color
		public Vector3 ConvertColorToVector3() {
			return new Vector3(colorInNormal.r, colorInNormal.g, colorInNormal.b);
		}
	}
	/// <summary>
	/// Expected to hold exactly three indices into vertices.
	/// </summary>
	[System.Serializable] public struct Triangle {
		public int[] threeVertexIDs;
	}

	//apply the mesh
	public void ApplyMesh(Mesh mesh) {
		CanvasRenderer canvasRenderer = GetComponent<CanvasRenderer>();
		if (canvasRenderer != null) {
			canvasRenderer.SetMesh(mesh);
		}
	}
}
