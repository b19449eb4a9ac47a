// Stand-in for NGUI's NGUITools: adds children (new or from a prefab) under a parent with its layer, sets
// objects active, finds components up the hierarchy and destroys objects after detaching them.
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(parent, go);
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        Attach(parent, go);
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab, Vector3 localPosition)
    {
        GameObject go = AddChild(parent, prefab);
        go.transform.localPosition = localPosition;
        return go;
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null || go == null)
        {
            return;
        }
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    // Detaches a GameObject first, so it leaves its parent's child list at once.
    public static void Destroy(Object obj)
    {
        if (obj == null)
        {
            return;
        }
        GameObject go = obj as GameObject;
        if (go != null)
        {
            go.transform.parent = null;
        }
        Object.Destroy(obj);
    }

    public static void DestroyChildren(Transform t)
    {
        while (t != null && t.childCount > 0)
        {
            Destroy(t.GetChild(0).gameObject);
        }
    }

    // Both ends included.
    public static int RandomRange(int min, int max)
    {
        if (min >= max)
        {
            return min;
        }
        return Random.Range(min, max + 1);
    }
}
