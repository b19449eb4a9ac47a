// Stand-in for NGUI's UIRoot: the top of an NGUI hierarchy; keeps the design size; the static list holds every
// enabled root, and Broadcast sends a message down all of them.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    public int manualWidth = 1280;
    public int manualHeight = 720;
    public bool fitWidth;
    public bool fitHeight = true;

    void OnEnable()
    {
        if (!list.Contains(this))
        {
            list.Add(this);
        }
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    public static void Broadcast(string funcName)
    {
        foreach (UIRoot root in list.ToArray())
        {
            if (root != null)
            {
                root.BroadcastMessage(funcName, null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public static void Broadcast(string funcName, object param)
    {
        foreach (UIRoot root in list.ToArray())
        {
            if (root != null)
            {
                root.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
