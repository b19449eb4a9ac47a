// Stand-in for NGUI's UISprite: an atlas sprite; keeps its atlas and sprite name.
public class UISprite : UIBasicSprite
{
    UIAtlas mAtlas;
    string mSpriteName;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; mChanged = true; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; mChanged = true; }
    }
}
