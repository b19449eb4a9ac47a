// Stand-in for NGUI's UITexture: a widget that shows a texture; keeps it, and pixel-perfect takes its size. A camera
// that renders draws the active textures on the layers it sees, in depth order, each over its widget's rectangle as
// the camera sees it (fitted inside, keeping its aspect, when fixedAspect).
using System.Linq;
using UnityEngine;

public class UITexture : UIBasicSprite
{
    public bool fixedAspect;

    static UITexture()
    {
        Camera.onPostRender += DrawSeen;
    }

    public override void MakePixelPerfect()
    {
        if (mTexture != null && mTexture.width > 0 && mTexture.height > 0)
        {
            mWidth = mTexture.width;
            mHeight = mTexture.height;
        }
        base.MakePixelPerfect();
    }

    static void DrawSeen(Camera cam)
    {
        RenderTexture target = cam.targetTexture;
        if (target == null)
        {
            return;
        }
        foreach (UITexture t in FindObjectsOfType<UITexture>().Where(t => t.isActiveAndEnabled && t.mainTexture != null
            && (cam.cullingMask & (1 << t.gameObject.layer)) != 0).OrderBy(t => t.depth))
        {
            Vector3[] corners = t.worldCorners;
            Vector3 a = cam.WorldToViewportPoint(corners[0]);
            Vector3 b = cam.WorldToViewportPoint(corners[2]);
            Rect r = Rect.MinMaxRect(a.x * target.width, a.y * target.height, b.x * target.width, b.y * target.height);
            if (t.fixedAspect)
            {
                float aspect = (float)t.mainTexture.width / t.mainTexture.height;
                float w = Mathf.Min(r.width, r.height * aspect);
                float h = w / aspect;
                r = new Rect(r.center.x - w / 2f, r.center.y - h / 2f, w, h);
            }
            Graphics.DrawTexture(r, t.mainTexture);
        }
    }
}
