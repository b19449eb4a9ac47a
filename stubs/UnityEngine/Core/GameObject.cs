// Stand-in for UnityEngine.GameObject: components, active state with OnEnable/OnDisable, tags, layers,
// Find by name/path/tag, and SendMessage/BroadcastMessage by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal List<Component> mComponents = new List<Component>();
        internal Transform mTransform;
        internal bool mActiveSelf = true;
        internal bool mIsAsset;
        internal bool mDying;
        internal int mSceneHandle;
        string mTag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, null)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false, components)
        {
        }

        internal GameObject(string name, bool asset, Type[] components)
        {
            mName = name;
            mIsAsset = asset;
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            mTransform = rect ? new RectTransform() : new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            if (!asset)
            {
                mSceneHandle = SceneManager.ActiveHandle;
                Engine.Register(this);
            }
            if (components != null)
            {
                foreach (Type t in components)
                {
                    if (!typeof(Transform).IsAssignableFrom(t))
                    {
                        AddComponent(t);
                    }
                }
            }
        }

        public Transform transform
        {
            get { return mTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any integer is stored here, unlike Unity, which only takes layers 0 to 31 and logs an
        /// error for other values.
        /// </summary>
        public int layer { get; set; }

        public bool isStatic { get; set; }

        public string tag
        {
            get { return mTag; }
            // Any string is stored here and null becomes Untagged, unlike Unity, which throws when
            // the tag is not defined in the project's tag settings.
            set { mTag = value ?? "Untagged"; }
        }

        public bool CompareTag(string tag)
        {
            // A tag that is not defined simply compares unequal in this stub, unlike Unity, which
            // reports an error for an undefined tag.
            return mTag == tag;
        }

        public Scene scene
        {
            get
            {
                GameObject root = mTransform.root.gameObject;
                return root.mIsAsset ? default(Scene) : new Scene(root.mSceneHandle);
            }
        }

        #region Active state

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        // Active-self chain up to the root; asset prefabs report their own chain.
        public bool activeInHierarchy
        {
            get
            {
                if (mDestroyed || mDying || !mActiveSelf)
                {
                    return false;
                }
                Transform p = mTransform.mParent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        // Active and part of a running scene: behaviours get their lifecycle calls only then.
        internal bool IsLive
        {
            get { return !mIsAsset && activeInHierarchy; }
        }

        [Obsolete("use activeSelf/SetActive")]
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value || mDestroyed)
            {
                return;
            }
            mActiveSelf = value;
            RefreshTree();
        }

        // Brings every behaviour in this subtree in line with its active state (Awake/OnEnable/OnDisable).
        internal void RefreshTree()
        {
            if (mIsAsset)
            {
                return;
            }
            foreach (Component c in mComponents.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.mDestroyed && mb.mGameObject == this)
                {
                    mb.RefreshState();
                }
            }
            foreach (Transform child in mTransform.mChildren.ToArray())
            {
                child.gameObject.RefreshTree();
            }
        }

        #endregion

        #region Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: cannot add " + componentType);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return componentType.IsInstanceOfType(mTransform) ? mTransform : null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && GetComponent(t) == null && !t.IsAbstract)
                    {
                        AddComponent(t);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.mGameObject = this;
            mComponents.Add(c);
            if (c is MonoBehaviour mb && !mIsAsset)
            {
                Engine.Register(mb);
                mb.RefreshState();
            }
            return c;
        }

        internal IEnumerable<Component> Live(Type type)
        {
            foreach (Component c in mComponents.ToArray())
            {
                if (!c.mDestroyed && type.IsInstanceOfType(c))
                {
                    yield return c;
                }
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in Live(typeof(T)))
            {
                return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in Live(type))
            {
                return c;
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in mComponents)
            {
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                {
                    if (!c.mDestroyed && (t.Name == type || t.FullName == type))
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return Collect<T>(false, true, 0);
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(Collect<T>(false, true, 0));
        }

        public Component[] GetComponents(Type type)
        {
            return Array.ConvertAll(Collect<object>(false, true, 0, type), o => (Component)o);
        }

        public T GetComponentInChildren<T>()
        {
            return First<T>(Collect<T>(false, false, 1));
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return First<T>(Collect<T>(includeInactive, false, 1));
        }

        public Component GetComponentInChildren(Type type)
        {
            return First<Component>(Array.ConvertAll(Collect<object>(false, false, 1, type), o => (Component)o));
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return First<Component>(Array.ConvertAll(Collect<object>(includeInactive, false, 1, type), o => (Component)o));
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Collect<T>(false, false, 1);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Collect<T>(includeInactive, false, 1);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(Collect<T>(includeInactive, false, 1));
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            GetComponentsInChildren(false, results);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return Array.ConvertAll(Collect<object>(includeInactive, false, 1, type), o => (Component)o);
        }

        public T GetComponentInParent<T>()
        {
            return First<T>(Collect<T>(false, false, -1));
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return First<T>(Collect<T>(includeInactive, false, -1));
        }

        public Component GetComponentInParent(Type type)
        {
            return First<Component>(Array.ConvertAll(Collect<object>(false, false, -1, type), o => (Component)o));
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            return Collect<T>(includeInactive, false, -1);
        }

        static T First<T>(T[] items)
        {
            return items.Length > 0 ? items[0] : default(T);
        }

        // direction 0: this object only, 1: this and descendants (depth first), -1: this and ancestors.
        internal T[] Collect<T>(bool includeInactive, bool ignoreActive, int direction, Type type = null)
        {
            type = type ?? typeof(T);
            List<T> list = new List<T>();
            List<GameObject> objects = new List<GameObject>();
            if (direction > 0)
            {
                Descend(this, objects);
            }
            else
            {
                for (Transform t = mTransform; t != null; t = t.mParent)
                {
                    objects.Add(t.gameObject);
                    if (direction == 0)
                    {
                        break;
                    }
                }
            }
            foreach (GameObject go in objects)
            {
                if (ignoreActive || includeInactive || go.activeInHierarchy)
                {
                    foreach (Component c in go.Live(type))
                    {
                        list.Add((T)(object)c);
                    }
                }
            }
            return list.ToArray();
        }

        static void Descend(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.mTransform.mChildren)
            {
                Descend(child.gameObject, into);
            }
        }

        #endregion

        #region Messages

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            List<GameObject> objects = new List<GameObject>();
            Descend(this, objects);
            bool any = false;
            foreach (GameObject go in objects)
            {
                if (go.activeInHierarchy)
                {
                    any |= go.Deliver(methodName, parameter);
                }
            }
            if (!any && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
            }
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            for (Transform t = mTransform; t != null; t = t.mParent)
            {
                any |= t.gameObject.Deliver(methodName, value);
            }
            if (!any && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
            }
        }

        internal bool Deliver(string methodName, object value)
        {
            bool found = false;
            foreach (Component c in mComponents.ToArray())
            {
                if (c.mDestroyed || !(c is Behaviour))
                {
                    continue;
                }
                MethodInfo m = Engine.FindMessage(c.GetType(), methodName, value);
                if (m != null)
                {
                    found = true;
                    Engine.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
            return found;
        }

        #endregion

        #region Find

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy || go.mName != parts[0])
                {
                    continue;
                }
                if (name.StartsWith("/") && go.mTransform.mParent != null)
                {
                    continue;
                }
                if (parts.Length == 1)
                {
                    return go;
                }
                Transform t = go.mTransform.Find(name.TrimStart('/').Substring(parts[0].Length + 1));
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws a UnityException for it.
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.activeInHierarchy && go.mTag == tag)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }

        #endregion
    }
}
