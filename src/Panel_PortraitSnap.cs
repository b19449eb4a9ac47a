/*
 * Panel for framing an image and capturing it at a fixed pixel size, as a square portrait, a
 * profile card or a background card. Init resets every widget, then shows the texture either in
 * the portrait widget or in the scrollable card widget with the matching frame. CutShort later
 * renders _Cut_Camera into a render texture sized for the current mode, hands the result to
 * OnSnapFinish, frees memory and closes the panel. Init must run before CutShort so the mode is
 * set.
 */
using UnityEngine;
using TeldaDor;
using System;

public class Panel_PortraitSnap : AirPanel {
    /// <summary>
    /// Receives the captured texture once a snap completes.
    /// </summary>
    public delegate void ReturnMethon(Texture2D tex);
    public UITexture _Texture;
    public UITexture _CardBGTexture;
    public Camera _Cut_Camera;
    public GameObject _Portrait_Rect;
    public GameObject _Bacground_Rect;
    public GameObject _Profile_Rect;

    public Texture[] CutRects;

    public UIScrollView _Background_Scroll;
    public UIScrollView _PlayerIcon_Scroll;
    public ReturnMethon OnSnapFinish;

    /// <summary>
    /// Mode chosen by Init; it decides both the layout and the capture size, and every mode other
    /// than Portrait and Profile takes the background path.
    /// </summary>
    MoMoUtils.SnapType mSnapType;

    /// <summary>
    /// Output pixel sizes per mode: 256x256 for portrait, 500x375 for profile, 887x554 for
    /// background.
    /// </summary>
    Vector2 PORTRAIT_SIZE = new Vector2(256, 256);
    Vector2 BACKGROUND_SIZE_Width = new Vector2(887, 554);
    Vector2 PROFILE_SIZE_Width = new Vector2(500, 375);

    public void Init(Texture2D t) {
        Init(t, MoMoUtils.SnapType.Portrait);
    }

    public void ResetPosition() {
        _Texture.mainTexture = null;
        _CardBGTexture.mainTexture = null;
        _Texture.gameObject.SetActive(true);
        _CardBGTexture.gameObject.SetActive(true);
        _Texture.fixedAspect = true;
        _Portrait_Rect.GetComponent<UITexture>().mainTexture = null;
        _Portrait_Rect.SetActive(false);
        _Bacground_Rect.SetActive(false);
        _Profile_Rect.SetActive(false);
    }

    public void Init(Texture2D t, MoMoUtils.SnapType type) {
        // Clearing first keeps widgets shown by an earlier mode from lingering.
        ResetPosition();

        mSnapType = type;

        bool height = false;

        switch ( mSnapType )
        {
            case MoMoUtils.SnapType.Portrait:
                SetPortrait(t);
                break;
            case MoMoUtils.SnapType.Profile:
                // SetCard reports through height whether the image is wider than tall, which
                // SetImage then uses.
                SetCard(t, out height);
                SetImage( 760, 570, height);
                break;
            default:
                SetCard(t, out height);
                SetImage( 898, 569, height );
                break;
        }
    }

    void SetPortrait(Texture2D t)
    {
        _CardBGTexture.gameObject.SetActive(false);
        _PlayerIcon_Scroll.transform.localPosition = new Vector3(0, 0, 0);
        _Texture.mainTexture = t;
        _Portrait_Rect.SetActive(true);
        _Bacground_Rect.SetActive(false);
        _Profile_Rect.SetActive(false);
        // The first entry of CutRects serves as the portrait frame overlay.
        _Portrait_Rect.GetComponent<UITexture>().mainTexture = CutRects[0];
    }


