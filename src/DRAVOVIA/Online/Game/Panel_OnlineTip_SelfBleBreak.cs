/*
 * Notice panel that closes itself after 60 seconds, but only in an online game; otherwise it stays
 * until closed.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.Online.Game
{
    public class Panel_OnlineTip_SelfBleBreak : AirPanel
    {
        #region Override AirPanel
        public override void Open()
        {
            base.Open();

            if (GM.GJ.OnlineGame)
            {
                Invoke("Close", 60);
            }
        }
        #endregion
    }
}
