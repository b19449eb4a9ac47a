/*
 * Registers a new account. CompleteUserRegister validates the form and sends an email check. The
 * verification callback registered in Open then calls UpdateUserProfile, which sends the
 * registration with fixed defaults for SNS, country, background, colour and nickname, and empty
 * portrait data. Register_CallBack stores the password, shows the completion panel and clears the
 * inputs.
 */
using LitJson;
using TeldaDor;
using static TeldaDor.NetManager;
using UnityEngine;
using DRAVOVIA.Main.UI;
using System;
using Random = UnityEngine.Random;

namespace DRAVOVIA.Account.UI
{
    public class Panel_User_Register : AirPanel
    {
        public UIInput _Ipt_Email;
        public UIInput _Ipt_DranetecID;
        public UIInput _Ipt_Pwd;
        public UIInput _Ipt_Pwd_Confirm;

        /// <summary>
        /// The completion panel is closed in Open and opened after the registration reply.
        /// </summary>
        public AirPanel _RegisterComplated;

        private bool mIsCustomBg;

        private int mBgIndex = 1;
        private int mColorIndex = 10;

        private string mEmail;
        private string mPwd;
        
        /// <summary>
        /// Time of the last registration request, in seconds since startup, which UpdateUserProfile
        /// uses to drop repeated requests.
        /// </summary>
        private float mLastRegisterTime = 0;

        private byte[] mPortraitData;

        public override void Open()
        {
            base.Open();
            GM.NM.UserNet.Reg_VerifyEmail(CheckEmail_Callback, true);
            _RegisterComplated.Close();
        }

        public override void Close()
        {
            GM.NM.UserNet.UnReg_VerifyEmail(null);
            base.Close();
        }

        public void ShowPrivacyUrl()
        {
            Application.OpenURL("http://privacy.example/privacy");
        }

        public void CompleteUserRegister()
        {
            var email = _Ipt_Email.value.Trim();
            var dranetecID = _Ipt_DranetecID.value.Trim();

            var pwd = _Ipt_Pwd.value.Trim();
            var pco = _Ipt_Pwd_Confirm.value.Trim();

            if (email.Equals(string.Empty))
            {
                MoMoUtils.Shake(_Ipt_Email.gameObject);
                GM.PM.Toast("MFill");
                return;
            }
            if (dranetecID.Equals(string.Empty))
            {
                MoMoUtils.Shake(_Ipt_DranetecID.gameObject);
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
            // A DranetecID needs 6 to 15 characters after trimming; for example "abc12" with 5 is
            // rejected.
            if (dranetecID.Length < 6 || dranetecID.Length > 15)
            {
                GM.PM.Toast("GRANID_unique");
                return;
            }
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

            // Only the email check is sent here; the registration itself is sent once the check's
            // reply reaches CheckEmail_Callback.
            GM.NM.UserNet.CheckEmail(email);
        }

        private void CheckEmail_Callback(JsonData data)
        {
            UpdateUserProfile();
        }

        private void UpdateUserProfile()
        {
            // A request within 5 s of the previous one is dropped. For example, after a request at
            // 100.0, a call at 103.5 returns and one at 105.2 proceeds. The field starts at 0, so
            // calls in the first 5 s after startup also return.
            if (Time.realtimeSinceStartup - mLastRegisterTime < 5f)
            {
                return;
            }
            var email = _Ipt_Email.value.Trim();
            var pwd = _Ipt_Pwd.value.Trim();
            var grenId = _Ipt_DranetecID.value.Trim();
            // An empty byte array is sent for both portrait arguments. The nickname sent is "NO
            // NAME", the placeholder that the card and name-setting panels treat as unset.
            mPortraitData = new byte[0];
            mPwd = pwd;
            string sns = "00000000";
            int countryCode = 0;
            string language = LanguageTranslator.GetLanguageName(GM.DBM.Language);

            GM.NM.UserNet.Reg_Register(Register_CallBack, true);
            // mIsCustomBg is not assigned in this class, so the background type sent is "1", with
            // mBgIndex 1 and mColorIndex 10.
            GM.NM.UserNet.UserRegister(
                email,
                pwd,
                sns, countryCode, 0, 0, grenId,
                mColorIndex,
                mIsCustomBg ? "2" : "1",
                mBgIndex.ToString(),
                "NO NAME",
                language,
                mPortraitData,
                mPortraitData);
            mLastRegisterTime = Time.realtimeSinceStartup;
        }

        private void Register_CallBack(JsonData data)
        {
            GM.NM.UserNet.UnReg_Register(null);
            // mPwd was captured when the request was sent, so the stored password matches the one
            // registered.
            GM.DBM.UserPWD = mPwd;
            _RegisterComplated.Open();
            CleanAllInput();
        }

        public override void GoBack()
        {
            base.GoBack();
            // Going back from registration leads to the first login page.
            GM.PM.GoPage<Panel_First_Login>();
        }
    }
}
