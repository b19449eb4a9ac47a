/*
 * Opens a webcam device and serves its frames as a fixed 320x240 Texture2D and as JPEG bytes. Init
 * picks the device by the stored GM.DBM.CameraIndex, creates the output texture and starts a
 * WebCamTexture; Init must run before Portrait or Data are read. Portrait fills the shared mTex
 * each time it is read, either by a direct pixel copy or by scaling, and Data encodes that texture
 * at the quality from GM.NM.OnlineVideoNet. SwitchCamera restarts the device under a new index,
 * and OnDestroy stops it.
 */
using LitJson;
using TeldaDor;
using UnityEngine;

public class WebCameraUtil : MonoBehaviour
{

    Vector3 mVideoParameter;
    private WebCamDevice mCurrentCamera;
    private WebCamTexture mCameraTexture;
    private WebCamDevice[] mAllCamera;
    private Texture2D mTex;
    private Color32[] mCameraColor;
    public static int CameraPreviewWidth = 320;
    public static int CameraPreviewHight = 240;
    public WebCamTexture CameraTexture
    {
        get
        {
            return mCameraTexture;
        }
    }
    public Texture2D Portrait
    {
        get
        {
            // Any failure while reading frames is logged, and the previous contents of mTex are
            // returned.
            try
            {
                if (mCameraTexture.isPlaying)
                {
                    int camWidth = mCameraTexture.width;
                    int camHeight = mCameraTexture.height;
                    // The direct copy fits only a camera that delivers the preview size; any other
                    // size is scaled to it below.
                    if (MoMoUtils.AndroidPlatform && camWidth == CameraPreviewWidth && camHeight == CameraPreviewHight)
                    {
                        // The buffer is reallocated when its length no longer matches the frame,
                        // since the size set in OpenCamera can differ from the size the device
                        // later delivers.
                        if (mCameraColor == null || mCameraColor.Length != camWidth * camHeight)
                        {
                            mCameraColor = new Color32[camWidth * camHeight];
                        }
                        mCameraTexture.GetPixels32(mCameraColor);
                        mTex.SetPixels32(mCameraColor);
                        mTex.Apply();
                    }
                    else
                    {
                        // This path runs off Android or when the device delivers a size other than
                        // 320x240; it writes the scaled result into mTex through the ref argument.
                        TextureScaleUtil.ThreadedScale(mCameraTexture.GetPixels(), new Vector2(mCameraTexture.width, mCameraTexture.height), CameraPreviewWidth, CameraPreviewHight, true, ref mTex);
                    }
                }
                else
                {
                    // When the camera is not playing, mTex keeps the last frame it held.
                    Log.w("camer texture is no playing");
                }
            }
            catch (System.Exception ex)
            {
                Log.e(ex.ToString());
            }
            return mTex;
        }
    }
    public byte[] Data
    {
        get
        {
            return Portrait.EncodeToJPG(GM.NM.OnlineVideoNet.CameraQuality);
        }
    }
    public float VideoQuality
    {
        set
        {
            // Only the z component is replaced; x and y are carried over.
            mVideoParameter = new Vector3(mVideoParameter.x, mVideoParameter.y, value);
        }
    }
    public void Init()
    {
        if (GetCamera())
        {
            // mTex is allocated once per Init and reused for every frame.
            mTex = new Texture2D(CameraPreviewWidth, CameraPreviewHight, TextureFormat.RGB24, false);
            mTex.filterMode = FilterMode.Bilinear;
            mTex.wrapMode = TextureWrapMode.Clamp;
            OpenCamera();
        }
        else
        {
            Log.w("sorry you have no front camera");
        }
    }
    private bool GetCamera()
    {
        mAllCamera = WebCamTexture.devices;
        if (mAllCamera.Length == 0)
        {
            return false;
        }
        if (mAllCamera.Length == 1)
        {
            // With a single device the stored index is forced to 0 so a saved index from another
            // setup still selects it.
            GM.DBM.CameraIndex = 0;
        }

        mCurrentCamera = mAllCamera[GM.DBM.CameraIndex];

        return true;
    }
    /// <summary>
    /// index 范围0-n
    /// </summary>
    public bool SwitchCamera(int index)
    {
        Log.i("switch camera now  setCameraIndex:" + index);
        // With one device every request maps to index 0, so the check below returns false.
        if (mAllCamera.Length == 1)
        {
            index = 0;
        }
        // Only a changed index restarts the camera; asking for the current one returns false
        // without reopening.
        if (index != GM.DBM.CameraIndex)
        {
            GM.DBM.CameraIndex = index;
            Log.i("camera change!  CamearaIndex" + GM.DBM.CameraIndex);
            mCurrentCamera = mAllCamera[GM.DBM.CameraIndex];
            CloseCamera();
            OpenCamera();
            return true;
        }
        return false;
    }
    public void OpenCamera()
    {
        // Requests 320x240 at 30 fps; the device may deliver another size, which Portrait handles.
        mCameraTexture = new WebCamTexture(mCurrentCamera.name, CameraPreviewWidth, CameraPreviewHight, 30);
        mCameraTexture.Play();
        mCameraColor = new Color32[mCameraTexture.width * mCameraTexture.height];
    }
    public void CloseCamera()
    {
        if (mCameraTexture != null)
        {
            mCameraTexture.Stop();
            // Clearing the reference lets CloseCamera be called repeatedly, as SwitchCamera and
            // OnDestroy both do.
            mCameraTexture = null;
        }
    }

    private void OnDestroy()
    {
        CloseCamera();
    }

}
