// Stand-in for NGUI's UIBasicSprite: the shared base of sprites and textures; keeps flip and fill amount.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Flip
    {
        Nothing,
        Horizontally,
        Vertically,
        Both,
    }

    protected Flip mFlip = Flip.Nothing;
    protected float mFillAmount = 1f;

    public Flip flip
    {
        get { return mFlip; }
        set { mFlip = value; mChanged = true; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); mChanged = true; }
    }
}
