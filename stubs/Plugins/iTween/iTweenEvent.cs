// Stand-in for iTween's iTweenEvent component: a tween set up on the object (its type and values, as the
// inspector would hold them) that Play starts through iTween.
using System.Collections;
using UnityEngine;

public class iTweenEvent : MonoBehaviour
{
    public enum TweenType
    {
        MoveTo, MoveFrom, MoveAdd, ScaleTo, ScaleFrom, ValueTo, ShakePosition
    }

    public TweenType type = TweenType.ShakePosition;
    public Hashtable Values = new Hashtable();

    public void Play()
    {
        switch (type)
        {
            case TweenType.MoveTo: iTween.MoveTo(gameObject, Values); break;
            case TweenType.MoveFrom: iTween.MoveFrom(gameObject, Values); break;
            case TweenType.MoveAdd: iTween.MoveAdd(gameObject, Values); break;
            case TweenType.ScaleTo: iTween.ScaleTo(gameObject, Values); break;
            case TweenType.ScaleFrom: iTween.ScaleFrom(gameObject, Values); break;
            case TweenType.ValueTo: iTween.ValueTo(gameObject, Values); break;
            default: iTween.ShakePosition(gameObject, Values); break;
        }
    }
}
