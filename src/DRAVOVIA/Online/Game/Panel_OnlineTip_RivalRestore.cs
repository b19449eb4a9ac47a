/*
 * Short notice panel that closes itself two seconds after it opens.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.Online.Game
{
    public class Panel_OnlineTip_RivalRestore : AirPanel
    {
        #region Override AirPanel
        public override void Open()
        {
            base.Open();
            Invoke("Close", 2);
        }
        #endregion
    }
}
