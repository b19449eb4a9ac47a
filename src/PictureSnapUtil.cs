/*
 * Copies the screen area covered by a UI widget into a new Texture2D and assigns it to the _Show
 * material. Both methods project the widget's four world corners through _ViewCamera into screen
 * pixels and derive a rectangle from them. CutShortByTexture reads that rectangle straight from
 * the current render target. CutShortByCamera instead renders _Cut_Camera into a temporary
 * RenderTexture of the rectangle's size and reads all of it.
 */
using UnityEngine;

public class PictureSnapUtil : MonoBehaviour
{
    public RenderTexture _Tex;
    public Camera _ViewCamera;
    public Camera _Cut_Camera;
    public UIWidget _RectWidget;
    public Material _Show;

    void Start()
    {

    }
    public void CutShortByTexture()
    {
        // Corners are used by array index; the rectangle below takes its x from corner 1, its y
        // from corner 3 and its extents from corner 2.
        Vector3 tl = _RectWidget.worldCorners[0];
        Vector3 tr = _RectWidget.worldCorners[1];
        Vector3 bl = _RectWidget.worldCorners[2];
        Vector3 br = _RectWidget.worldCorners[3];

        Vector3 screenPosTL = _ViewCamera.WorldToScreenPoint(tl);
        Vector3 screenPosTR = _ViewCamera.WorldToScreenPoint(tr);
        Vector3 screenPosBL = _ViewCamera.WorldToScreenPoint(bl);
        Vector3 screenPosBR = _ViewCamera.WorldToScreenPoint(br);
        Log.i(screenPosTL + ", " + screenPosTR + ", " + screenPosBL + ", " + screenPosBR);

        // Example: corner 1 at screen (100,400), corner 2 at (300,400), corner 3 at (300,100) give
        // Rect(100,100,200,300).
        Rect rect = new Rect(screenPosTR.x, screenPosBR.y, screenPosBL.x - screenPosTR.x, screenPosBL.y - screenPosBR.y);

        Texture2D tex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        // ReadPixels copies from whatever render target is active at call time, so the result
        // depends on when in the frame this runs.
        tex.ReadPixels(rect, 0, 0);
        // Apply uploads the CPU-side pixels to the GPU so the material shows them.
        tex.Apply();

        _Show.mainTexture = tex;
    }
    public void CutShortByCamera()
    {
        Vector3 tl = _RectWidget.worldCorners[0];
        Vector3 tr = _RectWidget.worldCorners[1];
        Vector3 bl = _RectWidget.worldCorners[2];
        Vector3 br = _RectWidget.worldCorners[3];

        Vector3 screenPosTL = _ViewCamera.WorldToScreenPoint(tl);
        Vector3 screenPosTR = _ViewCamera.WorldToScreenPoint(tr);
        Vector3 screenPosBL = _ViewCamera.WorldToScreenPoint(bl);
        Vector3 screenPosBR = _ViewCamera.WorldToScreenPoint(br);
        Log.i(screenPosTL + ", " + screenPosTR + ", " + screenPosBL + ", " + screenPosBR);

        // Only width and height of this rect are used below; the camera's whole output is read.
        Rect rect = new Rect(screenPosTR.x, screenPosTR.y, screenPosBL.x - screenPosTR.x, screenPosBL.y - screenPosBR.y);

        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);
        _Cut_Camera.targetTexture = rt;
        // Render draws the camera once into rt immediately, independent of the normal render loop.
        _Cut_Camera.Render();

        // ReadPixels reads the active target, so rt must be made active before reading.
        RenderTexture.active = rt;

        Texture2D tex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, rect.width, rect.height), 0, 0);
        tex.Apply();

        // The camera target and the active target are reset before rt is destroyed, so neither
        // keeps a reference to a released texture.
        _Cut_Camera.targetTexture = null;
        RenderTexture.active = null;
        Object.Destroy(rt);
        _Show.mainTexture = tex;
    }
}
