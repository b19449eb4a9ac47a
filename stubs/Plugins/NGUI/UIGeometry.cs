// Stand-in for NGUI's UIGeometry: a widget's vertices, uvs and colours, and the vertices moved into panel space.
using System.Collections.Generic;
using UnityEngine;

public class UIGeometry
{
    public List<Vector3> verts = new List<Vector3>();
    public List<Vector2> uvs = new List<Vector2>();
    public List<Color> cols = new List<Color>();

    List<Vector3> mRtpVerts = new List<Vector3>();

    public bool hasVertices { get { return verts.Count > 0; } }

    public List<Vector3> transformedVerts { get { return mRtpVerts; } }

    public void Clear()
    {
        verts.Clear();
        uvs.Clear();
        cols.Clear();
        mRtpVerts.Clear();
    }

    public void ApplyTransform(Matrix4x4 widgetToPanel, bool generateNormals = true)
    {
        mRtpVerts.Clear();
        foreach (Vector3 v in verts)
        {
            mRtpVerts.Add(widgetToPanel.MultiplyPoint3x4(v));
        }
    }
}
