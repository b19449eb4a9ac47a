// Stand-in for NGUI's UITexture: a widget that shows a texture; keeps it, and pixel-perfect takes its size.
public class UITexture : UIBasicSprite
{
    public bool fixedAspect;

    public override void MakePixelPerfect()
    {
        if (mTexture != null && mTexture.width > 0 && mTexture.height > 0)
        {
            mWidth = mTexture.width;
            mHeight = mTexture.height;
        }
        base.MakePixelPerfect();
    }
}
