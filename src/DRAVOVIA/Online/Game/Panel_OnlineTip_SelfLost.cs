/*
 * Notice panel that closes itself 60 seconds after opening, whatever the game state.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.Online.Game
{
    public class Panel_OnlineTip_SelfLost : AirPanel
    {

        #region Override AirPanel
        public override void Open()
        {
            base.Open();

            Invoke("Close", 60);

        }



        #endregion
    }
}
