// Stand-in for UnityEngine.Camera: keeps its settings and maps points between world, viewport and screen space
// (orthographic or perspective) from its transform; Render clears its target to the clear colour, then what draws
// itself draws there (onPostRender); Graphics.DrawTexture draws a texture into the active render texture.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4,
    }

    public class Camera : Behaviour
    {
        private float mAspect = -1f;

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public static Camera main
        {
            get
            {
                foreach (Camera cam in allCameras)
                {
                    if (cam.CompareTag("MainCamera"))
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Camera cam in FindObjectsOfType<Camera>())
                {
                    if (cam.isActiveAndEnabled)
                    {
                        list.Add(cam);
                    }
                }
                list.Sort((a, b) => a.depth.CompareTo(b.depth));
                return list.ToArray();
            }
        }

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
        }

        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        public float aspect
        {
            get { return mAspect > 0f ? mAspect : pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; }
            set { mAspect = value; }
        }

        private Vector2 HalfExtent(float z)
        {
            float halfHeight = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(halfHeight * aspect, halfHeight);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            Vector2 half = HalfExtent(local.z);
            float x = half.x != 0f ? local.x / half.x : 0f;
            float y = half.y != 0f ? local.y / half.y : 0f;
            return new Vector3(x * 0.5f + 0.5f, y * 0.5f + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtent(position.z);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
            return transform.TransformPoint(local);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public delegate void CameraCallback(Camera cam);

        // Raised after a camera renders, with its target active: what draws itself (the NGUI stand-in's textures)
        // draws there.
        public static CameraCallback onPostRender;

        public void Render()
        {
            // No scene is drawn and cullingMask is ignored. A Skybox camera clears to
            // backgroundColor just like SolidColor, where Unity draws the skybox. With no
            // targetTexture nothing is cleared at all, though Unity renders to the screen.
            if (targetTexture != null && (clearFlags == CameraClearFlags.SolidColor || clearFlags == CameraClearFlags.Skybox))
            {
                targetTexture.Clear(backgroundColor);
            }
            RenderTexture previous = RenderTexture.active;
            RenderTexture.active = targetTexture;
            onPostRender?.Invoke(this);
            RenderTexture.active = previous;
        }
    }

    public static class Graphics
    {
        // Draws the texture over the rectangle (pixels of the active render texture, from its bottom left), stretched
        // to it, blended by the texture's alpha.
        public static void DrawTexture(Rect screenRect, Texture texture)
        {
            RenderTexture target = RenderTexture.active;
            if (target == null || texture == null || texture.width == 0 || texture.height == 0 || screenRect.width <= 0f || screenRect.height <= 0f)
            {
                return;
            }
            Color32[] to = target.RawPixels;
            Color32[] from = texture.RawPixels;
            int x0 = Math.Max(0, (int)Math.Round(screenRect.xMin));
            int y0 = Math.Max(0, (int)Math.Round(screenRect.yMin));
            int x1 = Math.Min(target.width, (int)Math.Round(screenRect.xMax));
            int y1 = Math.Min(target.height, (int)Math.Round(screenRect.yMax));
            for (int y = y0; y < y1; y++)
            {
                int v = Math.Clamp((int)((y + 0.5f - screenRect.yMin) / screenRect.height * texture.height), 0, texture.height - 1);
                for (int x = x0; x < x1; x++)
                {
                    // Each pixel centre takes its nearest source texel, ignoring the texture's
                    // filterMode and wrapMode, which Unity honours.
                    int u = Math.Clamp((int)((x + 0.5f - screenRect.xMin) / screenRect.width * texture.width), 0, texture.width - 1);
                    Color32 src = from[v * texture.width + u];
                    Color32 dst = to[y * target.width + x];
                    int a = src.a;
                    to[y * target.width + x] = new Color32((byte)((src.r * a + dst.r * (255 - a)) / 255), (byte)((src.g * a + dst.g * (255 - a)) / 255),
                        (byte)((src.b * a + dst.b * (255 - a)) / 255), (byte)Math.Max(dst.a, a));
                }
            }
        }
    }
}
