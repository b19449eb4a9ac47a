/*
 * Runs the Bluetooth connection tutorial. It resets the connection, starts a search in mode 1 and
 * moves between its sub-panels with Jump. A connected callback, registered in Start and removed in
 * OnDestroy, stops the Panel_ConnetToGb timeout and jumps to the success panel. The buttons either
 * leave for the UI scene, cycle the search mode, compose a support mail on Android or quit the
 * app. On the way to the UI scene, GoToTop first records a channel code and SkipToTop restarts the
 * stored search mode.
 */
using UnityEngine;
using TeldaDor;
using System;
using static Conster;
using DRAVOVIA.Main.UI;

namespace DRAVOVIA.BleTutorial.UI
{
    public class Panel_BluetoothConnectTutorial : AirPanel
    {
        public AirPanel _StartPage;
        public GameObject _Panel_ConnectSuccess;
        public Panel_ConnetToGb _Panel_ConnetToGb;
        // Use this for initialization
        void Start()
        {
            // Subscribing before Disconnect and StartSearch lets a connection made by the new
            // search reach OnConnected_Callback.
            GBBleCore.Me.OnConnected_Callback += OnConnected_Callback;
            GBBleCore.Me.Disconnect();
            GBBleCore.Me.AnRockNotConnectingWork();
            GBBleCore.Me.StartSearch(1);
            GM.PM._Current_Panel = _StartPage;
        }

        void OnDestroy()
        {
            // Removing the handler keeps a later connection event from calling into this panel
            // after it is destroyed.
            GBBleCore.Me.OnConnected_Callback -= OnConnected_Callback;
        }

        void OnConnected_Callback(bool con)
        {
            if (con)
            {
                // While the timeout panel is counting, its coroutines are stopped so that Counting
                // cannot jump to its fail or contact panel after success has been shown.
                if (_Panel_ConnetToGb._Open_Connect)
                {
                    _Panel_ConnetToGb.StopAllCoroutines();
                }
                Jump(_Panel_ConnectSuccess);
            }
        }

        public void ConnectingBoardCheck(System.Object next)
        {
            if (GBBleCore.Me.IsConnected)
            {
                Jump(_Panel_ConnectSuccess);
            }
            else
            {
                Jump(next);
            }
        }
        public void GoToTop()
        {
            GM.PM.Loading(true);

            // The recorded code is the stored search mode unless overridden: Android while
            // disconnected gives 9, and iOS gives 10 when connected and 99 when not. Example:
            // Android in mode 2 and connected records 2.
            int _Rate = PlayerPrefs.GetInt("BleSearchMode", 1);

            //ブルートゥース切りましたよとタグを投げる
            if (!GBBleCore.Me.IsConnected)
            {
                //接続なしで接続画像へ進みました
                _Rate = 9;
            }
            //アイフォンなら10固定
            if (MoMoUtils.iOSPlatform)
            {
                _Rate = 10;
                if (!GBBleCore.Me.IsConnected)
                {
                    _Rate = 99;
                }
            }
            GM.NM.UserNet.BleChannelRecord(_Rate);
            GM.PM.LoadScene(SceneName.UI);
        }

        public void SkipToTop()
        {
            GBBleCore.Me.StartSearch(PlayerPrefs.GetInt("BleSearchMode", 1));
            GM.PM.Loading(true);
            GM.PM.LoadScene(SceneName.UI);
        }

        public void Contact()
        {
            string ble = "<br>" + GBBleCore.Me.FirmwareVersion;
            string confidant = string.Empty;

            string userno = GM.DBM.UserNo.ToString();
            string granid = GM.DBM.DranetecId;
            // If either the user number or the id is "-1", both are left out of the mail;
            // otherwise they appear as "id / number" on a new line.
            if (userno.Equals("-1") || granid.Equals("-1"))
            {
                userno = string.Empty;
                granid = string.Empty;
            }
            else
            {
                granid = "<br> " + granid + " / " + userno;
            }

            string appver = Application.version.ToString();
            if (GM.Me._BetaVersion)
            {
                appver += ".β";
            }

            if (MoMoUtils.AndroidPlatform)
            {

                // The body uses <br> as its line break and ends with the connection log text.
                string userset1 = "User Device Information <br>" + SystemInfo.deviceModel.ToString()
                        + "<br>" + SystemInfo.operatingSystem.ToString()
                        + "<br>Ver" + appver +
                        "/" + SystemInfo.systemMemorySize + confidant + granid + ble +
                        "<br>" +
                        "   --------------------------------------------" +
                        "<br>" +
                        "<br>";
                string userset2 = "Bleutooth Connect Log <br>" +
                     "<br>" + GBBleCore.Me.ConnectLogtxt + "<br>" +
                    "   --------------------------------------------" +
                    "<br>" +
                    "<br>";

                userset1 += userset2;
                AndroidSocialGate.SendMail(
                    "", userset1, "「JALDANIX Bluetooth Connection Error」", "support@support-desk.example");
            }
            else if (MoMoUtils.iOSPlatform)
            {
            }
        }
        public void SwitchBleMode()
        {
            GBBleCore.Me.StopSearch();
            // Each call moves to the mode after the one stored under BleSearchMode: 1 goes to 2, 2
            // goes to 3, and 3 or anything else goes back to 1.
            if (PlayerPrefs.GetInt("BleSearchMode", 1) == 1)
                GBBleCore.Me.StartSearch(2);
            else if (PlayerPrefs.GetInt("BleSearchMode", 1) == 2)
                GBBleCore.Me.StartSearch(3);
            else
                GBBleCore.Me.StartSearch(1);
        }

        public void Quit()
        {
            Application.Quit();
        }
    }
}
