// Stand-in for NGUI's UILabel: keeps its text (null becomes ""), font, font size, alignment and effect.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
        Outline8,
    }

    string mText = "";
    Font mFont;
    int mFontSize = 16;
    NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
    Effect mEffectStyle = Effect.None;
    Color mEffectColor = Color.black;

    public string text
    {
        get { return mText; }
        // This sets mChanged even for the same text; NGUI marks the label changed only when the
        // text differs.
        set { mText = value ?? ""; mChanged = true; }
    }

    public Font trueTypeFont
    {
        get { return mFont; }
        set { mFont = value; mChanged = true; }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = value; mChanged = true; }
    }

    public NGUIText.Alignment alignment
    {
        get { return mAlignment; }
        set { mAlignment = value; mChanged = true; }
    }

    public Effect effectStyle
    {
        get { return mEffectStyle; }
        set { mEffectStyle = value; mChanged = true; }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value; mChanged = true; }
    }
}
