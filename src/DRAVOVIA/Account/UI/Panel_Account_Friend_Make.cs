/*
 * Dialog that sends a friend invite to the player given to OpenWith. It first refuses when that
 * player's id matches the signed-in user's own id.
 */
using LitJson;
using TeldaDor;
using TeldaDor.NGUI;
using UnityEngine;
namespace DRAVOVIA.Account.UI
{
    public class Panel_Account_Friend_Make : AirPanel
    {
        public URLTexture _Portrait;
        private PlayerEntity mPlayer;
        public override void OpenWith(object info)
        {
            base.OpenWith(info);
            if (info != null)
            {
                mPlayer = (PlayerEntity)info;
                _Portrait.LoadPic(mPlayer.imagePass);
            }
        }
        public void Confirm()
        {
            // Inviting yourself is blocked here: a toast is shown and the dialog closes without
            // any request.
            if (mPlayer.dranetecId.Equals(GM.DBM.DranetecId))
            {
                #region Toast


                GM.PM.Toast("Not_self_Friend");
                Close();
                return;
                #endregion
            }
            // The success handler is registered before the invite is sent. It shows a toast and
            // closes the dialog.
            GM.NM.PlayerNet.Reg_GroupPlayerInvite(delegate (JsonData data)
            {
                GM.PM.Toast("Invite_Success");
                Close();
                return;
            }, false);
            GM.NM.PlayerNet.InviteDranetecId(mPlayer.dranetecId);

        }
    }
}
