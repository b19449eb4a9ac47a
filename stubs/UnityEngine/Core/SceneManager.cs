// Stand-in for UnityEngine.SceneManagement: scenes are not files, so a loaded scene is empty (or built by a
// builder the host registered); loading unloads every object not kept by DontDestroyOnLoad and raises
// sceneUnloaded then sceneLoaded.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene : IEquatable<Scene>
    {
        int mHandle;

        internal Scene(int handle)
        {
            mHandle = handle;
        }

        internal SceneManager.Info Data
        {
            get
            {
                SceneManager.sScenes.TryGetValue(mHandle, out SceneManager.Info info);
                return info;
            }
        }

        public int handle { get { return mHandle; } }
        public string name { get { return Data?.Name; } }
        /// <summary>
        /// The folder is fixed, so this path is built from the name alone, whereas Unity reports
        /// the scene asset's real location.
        /// </summary>
        public string path { get { return Data == null ? null : "Assets/Scenes/" + Data.Name + ".unity"; } }
        public int buildIndex { get { return Data == null ? -1 : Data.BuildIndex; } }
        public bool isLoaded { get { return Data != null && Data.Loaded; } }
        public bool IsValid() { return Data != null; }

        public int rootCount
        {
            get { return GetRootGameObjects().Length; }
        }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.mTransform.mParent == null && go.mSceneHandle == mHandle)
                {
                    roots.Add(go);
                }
            }
            return roots.ToArray();
        }

        public bool Equals(Scene other) { return mHandle == other.mHandle; }
        public override bool Equals(object obj) { return obj is Scene s && Equals(s); }
        public override int GetHashCode() { return mHandle; }
        public static bool operator ==(Scene a, Scene b) { return a.mHandle == b.mHandle; }
        public static bool operator !=(Scene a, Scene b) { return a.mHandle != b.mHandle; }
    }

    public static class SceneManager
    {
        internal sealed class Info
        {
            public string Name;
            public int BuildIndex;
            public bool Loaded;
        }

        sealed class PendingLoad
        {
            public string Name;
            public LoadSceneMode Mode;
            public AsyncOperation Operation;
            public int Frame;
        }

        internal const int DontDestroyHandle = 1;
        internal static Dictionary<int, Info> sScenes = new Dictionary<int, Info>();
        internal static List<string> sBuildScenes = new List<string>();
        internal static Dictionary<string, Action> sBuilders = new Dictionary<string, Action>();
        static List<PendingLoad> sPending = new List<PendingLoad>();
        static int sActive;
        static int sNextHandle = 2;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        internal static int ActiveHandle
        {
            get { return sActive; }
        }

        public static int sceneCount
        {
            get
            {
                int n = -1;
                foreach (Info i in sScenes.Values)
                {
                    n += i.Loaded ? 1 : 0;
                }
                return n;
            }
        }

        public static int sceneCountInBuildSettings
        {
            get { return sBuildScenes.Count; }
        }

        public static Scene GetActiveScene()
        {
            return new Scene(sActive);
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (KeyValuePair<int, Info> p in sScenes)
            {
                if (p.Value.Name == name && p.Value.Loaded && p.Key != DontDestroyHandle)
                {
                    return new Scene(p.Key);
                }
            }
            return default(Scene);
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
            {
                return false;
            }
            Scene old = GetActiveScene();
            sActive = scene.handle;
            Raise(activeSceneChanged, old, scene);
            return true;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single);
        }

        // Happens at the end of the current frame (or in the next Step when called outside a frame).
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            sPending.Add(new PendingLoad { Name = sceneName, Mode = mode, Frame = int.MinValue });
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single);
        }

        // Completes on a later frame, once allowSceneActivation is true (progress stops at 0.9 until then).
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            sPending.Add(new PendingLoad { Name = sceneName, Mode = mode, Operation = op, Frame = Time.frameCount });
            return op;
        }

        static string NameOf(int index)
        {
            if (index < 0 || index >= sBuildScenes.Count)
            {
                throw new ArgumentException("Scene with build index " + index + " is not in the build list");
            }
            return sBuildScenes[index];
        }

        internal static int BuildIndexOf(string name)
        {
            int i = sBuildScenes.IndexOf(name);
            if (i < 0)
            {
                // A name missing from the list is appended, so any loaded scene gets a build index
                // and sceneCountInBuildSettings grows, whereas Unity refuses to load a scene not
                // in the build settings and gives -1 as the build index of such scenes.
                sBuildScenes.Add(name);
                i = sBuildScenes.Count - 1;
            }
            return i;
        }

        internal static void Clear()
        {
            sScenes.Clear();
            sPending.Clear();
            sBuilders.Clear();
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
            sScenes[DontDestroyHandle] = new Info { Name = "DontDestroyOnLoad", BuildIndex = -1, Loaded = true };
            // Until a scene is opened, the active handle 0 has no entry, so the active scene
            // reports invalid with a null name, whereas Unity always has a loaded active scene.
            sActive = 0;
        }

        // End of frame: performs the loads requested earlier (async ones one frame after the request).
        internal static void ProcessLoads()
        {
            foreach (PendingLoad p in sPending.ToArray())
            {
                if (p.Operation != null)
                {
                    if (p.Frame >= Time.frameCount)
                    {
                        continue;
                    }
                    p.Operation.mProgress = 0.9f;
                    if (!p.Operation.allowSceneActivation)
                    {
                        continue;
                    }
                }
                sPending.Remove(p);
                Open(p.Name, null, p.Mode);
                if (p.Operation != null)
                {
                    p.Operation.SetDone();
                }
            }
        }

        // Calls each handler; an exception is logged and the others still run, as in Unity.
        static void Raise(Delegate handlers, params object[] args)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try
                {
                    d.DynamicInvoke(args);
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }

        // Loads a scene now: unloads the others (Single), makes the new one active, runs its builder, raises events.
        internal static Scene Open(string name, Action build, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Scene old = GetActiveScene();
            if (mode == LoadSceneMode.Single)
            {
                List<int> unloaded = new List<int>();
                foreach (GameObject go in Engine.SceneObjects())
                {
                    if (go.mTransform.mParent == null && go.mSceneHandle != DontDestroyHandle)
                    {
                        Engine.DestroyNow(go);
                    }
                }
                foreach (KeyValuePair<int, Info> p in sScenes)
                {
                    if (p.Key != DontDestroyHandle && p.Value.Loaded)
                    {
                        p.Value.Loaded = false;
                        unloaded.Add(p.Key);
                    }
                }
                foreach (int h in unloaded)
                {
                    Raise(sceneUnloaded, new Scene(h));
                }
            }
            int handle = sNextHandle++;
            sScenes[handle] = new Info { Name = name, BuildIndex = BuildIndexOf(name), Loaded = true };
            if (mode == LoadSceneMode.Single)
            {
                sActive = handle;
                Time.sLevelLoadTime = Time.sTime;
            }
            Scene scene = new Scene(handle);
            int before = sActive;
            sActive = handle;
            // A name with no registered builder still opens, as an empty scene, whereas Unity
            // loads nothing for a scene it cannot find.
            if (sBuilders.TryGetValue(name, out Action registered))
            {
                Raise(registered);
            }
            Raise(build);
            sActive = mode == LoadSceneMode.Single ? handle : before;
            if (mode == LoadSceneMode.Single && old != scene)
            {
                Raise(activeSceneChanged, old, scene);
            }
            Raise(sceneLoaded, scene, mode);
            return scene;
        }
    }
}
