using UnityEngine;

/// <summary>
/// One live component of type T (or of a subclass of T) reached through the static instance. It
/// is found in the scene, or else made on a new GameObject named after T, so native code can
/// reach it by that name. OnInitialize runs once for each instance: when it wakes while no other
/// instance is live (so before any Start), else the first time it is reached. A subclass that
/// declares its own Awake hides this one and is initialized when first reached.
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

    private void Awake()
    {
        if (sInstance == null)
        {
            sInstance = (T)this;
            mInitialized = true;
            OnInitialize();
        }
    }

    public virtual void OnInitialize()
    {
    }
}
