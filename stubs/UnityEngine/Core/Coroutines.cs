// Stand-in for Unity's coroutine and Invoke scheduler, and the yield instructions (WaitForSeconds,
// WaitForEndOfFrame, WaitUntil..., CustomYieldInstruction, AsyncOperation, Coroutine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float mUntil;

        public WaitForSecondsRealtime(float time)
        {
            mUntil = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < mUntil; }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        Func<bool> mPredicate;

        public WaitUntil(Func<bool> predicate)
        {
            mPredicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !mPredicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        Func<bool> mPredicate;

        public WaitWhile(Func<bool> predicate)
        {
            mPredicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return mPredicate(); }
        }
    }

    // An operation that completes on a later frame; subclasses override isDone or call SetDone.
    public class AsyncOperation : YieldInstruction
    {
        internal bool mDone;
        internal float mProgress;
        bool mAllowSceneActivation = true;
        Action<AsyncOperation> mCompleted;

        public virtual bool isDone
        {
            get { return mDone; }
        }

        public virtual float progress
        {
            // The base getter ignores allowSceneActivation, unlike Unity, where a scene load held
            // back by allowSceneActivation = false reports 0.9 until activation is allowed.
            get { return mDone ? 1f : mProgress; }
        }

        /// <summary>
        /// The value is only stored in this stub, while in Unity it sets the order in which pending
        /// async operations run.
        /// </summary>
        public int priority { get; set; }

        public bool allowSceneActivation
        {
            get { return mAllowSceneActivation; }
            set { mAllowSceneActivation = value; }
        }

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (mDone)
                {
                    value(this);
                }
                else
                {
                    mCompleted += value;
                }
            }
            remove { mCompleted -= value; }
        }

        internal void SetDone()
        {
            if (!mDone)
            {
                mDone = true;
                mProgress = 1f;
                Action<AsyncOperation> c = mCompleted;
                mCompleted = null;
                if (c != null)
                {
                    c(this);
                }
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoot;
        internal string mMethodName;
        internal Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal object mWait;
        internal float mUntil;
        internal int mFrame;
        internal bool mDone;
    }

    internal static class Scheduler
    {
        sealed class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Method;
            public float Time;
            public float Rate;
            public int Frame;
            public bool Cancelled;
        }

        static List<Coroutine> sCoroutines = new List<Coroutine>();
        static List<InvokeEntry> sInvokes = new List<InvokeEntry>();

        internal static void Clear()
        {
            sCoroutines.Clear();
            sInvokes.Clear();
        }

        #region Coroutines

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (Object.IsNull(owner) || ReferenceEquals(owner.gameObject, null) || !owner.gameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + (owner == null ? "" : owner.name) + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.mOwner = owner;
            c.mRoot = routine;
            c.mMethodName = methodName;
            c.mStack.Push(routine);
            sCoroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in sCoroutines.ToArray())
            {
                if (!c.mDone && ReferenceEquals(c.mOwner, owner) && match(c))
                {
                    Finish(c);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            Stop(owner, c => true);
        }

        static void Finish(Coroutine c)
        {
            c.mDone = true;
            c.mStack.Clear();
            sCoroutines.Remove(c);
        }

        // Runs the coroutine until its next yield; a yielded IEnumerator runs nested at once.
        static void Advance(Coroutine c)
        {
            while (!c.mDone)
            {
                if (c.mStack.Count == 0)
                {
                    Finish(c);
                    return;
                }
                IEnumerator top = c.mStack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.mDone)
                {
                    return;
                }
                if (!more)
                {
                    c.mStack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    c.mStack.Push(nested);
                    continue;
                }
                c.mWait = y;
                c.mFrame = Time.frameCount;
                if (y is WaitForSeconds w)
                {
                    c.mUntil = Time.time + w.mSeconds;
                }
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            object w = c.mWait;
            if (w is WaitForSeconds)
            {
                return Time.time + 1e-5f >= c.mUntil;
            }
            if (w is CustomYieldInstruction custom)
            {
                return !custom.keepWaiting;
            }
            if (w is Coroutine other)
            {
                return other.mDone;
            }
            if (w is AsyncOperation op)
            {
                return op.isDone;
            }
            return !(w is WaitForEndOfFrame) && !(w is WaitForFixedUpdate);
        }

        // phase 0: after Update (null, seconds, conditions); 1: after FixedUpdate; 2: end of frame.
        internal static void Resume(int phase)
        {
            foreach (Coroutine c in sCoroutines.ToArray())
            {
                if (c.mDone || Object.IsNull(c.mOwner))
                {
                    if (!c.mDone)
                    {
                        Finish(c);
                    }
                    continue;
                }
                bool due;
                if (phase == 2)
                {
                    due = c.mWait is WaitForEndOfFrame;
                }
                else if (phase == 1)
                {
                    due = c.mWait is WaitForFixedUpdate && c.mFrame < Time.frameCount;
                }
                else
                {
                    due = c.mFrame < Time.frameCount && Ready(c);
                }
                if (due)
                {
                    Advance(c);
                }
            }
        }

        #endregion

        #region Invoke

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate)
        {
            sInvokes.Add(new InvokeEntry { Target = target, Method = method, Time = UnityEngine.Time.time + time, Rate = rate, Frame = UnityEngine.Time.frameCount });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            foreach (InvokeEntry e in sInvokes)
            {
                if (ReferenceEquals(e.Target, target) && (method == null || e.Method == method))
                {
                    e.Cancelled = true;
                }
            }
            sInvokes.RemoveAll(e => e.Cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return sInvokes.Exists(e => !e.Cancelled && ReferenceEquals(e.Target, target) && (method == null || e.Method == method));
        }

        internal static void RunInvokes()
        {
            float now = Time.time + 1e-5f;
            List<InvokeEntry> due = sInvokes.FindAll(e => !e.Cancelled && e.Time <= now && e.Frame < Time.frameCount);
            due.Sort((a, b) => a.Time.CompareTo(b.Time));
            foreach (InvokeEntry e in due)
            {
                if (e.Cancelled)
                {
                    continue;
                }
                if (Object.IsNull(e.Target))
                {
                    e.Cancelled = true;
                    continue;
                }
                if (e.Rate > 0f)
                {
                    e.Time += e.Rate;
                }
                else
                {
                    e.Cancelled = true;
                }
                // As in Unity, only a method without parameters can be invoked by name.
                System.Reflection.MethodInfo m = null;
                for (Type t = e.Target.GetType(); m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethod(e.Method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Method + " couldn't be called.");
                    continue;
                }
                Engine.Call(e.Target, m, null);
            }
            sInvokes.RemoveAll(e => e.Cancelled);
        }

        #endregion
    }
}
