// Stand-in for NGUI's UIWidgetContainer, the base of UIGrid and UITable: keeps the children in sibling order
// (the inactive ones left out when hideInactive) and lays them out on Start and when repositionNow is set.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
    public bool hideInactive;
    public bool repositionNow;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            Reposition();
        }
    }

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        Transform t = transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf)
            {
                list.Add(child);
            }
        }
        return list;
    }

    public abstract void Reposition();
}
