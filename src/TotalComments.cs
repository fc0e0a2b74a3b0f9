using UnityEngine;

/// <summary>
/// The end screen's comment on a run: one text per star count, or noScoreText when the run scored
/// nothing.
/// </summary>
public class TotalComments : MonoBehaviour
{
    public string noScoreText;
    public string[] starTexts;

    public string GetText(int finalScore, int starCount)
    {
        if (finalScore <= 0) {
            return noScoreText;
        }
        return starTexts[Mathf.Clamp(starCount, 0, starTexts.Length - 1)];
    }
}
