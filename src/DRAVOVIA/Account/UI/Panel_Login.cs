/*
 * Logs in with a trimmed user name and password, after checking that neither is blank. The
 * response handler is registered before the request is sent. It unregisters itself, keeps the
 * password in the data manager and hands navigation to the first-login panel's GoToTop. Going back
 * returns to the first-login page.
 */
using LitJson;
using static TeldaDor.GM;
using TeldaDor.NGUI;
using UnityEngine;
using TeldaDor;
using Object = System.Object;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Login : AirPanel
    {
        public UIInput _Name;
        public UIInput _Pwd;


        public void Login()
        {
            string userName = _Name.value.Trim();
            string password = _Pwd.value.Trim();
            if (userName.Equals(string.Empty))
            {
                _Name.gameObject.Shake();
                GM.PM.Toast("MFill");
                return;
            }

            if (password.Equals(string.Empty))
            {
                _Pwd.gameObject.Shake();
                GM.PM.Toast("MFill");
                return;
            }

            // Clears this stored flag before every login request.
            PlayerPrefsX.SetBool("CoinGameChecked", false);
            
            GM.NM.UserNet.Reg_Login(data =>
            {
                GM.NM.UserNet.UnReg_Login(null);
                GM.DBM.UserPWD = password;
                GM.PM.GetPage<Panel_First_Login>().GoToTop();
            }, false);
            GM.NM.UserNet.Login(userName, password);
        }

        public void ForgetPassword()
        {
            GM.PM.GetPage<Panel_Forget_Password>().Open();
        }

        public void Back2Top()
        {
            // Leaves the account pages by loading the UI scene directly, without logging in.
            GM.PM.LoadScene(Conster.SceneName.UI, true);
        }

        public override void GoBack()
        {
            base.GoBack();
            GM.PM.GoPage<Panel_First_Login>(null);
        }

    
    }
}
