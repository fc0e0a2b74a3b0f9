/*
 * A delay button whose caption is an exSpriteFont, taken from the children when not assigned.
 * Awake copies the serialized text into that font.
 */
using UnityEngine;

public class CaptionDelayButton : DelayButton 
{
    public string text;
    public exSpriteFont font;

    public string Text
    {
        get { return font.text; }
        set
        {
            // The font is written only when the caption actually changes.
            if (font.text != value) { 
                font.text = value;
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();
        if (font == null) {
            font = GetComponentInChildren<exSpriteFont>();
        }
        Text = text;
    }
}
