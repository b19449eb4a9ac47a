// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture and ImageConversion: textures keep their pixels in
// memory (row 0 at the bottom, as in Unity); image files are decoded/encoded with StbImageSharp/StbImageWriteSharp.
using System;
using System.IO;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2,
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
    }

    public class Texture : Object
    {
        protected int mWidth;
        protected int mHeight;
        protected Color32[] mPixels = new Color32[0];

        public int width { get { return mWidth; } }
        public int height { get { return mHeight; } }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        protected void Allocate(int w, int h)
        {
            mWidth = Math.Max(0, w);
            mHeight = Math.Max(0, h);
            mPixels = new Color32[mWidth * mHeight];
        }

        internal Color32[] RawPixels { get { return mPixels; } }

        private int Wrap(int v, int size)
        {
            if (size <= 0)
            {
                return 0;
            }
            return wrapMode == TextureWrapMode.Repeat ? ((v % size) + size) % size : Math.Clamp(v, 0, size - 1);
        }

        protected Color32 Read(int x, int y)
        {
            return mPixels.Length == 0 ? new Color32() : mPixels[Wrap(y, mHeight) * mWidth + Wrap(x, mWidth)];
        }

        protected static Color[] ToColors(Color32[] src)
        {
            Color[] dst = new Color[src.Length];
            for (int i = 0; i < src.Length; i++)
            {
                dst[i] = src[i];
            }
            return dst;
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D()
            : this(2, 2)
        {
        }

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            // The mipChain argument, like linear in the overload below, is ignored: this stub
            // builds no mip levels, while Unity builds a mip chain when mipChain is true.
            Allocate(width, height);
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
            : this(width, height, textureFormat, mipChain)
        {
        }

        public TextureFormat format { get; private set; }

        public Color GetPixel(int x, int y)
        {
            return Read(x, y);
        }

        public Color[] GetPixels()
        {
            return ToColors(mPixels);
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])mPixels.Clone();
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < mWidth && y < mHeight)
            {
                // A coordinate outside the texture drops the write here, where Unity clamps or
                // repeats it according to wrapMode.
                mPixels[y * mWidth + x] = color;
            }
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length < mPixels.Length)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            for (int i = 0; i < mPixels.Length; i++)
            {
                // Every format keeps all four 8-bit channels here. Values set on an RGB24 or
                // Alpha8 texture read back unchanged, unlike Unity, which stores only the channels
                // of the texture's format.
                mPixels[i] = colors[i];
            }
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length < mPixels.Length)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            Array.Copy(colors, mPixels, mPixels.Length);
        }

        /// <summary>
        /// These Apply overloads are empty because the pixels already live in memory. In Unity,
        /// Apply uploads changes to the GPU, and makeNoLongerReadable makes later pixel reads fail.
        /// </summary>
        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
        }

        public bool Resize(int width, int height)
        {
            Allocate(width, height);
            return true;
        }


        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            int sx = (int)source.x;
            int sy = (int)source.y;
            for (int j = 0; j < (int)source.height; j++)
            {
                for (int i = 0; i < (int)source.width; i++)
                {
                    int x = sx + i;
                    int y = sy + j;
                    bool inside = from != null && x >= 0 && y >= 0 && x < from.width && y < from.height;
                    // With no active render texture, or outside its bounds, the pixel becomes
                    // opaque black; Unity reads from the screen when no render texture is active.
                    SetPixel(destX + i, destY + j, inside ? from.RawPixels[y * from.width + x] : new Color32(0, 0, 0, 255));
                }
            }
        }

        public bool LoadImage(byte[] data)
        {
            return LoadImage(data, false);
        }

        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length == 0)
            {
                return false;
            }
            StbImageSharp.ImageResult image;
            try
            {
                image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            if (image == null || image.Data == null)
            {
                return false;
            }
            // markNonReadable is ignored, so the texture stays readable, unlike Unity.
            Allocate(image.Width, image.Height);
            format = image.SourceComp == StbImageSharp.ColorComponents.RedGreenBlue ? TextureFormat.RGB24 : TextureFormat.RGBA32;
            for (int y = 0; y < mHeight; y++)
            {
                int src = (mHeight - 1 - y) * mWidth * 4;
                for (int x = 0; x < mWidth; x++, src += 4)
                {
                    mPixels[y * mWidth + x] = new Color32(image.Data[src], image.Data[src + 1], image.Data[src + 2], image.Data[src + 3]);
                }
            }
            return true;
        }

        private byte[] TopDownBytes(int components)
        {
            byte[] data = new byte[mWidth * mHeight * components];
            int dst = 0;
            for (int y = mHeight - 1; y >= 0; y--)
            {
                for (int x = 0; x < mWidth; x++)
                {
                    Color32 c = mPixels[y * mWidth + x];
                    data[dst++] = c.r;
                    data[dst++] = c.g;
                    data[dst++] = c.b;
                    if (components == 4)
                    {
                        data[dst++] = c.a;
                    }
                }
            }
            return data;
        }

        public byte[] EncodeToPNG()
        {
            if (mWidth == 0 || mHeight == 0)
            {
                return null;
            }
            bool alpha = format != TextureFormat.RGB24 && format != TextureFormat.RGB565;
            using (MemoryStream stream = new MemoryStream())
            {
                StbImageWriteSharp.ColorComponents comps = alpha
                    ? StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha
                    : StbImageWriteSharp.ColorComponents.RedGreenBlue;
                new StbImageWriteSharp.ImageWriter().WritePng(TopDownBytes(alpha ? 4 : 3), mWidth, mHeight, comps, stream);
                return stream.ToArray();
            }
        }

        public byte[] EncodeToJPG()
        {
            return EncodeToJPG(75);
        }

        public byte[] EncodeToJPG(int quality)
        {
            if (mWidth == 0 || mHeight == 0)
            {
                return null;
            }
            using (MemoryStream stream = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WriteJpg(TopDownBytes(3), mWidth, mHeight,
                    StbImageWriteSharp.ColorComponents.RedGreenBlue, stream, Math.Clamp(quality, 1, 100));
                return stream.ToArray();
            }
        }
    }

    public class RenderTexture : Texture
    {
        private static RenderTexture sActive;

        public RenderTexture()
            : this(256, 256, 24)
        {
        }

        public RenderTexture(int width, int height, int depth)
        {
            this.depth = depth;
            Allocate(width, height);
        }

        public static RenderTexture active
        {
            get { return sActive; }
            set { sActive = value; }
        }

        public int depth { get; set; }

        internal void Clear(Color color)
        {
            for (int i = 0; i < mPixels.Length; i++)
            {
                mPixels[i] = color;
            }
        }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(Texture2D tex, byte[] data)
        {
            return tex.LoadImage(data);
        }
    }
}
