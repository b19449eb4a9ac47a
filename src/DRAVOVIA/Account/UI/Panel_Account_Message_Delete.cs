/*
 * Confirmation panel for deleting a chat partner. OpenWith accepts either a Hashtable carrying
 * "player" or a PlayerEntity directly, and shows that player's portrait. Delete sends RemovePlayer
 * for the player's chatId. On the reply it closes itself, closes the chat board, refreshes the
 * partner list and shows a toast.
 */
using UnityEngine;
using System.Collections;
using LitJson;

using TeldaDor;
using TeldaDor.NGUI;

using static Conster;
using static GBEntities;
namespace DRAVOVIA.Account.UI
{
    public class Panel_Account_Message_Delete : AirPanel
    {

        public URLTexture _Portrait;

        PlayerEntity mPlayer;
        public override void OpenWith(object info)
        {
            base.OpenWith(info);

            Hashtable ht = info as Hashtable;
            // A Hashtable is read under "player". Anything else is cast to PlayerEntity directly,
            // and a value of another type throws InvalidCastException.
            mPlayer = ht != null ? (PlayerEntity)ht["player"] : (PlayerEntity)info;

            _Portrait.LoadPic(mPlayer.imagePass);
        }




        /// <summary>
        ///图像刷新
        /// </summary>

        public void PortraitRefresh(Texture texture)
        {
            // A null texture reloads the portrait from the stored player's imagePass. This depends
            // on OpenWith having set mPlayer.
            if (texture == null)
            {
                _Portrait.LoadPic(mPlayer.imagePass);
                return;
            }

            _Portrait.GetComponentInChildren<UITexture>().mainTexture = texture;
        }

        public void Delete()
        {
            GM.NM.MsgNet.Reg_RemovePlayer(new NetManager.Del_RequestBack(
                (delegate(JsonData data)
                {
                    GM.NM.MsgNet.UnReg_RemovePlayer(null);

                    this.Close();
                    // The board is closed before the list refresh so the deleted partner's header
                    // and polling are gone when the rows reload.
                    GM.PM.GetPage<Panel_Account_Message>().CloseChatBoard();

                    GM.PM.GetPage<Panel_Account_Message>().RefreshCurrentPage();

                    GM.PM.Toast("Message_Deleted");
                })), false);
            GM.NM.MsgNet.RemovePlayer(mPlayer.chatId,0);
        }

    }
}
