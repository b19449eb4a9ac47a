/*
 * Rematch invite panel for game code 102. Open shows the handicap icon when either side has auto
 * handicap and _Fance otherwise, then defaults to precedence start. OnContinuePlay sends the
 * invite with no option text.
 */
using UnityEngine;
using DRAVOVIA.Online.Ready;
using DRAVOVIA;
using TeldaDor;
using TeldaDor.NGUI;

namespace DRAVOVIA.Online.Game
{
    public class Panel_Online_Continue_CRInviteOut : Panel_Online_Continue_InviteOut
    {
        public UISprite _HandicapIcon;
        public UISprite _Fance;
        public UIToggle _Tgl_Random;
        public UIToggle _Tgl_Precedence;

        public override void Open()
        {
            base.Open();
            mGameCode = 102;

            _Fance.gameObject.SetActive(true);
            if (GM.NM.OnlineNet.Rival.IsAutoHandicap || GM.DBM.CurrentPlayer.IsAutoHandicapInGame)
            {
                _HandicapIcon.gameObject.SetActive(true);
                _Fance.gameObject.SetActive(false);
            }
            else
            {
                _HandicapIcon.gameObject.SetActive(false);
                _Fance.gameObject.SetActive(true);
            }

            OnClickPrecedence();
        }

        public void OnContinuePlay()
        {
            GM.DBM.CurrentGameId = 102;
            // With an empty message, the base Invite sends "#" followed by the configuration, so
            // the receiver's option part is empty.
            Invite(102, string.Empty);
        }

        public void OnClickRandombtn()
        {
            mRandomStart = true;
            _Tgl_Random.value = true;
            _Tgl_Precedence.value = false;
        }

        public void OnClickPrecedence()
        {
            mRandomStart = false;
            _Tgl_Random.value = false;
            _Tgl_Precedence.value = true;
        }

        public void OnBackBtnClick()
        {
            // Back reopens the rematch choice panel.
            GM.PM.GetPage<Panel_OnlineRematchTip>().Open();
            Close();
        }
    }
}
