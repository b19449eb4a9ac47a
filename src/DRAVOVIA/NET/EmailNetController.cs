/*
 * Sends a forgotten-password request for an email address and hands the server's reply to the
 * handlers registered through Reg_ForgetPwd; ReleaseDelegate, or UnReg_ForgetPwd with no argument,
 * clears them.
 */
using TeldaDor;

using LitJson;
using BestHTTP;
namespace DRAVOVIA.NET
{
    public class EmailNetController : NetController
    {
        NetManager.Del_RequestBack OnFogetPwdCallback;

        private const string FORGET_PWD = "email/password";

        public override void ReleaseDelegate()
        {
            base.ReleaseDelegate();
            OnFogetPwdCallback = null;
        }

        public void Reg_ForgetPwd(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnFogetPwdCallback += back;
            else
                OnFogetPwdCallback = back;
        }
        public void UnReg_ForgetPwd(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
                OnFogetPwdCallback -= back;
            else
                OnFogetPwdCallback = null;
        }
        public void ForgetPwd(string email)
        {
            // Arguments alternate key and value: userNo is sent as 0 and language as the name of
            // the current DBM language.
            var urldata = MakeURLData("userNo", "0", "email", email, "language", LanguageTranslator.GetLanguageName(GM.DBM.Language));
            GM.NM.CallNet(FORGET_PWD, urldata, OnFogetPwdCallback, true);
        }
    }
}
