/*
 * Login prompt panel. Opening it clears AutoRegister. Register sets the flag before loading the
 * Login scene. Login either starts auto-login and closes the panel, or loads the Login scene.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.Main.UI
{
    public class Panel_LoginTip : AirPanel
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
            // Auto-login is used only when not yet logged in and auto-login is enabled; otherwise
            // the Login scene is loaded.
            if (!GM.DBM.Logined && GM.DBM.IsAutoLogin)
            {
                GM.NM.UserNet.Login();
                Close();
            }
            else
            {
                GM.PM.LoadScene(Conster.SceneName.Login, true);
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
