// Stand-in for what the phone's cameras, album and microphone hold (this machine has none of them): files the host
// or a test gives. The back and front cameras see their pictures (WebCamTexture's frames, a photo taken through the
// camera plug-ins); the album hands over its picture (none: the user cancels the pick); the microphone hears the
// sound file, a WAV (none: silence).
using System;
using System.IO;

namespace UnityEngine
{
    public static class PhoneMedia
    {
        public static string BackCamera;
        public static string FrontCamera;
        public static string Album;
        public static string Sound;

        public static void Reset()
        {
            BackCamera = FrontCamera = Album = Sound = null;
        }

        // The picture in the file as a texture, or null when there is no file or it holds no picture.
        public static Texture2D Picture(string file)
        {
            if (file == null || !File.Exists(file))
            {
                return null;
            }
            Texture2D t = new Texture2D(2, 2);
            return t.LoadImage(File.ReadAllBytes(file)) ? t : null;
        }

        // The sound file's samples, mono (channels mixed), -1..1, at the frequency asked; null when there is none.
        public static float[] Samples(string file, int frequency)
        {
            if (file == null || !File.Exists(file))
            {
                return null;
            }
            byte[] b = File.ReadAllBytes(file);
            if (b.Length < 12 || BitConverter.ToUInt32(b, 0) != 0x46464952 || BitConverter.ToUInt32(b, 8) != 0x45564157)
            {
                Debug.LogError("Microphone: " + file + " is not a WAV file");
                return null;
            }
            int format = 0, channels = 0, rate = 0, bits = 0, data = -1, length = 0;
            for (int p = 12; p + 8 <= b.Length; p += 8 + length + (length & 1))
            {
                string id = System.Text.Encoding.ASCII.GetString(b, p, 4);
                length = (int)Math.Min(BitConverter.ToUInt32(b, p + 4), (uint)(b.Length - p - 8));
                if (id == "fmt ")
                {
                    format = BitConverter.ToUInt16(b, p + 8);
                    channels = BitConverter.ToUInt16(b, p + 10);
                    rate = BitConverter.ToInt32(b, p + 12);
                    bits = BitConverter.ToUInt16(b, p + 22);
                    // WAVE_FORMAT_EXTENSIBLE names the format in its sub-format's first two bytes.
                    format = format == 0xFFFE && length >= 26 ? BitConverter.ToUInt16(b, p + 32) : format;
                }
                else if (id == "data")
                {
                    data = p + 8;
                    break;
                }
            }
            int size = bits / 8;
            if (data < 0 || channels == 0 || rate == 0 || !(format == 1 && size >= 1 && size <= 4 || format == 3 && size == 4))
            {
                Debug.LogError("Microphone: " + file + " is not plain PCM or float WAV");
                return null;
            }
            int frames = length / (size * channels);
            float[] mono = new float[frames];
            for (int i = 0; i < frames; i++)
            {
                float sum = 0f;
                for (int c = 0; c < channels; c++)
                {
                    int at = data + (i * channels + c) * size;
                    sum += format == 3 ? BitConverter.ToSingle(b, at)
                        : size == 1 ? (b[at] - 128) / 128f
                        : ReadInt(b, at, size) / (float)(1L << (size * 8 - 1));
                }
                mono[i] = sum / channels;
            }
            // To the frequency asked, by linear interpolation.
            int count = (int)((long)frames * frequency / rate);
            float[] samples = new float[count];
            for (int i = 0; i < count; i++)
            {
                double at = (double)i * rate / frequency;
                int i0 = (int)at;
                int i1 = Math.Min(i0 + 1, frames - 1);
                samples[i] = (float)(mono[i0] + (mono[i1] - mono[i0]) * (at - i0));
            }
            return samples;
        }

        // A little-endian signed integer of 2 to 4 bytes.
        static int ReadInt(byte[] b, int at, int size)
        {
            int v = 0;
            for (int k = 0; k < size; k++)
            {
                v |= b[at + k] << (8 * k);
            }
            int shift = 32 - size * 8;
            return (v << shift) >> shift;
        }
    }
}
