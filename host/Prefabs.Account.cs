// What the account pages' prefabs hold (login, sign-up, MyPage and its editors, the shop, the data pages).
using DRAVOVIA.Account.UI;
using TeldaDor.NGUI;
using UnityEngine;

public static partial class Prefabs
{
    static partial void DefineAccount()
    {
        // Sign-up opens the completion page, which goes on to the top.
        Add("Panel_User_Register._RegisterComplated", Holding(typeof(Panel_RegisterCompletion)));
        // The first-time name and icon page localizes its title.
        Add("Panel_PlayerIcon_NameSetting._Title", Holding(typeof(UILabel), typeof(UILocalize)));
        // A portrait the user can change sits on its texture, as a picture loaded from a URL does.
        sByType[typeof(PortraitObject)] = Holding(typeof(UITexture));
    }
}