    void SetCard(Texture2D t, out bool height)
    {
        _CardBGTexture.transform.localPosition = new Vector3(0, 65, 11);
        _Background_Scroll.transform.localPosition = new Vector3(0, 0, 0);

        _Texture.gameObject.SetActive(false);

        _CardBGTexture.fixedAspect = false;
        _CardBGTexture.keepAspectRatio = UIWidget.AspectRatioSource.Free;

        height = false;
        _CardBGTexture.mainTexture = t;
        _Portrait_Rect.SetActive( false );

        if (mSnapType == MoMoUtils.SnapType.Profile)
            _Profile_Rect.SetActive(true);
        else
            _Bacground_Rect.SetActive(true);

        // Sizing to the image's own pixels first lets the orientation test below compare its real
        // width and height.
        _CardBGTexture.MakePixelPerfect();

        // Tall or square images scroll vertically with size tied to width; wider ones scroll
        // horizontally with size tied to height, and height is reported as true.
        if( _CardBGTexture.height >= _CardBGTexture.width )
        {
            _Background_Scroll.movement = UIScrollView.Movement.Vertical;
            _CardBGTexture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
        }
        else
        {
            height = true;
            _Background_Scroll.movement = UIScrollView.Movement.Horizontal;
            _CardBGTexture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        }
    }

    /// <summary>
    /// Forces the card widget to the frame size; for wide images (flag true) whose widget is then
    /// no wider than the frame, it switches to vertical scrolling with width-based aspect and sets
    /// the frame size again.
    /// </summary>
    void SetImage(int width, int height, bool flag)
    {
        _CardBGTexture.width = width;
        _CardBGTexture.height = height;

        if( flag )
        {
            if( _CardBGTexture.width <= width )
            {
                _CardBGTexture.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                _CardBGTexture.MakePixelPerfect();

                _Background_Scroll.movement = UIScrollView.Movement.Vertical;
                _CardBGTexture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;

                _CardBGTexture.width = width;
                _CardBGTexture.height = height;
            }
        }

    }

    public void CutShort() {
        switch (mSnapType)
        {
            case MoMoUtils.SnapType.Portrait:
                CutShortBySize(PORTRAIT_SIZE);
                break;
            case MoMoUtils.SnapType.Profile:
                CutShortBySize(PROFILE_SIZE_Width);
                break;
            default:
                CutShortBySize(BACKGROUND_SIZE_Width);
                break;
        }
    }

    /// <summary>
    /// Renders the cut camera once into a render texture of the given size and reads it back into
    /// an RGB24 texture, e.g. PORTRAIT_SIZE gives a 256x256 result.
    /// </summary>
    public void CutShortBySize(Vector2 size)
    {
        _Cut_Camera.enabled = true;

        RenderTexture renderTexture = new RenderTexture((int)size.x, (int)size.y, 0);

        _Cut_Camera.targetTexture = renderTexture;

        _Cut_Camera.Render();

        // ReadPixels reads from RenderTexture.active, so the render texture has to be made active
        // first.
        RenderTexture.active = renderTexture;

        Texture2D canvasTexture = new Texture2D((int)size.x, (int)size.y, TextureFormat.RGB24, false);
        canvasTexture.ReadPixels(new Rect(0, 0, (int)size.x, (int)size.y), 0, 0);
        // Apply uploads the read pixels so the texture can be displayed by whoever receives it.
        canvasTexture.Apply();

        // The callback runs before cleanup; the captured texture is not destroyed here, so the
        // receiver keeps it.
        if (OnSnapFinish != null)
            OnSnapFinish(canvasTexture);

        // The camera target and the active render texture are cleared before the render texture is
        // destroyed, so nothing still points at it.
        _Cut_Camera.enabled = false;
        _Cut_Camera.targetTexture = null;
        RenderTexture.active = null;

        Destroy(renderTexture);

        ReleaseMemory();

        // Capturing ends by closing the panel.
        Close();
    }

    /// <summary>
    /// Forces a garbage collection and unloads assets that are no longer referenced after a
    /// capture.
    /// </summary>
    void ReleaseMemory()
    {
        GC.Collect();
        Resources.UnloadUnusedAssets();
    }
}
