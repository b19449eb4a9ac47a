// Stand-in for NGUI's UIButtonColor: keeps the button state (normal, hover, pressed, disabled).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    protected State mState = State.Normal;

    public State state
    {
        get { return mState; }
        set { SetState(value, false); }
    }

    public virtual void SetState(State state, bool instant)
    {
        mState = state;
    }
}
