/*
 * Confirms and performs deletion of one player, passed in through OpenWith, and shows that
 * player's portrait. Delete registers a one-shot response handler before sending the request. On
 * the reply it removes the player from the local list, refreshes both family pages and closes
 * itself.
 */
using LitJson;
using TeldaDor;
using static TeldaDor.GM;
using TeldaDor.NGUI;
using UnityEngine;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Account_Family_Delete : AirPanel
    {
        public URLTexture _Portrait;
        private PlayerEntity mPlayer;

        /// <summary>
        /// mPlayer is set only when info is non-null, and PortraitRefresh and Delete both read it
        /// afterwards.
        /// </summary>
        public override void OpenWith(object info)
        {
            base.OpenWith(info);
            if (info != null)
            {
                mPlayer = (PlayerEntity)info;
                _Portrait.LoadPic(mPlayer.imagePass, false);
            }
        }

        /// <summary>
        /// A null texture reloads the player's stored image; any other texture is placed directly
        /// on the child UITexture.
        /// </summary>
        public void PortraitRefresh(Texture texture)
        {
            if (texture == null)
            {
                _Portrait.LoadPic(mPlayer.imagePass, false);
            }
            else
            {
                _Portrait.GetComponentInChildren<UITexture>().mainTexture = texture;
            }
        }

        /// <summary>
        /// The handler is registered before DeletePlayer is sent so the reply cannot arrive
        /// unhandled. It unregisters itself first, so each request is handled only once.
        /// </summary>
        public void Delete()
        {
            GM.NM.PlayerNet.Reg_PlayerDelete((JsonData data) =>
            {
                GM.NM.PlayerNet.UnReg_PlayerDelete();
                // Iterates backwards so that RemoveAt does not skip entries, and removes every
                // player that matches the dranetecId.
                for (int i = DBM.UserEntity.Players.Count - 1; i >= 0; i--)
                {
                    if (DBM.UserEntity.Players[i].dranetecId.Equals(mPlayer.dranetecId))
                    {
                        DBM.UserEntity.Players.RemoveAt(i);
                    }
                }
                // Both family pages are refreshed so the removed player disappears from the edit
                // list and from the summary slots.
                GM.PM.GetPage<Panel_Account_Family_Edit>().Fresh();
                GM.PM.GetPage<Panel_Account_Family>().Fresh();
                Close();
            });
            GM.NM.PlayerNet.DeletePlayer(mPlayer.dranetecId);
        }
    }
}
