// Stand-in for small UnityEngine services: GUI (immediate-mode drawing: nothing is drawn and no click arrives) and
// WebCamTexture/WebCamDevice (no camera on this machine: the device list is empty).
using System;

namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            return false;
        }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    public class WebCamTexture : Texture
    {
        public WebCamTexture()
            : this(string.Empty, 0, 0, 0)
        {
        }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName;
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
            this.requestedFPS = requestedFPS;
            Allocate(16, 16);
        }

        public static WebCamDevice[] devices { get { return new WebCamDevice[0]; } }

        public string deviceName { get; set; }
        public int requestedWidth { get; set; }
        public int requestedHeight { get; set; }
        public float requestedFPS { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = Array.Exists(devices, d => d.name == deviceName);
            if (!isPlaying)
            {
                Debug.LogError("Could not find specified video device");
            }
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public Color[] GetPixels()
        {
            return ToColors(mPixels);
        }

        public Color32[] GetPixels32()
        {
            return GetPixels32(null);
        }

        public Color32[] GetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length < mPixels.Length)
            {
                colors = new Color32[mPixels.Length];
            }
            Array.Copy(mPixels, colors, mPixels.Length);
            return colors;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope
    {
        Today = 0,
        Week = 1,
        AllTime = 2,
    }
}
