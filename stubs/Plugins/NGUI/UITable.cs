// Stand-in for NGUI's UITable: keeps its children in sibling order and Reposition lays them out in rows of
// `columns`, each cell as large as the largest widget in its row and column, plus padding.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
    public int columns;
    public Vector2 padding = Vector2.zero;

    public UITable()
    {
        hideInactive = true;
    }

    public override void Reposition()
    {
        repositionNow = false;
        List<Transform> list = GetChildList();
        int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
        int rows = (list.Count + cols - 1) / cols;
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[rows];
        for (int i = 0; i < list.Count; i++)
        {
            UIWidget w = list[i].GetComponent<UIWidget>();
            if (w != null)
            {
                colWidth[i % cols] = Mathf.Max(colWidth[i % cols], w.width);
                rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], w.height);
            }
        }
        float y = -padding.y;
        for (int r = 0; r < rows; r++)
        {
            float x = padding.x;
            for (int c = 0; c < cols && r * cols + c < list.Count; c++)
            {
                Transform t = list[r * cols + c];
                t.localPosition = new Vector3(x, y, t.localPosition.z);
                x += colWidth[c] + padding.x * 2f;
            }
            y -= rowHeight[r] + padding.y * 2f;
        }
    }
}
