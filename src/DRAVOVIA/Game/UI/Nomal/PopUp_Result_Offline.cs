/*
 * Offline result pop-up whose switch reflects and edits the stored IsResultAnnounceNotOpen
 * setting.
 */
using TeldaDor;
using static TeldaDor.GM;
using TeldaDor.NGUI;
using UnityEngine;

namespace DRAVOVIA.Game.UI.Nomal
{
    public class PopUp_Result_Offline : AirPanel
    {
        public SwitchButton _Btn_OpenAnnouce;
        public override void Open()
        {
            base.Open();
            _Btn_OpenAnnouce.SetStatu(DBM.IsResultAnnounceNotOpen);
        }

        public void TurnOpenAnnouce(bool statu)
        {
            // Stores the inverse of the switch state and shows the stored value: status true
            // stores false, and the switch is set to false.
            bool openAnnounce = !statu;
            DBM.IsResultAnnounceNotOpen = openAnnounce;
            _Btn_OpenAnnouce.SetStatu(DBM.IsResultAnnounceNotOpen);
        }
    }
}
