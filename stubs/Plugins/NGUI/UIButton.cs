// Stand-in for NGUI's UIButton: a click runs the onClick list with UIButton.current set; normalSprite is
// the sprite shown in the normal state and goes to the button's UISprite.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    string mNormalSprite;

    UISprite Sprite { get { return GetComponent<UISprite>(); } }

    public string normalSprite
    {
        get
        {
            if (mNormalSprite == null && Sprite != null)
            {
                mNormalSprite = Sprite.spriteName;
            }
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            if (mState == State.Normal && Sprite != null && !string.IsNullOrEmpty(value))
            {
                Sprite.spriteName = value;
            }
        }
    }

    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
        if (state == State.Normal && Sprite != null && !string.IsNullOrEmpty(mNormalSprite))
        {
            Sprite.spriteName = mNormalSprite;
        }
    }

    void OnClick()
    {
        if (!enabled || mState == State.Disabled)
        {
            return;
        }
        UIButton prev = current;
        current = this;
        EventDelegate.Execute(onClick);
        current = prev;
    }
}
