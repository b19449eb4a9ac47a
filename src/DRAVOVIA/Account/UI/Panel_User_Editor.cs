/*
 * Lets the signed-in user change their email and password or sign out. Open registers the
 * user-data and email-verification callbacks and requests the user's data, and the reply fills the
 * form. UpdateUserData validates the form. If the email is unchanged it sends the change at once;
 * otherwise it first asks the server to verify the new email, and that reply leads to
 * UpdateUserProfile. Close unregisters both callbacks, frees unused assets and reopens the account
 * card.
 */
using LitJson;
using TeldaDor;
using static TeldaDor.NetManager;
using UnityEngine;

namespace DRAVOVIA.Account.UI
{
    public class Panel_User_Editor : AirPanel
    {
        public UIInput _Ipt_Email;
        public UIInput _Ipt_Pwd;
        public UIInput _Ipt_Pwd_Confirm;

        private AirPanel mResetPanel;
        /// <summary>
        /// The email as loaded from the server; UpdateUserData compares the input with it to decide
        /// whether the email needs verification.
        /// </summary>
        private string mOriginalEmail;

        public override void Open()
        {
            base.Open();
            GM.NM.UserNet.Reg_GetUserData(GetUserData_CallBack, false);
            GM.NM.UserNet.Reg_VerifyEmail(CheckEmail_Callback, false);
            GM.NM.UserNet.GetUserData(GM.DBM.UserNo.ToString());
        }

        public override void Close()
        {
            GM.NM.UserNet.UnReg_VerifyEmail(null);
            GM.NM.UserNet.UnReg_GetUserData(null);
            // A garbage collection and an unload of unused assets happen before the account card
            // reopens, and the card's Open reloads its data.
            global::System.GC.Collect();
            Resources.UnloadUnusedAssets();
            GM.PM.GetPage<Panel_Account_Card>().Open();
            base.Close();
        }

        private void GetUserData_CallBack(JsonData data)
        {
            var entity = JsonMapper.ToObject<UserEntity>(data.ToJson());
            _Ipt_Email.value = mOriginalEmail = entity.email;
            // Both password fields start with the locally stored password, so saving without
            // touching them resends that password.
            _Ipt_Pwd.value = _Ipt_Pwd_Confirm.value = GM.DBM.UserPWD;
        }

        public void UpdateUserData()
        {
            var email = _Ipt_Email.value.Trim();
            var pwd = _Ipt_Pwd.value.Trim();
            var pco = _Ipt_Pwd_Confirm.value.Trim();
            if (email.Equals(string.Empty))
            {
                MoMoUtils.Shake(_Ipt_Email.gameObject);
                GM.PM.Toast("MFill");
                return;
            }
            if (pwd.Equals(string.Empty))
            {
                MoMoUtils.Shake(_Ipt_Pwd.gameObject);
                GM.PM.Toast("MFill");
                return;
            }
            if (pco.Equals(string.Empty))
            {
                MoMoUtils.Shake(_Ipt_Pwd_Confirm.gameObject);
                GM.PM.Toast("MFill");
                return;
            }
            // Checks stop at the first failure, in this order: empty email, empty password, empty
            // confirmation, a password under 6 characters, then a mismatch.
            if (pwd.Length < 6)
            {
                GM.PM.Toast("MPwdLess");
                return;
            }
            if (!pwd.Equals(_Ipt_Pwd_Confirm.value.Trim()))
            {
                GM.PM.Toast("MPwdNoSame");
                return;
            }

            // Only GetUserData_CallBack sets mOriginalEmail, so this comparison depends on that
            // reply having arrived.
            if (mOriginalEmail.Equals(email)) UpdateUserProfile();
            else GM.NM.UserNet.CheckEmail(email);
        }

        public void OnLogoutClick()
        {
            GM.PM.ShowTipDialog("MSignOutCfm", "MSignOut", "MCancel", OnSignOutClick);
        }

        private void OnSignOutClick()
        {
            GM.DBM.SignOut();
        }

        private void CheckEmail_Callback(JsonData data)
        {
            // The reply's content is not inspected, and UpdateUserProfile runs the same validation
            // again on the current field values.
            UpdateUserProfile();
        }

        private void UpdateUserProfile()
        {
            var email = _Ipt_Email.value.Trim();
            var pwd = _Ipt_Pwd.value.Trim();
            var pco = _Ipt_Pwd_Confirm.value.Trim();
            if (email.Equals(string.Empty))
            {
                MoMoUtils.Shake(_Ipt_Email.gameObject);
                GM.PM.Toast("MFill");
                return;
            }
            if (pwd.Equals(string.Empty))
            {
                MoMoUtils.Shake(_Ipt_Pwd.gameObject);
                GM.PM.Toast("MFill");
                return;
            }
            if (pco.Equals(string.Empty))
            {
                MoMoUtils.Shake(_Ipt_Pwd_Confirm.gameObject);
                GM.PM.Toast("MFill");
                return;
            }
            if (pwd.Length < 6)
            {
                GM.PM.Toast("MPwdLess");
                return;
            }
            if(!pwd.Equals(_Ipt_Pwd_Confirm.value.Trim()))
            {
                GM.PM.Toast("MPwdNoSame");
                return;
            }

            string sns = "00000000";
            // The new password is held under the PlayerPrefs key PlayerPrePwd. It becomes
            // GM.DBM.UserPWD only in ChangeUserInfo_Callback, after the server answers.
            PlayerPrefs.SetString("PlayerPrePwd",pwd);
            GM.NM.UserNet.Reg_ChangeUserInfo(ChangeUserInfo_Callback, false);
            GM.NM.UserNet.ChangeUserInfo(
                GM.DBM.UserNo.ToString(), 
                email,
                pwd,
                sns, 0, GM.DBM.UserEntity.countryCode, 0);
        }

        private void ChangeUserInfo_Callback(JsonData data)
        {
            GM.NM.UserNet.UnReg_ChangeUserInfo(null);
            GM.DBM.UserPWD = PlayerPrefs.GetString("PlayerPrePwd");
            PlayerPrefs.DeleteKey("PlayerPrePwd");
            Close();
        }
    }
}
