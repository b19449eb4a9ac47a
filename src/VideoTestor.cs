/*
 * Each frame shows the live webcam texture on one UI texture and a JPEG-encoded-then-decoded copy
 * from WebCameraUtil on another.
 */
using UnityEngine;

public class VideoTestor : MonoBehaviour
{
    private WebCameraUtil mWebCameraUtil;
    private Texture2D mShow;
    public int[] _VideoSize;
    public UITexture _Render1;
    public UITexture _Render2;
    // Use this for initialization
    void Start()
    {
        mWebCameraUtil = GetComponent<WebCameraUtil>();
        // _VideoSize needs at least two entries; LoadImage later resizes mShow to the decoded
        // JPEG.
        mShow = new Texture2D(_VideoSize[0], _VideoSize[1]);
        mWebCameraUtil.Init();
    }


    // Update is called once per frame
    void Update()
    {
        // Data encodes a JPEG on every call, so this runs a full encode and decode each frame.
        mShow.LoadImage(mWebCameraUtil.Data);
        _Render1.mainTexture = mWebCameraUtil.CameraTexture;
        _Render2.mainTexture = mShow;
    }
}
