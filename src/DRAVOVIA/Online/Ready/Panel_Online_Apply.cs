/*
 * Requests an online certificate and reacts to the reply: type 2 reloads the online scene, and any
 * other type shows a toast and closes.
 */
using UnityEngine;
using TeldaDor;
namespace DRAVOVIA.Online.Ready {
    public class Panel_Online_Apply : AirPanel
    {

        public void ApplyFor()
        {
            GM.NM.OnlineNet.Reg_ApplyOnline(OnApplyOnlineCallback, false);
            GM.NM.OnlineNet.ApplyForOnline();
        }

        /// <summary>
        /// Closing always leaves the panel by loading the UI scene.
        /// </summary>
        public override void Close()
        {
            BackToUI();
        }

        void OnApplyOnlineCallback(LitJson.JsonData data)
        {
            // The reply handler unregisters itself so it runs once per request.
            GM.NM.OnlineNet.UnReg_ApplyOnline(null);

            int type = (int)data["type"];

            if (type == 2)
            {
                ReloadOnline();
            }
            else
            {
                GM.PM.Toast("You had apply for the certificate!");
                this.Close();
            }
        }

        void ReloadOnline()
        {
            GM.PM.LoadScene(Conster.SceneName.Online, false);
        }

        void BackToUI()
        {
            GM.PM.LoadScene(Conster.SceneName.UI, false);
        }
    }
}
