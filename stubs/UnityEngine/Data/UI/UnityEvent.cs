// Stand-in for UnityEngine.Events (UnityAction, UnityEvent and their one-argument forms): a list of listeners that
// Invoke calls in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> mListeners = new List<Delegate>();

        protected void Add(Delegate d)
        {
            if (d != null)
            {
                mListeners.Add(d);
            }
        }

        /// <summary>
        /// Only the last matching listener is removed here, while Unity's RemoveListener removes
        /// every entry matching the delegate's target and method.
        /// </summary>
        protected void Remove(Delegate d)
        {
            int index = mListeners.LastIndexOf(d);
            if (index >= 0)
            {
                mListeners.RemoveAt(index);
            }
        }

        public void RemoveAllListeners()
        {
            mListeners.Clear();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }

        public void Invoke()
        {
            foreach (Delegate d in mListeners.ToArray())
            {
                ((UnityAction)d)();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in mListeners.ToArray())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}
