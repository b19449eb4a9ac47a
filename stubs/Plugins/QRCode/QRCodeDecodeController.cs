// Stand-in for the QR code plug-in's QRCodeDecodeController: while enabled it reads frames of the device camera
// (a WebCamTexture) and decodes them with ZXing.Net; the first text found goes to onQRScanFinished and the work
// stops. StopWork stops the camera and the decoding.
using UnityEngine;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

public class QRCodeDecodeController : MonoBehaviour
{
    public delegate void QRScanFinished(string str);

    public QRScanFinished onQRScanFinished;

    private const float sScanInterval = 0.3f;

    private WebCamTexture mCamera;
    private bool mWorking;
    private float mNextScan;

    private void OnEnable()
    {
        if (mCamera == null)
        {
            mCamera = new WebCamTexture();
        }
        mCamera.Play();
        mWorking = true;
    }

    private void Update()
    {
        if (!mWorking || !mCamera.isPlaying || Time.time < mNextScan)
        {
            return;
        }
        mNextScan = Time.time + sScanInterval;
        string text = Decode(mCamera);
        if (text == null)
        {
            return;
        }
        mWorking = false;
        if (onQRScanFinished != null)
        {
            onQRScanFinished(text);
        }
    }

    public void StopWork()
    {
        mWorking = false;
        if (mCamera != null)
        {
            mCamera.Stop();
        }
    }

    private static string Decode(WebCamTexture frame)
    {
        int width = frame.width;
        int height = frame.height;
        Color32[] pixels = width > 0 && height > 0 ? frame.GetPixels32() : null;
        if (pixels == null || pixels.Length < width * height)
        {
            return null;
        }
        byte[] gray = new byte[width * height];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                // Texture rows run from the bottom up; the decoder reads from the top down.
                Color32 c = pixels[(height - 1 - y) * width + x];
                gray[y * width + x] = (byte)((c.r * 299 + c.g * 587 + c.b * 114) / 1000);
            }
        }
        LuminanceSource source = new RGBLuminanceSource(gray, width, height, RGBLuminanceSource.BitmapFormat.Gray8);
        try
        {
            Result result = new QRCodeReader().decode(new BinaryBitmap(new HybridBinarizer(source)));
            return result == null ? null : result.Text;
        }
        catch (ReaderException)
        {
            return null;
        }
    }
}
