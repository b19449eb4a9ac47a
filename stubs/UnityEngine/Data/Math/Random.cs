// Stand-in for UnityEngine.Random: a seeded pseudo-random source with Unity's ranges (int max exclusive, float max inclusive).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random sRandom = new System.Random();
        private static int sSeed;

        public static int seed
        {
            get { return sSeed; }
            set { InitState(value); }
        }

        public static void InitState(int value)
        {
            sSeed = value;
            sRandom = new System.Random(value);
        }

        /// <summary>
        /// NextDouble never returns 1, so value and Range(float) never reach their maximum, unlike
        /// Unity, where both ends can come back.
        /// </summary>
        public static float value { get { return (float)sRandom.NextDouble(); } }

        public static int Range(int min, int max)
        {
            return max > min ? sRandom.Next(min, max) : min;
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)sRandom.NextDouble();
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = Range(0f, Mathf.PI * 2f);
                float r = (float)Math.Sqrt(value);
                return new Vector2((float)Math.Cos(angle) * r, (float)Math.Sin(angle) * r);
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float angle = Range(0f, Mathf.PI * 2f);
                float r = (float)Math.Sqrt(1f - z * z);
                return new Vector3((float)Math.Cos(angle) * r, (float)Math.Sin(angle) * r, z);
            }
        }

        public static Vector3 insideUnitSphere { get { return onUnitSphere * (float)Math.Pow(value, 1.0 / 3.0); } }

        public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
    }
}
