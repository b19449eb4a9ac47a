/*
 * Notice panel that closes itself 60 seconds after opening; Close cancels the pending timer so it
 * does not fire after a manual close.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.Online.Game
{
    public class Panel_OnlineTip_RivalBleBreak : AirPanel
    {
        #region Override AirPanel
        public override void Open()
        {
            base.Open();
            Invoke("Close", 60);
        }
        #endregion

        #region Override AirPanel
        public override void Close()
        {
            if (IsInvoking("Close"))
            {
                // CancelInvoke with no arguments cancels every pending Invoke on this behaviour,
                // not only Close.
                CancelInvoke();
            }

            base.Close();
        }
        #endregion
    }
}
