using UnityEngine;

/// <summary>
/// A text of the GUI; the font is taken from this object or its children if none is set.
/// </summary>
public class Label : MonoBehaviour
{
    public exSpriteFont spriteFont;

    protected virtual void Awake()
    {
        if (spriteFont == null) {
            spriteFont = GetComponentInChildren<exSpriteFont>();
        }
    }
}
