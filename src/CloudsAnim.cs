/*
 * Fades a mesh's vertex colors back and forth between two color arrays forever, one step per
 * frame, starting from the transparent set.
 */
using System.Collections;
using UnityEngine;

public class CloudsAnim : MonoBehaviour
{
    public float animationTime;

    public Color[] colorsDimm;
    public Color[] colorsTransparent;
    private Mesh mesh;

    private void Start()
    {
        mesh = GetComponent<MeshFilter>().sharedMesh;
        mesh.colors = colorsTransparent;

        Debug.Log("MESH VERTICLES " + mesh.vertices.Length);

        StopAllCoroutines();
        StartCoroutine(LerpColor(colorsTransparent, colorsDimm));
    }

    /// <summary>
    /// Interpolates over animationTime seconds of real time, so time scale doesn't affect it. The
    /// first frame shows colorsFrom because elapsed time is still zero. Both arrays need at least
    /// as many entries as the mesh has vertices.
    /// </summary>
    private IEnumerator LerpColor(Color[] colorsFrom, Color[] colorsTo)
    {
        renderer.enabled = true;

        float startTime = Time.realtimeSinceStartup;
        float elapsedTime = 0.0f;

        var colors = colorsFrom.Clone() as Color[];

        do
        {
            for (int i = 0; i < mesh.colors.Length; i++)
            {
                colors[i] = Color.Lerp(colorsFrom[i], colorsTo[i], elapsedTime / animationTime);
            }

            mesh.colors = colors;

            elapsedTime = Time.realtimeSinceStartup - startTime;
            yield return 0;
        } while (elapsedTime < animationTime);


        mesh.colors = colorsTo;

        // Swaps the two arrays so the next run fades back, for example a transparent-to-dim fade
        // is followed by dim-to-transparent.
        colorsDimm = colorsTransparent;
        colorsTransparent = mesh.colors;

        StartCoroutine(LerpColor(colorsTransparent, colorsDimm));
    }
}
