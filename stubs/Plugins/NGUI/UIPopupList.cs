// Stand-in for NGUI's UIPopupList: keeps its items with their data and the selected item; selecting runs
// onChange with UIPopupList.current set; data is the selected item's data.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<object> itemData = new List<object>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    string mSelectedItem;

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value)
            {
                return;
            }
            mSelectedItem = value;
            UIPopupList prev = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = prev;
        }
    }

    public object data
    {
        get
        {
            int i = items.IndexOf(mSelectedItem);
            return i >= 0 && i < itemData.Count ? itemData[i] : null;
        }
    }

    public void Clear()
    {
        items.Clear();
        itemData.Clear();
    }

    public void AddItem(string text, object data)
    {
        items.Add(text);
        itemData.Add(data);
    }
}
