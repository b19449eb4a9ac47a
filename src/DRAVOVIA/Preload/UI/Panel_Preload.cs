/*
 * Runs the startup steps before the first real scene. It resets connection preferences, loads
 * downloaded language data, detects a 37:18 screen and asks the server to verify the app version.
 * VerifyVersion_CallBack stores the news and announcement flags and starts a language download
 * when the server has a newer one. It then either shows an update dialog or goes straight to
 * EnterGame, which picks the login, BLE setup or main UI scene.
 */
using TeldaDor;
using DRAVOVIA.NET;
using UnityEngine;
using LitJson;

namespace DRAVOVIA.Preload.UI
{
    public class Panel_Preload : AirPanel {
        private void Start() {
            int hRatio = Screen.width;
            int vRatio = Screen.height;
            // Reduces the resolution to lowest terms: 2220x1080 has a GCD of 60, giving 37:18.
            int k = Gcd(hRatio, vRatio);
            hRatio /= k;
            vRatio /= k;

            MoMoUtils.RequestPermission(AN_Permission.WRITE_EXTERNAL_STORAGE);

            PlayerPrefs.SetInt("GB3_CONNECTING", 0);
            
            PrefsUtil.LEDSettingEnable = false;
            PrefsUtil.MattlessSettingEnable = false;

			GM.DBM.LoadLanguagesFromDownload();

            // The 37:18 check only ever turns IphoneXSupported on, and only while the
            // IphoneXSetting preference is false.
            if (PlayerPrefsX.GetBool("IphoneXSetting", false) == false) {
                if (hRatio == 37 && vRatio == 18) {
                    if (PrefsUtil.IphoneXSupported == false) {
                        PrefsUtil.IphoneXSupported = true;
                    }
                }
            }
            GM.NM.UserNet.Reg_VerifyVersion(VerifyVersion_CallBack, false);
            // The delegate passed here also calls EnterGame, separately from the registered
            // callback.
            GM.NM.UserNet.VerifyVersion(GM.Me._Version.ToString(),
                delegate (JsonData data) {
                    EnterGame();
                });

            PlayerPrefs.SetFloat("SEARCHTING_TIMER", 15);
            PlayerPrefs.SetFloat("CONNECTING_TIMER", 15);
            GM.PM._RetryCount = 0;
        }

        /// <summary>
        /// Euclid's algorithm, with the arguments swapped first so that a &gt;= b. Example
        /// Gcd(2220, 1080): 2220 % 1080 = 60, then 1080 % 60 = 0, so the result is 60.
        /// </summary>
        private int Gcd(int a,int b){
            if (a < b) {
                return Gcd(b, a);
            }
            int c;
            while (b != 0) {
                c = a % b;
                a = b;
                b = c;
            }
            return a;
        }

        /// <summary>
        /// Set only when the server type is 2; it decides whether CancelUpdate quits or continues.
        /// </summary>
        private bool mMustUpdate;
        void VerifyVersion_CallBack(JsonData data) {
            

            GM.NM.UserNet.UnReg_VerifyVersion(null);

            // type 0 means the version is current, 2 means a forced update, and any other value
            // offers an optional update.
            bool ok = int.Parse(data["type"].ToString()) == 0 ? true : false;
            bool isOpenNews = int.Parse(data["newsopen"].ToString()) == 1 ? true : false;
            PlayerPrefsX.SetBool("OpenTopAnnounce", isOpenNews);

            int up = int.Parse(data["languageVersion"].ToString());
            if (up > GM.DBM.LanguageVersion) {
                GM.DBM.DownloadLanguageFile(up);
            }

            string generalAnnounceVersion = PlayerPrefs.GetString("Announce_Version", string.Empty);
            string updateAnnounceVersion = data["infoVersion"].ToString();
            // RenewAnnounce is true only when the server's infoVersion differs from the stored
            // one, which is then replaced.
            if (!generalAnnounceVersion.Equals(updateAnnounceVersion)) {
                PlayerPrefs.SetString("Announce_Version", updateAnnounceVersion);
                PlayerPrefsX.SetBool("RenewAnnounce", true);
            } else {
                PlayerPrefsX.SetBool("RenewAnnounce", false);
            }

            if (!ok) {
                mMustUpdate = int.Parse(data["type"].ToString()) == 2 ? true : false;
                string content = "The latest version has been released.\nWould you like to update?";
                string leftButton = "Update";
                string rightButton = "Close";
                if (mMustUpdate) {
                    rightButton = "Quit";
                }
                // Languages other than these three keep the English texts above.
                if (GM.DBM.Language.Equals("Japanese")) {
                    content = "最新のバージョンがリリースされてます。\nアップデートしますか？";
                    leftButton = "アップデート";
                    if (mMustUpdate)
                        rightButton = "アプリを閉じる";
                    else
                        rightButton = "今はしない";
                } else if (GM.DBM.Language.Equals("Chinese")) {
                    content = "軟件已有新版本發佈。\n是否進行更新？";
                    leftButton = "更新";
                    if (mMustUpdate)
                        rightButton = "關閉應用程序";
                    else
                        rightButton = "暫時不更新";
                } else if (GM.DBM.Language.Equals("ChineseSimplified")) {
                    content = "软件已有新版本发布。\n是否进行更新？";
                    leftButton = "更新";
                    if (mMustUpdate)
                        rightButton = "关闭应用程序";
                    else
                        rightButton = "暂时不更新";
                }
                // The left button opens the app store and the right one runs CancelUpdate.
                GM.PM.ShowTipDialog(content, leftButton, rightButton, MoMoUtils.OpenAppStore, CancelUpdate);
            } else {
                EnterGame();
            }
        }

        void CancelUpdate() {
            if (mMustUpdate) {
                Application.Quit();
            } else {
                EnterGame();
            }
        }

        void EnterGame() {
            if (PrefsUtil.HueAutoConnect) {
                GM.HUE.Locate();
            }
            // FirstLogin 0 always goes to Login. Otherwise BLE setup opens once, on the first
            // start without a connected device, and later starts go to the main UI.
            if (PlayerPrefs.GetInt("FirstLogin", 0) == 0) {
                GM.PM.LoadScene(Conster.SceneName.Login, true);
            } else {
                if (PlayerPrefsX.GetBool("AppFirstStartUp", false) == false && GBBleCore.Me.IsConnected == false) {
                    PlayerPrefsX.SetBool("AppFirstStartUp", true);
                    GM.PM.LoadScene(Conster.SceneName.BleSetup, false);
                } else {
					GM.PM.LoadScene(Conster.SceneName.UI, false);
                }
            }
			GM.DBM.InitPurchase();
        }
    }
}
