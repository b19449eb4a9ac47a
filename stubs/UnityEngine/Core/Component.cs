// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the lifecycle state a behaviour goes
// through (Awake, OnEnable/OnDisable, Start before the first Update), Invoke/InvokeRepeating and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Component forwards every lookup and message to its GameObject, and Behaviour calls
    /// OnEnabledChanged only when enabled actually flips. MonoBehaviour.RefreshState turns the
    /// object's live flag and enabled bit into a single Awake and paired OnEnable/OnDisable calls.
    /// It stops coroutines while the object is not live.
    /// </summary>
    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return ReferenceEquals(mGameObject, null) ? null : mGameObject.mTransform; }
        }

        public string tag
        {
            get { return mGameObject.tag; }
            set { mGameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return mGameObject.CompareTag(tag);
        }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
        public Component GetComponent(string type) { return mGameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
        public void GetComponents<T>(List<T> results) { mGameObject.GetComponents(results); }
        public Component[] GetComponents(Type type) { return mGameObject.GetComponents(type); }
        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return mGameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return mGameObject.GetComponentInChildren(type); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return mGameObject.GetComponentInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(List<T> results) { mGameObject.GetComponentsInChildren(results); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { mGameObject.GetComponentsInChildren(includeInactive, results); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return mGameObject.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }
        public T GetComponentInParent<T>(bool includeInactive) { return mGameObject.GetComponentInParent<T>(includeInactive); }
        public Component GetComponentInParent(Type type) { return mGameObject.GetComponentInParent(type); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return mGameObject.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName) { mGameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { mGameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { mGameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { mGameObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName) { mGameObject.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { mGameObject.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { mGameObject.BroadcastMessage(methodName, parameter, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { mGameObject.SendMessageUpwards(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled != value)
                {
                    mEnabled = value;
                    OnEnabledChanged();
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return mEnabled && !ReferenceEquals(mGameObject, null) && mGameObject.activeInHierarchy; }
        }

        internal virtual void OnEnabledChanged()
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        internal bool mStarted;
        internal bool mEnabledState;
        internal bool mDestroying;
        internal Engine.Messages mMessages;

        /// <summary>
        /// Only stored here; in Unity, turning it off skips the GUI layout pass for OnGUI.
        /// </summary>
        public bool useGUILayout { get; set; }

        internal override void OnEnabledChanged()
        {
            RefreshState();
        }

        // Runs Awake on first activation, then OnEnable/OnDisable when the enabled-and-active state changes.
        internal void RefreshState()
        {
            if (mDestroyed || ReferenceEquals(mGameObject, null))
            {
                return;
            }
            mMessages = mMessages ?? Engine.MessagesOf(GetType());
            if (mGameObject.IsLive && !mDestroying && !mAwoken)
            {
                mAwoken = true;
                Engine.Call(this, mMessages.Awake, null);
            }
            bool want = mGameObject.IsLive && mEnabled && !mDestroying && !mDestroyed;
            if (want != mEnabledState)
            {
                mEnabledState = want;
                Engine.Call(this, want ? mMessages.OnEnable : mMessages.OnDisable, null);
            }
            if (!mGameObject.IsLive)
            {
                Scheduler.StopAll(this);
            }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        #region Invoke

        public void Invoke(string methodName, float time)
        {
            Scheduler.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Scheduler.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Scheduler.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Scheduler.CancelInvoke(this, methodName);
        }

        public bool IsInvoking()
        {
            return Scheduler.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return Scheduler.IsInvoking(this, methodName);
        }

        #endregion

        #region Coroutines

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Scheduler.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            System.Reflection.MethodInfo m = Engine.FindMessage(GetType(), methodName, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Scheduler.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Scheduler.Stop(this, c => ReferenceEquals(c.mRoot, routine));
        }

        public void StopCoroutine(Coroutine routine)
        {
            Scheduler.Stop(this, c => ReferenceEquals(c, routine));
        }

        public void StopCoroutine(string methodName)
        {
            Scheduler.Stop(this, c => c.mMethodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Scheduler.StopAll(this);
        }

        #endregion
    }
}
