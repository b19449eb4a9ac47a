// Stand-in for UnityEngine.AudioClip and Microphone: a clip keeps its PCM samples; the microphone records what it
// hears (PhoneMedia.Sound, else silence) into a clip, its position advancing with the engine's clock.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        private float[] mData = new float[0];

        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0 || channels <= 0 || frequency <= 0)
            {
                throw new ArgumentException("Length, channels and frequency must be greater than zero");
            }
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.channels = channels;
            clip.frequency = frequency;
            clip.mData = new float[lengthSamples * channels];
            return clip;
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null || mData.Length == 0)
            {
                return false;
            }
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = mData[(start + i) % mData.Length];
            }
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null || mData.Length == 0)
            {
                return false;
            }
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length; i++)
            {
                mData[(start + i) % mData.Length] = data[i];
            }
            return true;
        }
    }

    public static class Microphone
    {
        private static AudioClip sClip;
        private static float sStartTime;
        private static bool sLoop;

        /// <summary>
        /// The device name is ignored and only one clip is kept, so a second Start replaces the
        /// first, unlike Unity, which records from the named device or the default one when the
        /// name is null.
        /// </summary>
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            sClip = AudioClip.Create("Microphone", Math.Max(1, lengthSec * frequency), 1, frequency, false);
            // What it hears: the sound file from its start (to the clip's length), then silence.
            float[] heard = PhoneMedia.Samples(PhoneMedia.Sound, frequency);
            if (heard != null)
            {
                float[] data = new float[sClip.samples];
                Array.Copy(heard, data, Math.Min(heard.Length, data.Length));
                sClip.SetData(data, 0);
            }
            sStartTime = Time.realtimeSinceStartup;
            sLoop = loop;
            return sClip;
        }

        public static void End(string deviceName)
        {
            sClip = null;
        }

        public static int GetPosition(string deviceName)
        {
            if (sClip == null)
            {
                return 0;
            }
            long recorded = (long)((Time.realtimeSinceStartup - sStartTime) * sClip.frequency);
            return sLoop ? (int)(recorded % sClip.samples) : (int)Math.Min(recorded, sClip.samples);
        }
    }
}
