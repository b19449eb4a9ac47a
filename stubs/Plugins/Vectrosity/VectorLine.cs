// Stand-in for Vectrosity's VectorLine: a named line object (its own GameObject with a RectTransform) that keeps
// its points, width, colour and line type; Draw renders nothing and keeps a copy of the points it was last drawn with.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType
    {
        Continuous, Discrete, Points
    }

    public class VectorLine
    {
        private readonly GameObject mObject;
        private readonly List<Vector2> mPoints;
        private readonly List<Vector2> mDrawnPoints = new List<Vector2>();

        public VectorLine(string name, List<Vector2> points, float width)
        {
            mObject = new GameObject(name, typeof(RectTransform));
            mPoints = points;
            lineWidth = width;
            lineType = LineType.Discrete;
            color = new Color32(255, 255, 255, 255);
        }

        public List<Vector2> points2
        {
            get { return mPoints; }
        }

        public RectTransform rectTransform
        {
            get { return mObject.GetComponent<RectTransform>(); }
        }

        public float lineWidth { get; set; }

        public Color32 color { get; set; }

        public LineType lineType { get; set; }

        /// <summary>The points as they were at the last Draw.</summary>
        public List<Vector2> drawnPoints
        {
            get { return mDrawnPoints; }
        }

        public void SetColor(Color32 newColor)
        {
            color = newColor;
        }

        public void Draw()
        {
            mDrawnPoints.Clear();
            mDrawnPoints.AddRange(mPoints);
        }
    }
}
