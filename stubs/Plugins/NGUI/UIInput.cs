// Stand-in for NGUI's UIInput: keeps its value, shows it on its label and runs onChange when it changes and
// onSubmit on Submit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public static UIInput current;

    public UILabel label;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (v == mValue)
            {
                return;
            }
            mValue = v;
            if (label != null)
            {
                label.text = v;
            }
            Run(onChange);
        }
    }

    public void Submit()
    {
        Run(onSubmit);
    }

    void Run(List<EventDelegate> list)
    {
        UIInput prev = current;
        current = this;
        EventDelegate.Execute(list);
        current = prev;
    }
}
