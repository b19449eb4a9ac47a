// Stand-in for Unity's Android Java bridge (AndroidJavaClass/AndroidJavaObject): calls reach a C# device
// stand-in registered under the Java class name, by reflection on the same-named public member; with none
// registered they do nothing and return the default value.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Each wrapper looks up its Java class name once, when it is built, in a locked map of
    /// registered objects, and every Call, Get or Set then reflects on that object. Unlike Unity,
    /// the static and instance variants behave alike, and a wrapper with no target does nothing on
    /// every call.
    /// </summary>
    public static class AndroidJavaStandIns
    {
        static Dictionary<string, object> sStandIns = new Dictionary<string, object>();

        // standIn: an object (its instance and static members are reached) or a Type (static members only).
        public static void Register(string javaClassName, object standIn)
        {
            lock (sStandIns)
            {
                sStandIns[javaClassName] = standIn;
            }
        }

        public static void Unregister(string javaClassName)
        {
            lock (sStandIns)
            {
                sStandIns.Remove(javaClassName);
            }
        }

        internal static object Find(string javaClassName)
        {
            lock (sStandIns)
            {
                return javaClassName != null && sStandIns.TryGetValue(javaClassName, out object o) ? o : null;
            }
        }

        // What the Java side's UnityPlayer.UnitySendMessage does: thread-safe, delivered in the next frame.
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            EngineLoop.SendMessage(objectName, methodName, message);
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal object mTarget;

        public AndroidJavaObject(string className, params object[] args)
        {
            mTarget = AndroidJavaStandIns.Find(className);
        }

        internal AndroidJavaObject(object target)
        {
            mTarget = target;
        }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Convert<T>(Invoke(methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Convert<T>(Invoke(methodName, args)); }
        public T Get<T>(string fieldName) { return Convert<T>(GetMember(fieldName)); }
        public T GetStatic<T>(string fieldName) { return Convert<T>(GetMember(fieldName)); }
        public void Set<T>(string fieldName, T value) { SetMember(fieldName, value); }
        public void SetStatic<T>(string fieldName, T value) { SetMember(fieldName, value); }
        /// <summary>
        /// Unity returns the JNI reference the wrapper holds; here both raw getters return
        /// IntPtr.Zero.
        /// </summary>
        public IntPtr GetRawObject() { return IntPtr.Zero; }
        public IntPtr GetRawClass() { return IntPtr.Zero; }

        /// <summary>
        /// Empty here, while Unity's Dispose releases the JNI global reference.
        /// </summary>
        public void Dispose()
        {
        }

        Type TargetType
        {
            get { return mTarget as Type ?? mTarget?.GetType(); }
        }

        object Instance
        {
            get { return mTarget is Type ? null : mTarget; }
        }

        object Invoke(string methodName, object[] args)
        {
            if (mTarget == null)
            {
                return null;
            }
            args = args ?? new object[0];
            foreach (MethodInfo m in TargetType.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (m.Name != methodName || ps.Length != args.Length || (!m.IsStatic && Instance == null))
                {
                    continue;
                }
                object[] converted = new object[args.Length];
                for (int i = 0; i < args.Length; i++)
                {
                    object a = args[i] is AndroidJavaObject j ? j.mTarget : args[i];
                    converted[i] = a == null || ps[i].ParameterType.IsInstanceOfType(a) ? a : System.Convert.ChangeType(a, ps[i].ParameterType);
                }
                try
                {
                    return m.Invoke(m.IsStatic ? null : Instance, converted);
                }
                catch (TargetInvocationException e)
                {
                    throw new AndroidJavaException(e.InnerException?.Message ?? e.Message, e.InnerException);
                }
            }
            // Unity throws AndroidJavaException when no method matches; here a warning is logged
            // and null is returned.
            Debug.LogWarning("AndroidJavaObject: no method " + methodName + "/" + args.Length + " on " + TargetType.Name);
            return null;
        }

        object GetMember(string name)
        {
            if (mTarget == null)
            {
                return null;
            }
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            FieldInfo f = TargetType.GetField(name, flags);
            if (f != null)
            {
                return f.GetValue(f.IsStatic ? null : Instance);
            }
            PropertyInfo p = TargetType.GetProperty(name, flags);
            return p?.GetValue(p.GetGetMethod().IsStatic ? null : Instance);
        }

        void SetMember(string name, object value)
        {
            if (mTarget == null)
            {
                return;
            }
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            FieldInfo f = TargetType.GetField(name, flags);
            if (f != null)
            {
                f.SetValue(f.IsStatic ? null : Instance, value);
                return;
            }
            PropertyInfo p = TargetType.GetProperty(name, flags);
            p?.SetValue(p.GetSetMethod().IsStatic ? null : Instance, value);
        }

        // Without a stand-in, a requested Java object is an empty wrapper, so chained calls also do nothing.
        T Convert<T>(object result)
        {
            if (result == null)
            {
                return mTarget == null && typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject((object)null) : default(T);
            }
            if (typeof(T) == typeof(AndroidJavaObject) && !(result is AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(result);
            }
            if (result is T t)
            {
                return t;
            }
            return (T)System.Convert.ChangeType(result, typeof(T));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
