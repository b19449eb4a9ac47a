/*
 * Confirmation dialog for removing a friend. OpenWith stores the player and shows the portrait.
 * Delete registers a one-shot reply handler and then sends the removal request by dranetecId. On
 * the reply it closes itself and the player card, reloads the friend list, lowers the cached
 * friend count and shows a toast.
 */
using LitJson;
using TeldaDor;
using TeldaDor.NGUI;
using UnityEngine;
namespace DRAVOVIA.Account.UI
{
    public class Panel_Account_Friend_Delete : AirPanel
    {
        public URLTexture _Portrait;
        private PlayerEntity mPlayer;
        public override void OpenWith(object info)
        {
            base.OpenWith(info);
            // With null info the previous mPlayer and portrait stay as they were.
            if (info != null)
            {
                mPlayer = (PlayerEntity)info;
                _Portrait.LoadPic(mPlayer.imagePass);
            }
        }
        public void Delete()
        {
            GM.NM.PlayerNet.Reg_FriendDelete(delegate (JsonData data)
            {
                GM.NM.PlayerNet.UnReg_FriendDelete(null);
                #region 刷新
                Close();
                GM.PM.GetPage<Panel_Player_Card>().Close();
                GM.PM.GetPage<Panel_Account_Friends>().CloseBoards();
                GM.PM.GetPage<Panel_Account_Friends>().GetFriends(true);
                // The local count is adjusted by hand rather than read again from the reply.
                GM.DBM.UserEntity.friendCount--;
                GM.PM.Toast("Friend_Deleted");
                #endregion
            }, false);
            GM.NM.PlayerNet.DeleteFriendFromGroup(mPlayer.dranetecId);
        }
    }
}
