// Stand-in for NGUI's UIWidget: keeps color/alpha, depth, size, pivot and aspect settings; gives its world
// corners from its transform; anchors resize it to their target.
using UnityEngine;

/// <summary>
/// Unlike NGUI, where anchors place each edge of the widget and so set both its position and its
/// size, UpdateAnchors here only sets width and height and leaves the transform where it is.
/// MakePixelPerfect only rounds the local position, while NGUI's also resets the scale to plus or
/// minus one. Width and height are not raised to a minimum size as NGUI's are.
/// </summary>
public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public enum AspectRatioSource
    {
        Free,
        BasedOnWidth,
        BasedOnHeight,
    }

    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public float aspectRatio = 1f;
    public bool fillGeometry = true;
    public UIGeometry geometry = new UIGeometry();

    // The draw call the widget is batched in; none until a panel assigns one.
    [System.NonSerialized]
    public UIDrawCall drawCall;

    protected Color mColor = Color.white;
    protected Pivot mPivot = Pivot.Center;
    protected int mWidth = 100;
    protected int mHeight = 100;
    protected int mDepth;
    protected bool mChanged = true;
    protected Material mMat;
    protected Texture mTexture;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; mChanged = true; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; mChanged = true; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    public int width
    {
        get { return mWidth; }
        set
        {
            mWidth = value;
            if (keepAspectRatio == AspectRatioSource.BasedOnWidth && aspectRatio > 0f)
            {
                mHeight = Mathf.RoundToInt(value / aspectRatio);
            }
            mChanged = true;
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            mHeight = value;
            if (keepAspectRatio == AspectRatioSource.BasedOnHeight)
            {
                mWidth = Mathf.RoundToInt(value * aspectRatio);
            }
            mChanged = true;
        }
    }

    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    // Fraction of the size that lies left of / below the transform's origin.
    public Vector2 pivotOffset
    {
        get
        {
            int p = (int)mPivot;
            return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
        }
    }

    // Bottom-left, top-left, top-right, bottom-right, in world space.
    public Vector3[] worldCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth;
            float y0 = -po.y * mHeight;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;
            Transform t = transform;
            return new Vector3[]
            {
                t.TransformPoint(new Vector3(x0, y0, 0f)),
                t.TransformPoint(new Vector3(x0, y1, 0f)),
                t.TransformPoint(new Vector3(x1, y1, 0f)),
                t.TransformPoint(new Vector3(x1, y0, 0f)),
            };
        }
    }

    public virtual Material material
    {
        get { return mMat; }
        set { mMat = value; }
    }

    public virtual Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; mChanged = true; }
    }

    // Snaps the position to whole pixels.
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
    }

    public override void UpdateAnchors()
    {
        Vector2? h = SizeOf(leftAnchor.target);
        if (h.HasValue)
        {
            float left = h.Value.x * leftAnchor.relative + leftAnchor.absolute;
            float right = h.Value.x * rightAnchor.relative + rightAnchor.absolute;
            mWidth = Mathf.Max(0, Mathf.RoundToInt(right - left));
        }
        Vector2? v = SizeOf(bottomAnchor.target);
        if (v.HasValue)
        {
            float bottom = v.Value.y * bottomAnchor.relative + bottomAnchor.absolute;
            float top = v.Value.y * topAnchor.relative + topAnchor.absolute;
            mHeight = Mathf.Max(0, Mathf.RoundToInt(top - bottom));
        }
        mChanged = true;
    }
}
