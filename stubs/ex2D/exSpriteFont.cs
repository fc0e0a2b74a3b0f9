// Stands in for ex2D's exSpriteFont: a text label. Commit lays the text out as a mesh of 0.5
// units a character, so renderer.bounds gives its width.
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class exSpriteFont : MonoBehaviour
{
    public const float CharWidth = 0.5f;
    public string text = "";
    public Color botColor = Color.white;

    public void Commit()
    {
        float half = text.Length * CharWidth / 2;
        GetComponent<MeshFilter>().mesh.vertices = new[] { new Vector3(-half, -0.5f, 0), new Vector3(half, 0.5f, 0) };
    }
}
