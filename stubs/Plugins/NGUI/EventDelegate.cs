// Stand-in for NGUI's EventDelegate: a callback, or a target behaviour plus a method name invoked by
// reflection; the static helpers add, set, remove and run lists of them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    public bool oneShot;

    MonoBehaviour mTarget;
    string mMethodName;
    Callback mCallback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public MonoBehaviour target { get { return mTarget; } }

    public string methodName { get { return mCallback != null ? mCallback.Method.Name : mMethodName; } }

    public bool isValid
    {
        get
        {
            if (mCallback != null)
            {
                UnityEngine.Object owner = mCallback.Target as UnityEngine.Object;
                return !(mCallback.Target is UnityEngine.Object) || owner != null;
            }
            return mTarget != null && !string.IsNullOrEmpty(mMethodName);
        }
    }

    bool Matches(Callback call)
    {
        return mCallback != null && mCallback == call;
    }

    bool Matches(EventDelegate other)
    {
        if (other == null)
        {
            return false;
        }
        if (other.mCallback != null)
        {
            return Matches(other.mCallback);
        }
        return mCallback == null && ReferenceEquals(mTarget, other.mTarget) && mMethodName == other.mMethodName;
    }

    // Runs the callback, or the target's method with default arguments; a destroyed owner is skipped.
    public bool Execute()
    {
        if (!isValid)
        {
            return false;
        }
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        MethodInfo method = mTarget.GetType().GetMethod(mMethodName,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method == null)
        {
            Debug.LogWarning("EventDelegate: no method " + mMethodName + " on " + mTarget.GetType().Name);
            return false;
        }
        ParameterInfo[] ps = method.GetParameters();
        object[] args = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
        {
            Type t = ps[i].ParameterType;
            // NGUI passes the parameter values set on the delegate; this stub keeps none, so
            // value-type arguments get their defaults and the rest get null.
            args[i] = t.IsValueType ? Activator.CreateInstance(t) : null;
        }
        method.Invoke(mTarget, args);
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null)
            {
                continue;
            }
            // An exception from one delegate ends the whole run here, unlike NGUI, which catches
            // and logs it and goes on with the next.
            del.Execute();
            if (del.oneShot)
            {
                list.Remove(del);
            }
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null || callback == null)
        {
            return null;
        }
        foreach (EventDelegate del in list)
        {
            if (del != null && del.Matches(callback))
            {
                return del;
            }
        }
        EventDelegate added = new EventDelegate(callback);
        added.oneShot = oneShot;
        list.Add(added);
        return added;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        Add(list, ev, ev != null && ev.oneShot);
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null)
        {
            return;
        }
        foreach (EventDelegate del in list)
        {
            if (del != null && del.Matches(ev))
            {
                return;
            }
        }
        // This stub lists ev itself and changes its oneShot; NGUI adds a copy of a
        // target-and-method delegate instead.
        ev.oneShot = oneShot;
        list.Add(ev);
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        list.Clear();
        return Add(list, callback);
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null)
        {
            return;
        }
        list.Clear();
        Add(list, del);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return false;
        }
        return list.RemoveAll(d => d != null && d.Matches(callback)) > 0;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null)
        {
            return false;
        }
        return list.RemoveAll(d => d != null && d.Matches(ev)) > 0;
    }
}
