// Stand-in for the QR code plug-in's QRCodeEncodeController: Encode makes a real QR code image with ZXing.Net
// and hands the texture to onQREncodeFinished (null when the text cannot be encoded).
using System;
using UnityEngine;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

public class QRCodeEncodeController : MonoBehaviour
{
    public delegate void QREncodeFinished(Texture2D tex);

    public QREncodeFinished onQREncodeFinished;

    private const int sSize = 256;

    public int Encode(string valueStr)
    {
        Texture2D texture = null;
        try
        {
            if (!string.IsNullOrEmpty(valueStr))
            {
                BitMatrix matrix = new QRCodeWriter().encode(valueStr, BarcodeFormat.QR_CODE, sSize, sSize);
                texture = new Texture2D(matrix.Width, matrix.Height);
                Color32[] pixels = new Color32[matrix.Width * matrix.Height];
                Color32 dark = new Color32(0, 0, 0, 255);
                Color32 light = new Color32(255, 255, 255, 255);
                for (int y = 0; y < matrix.Height; y++)
                {
                    for (int x = 0; x < matrix.Width; x++)
                    {
                        // Texture rows run from the bottom up.
                        pixels[(matrix.Height - 1 - y) * matrix.Width + x] = matrix[x, y] ? dark : light;
                    }
                }
                texture.SetPixels32(pixels);
                texture.Apply();
            }
        }
        catch (WriterException)
        {
            texture = null;
        }
        if (onQREncodeFinished != null)
        {
            onQREncodeFinished(texture);
        }
        return texture == null ? -1 : 0;
    }
}
