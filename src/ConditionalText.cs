using UnityEngine;

/// <summary>
/// Picks a text by a value: texts[i] for the first limits[i] the value does not pass, the last
/// text past every limit (one text more than limits).
/// </summary>
public class ConditionalText : MonoBehaviour
{
    public float[] limits;
    public string[] texts;

    public string GetText(float value)
    {
        int i = 0;
        while (i < limits.Length && value > limits[i]) {
            i++;
        }
        return texts[i];
    }
}
