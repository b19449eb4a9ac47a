// Stand-in for UnityEngine.Time: advanced by the frame loop (EngineLoop), by a fixed step per frame unless the
// host asks for wall-clock stepping.
namespace UnityEngine
{
    public static class Time
    {
        internal static float sTime;
        internal static float sUnscaledTime;
        internal static float sDeltaTime;
        internal static float sUnscaledDeltaTime;
        internal static float sFixedTime;
        internal static float sLevelLoadTime;
        internal static int sFrameCount;
        internal static bool sInFixedStep;
        internal static float sTimeScale = 1f;

        public static float time { get { return sInFixedStep ? sFixedTime : sTime; } }
        public static float deltaTime { get { return sInFixedStep ? fixedDeltaTime : sDeltaTime; } }
        public static float unscaledTime { get { return sUnscaledTime; } }
        public static float unscaledDeltaTime { get { return sUnscaledDeltaTime; } }
        /// <summary>
        /// Gives the raw scaled step of the last frame, while Unity returns a smoothed average of
        /// recent frame times.
        /// </summary>
        public static float smoothDeltaTime { get { return sDeltaTime; } }
        public static float fixedTime { get { return sFixedTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static int frameCount { get { return sFrameCount; } }
        public static float timeSinceLevelLoad { get { return sTime - sLevelLoadTime; } }

        public static float realtimeSinceStartup
        {
            // Unless the loop runs on wall-clock time, this is the unscaled frame-step total
            // rather than real elapsed time as in Unity.
            get { return EngineLoop.RealTime ? (float)EngineLoop.sClock.Elapsed.TotalSeconds : sUnscaledTime; }
        }

        public static float timeScale
        {
            get { return sTimeScale; }
            set { sTimeScale = value < 0f ? 0f : value; }
        }

        internal static void Reset()
        {
            sTime = sUnscaledTime = sDeltaTime = sUnscaledDeltaTime = sFixedTime = sLevelLoadTime = 0f;
            sFrameCount = 0;
            sTimeScale = 1f;
            sInFixedStep = false;
            fixedDeltaTime = 0.02f;
        }

        internal static void Advance(float step)
        {
            if (step > maximumDeltaTime)
            {
                step = maximumDeltaTime;
            }
            sFrameCount++;
            sUnscaledDeltaTime = step;
            sUnscaledTime += step;
            sDeltaTime = step * sTimeScale;
            sTime += sDeltaTime;
        }
    }
}
