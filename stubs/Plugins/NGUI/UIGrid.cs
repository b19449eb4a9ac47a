// Stand-in for NGUI's UIGrid: keeps its children in sibling order and Reposition lays them out in cells of
// cellWidth x cellHeight, maxPerLine to a line, by setting their local positions.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index >= 0 && index < list.Count ? list[index] : null;
    }

    public int GetIndex(Transform trans)
    {
        return GetChildList().IndexOf(trans);
    }

    public void AddChild(Transform trans)
    {
        if (trans == null)
        {
            return;
        }
        trans.parent = transform;
        Reposition();
    }

    // Lays out the other children as if this one were gone; it stays a child.
    public bool RemoveChild(Transform t)
    {
        List<Transform> list = GetChildList();
        if (!list.Remove(t))
        {
            return false;
        }
        Place(list);
        return true;
    }

    public override void Reposition()
    {
        repositionNow = false;
        Place(GetChildList());
    }

    void Place(List<Transform> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int across = maxPerLine > 0 ? i / maxPerLine : 0;
            Transform t = list[i];
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * along, -cellHeight * across, z)
                : new Vector3(cellWidth * across, -cellHeight * along, z);
        }
    }
}
