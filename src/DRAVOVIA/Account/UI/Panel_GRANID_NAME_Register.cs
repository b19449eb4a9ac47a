/*
 * Edits the player id and name for the registration page, which owns the real input fields and
 * labels. Confirm checks that both fields are filled, copies them onto that page and sets
 * mSetttingFlag. On later opens, that flag makes this dialog refill itself from the registration
 * page.
 */
using TeldaDor;
using TeldaDor.NGUI;
using UnityEngine;

namespace DRAVOVIA.Account.UI
{
    public class Panel_GRANID_NAME_Register : AirPanel
    {
        public UIInput _IptId;
        public UIInput _IptName;

        private bool mSetttingFlag;

        public override void Open()
        {
            base.Open();
            if (mSetttingFlag)
            {
                _IptId.value = GM.PM.GetPage<Panel_MainPlayer_Register>()._Ipt_Id.value.Trim();
                _IptName.value = GM.PM.GetPage<Panel_MainPlayer_Register>()._Ipt_Name.value.Trim();
            }
        }

        public void Confirm()
        {
            var id = _IptId.value.Trim();
            var name = _IptName.value.Trim();

            // The name is checked first, so with both fields blank only the name field shakes.
            if (name.Equals(string.Empty))
            {
                _IptName.gameObject.Shake();
                GM.PM.Toast("MFill");
                return;
            }

            if (id.Equals(string.Empty))
            {
                _IptId.gameObject.Shake();
                GM.PM.Toast("MFill");
                return;
            }

            // Writes the page's inputs and its display labels together, so the labels change
            // before its Update runs.
            GM.PM.GetPage<Panel_MainPlayer_Register>()._Ipt_Id.value = _IptId.value.Trim();
            GM.PM.GetPage<Panel_MainPlayer_Register>()._ShowId.text = _IptId.value.Trim();
            GM.PM.GetPage<Panel_MainPlayer_Register>()._Ipt_Name.value = _IptName.value;
            GM.PM.GetPage<Panel_MainPlayer_Register>()._ShowName.text = _IptName.value.Trim();
            mSetttingFlag = true;
            Close();
        }
    }
}
