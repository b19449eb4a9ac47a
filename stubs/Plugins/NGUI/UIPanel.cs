// Stand-in for NGUI's UIPanel: keeps its alpha, depth, clip region and clip offset; without a clip region its
// size is the screen's.
using UnityEngine;

public class UIPanel : UIRect
{
    float mAlpha = 1f;
    int mDepth;
    Vector2 mClipOffset = Vector2.zero;
    Vector4 mClipRange = Vector4.zero;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    // Center x, y and size z, w of the clipped area.
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public float width { get { return mClipRange.z > 0f ? mClipRange.z : Screen.width; } }

    public float height { get { return mClipRange.w > 0f ? mClipRange.w : Screen.height; } }
}
