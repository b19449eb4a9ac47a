/*
 * Practice rematch invite. Every button sends game code 103 and puts the chosen practice game id,
 * from 103 to 106, in the message text; the receiving panel parses that text to pick the game.
 */
using UnityEngine;
using DRAVOVIA.Online.Ready;
using TeldaDor;
using TeldaDor.NGUI;
using DRAVOVIA;

namespace DRAVOVIA.Online.Game
{
    public class Panel_Online_Continue_PracticeInviteOut : Panel_Online_Continue_InviteOut
    {
        public override void Open()
        {
            base.Open();

            mGameCode = 103;
        }

        public void ClickCountUp()
        {
            GM.DBM.CurrentGameId = 103;
            Invite(mGameCode, GM.DBM.CurrentGameId.ToString());
        }

        public void ClickCRCountUp()
        {
            GM.DBM.CurrentGameId = 104;
            Invite(mGameCode, GM.DBM.CurrentGameId.ToString());
        }

        public void ClickHalfIt()
        {
            GM.DBM.CurrentGameId = 105;
            Invite(mGameCode, GM.DBM.CurrentGameId.ToString());
        }

        public void ClickShootForce()
        {
            GM.DBM.CurrentGameId = 106;
            Invite(mGameCode, GM.DBM.CurrentGameId.ToString());
        }

        public void OnBackBtnClick()
        {
            // Back goes to the result panel's next step instead of the rematch choice panel.
            GM.PM.GetPage<Panel_OnlineGame_Result>().ClickNextBtn();
            Close();
        }
    }
}
