/*
 * UIWidget subclass whose mainTexture is an empty 0×0 texture and whose material is the inherited
 * mMat; both setters discard any assigned value. Awake seeds the geometry once with four vertices,
 * four UVs and four white colours, and clears the changed and fill-geometry flags.
 */
using UnityEngine;

public class UIInvisibleWidget : UIWidget
{
    Texture2D mTex;

    protected override void Awake()
    {
        base.Awake();
        mTex = new Texture2D(0, 0);
        mChanged = false;
        fillGeometry = false;

        geometry.verts.Add(new Vector3(1f, 0f, 0.0f));
        geometry.verts.Add(new Vector3(2f, 0f, 0.0f));
        geometry.verts.Add(new Vector3(3f, 0f, 0.0f));
        geometry.verts.Add(new Vector3(4f, 0.0f, 0.0f));
        geometry.ApplyTransform(Matrix4x4.identity, false);
        geometry.uvs.Add(Vector2.zero);
        geometry.uvs.Add(Vector2.up);
        geometry.uvs.Add(Vector2.one);
        geometry.uvs.Add(Vector2.right);
        geometry.cols.Add(Color.white);
        geometry.cols.Add(Color.white);
        geometry.cols.Add(Color.white);
        geometry.cols.Add(Color.white);
    }

    public override Texture mainTexture
    {
        get { return mTex; }
        set { }
    }

    public override Material material
    {
        get { return mMat; }
        set { }
    }
}
