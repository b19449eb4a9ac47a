// Stand-in for small UnityEngine services: GUI (immediate-mode drawing: nothing is drawn and no click arrives) and
// WebCamTexture/WebCamDevice (the phone's cameras: each one given a picture in PhoneMedia is a device, and its frames
// are that picture, at the size asked for; a picture changed while it plays is the next frame).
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
        private string mShown;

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

        // The phone's cameras that have a picture in front of them (PhoneMedia): the back one, then the front one.
        public static WebCamDevice[] devices
        {
            get
            {
                System.Collections.Generic.List<WebCamDevice> list = new System.Collections.Generic.List<WebCamDevice>();
                if (PhoneMedia.BackCamera != null)
                {
                    list.Add(new WebCamDevice { name = "Back Camera", isFrontFacing = false });
                }
                if (PhoneMedia.FrontCamera != null)
                {
                    list.Add(new WebCamDevice { name = "Front Camera", isFrontFacing = true });
                }
                return list.ToArray();
            }
        }

        public string deviceName { get; set; }
        public int requestedWidth { get; set; }
        public int requestedHeight { get; set; }
        public float requestedFPS { get; set; }
        public bool isPlaying { get; private set; }

        // The picture this camera sees (an empty device name is the first camera).
        private string Seen
        {
            get
            {
                WebCamDevice[] all = devices;
                string name = string.IsNullOrEmpty(deviceName) && all.Length > 0 ? all[0].name : deviceName;
                return name == "Back Camera" ? PhoneMedia.BackCamera : name == "Front Camera" ? PhoneMedia.FrontCamera : null;
            }
        }

        public void Play()
        {
            isPlaying = Seen != null;
            if (!isPlaying)
            {
                Debug.LogError("Could not find specified video device");
                return;
            }
            Capture();
        }

        // The frame: the picture in front of the camera, at the size asked for (its own size when none was).
        private void Capture()
        {
            string file = Seen;
            if (!isPlaying || file == null || file == mShown)
            {
                return;
            }
            mShown = file;
            Texture2D picture = PhoneMedia.Picture(file);
            if (picture == null)
            {
                Debug.LogError("WebCamTexture: no picture in " + file);
                return;
            }
            int w = requestedWidth > 0 ? requestedWidth : picture.width;
            int h = requestedHeight > 0 ? requestedHeight : picture.height;
            Color32[] from = picture.RawPixels;
            Allocate(w, h);
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    mPixels[y * w + x] = from[(y * picture.height / h) * picture.width + x * picture.width / w];
                }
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
            Capture();
            return ToColors(mPixels);
        }

        public Color32[] GetPixels32()
        {
            return GetPixels32(null);
        }

        public Color32[] GetPixels32(Color32[] colors)
        {
            Capture();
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
