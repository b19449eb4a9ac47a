// Stand-in for NGUI's UIRect: the base of widgets and panels; an alpha and four anchors filled by SetAnchor,
// which resize the rect to its anchor target.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint()
        {
        }

        public AnchorPoint(float relative)
        {
            this.relative = relative;
        }

        public void Set(Transform target, float relative, int absolute)
        {
            this.target = target;
            this.relative = relative;
            this.absolute = absolute;
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    public abstract float alpha { get; set; }

    protected virtual void Awake()
    {
    }

    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        Transform t = go != null ? go.transform : null;
        leftAnchor.Set(t, 0f, left);
        rightAnchor.Set(t, 1f, right);
        bottomAnchor.Set(t, 0f, bottom);
        topAnchor.Set(t, 1f, top);
        UpdateAnchors();
    }

    // Anchors every side to the parent at the given relative points and pixel offsets.
    public void SetAnchor(float left, int leftOffset, float bottom, int bottomOffset,
        float right, int rightOffset, float top, int topOffset)
    {
        Transform parent = transform.parent;
        leftAnchor.Set(parent, left, leftOffset);
        bottomAnchor.Set(parent, bottom, bottomOffset);
        rightAnchor.Set(parent, right, rightOffset);
        topAnchor.Set(parent, top, topOffset);
        UpdateAnchors();
    }

    public virtual void UpdateAnchors()
    {
    }

    // The size of an anchor target: its widget's or panel's size, or null when it has neither.
    protected static Vector2? SizeOf(Transform t)
    {
        if (t == null)
        {
            return null;
        }
        UIWidget w = t.GetComponent<UIWidget>();
        if (w != null)
        {
            return new Vector2(w.width, w.height);
        }
        UIPanel p = t.GetComponent<UIPanel>();
        if (p != null)
        {
            return new Vector2(p.width, p.height);
        }
        return null;
    }
}
