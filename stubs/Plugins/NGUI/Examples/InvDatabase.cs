// Stand-in for NGUI's example InvDatabase: a list of item kinds; FindByID searches every enabled database.
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour
{
    static List<InvDatabase> sList = new List<InvDatabase>();

    public List<InvBaseItem> items = new List<InvBaseItem>();

    void OnEnable()
    {
        sList.Add(this);
    }

    void OnDisable()
    {
        sList.Remove(this);
    }

    public static InvBaseItem FindByID(int id)
    {
        foreach (InvDatabase db in sList)
        {
            InvBaseItem item = db.items.Find(i => i != null && i.id == id);
            if (item != null)
            {
                return item;
            }
        }
        return null;
    }
}
