// Stand-in for NGUI's UIScrollView: scrolling moves the view's transform and shifts its panel's clip offset
// the other way; MoveToTop returns to where the view started.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    public Movement movement = Movement.Horizontal;

    Vector3 mStartPosition;
    Vector2 mStartOffset;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    void Awake()
    {
        mStartPosition = transform.localPosition;
        if (panel != null)
        {
            mStartOffset = panel.clipOffset;
        }
    }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p != null)
        {
            p.clipOffset -= new Vector2(relative.x, relative.y);
        }
    }

    public void MoveToTop()
    {
        transform.localPosition = mStartPosition;
        if (panel != null)
        {
            panel.clipOffset = mStartOffset;
        }
    }
}
