/*
 * Sends a password-reset request for the entered email after checking that the field is not blank.
 * The response handler is registered before the request goes out; it shows a toast, unregisters
 * itself and closes the panel.
 */
using LitJson;
using TeldaDor;
using static TeldaDor.GM;
using TeldaDor.NGUI;
using UnityEngine;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Forget_Password : AirPanel
    {
        public UIInput _Email;


        public void ForgetPwd()
        {
            if (_Email.value.Trim().Equals(string.Empty))
            {
                _Email.gameObject.Shake();
                GM.PM.Toast("MFill");
                return;
            }

            GM.NM.EmailNet.Reg_ForgetPwd(data =>
            {
                GM.PM.Toast("Please check your email inbox");
                GM.NM.EmailNet.UnReg_ForgetPwd(null);
                Close();
            }, true);
            GM.NM.EmailNet.ForgetPwd(_Email.value.Trim());
        }
    }
}
