// Stand-in for NGUI's example InvEquipment: the items a character has equipped, one per item kind.
using System.Collections.Generic;
using UnityEngine;

public class InvEquipment : MonoBehaviour
{
    List<InvGameItem> mItems = new List<InvGameItem>();

    public List<InvGameItem> equippedItems { get { return mItems; } }

    // Equips the item in place of one of the same kind, and returns the one it replaced.
    public InvGameItem Equip(InvGameItem item)
    {
        int i = mItems.FindIndex(e => e.baseItemID == item.baseItemID);
        if (i < 0)
        {
            mItems.Add(item);
            return null;
        }
        InvGameItem prev = mItems[i];
        mItems[i] = item;
        return prev;
    }
}
