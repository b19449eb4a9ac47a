// Stand-in for NGUI's UIToggle: keeps its value (a value set before Start becomes the starting one), runs
// onChange when it changes, and turning one on turns off the others of its group; a click flips it.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;

    static List<UIToggle> sList = new List<UIToggle>();

    public int group;
    public bool startsActive;
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mValue;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mValue : startsActive; }
        set
        {
            if (!mStarted)
            {
                startsActive = value;
            }
            else
            {
                Set(value, true);
            }
        }
    }

    void OnEnable()
    {
        sList.Add(this);
    }

    void OnDisable()
    {
        sList.Remove(this);
    }

    void Start()
    {
        if (!mStarted)
        {
            mStarted = true;
            Set(startsActive, false);
        }
    }

    void OnClick()
    {
        if (group != 0 && mValue && !optionCanBeNone)
        {
            return;
        }
        value = !value;
    }

    void Set(bool state, bool notify)
    {
        if (state && group != 0)
        {
            foreach (UIToggle other in sList.ToArray())
            {
                if (other != this && other != null && other.group == group && other.value)
                {
                    other.value = false;
                }
            }
        }
        if (mValue == state)
        {
            return;
        }
        mValue = state;
        if (notify)
        {
            UIToggle prev = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = prev;
        }
    }
}
