/*
 * One second after opening, it calls GotoTop by name, returning the first login page to its top.
 */
using DRAVOVIA.Account.UI;
using TeldaDor;
using UnityEngine;

public class Panel_RegisterCompletion : AirPanel
{
    public override void Open()
    {
        base.Open();
        Invoke("GotoTop", 1f);
    }

    private void GotoTop()
    {
        GM.PM.GetPage<Panel_First_Login>().GoToTop();
    }
}
