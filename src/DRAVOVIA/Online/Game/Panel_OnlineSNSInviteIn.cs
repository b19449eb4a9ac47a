/*
 * Invitation panel holding a tip label; its Open adds nothing beyond the AirPanel base.
 */
using UnityEngine;

namespace DRAVOVIA.Online.Game
{
    public class Panel_OnlineSNSInviteIn : TeldaDor.AirPanel
    {
        public UILabel _Lab_Tip;

        #region Override AirPanel
        public override void Open()
        {
            base.Open();
        }
        #endregion
    }
}
