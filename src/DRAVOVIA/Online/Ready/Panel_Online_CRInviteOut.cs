using DRAVOVIA.Online.Game;
using TeldaDor;

namespace DRAVOVIA.Online.Ready
{
    /// <summary>
    /// First invite from the player hall to a Cricket match: the tapped player becomes the rival and the
    /// invite goes out as search.invite with "options#settings", like a rematch invite.
    /// </summary>
    public class Panel_Online_CRInviteOut : Panel_Online_Continue_CRInviteOut
    {
        public override void OpenWith(object info)
        {
            if (info is PlayerEntity)
            {
                GM.NM.OnlineNet.Rival = (PlayerEntity)info;
                Open();
                return;
            }
            base.OpenWith(info);
        }

        protected override void SendInvite(int gameCode, string msg)
        {
            GM.NM.OnlineNet.Invite(GM.NM.OnlineNet.Rival.dranetecId, gameCode, false, msg);
        }

        /// <summary>
        /// Back to the hall (the rematch panel goes back to the match result instead).
        /// </summary>
        public new void OnBackBtnClick()
        {
            Close();
        }
    }
}
