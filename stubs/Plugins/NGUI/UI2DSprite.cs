// Stand-in for NGUI's UI2DSprite: a widget that shows a Unity Sprite; keeps the sprite.
using UnityEngine;

public class UI2DSprite : UIBasicSprite
{
    Sprite mSprite;

    public Sprite sprite2D
    {
        get { return mSprite; }
        set { mSprite = value; mChanged = true; }
    }
}
