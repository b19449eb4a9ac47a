using UnityEngine;

/// <summary>
/// One live component of type T (or of a subclass of T) reached through the static instance. It
/// is found in the scene, or else made on a new GameObject named after T, so native code can
/// reach it by that name. OnInitialize runs once for each instance, the first time it is
/// reached. Subclasses keep their own Awake/Start; this base declares none.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T sInstance;

    private bool mInitialized;

    public static T instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = FindObjectOfType(typeof(T)) as T;
                if (sInstance == null)
                {
                    sInstance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            if (!sInstance.mInitialized)
            {
                sInstance.mInitialized = true;
                sInstance.OnInitialize();
            }
            return sInstance;
        }
    }

    public virtual void OnInitialize()
    {
    }
}
