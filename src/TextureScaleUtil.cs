using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Scales a block of pixels to a new size, row bands in parallel, bilinear or nearest, and puts
/// the result into a texture of that size (made anew when the given one is missing or of another
/// size).
/// </summary>
public static class TextureScaleUtil
{
    public static void ThreadedScale(Color[] source, Vector2 sourceSize, int width, int height, bool bilinear, ref Texture2D texture)
    {
        int srcW = (int)sourceSize.x;
        int srcH = (int)sourceSize.y;
        Color[] result = new Color[width * height];
        float ratioX = width > 1 ? (srcW - 1) / (float)(width - 1) : 0;
        float ratioY = height > 1 ? (srcH - 1) / (float)(height - 1) : 0;

        Parallel.For(0, height, y =>
        {
            float fy = y * ratioY;
            int y0 = (int)fy;
            int y1 = y0 + 1 < srcH ? y0 + 1 : y0;
            float ty = fy - y0;
            for (int x = 0; x < width; x++)
            {
                float fx = x * ratioX;
                int x0 = (int)fx;
                if (!bilinear)
                {
                    result[y * width + x] = source[(int)(fy + 0.5f) * srcW + (int)(fx + 0.5f)];
                    continue;
                }
                int x1 = x0 + 1 < srcW ? x0 + 1 : x0;
                float tx = fx - x0;
                Color top = Mix(source[y0 * srcW + x0], source[y0 * srcW + x1], tx);
                Color bottom = Mix(source[y1 * srcW + x0], source[y1 * srcW + x1], tx);
                result[y * width + x] = Mix(top, bottom, ty);
            }
        });

        if (texture == null || texture.width != width || texture.height != height)
        {
            texture = new Texture2D(width, height, TextureFormat.RGB24, false);
        }
        texture.SetPixels(result);
        texture.Apply();
    }

    private static Color Mix(Color a, Color b, float t)
    {
        return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }
}
