// Stand-in for NGUI's UICenterOnChild: CenterOn scrolls the scroll view above it so the target sits in the
// middle of the view's panel, along the view's movement axis.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    GameObject mCenteredObject;

    public GameObject centeredObject { get { return mCenteredObject; } }

    public void CenterOn(Transform target)
    {
        if (target == null)
        {
            return;
        }
        mCenteredObject = target.gameObject;
        UIScrollView view = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (view == null)
        {
            return;
        }
        UIPanel p = view.panel;
        Vector3 local = view.transform.InverseTransformPoint(target.position);
        Vector2 center = p != null ? p.clipOffset + new Vector2(p.baseClipRegion.x, p.baseClipRegion.y) : Vector2.zero;
        Vector3 offset = new Vector3(local.x - center.x, local.y - center.y, 0f);
        if (view.movement == UIScrollView.Movement.Horizontal)
        {
            offset.y = 0f;
        }
        else if (view.movement == UIScrollView.Movement.Vertical)
        {
            offset.x = 0f;
        }
        view.MoveRelative(-offset);
    }
}
