/*
 * Incoming rematch invite for game 102. After the base panel parses the invite, this panel sets
 * the current game id and online game index, relabels the tip, and shows either the handicap icon
 * or _Fance.
 */
using UnityEngine;
using DRAVOVIA.Online.Ready;
using LitJson;
using TeldaDor;
using TeldaDor.NGUI;

public class Panel_Online_Continue_CRInviteIn : Panel_Online_Continue_InviteIn
{
    public UISprite _HandicapIcon;
    public UISprite _Fance;

    public override void OpenWith(object info)
    {
        base.OpenWith(info);

        GM.DBM.CurrentGameId = 102;
        GM.GJ.OnlineGameIndex = GameJudge.OnlineGameCode.ONLINE_GAMECODE_CR;

        _Lab_Tip.GetComponent<UILocalize>().Localize("MOnlineRematchCR");

        _Lab_Tip.color = new Color(1f, 0.796078431f, 0.176470588f);

        _Fance.gameObject.SetActive(true);
        // Reads the handicap flags that the base OpenWith has just set from the invite, so both
        // sides show the same result.
        if (GM.NM.OnlineNet.Rival.IsAutoHandicapInGame || GM.DBM.CurrentPlayer.IsAutoHandicapInGame)
        {
            _HandicapIcon.gameObject.SetActive(true);
            _Fance.gameObject.SetActive(false);
        }
        else
        {
            _HandicapIcon.gameObject.SetActive(false);
            _Fance.gameObject.SetActive(true);
        }
    }
}
