// Stand-in for Unity's player loop: the public entry a host or test uses to start the engine, open the first
// scene and run frames (Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, end of frame, Destroy).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static Stopwatch sClock = Stopwatch.StartNew();
        static ConcurrentQueue<Action> sPosted = new ConcurrentQueue<Action>();
        static TimeSpan sLastStep;
        static bool sInStep;

        // Seconds each frame advances Time by (deterministic stepping).
        public static float FrameStep { get; set; } = 1f / 30f;

        // When true, each Step advances Time by the wall-clock time since the previous Step.
        public static bool RealTime { get; set; }

        // Set by Application.Quit(); the host decides what to do with it.
        public static bool QuitRequested { get; internal set; }

        // Every URL passed to Application.OpenURL, in order.
        public static List<string> OpenedUrls { get; } = new List<string>();

        // Exceptions logged by Debug.LogException (including those thrown by Awake/Update/coroutines...).
        public static List<Exception> Exceptions { get; } = new List<Exception>();

        // When false, Debug.Log* writes nothing to the console (events still fire).
        public static bool LogToConsole { get; set; } = true;

        public static int MainThreadId { get; private set; } = Thread.CurrentThread.ManagedThreadId;

        // Clears every object (OnDisable/OnDestroy run), behaviour, coroutine, Invoke, scene, scene builder, cached
        // resource, loaded asset bundle, scene/log event handler, key and posted action, resets Time and Screen, points
        // Application.persistentDataPath at the given folder (created; a temp folder when null), and opens the
        // first scene: buildScene (may be null) creates its objects, then sceneLoaded is raised.
        public static void Reset(string persistentDataPath = null, string firstScene = "Preload", Action buildScene = null)
        {
            // Objects made while the others go (an OnDestroy that reaches a manager through its static) go too.
            for (int pass = 0; pass < 5 && Engine.SceneObjects().Count > 0; pass++)
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    if (go.mTransform.mParent == null)
                    {
                        Engine.DestroyNow(go);
                    }
                }
            }
            Engine.Clear();
            Scheduler.Clear();
            SceneManager.Clear();
            Resources.Clear();
            AssetBundle.UnloadAllAssetBundles(true);
            Input.Clear();
            while (sPosted.TryDequeue(out Action ignored))
            {
            }
            Time.Reset();
            sClock.Restart();
            sLastStep = TimeSpan.Zero;
            QuitRequested = false;
            OpenedUrls.Clear();
            lock (Exceptions)
            {
                Exceptions.Clear();
            }
            MainThreadId = Thread.CurrentThread.ManagedThreadId;
            Application.Reset(persistentDataPath ?? Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId));
            PlayerPrefs.Reload();
            Screen.Reset();
            if (firstScene != null)
            {
                SceneManager.Open(firstScene, buildScene);
            }
        }

        // Runs one frame.
        public static void Step()
        {
            if (sInStep)
            {
                throw new InvalidOperationException("EngineLoop.Step called from inside a frame");
            }
            sInStep = true;
            try
            {
                MainThreadId = Thread.CurrentThread.ManagedThreadId;
                TimeSpan now = sClock.Elapsed;
                Time.Advance(RealTime ? (float)(now - sLastStep).TotalSeconds : FrameStep);
                sLastStep = now;
                Input.BeginFrame();
                while (sPosted.TryDequeue(out Action a))
                {
                    try
                    {
                        a();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                FixedSteps();
                RunStarts();
                Scheduler.RunInvokes();
                ForEachRunning(m => m.Update);
                Scheduler.Resume(0);
                ForEachRunning(m => m.LateUpdate);
                Scheduler.Resume(2);
                Engine.FlushDestroyQueue();
                SceneManager.ProcessLoads();
                PlayerPrefs.Flush();
            }
            finally
            {
                sInStep = false;
            }
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Step();
            }
        }

        // Runs frames until cond() is true (checked before each frame) or maxFrames ran; returns cond().
        public static bool RunUntil(Func<bool> cond, int maxFrames = 100000)
        {
            for (int i = 0; i < maxFrames && !cond(); i++)
            {
                Step();
            }
            return cond();
        }

        // Runs frames covering the given span of game time (at least one frame).
        public static void RunSeconds(float seconds)
        {
            float end = Time.time + seconds;
            do
            {
                Step();
            }
            while (Time.time + 1e-5f < end && Time.timeScale > 0f);
        }

        // Runs frames at the wall-clock rate (Application.targetFrameRate, else 30 fps) until keepRunning() is false.
        public static void RunRealTime(Func<bool> keepRunning)
        {
            RealTime = true;
            while (keepRunning() && !QuitRequested)
            {
                TimeSpan start = sClock.Elapsed;
                Step();
                int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
                TimeSpan left = TimeSpan.FromSeconds(1.0 / fps) - (sClock.Elapsed - start);
                if (left > TimeSpan.Zero)
                {
                    Thread.Sleep(left);
                }
            }
        }

        // Thread-safe: runs the action at the start of the next frame, on the frame's thread.
        public static void Post(Action action)
        {
            if (action != null)
            {
                sPosted.Enqueue(action);
            }
        }

        // Thread-safe, like UnitySendMessage: in the next frame, finds the active GameObject by name and
        // sends it the message with the string argument.
        public static void SendMessage(string objectName, string methodName, string argument)
        {
            Post(() =>
            {
                GameObject go = GameObject.Find(objectName);
                if (go == null)
                {
                    Debug.LogWarning("SendMessage: object " + objectName + " not found");
                    return;
                }
                go.SendMessage(methodName, argument, SendMessageOptions.DontRequireReceiver);
            });
        }

        // Scene names in build order (Scene.buildIndex, LoadScene(int)); unknown names are appended on first use.
        // Reset keeps this list: set it before Reset for fixed indices.
        public static List<string> BuildScenes
        {
            get { return SceneManager.sBuildScenes; }
        }

        // Creates a scene's objects whenever a scene of that name loads (before sceneLoaded is raised).
        public static void SetSceneBuilder(string sceneName, Action build)
        {
            SceneManager.sBuilders[sceneName] = build;
        }

        // Key input, applied at the start of the next frame (thread-safe).
        public static void KeyDown(KeyCode key) { Input.Queue(key, 1); }
        public static void KeyUp(KeyCode key) { Input.Queue(key, 0); }
        public static void TapKey(KeyCode key) { Input.Queue(key, 2); }

        public static void SetMousePosition(Vector3 position)
        {
            Input.sMousePosition = position;
        }

        public static void SetScreenSize(int width, int height)
        {
            Screen.SetResolution(width, height, true);
        }

        // Sends OnApplicationPause(paused) to every awoken behaviour, as the OS would when the app goes to the background.
        public static void ApplicationPause(bool paused)
        {
            Engine.Broadcast(m => m.OnApplicationPause, new object[] { paused });
        }

        public static void ApplicationFocus(bool focused)
        {
            Engine.Broadcast(m => m.OnApplicationFocus, new object[] { focused });
        }

        // Sends OnApplicationQuit to every awoken behaviour and saves PlayerPrefs.
        public static void ApplicationQuit()
        {
            Engine.Broadcast(m => m.OnApplicationQuit, null);
            PlayerPrefs.Save();
        }

        // Gives the public/[SerializeField] object fields of the object's behaviours that are still null blank
        // children, as a loaded placeholder prefab gets (for scene objects a host builds).
        public static void FillBlankFields(GameObject go)
        {
            Resources.FillBlanks(go, 0);
        }

        static void FixedSteps()
        {
            Time.sInFixedStep = true;
            try
            {
                while (Time.sFixedTime + Time.fixedDeltaTime <= Time.sTime + 1e-5f)
                {
                    Time.sFixedTime += Time.fixedDeltaTime;
                    ForEachRunning(m => m.FixedUpdate);
                    Scheduler.Resume(1);
                }
            }
            finally
            {
                Time.sInFixedStep = false;
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in Engine.Behaviours())
            {
                if (!mb.mStarted && mb.mEnabledState && !mb.mDestroyed)
                {
                    mb.mStarted = true;
                    object r = Engine.Call(mb, mb.mMessages.Start, null);
                    if (r is System.Collections.IEnumerator routine)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
        }

        static void ForEachRunning(Func<Engine.Messages, System.Reflection.MethodInfo> pick)
        {
            foreach (MonoBehaviour mb in Engine.Behaviours())
            {
                if (mb.mStarted && mb.mEnabledState && !mb.mDestroyed)
                {
                    Engine.Call(mb, pick(mb.mMessages), null);
                }
            }
        }
    }
}
