/*
 * Shows the chosen main player in one row and, on confirm, opens Panel_SetFamily with that player.
 */
using TeldaDor; 

using UnityEngine;

namespace DRAVOVIA.P2F.UI
{
    public class Panel_ConfirmMainPlayer : AirPanel
    {
        /*==================Fields:==================*/
        private PlayerEntity mMainPlayer;
        public P2FItem _Item;

        /*==================Methods:==================*/
        public override void OpenWith(object info)
        {
            base.OpenWith(info);
            // With null info, the row and player keep their earlier values.
            if (info != null)
            {
                mMainPlayer = (PlayerEntity)info;
                _Item.Init(mMainPlayer);
            }
        }

        public void Confirm()
        {
            GM.PM.GoPage<Panel_SetFamily>(mMainPlayer);
        }
    }

}
