/*
 * Lists every player except the master in the item rows, lets up to three be checked, and sends a
 * transfer for the master and those players. On success it logs out and shows the success panel.
 */
using LitJson;

using TeldaDor;


using UnityEngine;
namespace DRAVOVIA.P2F.UI
{
    public class Panel_SetFamily : AirPanel
    {
        /*==================Fields:==================*/
        private PlayerEntity mMasterPlayer;
        public P2FItem[] P2FItems;
        public AirPanel _SuccessPanel;

        /*==================Methods:==================*/
        public void ResetPlayers()
        {
            foreach (P2FItem item in P2FItems)
            {
                item.Offset();
            }
        }

        public override void OpenWith(object info)
        {
            // Every row is dimmed first; the rows filled below turn active again through Init.
            ResetPlayers();
            base.OpenWith(info);
            if (info != null)
            {
                mMasterPlayer = (PlayerEntity)info;
                // Skips the master and fills rows from index 0 in list order, so rows past the
                // player count stay dimmed and unwired.
                PlayerEntity[] tPlayers = GM.DBM.UserEntity.Players.ToArray();
                int tIndex = 0;
                foreach (PlayerEntity player in tPlayers)
                {
                    if (player.dranetecId.Equals(mMasterPlayer.dranetecId))
                    {
                        continue;
                    }
                    else
                    {
                        P2FItems[tIndex].Init(player);
                        UIEventListener.Get(P2FItems[tIndex].gameObject).onClick = OnItemClick;
                        tIndex++;
                    }

                }

            }
        }

        public void GoToTop()
        {
            GM.PM.LoadScene(Conster.SceneName.UI);
        }

        /// <summary>
        /// Toggles the clicked row, then walks the rows in array order and unchecks every checked
        /// row after the third. With rows 0, 2 and 5 checked, clicking row 1 unchecks row 5.
        /// </summary>
        private void OnItemClick(GameObject item)
        {
            item.GetComponent<P2FItem>().Check(!item.GetComponent<P2FItem>().Checked);
            int checkedCount = 0;

            foreach (P2FItem tp in P2FItems)
            {
                if (tp.Checked)
                {
                    checkedCount++;
                    if (checkedCount > 3)
                    {
                        tp.Check(false);
                    }
                }
            }
        }

        public void Confirm()
        {
            // Three slots with empty ids; a slot with no checked player sends an empty id.
            PlayerEntity[] tSlaves = new PlayerEntity[] { new PlayerEntity(string.Empty, string.Empty, string.Empty),
                                             new PlayerEntity(string.Empty, string.Empty, string.Empty),
                                             new PlayerEntity(string.Empty, string.Empty, string.Empty)};
            int tIndex = 0;
            foreach (P2FItem tp in P2FItems)
            {
                if (tp.Checked)
                {
                    tSlaves[tIndex] = tp.Check(true);
                    tIndex++;
                }
            }
            // The success callback is registered before Transfer so the reply is caught.
            GM.NM.UserNet.Reg_Transfer(OnTransSuccess);
            GM.NM.UserNet.Transfer( mMasterPlayer.dranetecId,  tSlaves[0].dranetecId,  tSlaves[1].dranetecId,  tSlaves[2].dranetecId);
        }

        private void OnTransSuccess(JsonData data)
        {
            // Unregisters, clears the cached login and marks the user logged out before opening
            // the success panel.
            GM.NM.UserNet.UnReg_Transfer();
            GM.NM.UserNet.RemoveLoginCache();
            GM.DBM.Logined = false;
            GM.PM.GoPage(_SuccessPanel, null);
        }
    }

}
