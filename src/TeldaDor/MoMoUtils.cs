using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace TeldaDor
{
    /// <summary>
    /// Small shared helpers: platform flags, Android permissions, the store page, key/value tables,
    /// the md5 signatures of requests and files, the local address, voice sample conversion, the
    /// photo picker and the shake of a wrong input.
    /// </summary>
    public static class MoMoUtils
    {
        public enum SnapType
        {
            Portrait,
            Profile,
            Background
        }

        private static SnapType sSnapType;

        public static bool AndroidPlatform
        {
            get { return Application.platform == RuntimePlatform.Android; }
        }

        public static bool iOSPlatform
        {
            get { return Application.platform == RuntimePlatform.IPhonePlayer; }
        }

        /// <summary>
        /// Asks Android for the permission named by the enum ("ACCESS_FINE_LOCATION" or
        /// "AccessFineLocation" → android.permission.ACCESS_FINE_LOCATION); other platforms have
        /// nothing to ask.
        /// </summary>
        public static void RequestPermission(AN_Permission permission)
        {
            if (!AndroidPlatform)
            {
                return;
            }
            string name = permission.ToString();
            StringBuilder upper = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (char.IsUpper(c) && i > 0 && char.IsLower(name[i - 1]))
                {
                    upper.Append('_');
                }
                upper.Append(char.ToUpperInvariant(c));
            }
            AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
            if (activity != null)
            {
                activity.Call("requestPermissions", new object[] { new string[] { "android.permission." + upper }, 0 });
            }
        }

        public static void OpenAppStore()
        {
            if (iOSPlatform)
            {
                Application.OpenURL("itms-apps://itunes.apple.com/app/" + Conster.AppSettings.APPLE_MARKET_CODE);
            }
            else
            {
                Application.OpenURL("market://details?id=" + Conster.AppSettings.ANDROID_MARKET_CODE);
            }
        }

        /// <summary>
        /// ("page", 2, "type", 1) → { page: 2, type: 1 }; a key without a value is dropped.
        /// </summary>
        public static Hashtable Hash(params object[] args)
        {
            Hashtable table = new Hashtable();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                table[args[i]] = args[i + 1];
            }
            if (args.Length % 2 != 0)
            {
                Log.e("Hash needs key and value pairs");
            }
            return table;
        }

        /// <summary>
        /// The request signature: the md5 of the values written one after another, in order.
        /// </summary>
        public static string GetFromString(ArrayList values)
        {
            StringBuilder text = new StringBuilder();
            foreach (object value in values)
            {
                text.Append(value);
            }
            return GetFromString(text.ToString());
        }

        /// <summary>
        /// The md5 of the UTF-8 text as 32 lower-case hex digits.
        /// </summary>
        public static string GetFromString(string text)
        {
            return ToHex(MD5.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty)));
        }

        public static string GetMD5HashFromFile(string path)
        {
            using (FileStream file = File.OpenRead(path))
            {
                return ToHex(MD5.HashData(file));
            }
        }

        /// <summary>
        /// The first IPv4 address of this machine outside loopback, or 127.0.0.1 when there is none.
        /// </summary>
        public static string GetLocalIPAddress()
        {
            try
            {
                foreach (IPAddress address in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
                {
                    if (address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(address))
                    {
                        return address.ToString();
                    }
                }
            }
            catch (SocketException e)
            {
                Log.e("local ip: " + e.Message);
            }
            return IPAddress.Loopback.ToString();
        }

        public static bool CheckHasCamera()
        {
            WebCamDevice[] devices = WebCamTexture.devices;
            return devices != null && devices.Length > 0;
        }

        /// <summary>
        /// Voice samples (-1..1) as 16-bit little-endian PCM.
        /// </summary>
        public static byte[] ToByteArray(this float[] samples)
        {
            byte[] bytes = new byte[samples.Length * 2];
            for (int i = 0; i < samples.Length; i++)
            {
                short value = (short)(Mathf.Clamp(samples[i], -1f, 1f) * short.MaxValue);
                bytes[i * 2] = (byte)value;
                bytes[i * 2 + 1] = (byte)(value >> 8);
            }
            return bytes;
        }

        public static float[] ToFloatArray(this byte[] bytes)
        {
            float[] samples = new float[bytes.Length / 2];
            for (int i = 0; i < samples.Length; i++)
            {
                short value = (short)(bytes[i * 2] | (bytes[i * 2 + 1] << 8));
                samples[i] = value / (float)short.MaxValue;
            }
            return samples;
        }

        /// <summary>
        /// Shakes a widget sideways, the sign of a wrong or missing input.
        /// </summary>
        public static void Shake(this GameObject target)
        {
            iTween.ShakePosition(target, iTween.Hash("x", 0.03f, "time", 0.5f));
        }

        /// <summary>
        /// Picks a photo from the album; the picked one goes to Panel_PortraitSnap to be cut to
        /// the snap type's size.
        /// </summary>
        public static void OpenAbum(SnapType type)
        {
            sSnapType = type;
            if (iOSPlatform)
            {
                IOSCamera.OnImagePicked += OnImagePicked;
                IOSCamera.Instance.PickImage(ISN_ImageSource.Album);
            }
            else if (AndroidPlatform)
            {
                AndroidCamera.Instance.OnImagePicked += OnImagePicked;
                AndroidCamera.Instance.GetImageFromGallery();
            }
        }

        private static void OnImagePicked(IOSImagePickResult result)
        {
            IOSCamera.OnImagePicked -= OnImagePicked;
            if (result.IsSucceeded)
            {
                ShowSnap(result.Image, sSnapType);
            }
        }

        private static void OnImagePicked(AndroidImagePickResult result)
        {
            AndroidCamera.Instance.OnImagePicked -= OnImagePicked;
            if (result.IsSucceeded)
            {
                ShowSnap(result.Image, sSnapType);
            }
        }

        private static void ShowSnap(Texture2D image, SnapType type)
        {
            Panel_PortraitSnap snap = GM.PM.GetPage<Panel_PortraitSnap>();
            snap.Open();
            snap.Init(image, type);
        }

        private static string ToHex(byte[] bytes)
        {
            StringBuilder hex = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                hex.Append(b.ToString("x2"));
            }
            return hex.ToString();
        }
    }
}
