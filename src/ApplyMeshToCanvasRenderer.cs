/*
 * Pushes the assigned mesh into a sibling CanvasRenderer on ApplyMesh, and does nothing when there
 * is none.
 */
using UnityEngine;
using UnityEngine.UI;

public class ApplyMeshToCanvasRenderer : MonoBehaviour
{
    public Mesh mesh;

    public void ApplyMesh()
    {
        CanvasRenderer renderer = GetComponent<CanvasRenderer>();

        if (renderer != null)
        {
            renderer.SetMesh(mesh);
        }
    }
}
