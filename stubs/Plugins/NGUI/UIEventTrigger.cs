// Stand-in for NGUI's UIEventTrigger: the object's OnPress / OnClick messages run the matching lists.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
    public static UIEventTrigger current;

    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnPress(bool pressed)
    {
        Run(pressed ? onPress : onRelease);
    }

    void OnClick()
    {
        Run(onClick);
    }

    void Run(List<EventDelegate> list)
    {
        // Nested runs restore the outer trigger here; NGUI skips the event while current is set.
        UIEventTrigger prev = current;
        current = this;
        EventDelegate.Execute(list);
        current = prev;
    }
}
