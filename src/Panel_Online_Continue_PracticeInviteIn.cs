/*
 * Incoming practice rematch. After the base panel parses the invite, the option part of msg is
 * read as a practice game id. The value 103, 104, 105 or 106 selects the current game id,
 * _GameImage entry 0 to 3, and the tip text.
 */
using UnityEngine;
using DRAVOVIA.Online.Ready;
using LitJson;
using TeldaDor;
using TeldaDor.NGUI;
using DRAVOVIA;

public class Panel_Online_Continue_PracticeInviteIn : Panel_Online_Continue_InviteIn
{
    public UITexture[] _GameImage;

    public override void OpenWith(object info)
    {
        base.OpenWith(info);

        _Lab_Tip.GetComponent<UILocalize>().Localize("MOnlineRematchCR");

        _Lab_Tip.color = new Color(1f, 0.796078431f, 0.176470588f);

        // All images are hidden first, so only the chosen game's image shows.
        foreach (UITexture t in _GameImage)
            t.gameObject.SetActive(false);

        GM.GJ.OnlineGameIndex = GameJudge.OnlineGameCode.ONLINE_GAMECODE_PRACTICE;
        // mOptionMsg must be a number, or int.Parse throws. Any other number shows no image,
        // leaves the current game id unchanged, and keeps the MOnlineRematchCR tip.
        switch (int.Parse(mOptionMsg))
        {
            case 103:
                GM.DBM.CurrentGameId = 103;
                _GameImage[0].gameObject.SetActive(true);
                _Lab_Tip.GetComponent<UILocalize>().Localize("MOnlineInviteIn_CountUp");
                break;
            case 104:
                GM.DBM.CurrentGameId = 104;
                _GameImage[1].gameObject.SetActive(true);
                _Lab_Tip.GetComponent<UILocalize>().Localize("MOnlineInviteIn_CRCountUp");
                break;
            case 105:
                GM.DBM.CurrentGameId = 105;
                _GameImage[2].gameObject.SetActive(true);
                _Lab_Tip.GetComponent<UILocalize>().Localize("MOnlineInviteIn_HalfIt");
                break;
            case 106:
                GM.DBM.CurrentGameId = 106;
                _GameImage[3].gameObject.SetActive(true);
                _Lab_Tip.GetComponentInChildren<UILocalize>().Localize("MOnlineInviteIn_Shootforce");
                break;
        }
    }
}
