/*
 * Rematch choice panel. Each continue button calls its GM.LEDController method and sets
 * GM.GJ.OnlineGameIndex before it opens the matching invite-out panel. Exit hands over to the
 * result panel's next step.
 */
using DRAVOVIA.Online;
using DRAVOVIA.Online.Game;
using UnityEngine;
using TeldaDor;

public class Panel_OnlineRematchTip : AirPanel
{
    public void OnContinuePlay01()
    {
        GM.LEDController.ZeroOneRoby();
        GM.GJ.OnlineGameIndex = GameJudge.OnlineGameCode.ONLINE_GAMECODE_01;
        GM.PM.GetPage<Panel_Online_Continue_01InviteOut>().Open();
        Close();
    }

    public void OnContinuePlayCR()
    { 
        GM.LEDController.CRRoby();
        GM.GJ.OnlineGameIndex = GameJudge.OnlineGameCode.ONLINE_GAMECODE_CR;
        GM.PM.GetPage<Panel_Online_Continue_CRInviteOut>().Open();
        Close();
    }

    public void OnExitClick()
    {
        GM.PM.GetPage<Panel_OnlineGame_Result>().ClickNextBtn();
        Close();
    }
}
