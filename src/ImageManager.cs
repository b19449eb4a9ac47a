/*
 * Loads remote images as sprites and keeps a disk cache under the persistent data path. getImage
 * picks the cached PNG if it exists and otherwise downloads from NetManager.IMAGE_HOST. Downloaded
 * textures are resized to a square of the requested width, written to disk and turned into a
 * sprite for the callback. The nested TextureScale class resizes a texture in place with point or
 * bilinear sampling, splitting rows across threads. Its working arrays and ratios are static
 * fields, so one scale runs at a time.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Collections;

public class ImageManager : MonoBehaviour
{
    private static ImageManager s_instance = null;
    private Dictionary<string, Sprite> cacheSprite = new Dictionary<string, Sprite>();

    /// <summary>
    /// Start stores the singleton and creates the cache folder, so later file writes have a
    /// directory to land in.
    /// </summary>
    private void Start()
    {
        s_instance = this;
		if (!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}
    }
    
    public void clearCacheSprite()
    {
        foreach (var sp in cacheSprite)
        {
            Destroy(sp.Value);
        }
        cacheSprite.Clear();
    }

    /// <summary>
    /// Falls back to a scene search when Start has not run yet.
    /// </summary>
    public static ImageManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType(typeof(ImageManager)) as ImageManager;
            }
            return s_instance;
        }
    }

    public string path
    {
        get
        {
            return Application.persistentDataPath + "/ImageCache/";
        }
    }

    public void getImage(Action<Sprite> callback, string url, int width)
    {
        // The cache file is named by the hash of the URL, so the same URL maps to the same file
        // name.
        string filePath = path + url.GetHashCode() + ".png";
        if (File.Exists(filePath))
        {
            StartCoroutine(LoadLocalImage(url, callback));
        }
        else
        {
            StartCoroutine(DownloadImage(url, callback, width));
        }
    }

    /// <summary>
    /// On a download error the callback is never called, and nothing is cached.
    /// </summary>
    private IEnumerator DownloadImage(string url, Action<Sprite> callback, int width)
    {
        string filePath = TeldaDor.NetManager.IMAGE_HOST + url;
        WWW www = new WWW(filePath);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            www.Dispose();
            yield break;
        }
        Texture2D tex2d = www.texture;
        if (tex2d != null)
        {
            // The image is resized to width by width whatever its aspect ratio, and the scaled
            // pixels are what gets saved.
            TextureScale.Bilinear(tex2d, width, width);
            byte[] texturePNGByte = tex2d.EncodeToPNG();
            File.WriteAllBytes(path + url.GetHashCode() + ".png", texturePNGByte);
            // The pivot at (0,0) puts the sprite's origin at its bottom-left corner.
            Sprite m_sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0, 0));
			callback(m_sprite);
            www.Dispose();
        }
    }

    private IEnumerator LoadLocalImage(string url, Action<Sprite> callback)
    {
        string filePath = "file:///" + path + url.GetHashCode() + ".png";
        WWW www = new WWW(filePath);
        yield return www;
        Texture2D texture = www.texture;
        Sprite m_sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
        callback(m_sprite);
        www.Dispose();
    }

    public class TextureScale
    {
        private static Color[] texColors;
        private static Color[] newColors;
        private static int w;
        private static float ratioX;
        private static float ratioY;
        private static int w2;
        private static int finishCount;
        /// <summary>
        /// Guards finishCount, which the worker threads and the calling thread each increment once.
        /// </summary>
        private static Mutex mutex;
        public class ThreadData
        {
            public ThreadData(int s, int e)
            {
                start = s;
                end = e;
            }
            public int start;
            public int end;
        }

        public static void Point(Texture2D tex, int newWidth, int newHeight)
        {
            ThreadedScale(tex, newWidth, newHeight, false);
        }

        public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
        {
            ThreadedScale(tex, newWidth, newHeight, true);
        }

        private static void ThreadedScale(Texture2D tex, int newWidth, int newHeight, bool useBilinear)
        {
            texColors = tex.GetPixels();
            newColors = new Color[newWidth * newHeight];
            if (useBilinear)
            {
                // Bilinear maps over width-1 so xFloor+1 stays in range: width 101 to 50 gives
                // ratio 2, and x=49 reads source pixels 98 and 99.
                ratioX = 1.0f / ((float)newWidth / (tex.width - 1));
                ratioY = 1.0f / ((float)newHeight / (tex.height - 1));
            }
            else
            {
                // Point sampling uses the plain ratio: width 200 to 100 gives 2, so x maps to
                // source column 2x.
                ratioX = ((float)tex.width) / newWidth;
                ratioY = ((float)tex.height) / newHeight;
            }
            w = tex.width;
            w2 = newWidth;
            // Example: newHeight 100 with 8 cores gives slice 12. Seven threads take rows 0-84 in
            // blocks of 12, and the calling thread takes 84-100, remainder included.
            var cores = Mathf.Min(SystemInfo.processorCount, newHeight);
            var slice = newHeight / cores;

            finishCount = 0;
            if (mutex == null)
            {
                mutex = new Mutex(false);
            }
            if (cores > 1)
            {
                int i = 0;
                ThreadData threadData;
                for (i = 0; i < cores - 1; i++)
                {
                    threadData = new ThreadData(slice * i, slice * (i + 1));
                    ParameterizedThreadStart ts = useBilinear ? new ParameterizedThreadStart(BilinearScale) : new ParameterizedThreadStart(PointScale);
                    Thread thread = new Thread(ts);
                    thread.Start(threadData);
                }
                threadData = new ThreadData(slice * i, newHeight);
                if (useBilinear)
                {
                    BilinearScale(threadData);
                }
                else
                {
                    PointScale(threadData);
                }
                // Spins until every slice, the calling thread's included, has counted itself done,
                // so newColors is complete before it is written back.
                while (finishCount < cores)
                {
                    Thread.Sleep(1);
                }
            }
            else
            {
                ThreadData threadData = new ThreadData(0, newHeight);
                if (useBilinear)
                {
                    BilinearScale(threadData);
                }
                else
                {
                    PointScale(threadData);
                }
            }

            // Resize comes before SetPixels so the texture size matches the new array, and Apply
            // uploads the result.
            tex.Resize(newWidth, newHeight);
            tex.SetPixels(newColors);
            tex.Apply();
        }

        public static void BilinearScale(System.Object obj)
        {
            ThreadData threadData = (ThreadData)obj;
            for (var y = threadData.start; y < threadData.end; y++)
            {
                int yFloor = (int)Mathf.Floor(y * ratioY);
                var y1 = yFloor * w;
                var y2 = (yFloor + 1) * w;
                var yw = y * w2;

                for (var x = 0; x < w2; x++)
                {
                    int xFloor = (int)Mathf.Floor(x * ratioX);
                    var xLerp = x * ratioX - xFloor;
                    newColors[yw + x] = ColorLerpUnclamped(ColorLerpUnclamped(texColors[y1 + xFloor], texColors[y1 + xFloor + 1], xLerp),
                                                           ColorLerpUnclamped(texColors[y2 + xFloor], texColors[y2 + xFloor + 1], xLerp),
                                                           y * ratioY - yFloor);
                }
            }
            // The count goes up only after the whole slice is written, so the wait loop cannot
            // finish early.
            mutex.WaitOne();
            finishCount++;
            mutex.ReleaseMutex();
        }

        public static void PointScale(System.Object obj)
        {
            ThreadData threadData = (ThreadData)obj;
            for (var y = threadData.start; y < threadData.end; y++)
            {
                var thisY = (int)(ratioY * y) * w;
                var yw = y * w2;
                for (var x = 0; x < w2; x++)
                {
                    newColors[yw + x] = texColors[(int)(thisY + ratioX * x)];
                }
            }
            mutex.WaitOne();
            finishCount++;
            mutex.ReleaseMutex();
        }

        /// <summary>
        /// Unlike Color.Lerp, the factor is not clamped to 0-1.
        /// </summary>
        private static Color ColorLerpUnclamped(Color c1, Color c2, float value)
        {
            return new Color(c1.r + (c2.r - c1.r) * value,
                              c1.g + (c2.g - c1.g) * value,
                              c1.b + (c2.b - c1.b) * value,
                              c1.a + (c2.a - c1.a) * value);
        }
    }
}
