// What the start and top pages' prefabs hold.
using DRAVOVIA.Account.UI;
using UnityEngine;

public static partial class Prefabs
{
    static partial void DefineStart()
    {
        // The first login page: a background texture, the two buttons it fades, the colours it cycles
        // through, and the tutorial strip (a picture and a localized text) it spawns copies of.
        Add("Panel_First_Login.colors", Values(Color.white, Color.cyan, Color.magenta));
        Add("Panel_First_Login.Panel_Tutorial", Template(Tutorial()));
        Add("Panel_First_Login.Panel_Tutorial_First", Made(Part.Of("Panel_Tutorial_First", Tutorial())));
        Add("Panel_Tutorial.spriteList", Values("1", "2", "3", "4", "5"));
    }

    static Part Tutorial()
    {
        return Part.Of("Panel_Tutorial", typeof(Panel_Tutorial), Part.Of(typeof(UISprite)), Part.Of(typeof(UILabel), typeof(UILocalize)));
    }
}
