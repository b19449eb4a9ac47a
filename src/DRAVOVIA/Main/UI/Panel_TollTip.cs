/*
 * A copy of Panel_LoginTip with the same AutoRegister handling. The only difference is that its
 * Login loads the Login scene with false instead of true as the second argument.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.Main.UI
{
    public class Panel_TollTip : AirPanel
    {
        public override void Open()
        {
            base.Open();
            PlayerPrefsX.SetBool("AutoRegister", false);
        }

        /// <summary>
        /// Login this instance.
        /// </summary>
        public void Login()
        {
            // Auto-login is used only when not yet logged in and auto-login is enabled, and the
            // panel then closes.
            if (!GM.DBM.Logined && GM.DBM.IsAutoLogin)
            {
                GM.NM.UserNet.Login();
                Close();
            }
            else
            {
                GM.PM.LoadScene(Conster.SceneName.Login, false);
            }
        }

        /// <summary>
        /// Register this instance.
        /// </summary>
        public void Register()
        {
            // Set before the scene load so the flag is already stored when the Login scene starts.
            PlayerPrefsX.SetBool("AutoRegister", true);
            GM.PM.LoadScene(Conster.SceneName.Login, true);
        }
    }
}
