// Stand-in for Unity's native object registry: the live scene objects and behaviours, message lookup by
// reflection (Awake, Update, SendMessage...), deferred and immediate destruction.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class Messages
        {
            public MethodInfo Awake, OnEnable, OnDisable, Start, Update, LateUpdate, FixedUpdate, OnDestroy;
            public MethodInfo OnApplicationPause, OnApplicationFocus, OnApplicationQuit, OnTransformParentChanged;
        }

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static List<GameObject> sObjects = new List<GameObject>();
        static List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        static List<KeyValuePair<Object, float>> sDestroyQueue = new List<KeyValuePair<Object, float>>();
        static Dictionary<Type, Messages> sMessages = new Dictionary<Type, Messages>();
        static Dictionary<string, MethodInfo> sMessageCache = new Dictionary<string, MethodInfo>();

        internal static void Clear()
        {
            sObjects.Clear();
            sBehaviours.Clear();
            sDestroyQueue.Clear();
        }

        #region Registry

        internal static void Register(GameObject go)
        {
            sObjects.Add(go);
        }

        internal static void Register(MonoBehaviour mb)
        {
            sBehaviours.Add(mb);
        }

        internal static List<GameObject> SceneObjects()
        {
            sObjects.RemoveAll(g => g.mDestroyed);
            return new List<GameObject>(sObjects);
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            sBehaviours.RemoveAll(b => b.mDestroyed);
            return new List<MonoBehaviour>(sBehaviours);
        }

        internal static void MoveToEnd(GameObject go)
        {
            if (sObjects.Remove(go))
            {
                sObjects.Add(go);
            }
        }

        internal static int RootIndex(GameObject go)
        {
            int i = 0;
            foreach (GameObject g in sObjects)
            {
                if (ReferenceEquals(g, go))
                {
                    return i;
                }
                if (!g.mDestroyed && g.mTransform.mParent == null && g.mSceneHandle == go.mSceneHandle)
                {
                    i++;
                }
            }
            return i;
        }

        // Live scene objects (active only unless includeInactive) of the given type: GameObjects or components.
        internal static IEnumerable<Object> FindLive(Type type, bool includeInactive)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (go.mDestroyed || (!includeInactive && !go.activeInHierarchy))
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.Live(type))
                {
                    yield return c;
                }
            }
        }

        #endregion

        #region Messages

        internal static Messages MessagesOf(Type t)
        {
            lock (sMessages)
            {
                if (!sMessages.TryGetValue(t, out Messages m))
                {
                    m = new Messages();
                    foreach (FieldInfo f in typeof(Messages).GetFields())
                    {
                        f.SetValue(m, FindMethod(t, f.Name, f.Name.StartsWith("OnApplicationP") || f.Name.StartsWith("OnApplicationF") ? 1 : 0));
                    }
                    sMessages[t] = m;
                }
                return m;
            }
        }

        static MethodInfo FindMethod(Type t, string name, int args)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethodDefinition)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        // A method for SendMessage/Invoke/StartCoroutine(string): no parameter, or one the value fits.
        internal static MethodInfo FindMessage(Type type, string name, object value)
        {
            string key = type.FullName + ":" + name + ":" + (value == null ? "" : value.GetType().FullName);
            lock (sMessageCache)
            {
                if (sMessageCache.TryGetValue(key, out MethodInfo cached))
                {
                    return cached;
                }
                MethodInfo found = null;
                for (Type t = type; t != null && found == null && t != typeof(object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(Flags))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition)
                        {
                            continue;
                        }
                        ParameterInfo[] ps = m.GetParameters();
                        bool fits = ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value));
                        if (fits || (ps.Length == 0 && found == null))
                        {
                            found = m;
                            if (fits)
                            {
                                break;
                            }
                        }
                    }
                }
                sMessageCache[key] = found;
                return found;
            }
        }

        // Calls a message; an exception is logged and does not stop the frame, as in Unity.
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static void NotifyParentChanged(Transform t)
        {
            foreach (Component c in t.gameObject.mComponents.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.mDestroyed)
                {
                    mb.mMessages = mb.mMessages ?? MessagesOf(mb.GetType());
                    Call(mb, mb.mMessages.OnTransformParentChanged, null);
                }
            }
        }

        internal static void Broadcast(Func<Messages, MethodInfo> pick, object[] args)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.mDestroyed && mb.mAwoken)
                {
                    mb.mMessages = mb.mMessages ?? MessagesOf(mb.GetType());
                    Call(mb, pick(mb.mMessages), args);
                }
            }
        }

        #endregion

        #region Destroy

        internal static void QueueDestroy(Object obj, float delay)
        {
            sDestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        // End of frame: destroys what Destroy() queued and whose delay has passed.
        internal static void FlushDestroyQueue()
        {
            List<KeyValuePair<Object, float>> due = sDestroyQueue.FindAll(p => p.Value <= Time.time + 1e-5f);
            sDestroyQueue.RemoveAll(p => p.Value <= Time.time + 1e-5f);
            foreach (KeyValuePair<Object, float> p in due)
            {
                DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    mb.mDestroying = true;
                    mb.RefreshState();
                    EndBehaviour(mb);
                }
                c.mGameObject.mComponents.Remove(c);
                c.mDestroyed = true;
                c.OnObjectDestroyed();
            }
            else
            {
                obj.mDestroyed = true;
                obj.OnObjectDestroyed();
                Resources.Forget(obj);
            }
        }

        static void DestroyObject(GameObject go)
        {
            if (go.mDying)
            {
                return;
            }
            go.mDying = true;
            List<GameObject> tree = new List<GameObject>();
            foreach (Transform t in go.Collect<Transform>(true, true, 1))
            {
                t.gameObject.mDying = true;
                tree.Add(t.gameObject);
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.mComponents.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.mDestroyed)
                    {
                        mb.RefreshState();
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.mComponents.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.mDestroyed)
                    {
                        EndBehaviour(mb);
                    }
                }
            }
            Transform parent = go.mTransform.mParent;
            if (parent != null)
            {
                parent.mChildren.Remove(go.mTransform);
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.mComponents)
                {
                    c.mDestroyed = true;
                    c.OnObjectDestroyed();
                }
                g.mDestroyed = true;
            }
            sObjects.RemoveAll(g => g.mDestroyed);
            if (go.mIsAsset)
            {
                Resources.Forget(go);
            }
        }

        static void EndBehaviour(MonoBehaviour mb)
        {
            Scheduler.StopAll(mb);
            Scheduler.CancelInvoke(mb, null);
            if (mb.mAwoken)
            {
                mb.mMessages = mb.mMessages ?? MessagesOf(mb.GetType());
                Call(mb, mb.mMessages.OnDestroy, null);
            }
            mb.mDestroyed = true;
        }

        #endregion
    }
}
