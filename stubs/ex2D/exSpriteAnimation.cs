// Stands in for ex2D's sprite animation: keeps the clip shown, its frame and whether it plays.
using UnityEngine;

public class exSpriteAnimClip : ScriptableObject
{
}

public class exSpriteAnimation : MonoBehaviour
{
    public exSpriteAnimClip defaultAnimation;
    public string clip;
    public int frame;
    public bool isPlaying;

    public void PlayDefault()
    {
        SetFrame(defaultAnimation.name, 0);
        isPlaying = true;
    }

    /// <summary>Shows that frame of the clip and stops there.</summary>
    public void SetFrame(string animName, int frame)
    {
        clip = animName;
        this.frame = frame;
        isPlaying = false;
    }
}
