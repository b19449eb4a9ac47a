// Stand-in for uGUI's LayoutGroup and GridLayoutGroup: the grid places its active RectTransform children in cells
// (from the top-left, row by row) every LateUpdate.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        protected List<RectTransform> rectChildren
        {
            get
            {
                List<RectTransform> list = new List<RectTransform>();
                for (int i = 0; i < transform.childCount; i++)
                {
                    RectTransform child = transform.GetChild(i) as RectTransform;
                    if (child != null && child.gameObject.activeInHierarchy)
                    {
                        list.Add(child);
                    }
                }
                return list;
            }
        }

        public abstract void SetLayoutHorizontal();

        public abstract void SetLayoutVertical();

        /// <summary>
        /// The grid is redone on every LateUpdate here, while Unity lays groups out only when the
        /// layout system rebuilds one marked dirty.
        /// </summary>
        protected virtual void LateUpdate()
        {
            SetLayoutHorizontal();
            SetLayoutVertical();
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint
        {
            Flexible = 0,
            FixedColumnCount = 1,
            FixedRowCount = 2,
        }

        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;

        private int Columns(int count)
        {
            if (constraint == Constraint.FixedColumnCount)
            {
                return Math.Max(1, constraintCount);
            }
            if (constraint == Constraint.FixedRowCount)
            {
                return Math.Max(1, (count + constraintCount - 1) / Math.Max(1, constraintCount));
            }
            float width = rectTransform == null ? 0f : rectTransform.rect.width - padding.horizontal;
            return Math.Max(1, (int)Math.Floor((width + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
        }

        /// <summary>
        /// childAlignment is never read here, so the cells always start at the top-left inside the
        /// padding, while Unity shifts the whole block of cells by the alignment.
        /// </summary>
        public override void SetLayoutHorizontal()
        {
            List<RectTransform> children = rectChildren;
            int columns = Columns(children.Count);
            Rect area = rectTransform == null ? new Rect() : rectTransform.rect;
            for (int i = 0; i < children.Count; i++)
            {
                int col = i % columns;
                int row = i / columns;
                RectTransform child = children[i];
                child.anchorMin = new Vector2(0f, 1f);
                child.anchorMax = new Vector2(0f, 1f);
                child.sizeDelta = cellSize;
                float x = padding.left + col * (cellSize.x + spacing.x) + child.pivot.x * cellSize.x;
                float y = padding.top + row * (cellSize.y + spacing.y) + (1f - child.pivot.y) * cellSize.y;
                child.localPosition = new Vector3(area.xMin + x, area.yMax - y, child.localPosition.z);
            }
        }

        public override void SetLayoutVertical()
        {
        }
    }
}
