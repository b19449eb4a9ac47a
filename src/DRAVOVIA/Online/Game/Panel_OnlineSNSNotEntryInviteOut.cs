/*
 * Panel with a tip label whose Open adds nothing to the base and whose Agree only closes the
 * panel.
 */
using UnityEngine;

namespace DRAVOVIA.Online.Game
{
    public class Panel_OnlineSNSNotEntryInviteOut : TeldaDor.AirPanel
    {
        public UILabel _Lab_Tip;

        #region Override AirPanel
        public override void Open()
        {
            base.Open();
        }
        #endregion

        /// <summary>
        /// 同意进入房间
        /// </summary>
        public void Agree()
        {
            Close();
        }
    }
}
