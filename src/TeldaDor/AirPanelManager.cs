/*
 * Keeps track of the UI panels in the current Unity scene and turns Bluetooth, network, Hue bridge
 * and push-notification events into opening, closing or jumping between pages. Init hooks the
 * handlers to scene, network, Bluetooth, beacon and Hue events. Every scene change first loads the
 * Loading scene, which then loads NextScene asynchronously. Each other scene load rebuilds _Panels
 * from that scene's AirPanel objects and sets SceneLoaded; each unload clears them. GetPage finds
 * a tracked panel or instantiates its prefab from UI/Panels under the first UIRoot, so most
 * helpers create panels on demand. GoPage keeps a single _Current_Panel, and Bluetooth failures
 * lead to a retry panel, a final failure dialog or a silent new search, depending on scene and
 * game state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using UnityEngine.SceneManagement;
using System.IO;
using SA.Common.Pattern;
using DRAVOVIA.Main.UI;
using DRAVOVIA.Account.UI;
using DRAVOVIA.Online.Game;

namespace TeldaDor
{
    public class AirPanelManager : MonoBehaviour, ManagerInterface
    {
        /// <summary>
        /// The one panel GoPage treats as open. Escape sends GoBack to it, and a scene unload
        /// resets it to null.
        /// </summary>
        public AirPanel _Current_Panel = null;
        /// <summary>
        /// Panels of the current scene. They are appended from the hierarchy after a scene load and
        /// by GetPage when it instantiates a prefab, and all are cleared on unload. Entries whose
        /// objects were destroyed compare equal to null and may linger.
        /// </summary>
        public List<AirPanel> _Panels = new List<AirPanel>();

        /// <summary>
        /// Armed when a not-found failure happens during a game or outside the connect-UI scenes.
        /// OnSearchStop_Callback then starts one more search if still disconnected and disarms it.
        /// </summary>
        private bool mAutoRetry = false;

        /// <summary>
        /// Real time and text of the last toast shown; Toast uses them to drop the same text
        /// repeated within one second.
        /// </summary>
        private float mLastToastTime;
        private string mLastToastMessage;

        /// <summary>
        /// Set only in OnSceneLoaded. Until the first scene load it is null, and the Equals checks
        /// on it in QuickJump, ShowPermissionPanel and ShowNotConnectUIScene would throw.
        /// </summary>
        public string CurrentSceneName { get; set; }

        /// <summary>
        /// OpenNotConnectUI compares it with 2 to choose between the retry panel and the final
        /// failure dialog. A successful connection resets it to 0.
        /// </summary>
        public int _RetryCount { get; set; }

        /// <summary>
        /// Hides every tracked panel but leaves _Current_Panel set, so a later GoPage still calls
        /// Close on it first.
        /// </summary>
        public void SetAllPanelsDeactive()
        {
            foreach (AirPanel panel in _Panels)
            {
                panel.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// True while the app is paused and for 1.5 seconds after it resumes. The iOS background
        /// push handler acts only inside that window, and only once.
        /// </summary>
        private bool mIsBackground;

        void OnApplicationPause(bool pauseStatus)
        {
            // Cancelling a pending reset keeps the flag set when the app pauses again within 1.5
            // seconds of resuming.
            if (pauseStatus)
            {
                if (IsInvoking("ResumFromBackground"))
                {
                    CancelInvoke("ResumFromBackground");
                }

                mIsBackground = true;
            }
            else
            {
                // Clearing the flag after a delay lets a notification delivered just after resume
                // still count as opened from background.
                Invoke("ResumFromBackground", 1.5f);
            }
        }

        /// <summary>
        /// Invoke calls this by its name string, so a rename would silently stop the delayed reset.
        /// </summary>
        private void ResumFromBackground()
        {
            mIsBackground = false;
        }

        /// <summary>
        /// Must run before the manager handles events. C# events keep every added handler, so a
        /// second call would deliver each event twice.
        /// </summary>
        public void Init()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
            SceneManager.sceneUnloaded += OnSceneUnLoaded; ;
            GM.NM.OnNetWorking += OnNetWorking_Callback;
            GM.NM.OnNetWorkDone += OnNetWorkDone_Callback;
            GM.NM.OnNetWorkError += OnNetWorkError_Callback;
            GBBleCore.Me.OnConnected_Callback += OnConnected_Callback;
            GBBleCore.Me.OnSearchStartBack += OnSearchStart_Callback;
            GBBleCore.Me.OnSearchStopBack += OnSearchStop_Callback;
            GBBleCore.Me.OnFound_Callback += OnFoundCallback;
            GBBleCore.Me.OnConnectStart_Callback += OnConnectStart_Callback;
            GBBleCore.Me.OnConnectFailed_Callback += OnConnectFailed_Callback;
            GBBleCore.Me.OnTalking_Callback += OnTalking_Callback;
            MonoSingleton<BeaconCore>.instance.OnFound_Callback += OnBeaconFound_Callback;

            GM.HUE.OnLinkButtonClickTip += OnLinkButtonClickTip;
            GM.HUE.OnBridgeConnected += OnBridgeConnected;
            GM.HUE.OnLightGroupConnected += OnLightGroupConnected;
            GM.HUE.OnErrorCallback += OnErrorCallback;

            // Push handlers are added only if the network is reachable during this call.
            if (GM.NM.IsNetReachable())
            {
                if (MoMoUtils.iOSPlatform)
                {
                    Singleton<ISN_LocalNotificationsController>.Instance.ApplicationIconBadgeNumber(0);
                    ISN_RemoteNotificationsController.OnRemoteNotificationReceived += HandleOnRemoteNotificationReceivedBackground;
                }

                if (MoMoUtils.AndroidPlatform)
                {
                    // Android push launches are hooked only when Google Play services report
                    // SUCCESS.
                    if (Singleton<GooglePlayManager>.Instance.GetPlayServicesStatus() == GP_PlayServicesStatus.SUCCESS)
                    {
                        GoogleCloudMessageService.ActionGCMPushLaunched += HandleActionGCMPushLaunched;
                    }
                }
            }

            mAutoRetry = false;
        }

        private void OnErrorCallback(string msg)
        {
            Log.w(msg);
        }

        private void OnLinkButtonClickTip(string msg)
        {
            GM.PM.Loading(false);
            GM.PM.OpenPage<Panel_HueBridgeTip>();
        }

        /// <summary>
        /// msg "0" means no bridge was found: after closing the tip and loading, it toasts and
        /// opens Hue settings, but only in the UI scene. "1" toasts success. Any other value only
        /// closes the tip and loading.
        /// </summary>
        private void OnBridgeConnected(string msg)
        {
            if (IsPageActive<Panel_HueBridgeTip>())
            {
                GM.PM.GetPage<Panel_HueBridgeTip>().Close();
            }

            GM.PM.Loading(false);

            if (msg.Equals("0"))
            {
                if (GM.PM.CurrentSceneName.Equals(Conster.SceneName.UI.ToString()))
                {
                    GM.PM.Toast("HueBridgeNotFound");
                    GM.PM.OpenPage<Panel_HueSetting>();
                }
            }
            else
            {
                if (msg.Equals("1"))
                {
                    GM.PM.Toast("HueBridgeConnected");
                }
            }
        }

        private void OnLightGroupConnected(string msg)
        {
            Log.i("hue group set to " + msg);
        }

        /// <summary>
        /// Acts only while mIsBackground is set. Clearing the flag first means a second
        /// notification in the same window is ignored.
        /// </summary>
        public void HandleOnRemoteNotificationReceivedBackground(ISN_RemoteNotification notification)
        {
            Log.i("t1");
            if (mIsBackground)
            {
                mIsBackground = false;
                HandleOnRemoteNotificationReceived(notification);
            }
        }

        /// <summary>
        /// The body must be JSON whose itype is an integer. 1 maps to QuickJump(100), the
        /// friend-request view on MyPage; 2 maps to QuickJump(101), the message tab. Any other
        /// value does nothing.
        /// </summary>
        public void HandleOnRemoteNotificationReceived(ISN_RemoteNotification notification)
        {
            Log.i(notification.Body);
            JsonData message = JsonMapper.ToObject(notification.Body);

            switch ((int)message["itype"])
            {
                case 1:
                    QuickJump(100);
                    break;
                case 2:
                    QuickJump(101);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Same itype mapping as the iOS handler, read from the data dictionary. The value is
        /// parsed from its string form, so a non-numeric itype throws FormatException. Every
        /// entry's value is logged with ToString, so a null value throws there.
        /// </summary>
        void HandleActionGCMPushLaunched(string message, Dictionary<string, object> data)
        {
            Debug.Log("[HandleActionGCMPushLaunched]");
            Debug.Log("Message: " + message);

            foreach (KeyValuePair<string, object> entity in data)
            {
                Debug.Log("Data Entity: " + entity.Key + " " + entity.Value.ToString());
                if (entity.Key.Equals("itype"))
                {
                    switch (int.Parse(entity.Value.ToString()))
                    {
                        case 1:
                            QuickJump(100);
                            break;
                        case 2:
                            QuickJump(101);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// First stores the index under UIJumpTarget. Indices 0, 1, 2, 3 and 5 clear the jump
        /// config and then return to the UI scene. Index 4 chooses between the animal ready scene
        /// and PlayerSelect by game_mode. Indices 100 and 101 switch the MyPage tab directly when
        /// already on MyPage; otherwise they store tab 5 or 2 under MyPageJumpIndex and load
        /// MyPage. Any other index only leaves the UIJumpTarget entry.
        /// </summary>
        private void QuickJump(int index)
        {
            GM.GJ.AddConfigur("UIJumpTarget", index);
            switch (index)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 5:
                    // The clear also removes the value written at the top, which is why it is
                    // written again.
                    GM.GJ.CleanConfigur();
                    GM.GJ.AddConfigur("UIJumpTarget", index);
                    LoadScene(Conster.SceneName.UI);
                    break;
                case 4:
                    {
                        // Overwrites the 4 stored above with 0. The config is not cleared on this
                        // path, so a game_mode set just before, as JumpBack2AnimalReady does, is
                        // still read below.
                        GM.GJ.AddConfigur("UIJumpTarget", 0);
                        string mode = GM.GJ.GetConfigur<string>("game_mode", "game_mode_nomal");
                        if (mode.Equals("game_mode_animal"))
                        {
                            LoadScene(Conster.SceneName.AnimalButtleReady);
                        }
                        else
                        {
                            LoadScene(Conster.SceneName.PlayerSelect);
                        }
                    }
                    break;
                case 100:
                    if (CurrentSceneName.Equals(Conster.SceneName.MyPage.ToString()))
                    {
                        GetPage<Panel_Mypage_Base>().OnFriendTabClick2OpenFriendRequest();
                    }
                    else
                    {
                        PlayerPrefs.SetInt("MyPageJumpIndex", 5);
                        GM.PM.LoadScene(Conster.SceneName.MyPage, true);
                    }
                    break;
                case 101:
                    if (CurrentSceneName.Equals(Conster.SceneName.MyPage.ToString()))
                    {
                        GetPage<Panel_Mypage_Base>().OnMessageTabClick();
                    }
                    else
                    {
                        PlayerPrefs.SetInt("MyPageJumpIndex", 2);
                        GM.PM.LoadScene(Conster.SceneName.MyPage, true);
                    }
                    break;
                default:
                    break;

            }
        }

        public void JumpBack2Top()
        {
            Log.i("跳回主页");
            QuickJump(0);
        }

        /// <summary>
        /// A running game is stopped in this order (music, game, game data) before returning with
        /// target 1.
        /// </summary>
        public void JumpBack2Setting()
        {
            if (GM.GJ.IsGaming)
            {
                GM.Sound.StopBGM();
                GM.GJ.QuitGame();
                GM.DBM.StopGame();
            }

            QuickJump(1);
        }

        public void JumpBack2PlayerData()
        {
            QuickJump(2);
        }

        public void JumpBack2GameSelect()
        {
            QuickJump(3);
        }

        public void JumpBack2PlayerSelect()
        {
            // Reads the stored game_mode: game_mode_animal leads to AnimalButtleReady, and any
            // other value, including the default game_mode_nomal, leads to PlayerSelect.
            QuickJump(4);
        }

        public void JumpBack2AnimalSelect()
        {
            QuickJump(5);
        }

        /// <summary>
        /// game_mode must be written before QuickJump(4) reads it.
        /// </summary>
        public void JumpBack2AnimalReady()
        {
            GM.GJ.AddConfigur("game_mode", "game_mode_animal");
            QuickJump(4);
        }

        /// <summary>
        /// Accepts only a GameObject that carries an AirPanel and makes it current through GoPage.
        /// Anything else is logged and ignored.
        /// </summary>
        public void Jump(object p)
        {
            if (p is GameObject)
            {
                AirPanel ap = ((GameObject)p).GetComponent<AirPanel>();

                if (ap == null)
                {
                    Log.w("there is something wrong here, when jump to the panel: " + ((GameObject)p).name);
                    return;
                }

                GoPage(ap);
            }
            else
            {
                Log.i("Are u try to kidding me, the panel that seted is unuseble");
            }
        }

        //此处为蓝牙连接与断开操作
        private void OnSearchStart_Callback(string msg)
        {
            // The search UI appears only in landscape and only in the UI and PlayerSelect scenes;
            // ShowBoardSearchPanel adds its own checks.
            if (Screen.orientation == ScreenOrientation.Portrait)
            {
                return;
            }

            if (ShowNotConnectUIScene())
            {
                ShowBoardSearchPanel();
            }
        }

        /// <summary>
        /// One-shot retry: when armed and still disconnected, it searches again with the stored
        /// BleSearchMode (default 1) and disarms. In any other state the flag stays as it is, for a
        /// later stop.
        /// </summary>
        private void OnSearchStop_Callback()
        {
            if (mAutoRetry && GBBleCore.Me.CurrentBleState == GBBleCore.BluetoothState.Disconnect)
            {
                GBBleCore.Me.StartSearch(PlayerPrefs.GetInt("BleSearchMode", 1));
                mAutoRetry = false;
            }
        }

        private void OnBeaconFound_Callback(iBeaconEntity beacon)
        {
            Log.i("Welcome to Shop:" + beacon.Name);
        }

        /// <summary>
        /// Only a not-found result does anything. NotFoundJaldaNix makes OpenNotConnectUI arm the
        /// auto-retry rather than search again at once.
        /// </summary>
        private void OnFoundCallback(bool con)
        {
            if (con)
            {
                //应该没有过程
            }
            else
            {
                OpenNotConnectUI("NotFoundJaldaNix");
            }
        }

        private void OnConnectStart_Callback()
        {
            // The connecting timer reads this key for its title; the search panel writes
            // "SearchingJaldaNix" to the same key.
            PlayerPrefs.SetString("CONNECTING_TIMER_TITLE", "ConnectingJaldaNix");

            // The timer is closed before it is opened again, so it reopens under the title just
            // written.
            if (ShowNotConnectUIScene())
            {
                DeleteConnectingUI();
                ShowBoardConnectingPanel();
            }
        }

        /// <summary>
        /// Ignored in portrait. Invoke calls the connect or disconnect action by name 0.1 seconds
        /// later.
        /// </summary>
        private void OnConnected_Callback(bool con)
        {
            Log.i("OnConnected_Callback:" + con);

            if (Screen.orientation == ScreenOrientation.Portrait)
            {
                return;
            }

            if (con)
            {
                Invoke("PlayBluetoothConnectAction", 0.1f);
            }
            else
            {
                Invoke("PlayBluetoothDisConnectAction", 0.1f);
            }
        }

        /// <summary>
        /// NotConnectJaldaNix makes OpenNotConnectUI start a new search at once on the paths where
        /// it shows no retry panel.
        /// </summary>
        private void OnConnectFailed_Callback()
        {
            OpenNotConnectUI("NotConnectJaldaNix");
        }

        /// <summary>
        /// Any message containing GB3 triggers the rainbow LED change.
        /// </summary>
        private void OnTalking_Callback(string msg)
        {
            if (msg.Contains("GB3"))
            {
                GM.LEDController.RainbowColorChange();
            }
        }

        private void OnNetWorking_Callback(string msg)
        {
            Loading(true);
        }

        private void OnNetWorkDone_Callback(string msg)
        {
            Loading(false);
        }

        /// <summary>
        /// Toast first looks the error text up as a localization key.
        /// </summary>
        private void OnNetWorkError_Callback(string msg)
        {
            Loading(false);
            Toast(msg);
        }

        /// <summary>
        /// Message waiting for the permission panel. ShowPermissionPanel empties it once shown, so
        /// it appears only once. It stays pending if the app is in a scene where the panel is not
        /// shown.
        /// </summary>
        private string mPermissionmsg = string.Empty;

        /// <summary>
        /// Shows the panel one second later. A second call within that second replaces the text and
        /// schedules a second attempt. The first attempt shows the newer text and consumes it, so
        /// the second does nothing.
        /// </summary>
        public void OpenPermissionPanel(string msg)
        {
            Log.i("OpenPermissionPanel");
            mPermissionmsg = msg;
            Invoke("ShowPermissionPanel", 1.0f);
        }

        /// <summary>
        /// The permission error panel is closed first if tracked, and the BLE 4 error panel opens
        /// one second later.
        /// </summary>
        public void NoSupportBle4()
        {
            if (IsPageActive<Panel_PermissionError>())
            {
                GetPage<Panel_PermissionError>().Close();
            }

            Invoke("ShowNoSupportBle", 1.0f);
        }

        private void ShowNoSupportBle()
        {
            GM.PM.GetPage<Panel_Bluetooth4Error>().Open();
        }

        /// <summary>
        /// Skipped while connected. Otherwise it shows only in the UI or Login scenes and only when
        /// a message is pending.
        /// </summary>
        private void ShowPermissionPanel()
        {
            if (GBBleCore.Me.IsConnected)
            {
                return;
            }

            if (CurrentSceneName.Equals(Conster.SceneName.UI.ToString())
                    || CurrentSceneName.Equals(Conster.SceneName.Login.ToString()))
            {
                Log.i("show connect UI scene");
                if (!mPermissionmsg.Equals(string.Empty))
                {
                    GetPage<Panel_PermissionError>().OpenWith(mPermissionmsg);
                    mPermissionmsg = string.Empty;
                }
            }
        }

        /// <summary>
        /// Opens the timer under the searching title only while a search runs, the board is not
        /// connected and UpdateMod is off.
        /// </summary>
        public void ShowBoardSearchPanel()
        {
            if (GBBleCore.Me.IsConnected || !GBBleCore.Me.IsSearching || GBBleCore.Me.UpdateMod)
            {
                return;
            }

            PlayerPrefs.SetString("CONNECTING_TIMER_TITLE", "SearchingJaldaNix");
            ShowBoardConnectingPanel();
        }

        private void ShowBoardConnectingPanel()
        {
            if (GBBleCore.Me.UpdateMod)
            {
                return;
            }

            // If the scene has no timer panel, GetPage instantiates it from its prefab.
            BluetoothConnectingTimer timer = GetPage<BluetoothConnectingTimer>();
            timer.Open();
        }

        /// <summary>
        /// Runs after reconnecting. It closes the not-connected panel and the timer. During a
        /// running game that is not online, not paused and not an animal game, it swaps the
        /// self-disconnect tip for the rival-restore tip.
        /// </summary>
        private void ShowConnectPanel()
        {
            if (IsPageActive<Panel_NotConnectJaldaNix>())
            {
                GetPage<Panel_NotConnectJaldaNix>().Close();
            }
            DeleteConnectingUI();
            if (GM.GJ.IsGaming && !GM.GJ.OnlineGame && !GM.GJ.IsPause && !GM.GJ.AnimalGame)
            {
                if (IsPageActive<Panel_OnlineTip_SelfBleBreak>())
                {
                    GetPage<Panel_OnlineTip_SelfBleBreak>().Close();
                }
                OpenPage<Panel_OnlineTip_RivalBleRestore>();
            }
        }

        private void ShowGamingDisConnectPanel()
        {
            // Opens the self-disconnect tip only in that same game state, and only if no such
            // panel is tracked yet.
            if (GM.GJ.IsGaming && !GM.GJ.OnlineGame && !GM.GJ.IsPause && !GM.GJ.AnimalGame && !IsPageActive<Panel_OnlineTip_SelfBleBreak>())
            {
                OpenPage<Panel_OnlineTip_SelfBleBreak>();
            }
        }

        private void PlayBluetoothConnectAction()
        {
            // A successful connection resets the failure count, so the next failure shows the
            // retry panel again.
            _RetryCount = 0;
            // The animation prefab is added under the first UIRoot, so the scene needs at least
            // one UIRoot.
            GameObject aPrefab = Resources.Load<GameObject>("Prefabs/GUI/Dialog/BluetoothAction2");
            NGUITools.AddChild(UIRoot.list[0].gameObject, aPrefab);

            ShowConnectPanel();
        }

        private void PlayBluetoothDisConnectAction()
        {
            GameObject aPrefab = Resources.Load<GameObject>("Prefabs/GUI/Dialog/BluetoothActionOff");
            NGUITools.AddChild(UIRoot.list[0].gameObject, aPrefab);
            // After a disconnect a new search starts at once, with the stored mode.
            GBBleCore.Me.StartSearch(PlayerPrefs.GetInt("BleSearchMode", 1));

            ShowGamingDisConnectPanel();
        }

        /// <summary>
        /// Does nothing in UpdateMod. It resets both timers to 20. During a game or online game it
        /// shows the in-game tip; outside the UI and PlayerSelect scenes it shows nothing. On both
        /// of these paths NotConnectJaldaNix searches again now, while any other message arms the
        /// auto-retry. In the UI and PlayerSelect scenes it closes the timer and opens the retry
        /// panel while _RetryCount is 0 or 1. From 2 on it shows the localized
        /// ConnectFailedJaldaNix dialog, and only if still disconnected.
        /// </summary>
        private void OpenNotConnectUI(string msg)
        {
            if (GBBleCore.Me.UpdateMod)
            {
                return;
            }

            PlayerPrefs.SetFloat("SEARCHTING_TIMER", 20);
            PlayerPrefs.SetFloat("CONNECTING_TIMER", 20);

            if (GM.GJ.IsGaming || GM.GJ.OnlineGame)
            {
                ShowGamingDisConnectPanel();
                if (msg.Equals("NotConnectJaldaNix"))
                {
                    GBBleCore.Me.StartSearch(PlayerPrefs.GetInt("BleSearchMode", 1));
                }
                else
                {
                    mAutoRetry = true;
                }
                return;
            }

            if (!ShowNotConnectUIScene())
            {
                if (msg.Equals("NotConnectJaldaNix"))
                {
                    GBBleCore.Me.StartSearch(PlayerPrefs.GetInt("BleSearchMode", 1));
                }
                else
                {
                    mAutoRetry = true;
                }
                return;
            }
            DeleteConnectingUI();

            if (_RetryCount < 2)
            {
                GetPage<Panel_NotConnectJaldaNix>().OpenWith(msg);
            }
            else
            {
                string con = GM.DBM.CheckLanguageData("ConnectFailedJaldaNix");

                if (!GBBleCore.Me.IsConnected)
                {
                    GBBleCore.Me.NotConnectingWork();
                    OKDialog(con, "OK", 28);
                }
            }
        }

        public void DeleteConnectingUI()
        {
            if (IsPageActive<BluetoothConnectingTimer>())
            {
                GetPage<BluetoothConnectingTimer>().Close();
            }
        }

        /// <summary>
        /// Connection prompts are shown only in the UI and PlayerSelect scenes.
        /// </summary>
        private bool ShowNotConnectUIScene()
        {
            if (CurrentSceneName.Equals(Conster.SceneName.UI.ToString()) ||
                    CurrentSceneName.Equals(Conster.SceneName.PlayerSelect.ToString()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Starts true. Only the exact texts PoweredOn and PoweredOff change it; any other message
        /// leaves it. While false, SetScenelog opens the Bluetooth-off dialog when the UI,
        /// BleSetup, Login or PlayerSelect scene loads.
        /// </summary>
        private bool mBluetoothiOSState = true;

        public void BluetoothiOSState(string msg)
        {
            if (msg.Equals("PoweredOn"))
            {
                mBluetoothiOSState = true;
            }
            else if (msg.Equals("PoweredOff"))
            {
                mBluetoothiOSState = false;
            }
        }

        private void OpenOFFUI()
        {
            GM.PM.OKDialog("iOSBletoothOFF", "OK", 28);
            GBBleCore.Me.NotConnectingWork();
        }

        protected virtual void Update()
        {
            // Escape first hides the loading panel if it is showing. Only when nothing is loading
            // does it send GoBack to an opened current panel.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (IsLoading)
                {
                	Loading(false);
                }
                else
                {
                    if (_Current_Panel != null && _Current_Panel.Opened)
                    {
                        _Current_Panel.GoBack();
                    }
                }
            }
        }

        public void GetPanelsFromHierarchy()
        {
            // FindObjectsOfTypeAll also returns inactive objects and assets outside any scene. The
            // scene-name filter keeps only panels of the current scene. Entries are appended
            // without clearing, so a second call in one scene adds duplicates.
            AirPanel[] panels = Resources.FindObjectsOfTypeAll<AirPanel>();

            foreach (AirPanel panel in panels)
            {
                string psname = panel.gameObject.scene.name;
                if (psname != null && psname.Equals(CurrentSceneName))
                {
                    _Panels.Add(panel);
                }
            }
            // SceneLoaded gates IsPageActive, Loading and the Toast path for platforms other than
            // Android and iOS.
            SceneLoaded = true;
        }

        /// <summary>
        /// Destroys and forgets the panel, then unloads unused assets and forces a full garbage
        /// collection. _Current_Panel is left as it is, even if it pointed at this panel.
        /// </summary>
        public void ReleasePage(AirPanel page)
        {
            Destroy(page.gameObject);
            if (_Panels.Contains(page))
            {
                _Panels.Remove(page);
            }
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        public void GoPage<T>(object o = null) where T : AirPanel
        {
            // GetPage finds or instantiates the T panel before it is handed to GoPage with the
            // optional data.
            AirPanel target = GetPage<T>().GetComponent<AirPanel>();

            if (target == null)
            {
                Log.w("there is no page with your set componet");
            }
            else
            {
                GoPage(target, o);
            }
        }

        /// <summary>
        /// Returns the first tracked panel with a T component, or null; it never instantiates. On a
        /// null entry it removes that entry and leaves the loop at once, returning null without
        /// checking later entries. The break means the changed list is not enumerated further.
        /// </summary>
        private T GetPageInHierarchy<T>() where T : AirPanel
        {
            try
            {
                foreach (AirPanel child in _Panels)
                {
                    if (child == null)
                    {
                        _Panels.Remove(child);
                        break;
                    }

                    if (child.GetComponent<T>() != null)
                    {
                        return child.GetComponent<T>();
                    }
                }
            }
            catch (NullReferenceException e)
            {
                throw new Exception("error coming" + e.ToString());
            }
            return null;
        }

        public void OpenPage<T>(object data = null) where T : AirPanel
        {
            if (data == null)
            {
                GetPage<T>().Open();
            }
            else
            {
                GetPage<T>().OpenWith(data);
            }
        }

        /// <summary>
        /// 查询当前界面是不是处于激活状态
        /// </summary>
        public bool IsPageActive<T>() where T : AirPanel
        {
            // True when any tracked panel has a T component, whether or not it is shown or active.
            // False before SceneLoaded. The loop runs over a ToArray copy, so destroyed entries
            // can be removed from _Panels while it runs.
            try
            {
                if (!SceneLoaded)
                {
                    Log.w("scene have no loaded!");
                    return false;
                }
                foreach (AirPanel child in _Panels.ToArray())
                {
                    if (child == null)
                    {
                        _Panels.Remove(child);
                        continue;
                    }

                    if (child.GetComponent<T>() != null)
                    {
                        return true;
                    }

                }
                return false;
            }
            catch (NullReferenceException e)
            {
                throw new Exception("error coming" + e.ToString());
            }
        }

        /// <summary>
        /// Returns the tracked panel with T, skipping null entries without removing them. Otherwise
        /// it instantiates the prefab at Resources path UI/Panels/ plus the text after the last dot
        /// of the type's full name under the first UIRoot, and tracks it; TeldaDor.Panel_Toast, for
        /// example, becomes UI/Panels/Panel_Toast. A NullReferenceException inside is rethrown as a
        /// plain Exception that carries its text.
        /// </summary>
        public T GetPage<T>() where T : AirPanel
        {

            try
            {
                foreach (AirPanel child in _Panels)
                {
                    if (child == null)
                    {
                        continue;
                    }

                    if (child.GetComponent<T>() != null)
                    {
                        return child.GetComponent<T>();
                    }
                }

                string name = typeof(T).ToString();
                if (name.Contains("."))
                {
                    string[] strs = name.Split('.');
                    name = strs[strs.Length - 1];
                }

                string path = "UI/Panels/" + name;
                AirPanel tmp = NGUITools.AddChild(UIRoot.list[0].gameObject, Resources.Load<GameObject>(path)).GetComponent<AirPanel>();
                _Panels.Add(tmp);
                return tmp.GetComponent<T>();
            }
            catch (NullReferenceException e)
            {
                throw new Exception("error coming" + e.ToString());
            }
        }

        /// <summary>
        /// Does nothing when the target is already current, so new info is not passed to it.
        /// Otherwise it closes the previous panel before opening the target, with OpenWith when
        /// info is given and Open when it is not.
        /// </summary>
        public void GoPage(AirPanel targetPanel, object info = null)
        {
            if (_Current_Panel == targetPanel)
            {
                return;
            }

            if (_Current_Panel != null)
            {
                _Current_Panel.Close();
            }

            _Current_Panel = targetPanel;

            if (info != null)
                _Current_Panel.OpenWith(info);
            else
                _Current_Panel.Open();
        }

        /// <summary>
        /// 确认场景已经加载
        /// </summary>
        public bool SceneLoaded { get; set; }

        /// <summary>
        /// Whatever the async flag says, every load first switches synchronously to the Loading
        /// scene, and OnSceneLoaded then loads NextScene asynchronously.
        /// </summary>
        public void LoadScene(Conster.SceneName name, bool async = false)
        {
            LoadScene(name.ToString(), async);
        }

        public void LoadScene(string name, bool async = false)
        {
            LoadSceneAfterLoading(name);
        }

        public string NextScene { get; set; }

        /// <summary>
        /// NextScene must be set before the Loading scene finishes loading, because OnSceneLoaded
        /// reads it there. A Bluetooth search is started first if the board is disconnected.
        /// </summary>
        public void LoadSceneAfterLoading(string name)
        {
            NextScene = name;

            if (!GBBleCore.Me.IsConnected)
            {
                GBBleCore.Me.StartSearch(PlayerPrefs.GetInt("BleSearchMode", 1));
            }

            SceneManager.LoadScene(Conster.SceneName.Loading.ToString());
        }

        /// <summary>
        /// Runs for every loaded scene. Panels requested here through GetPage run before
        /// GetPanelsFromHierarchy, while _Panels holds no panels of this scene yet, so they come
        /// from prefabs. Theme and game data are unloaded on UI and the theme is loaded for
        /// AnimalButtleReady, PlayerSelect and Online.
        /// </summary>
        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            CurrentSceneName = scene.name;
            SetScenelog(CurrentSceneName);

            if (BlakSliderScene())
            {
                if (PrefsUtil.IphoneXSupported)
                {
                    GetPage<Panel_BlackSlider>().Open();
                }

                ShowPermissionPanel();
            }

            if (CurrentSceneName.Equals(Conster.SceneName.UI.ToString()))
            {
                GM.DBM.UnloadTheme();
                GM.DBM.UnloadGame();
            }
            else if (CurrentSceneName.Equals(Conster.SceneName.AnimalButtleReady.ToString()) ||
                CurrentSceneName.Equals(Conster.SceneName.PlayerSelect.ToString()) ||
                CurrentSceneName.Equals(Conster.SceneName.Online.ToString()))
            {
                GM.DBM.LoadTheme();
            }
            else if (CurrentSceneName.Equals(Conster.SceneName.Loading.ToString()))
            {
                // The Loading scene returns before panels are collected, so SceneLoaded stays
                // false there and Loading, IsPageActive and the non-mobile Toast do nothing.
                SceneManager.LoadSceneAsync(NextScene);
                return;
            }

            GetPanelsFromHierarchy();
        }

        /// <summary>
        /// Scenes that get the black slider on supported devices and a pending-permission check
        /// after loading.
        /// </summary>
        private bool BlakSliderScene()
        {
            if (CurrentSceneName.Equals(Conster.SceneName.UI.ToString()) ||
                    CurrentSceneName.Equals(Conster.SceneName.MyData.ToString()) ||
                    CurrentSceneName.Equals(Conster.SceneName.BleSetup.ToString()) ||
                    CurrentSceneName.Equals(Conster.SceneName.PlayerSelect.ToString()) ||
                    CurrentSceneName.Equals(Conster.SceneName.Login.ToString()) ||
                    CurrentSceneName.Equals(Conster.SceneName.Online.ToString()) ||
                    CurrentSceneName.Equals(Conster.SceneName.MyPage.ToString()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps scene names to the names given to ChangeSceneLog: UI becomes AppTop, MyData becomes
        /// PlayData, BleSetup becomes BluetoothNavigation and Online becomes OnlineRoby. Any other
        /// scene, such as Loading, keeps its name. UI, BleSetup, Login and PlayerSelect also open
        /// the Bluetooth-off dialog when the last state message was PoweredOff.
        /// </summary>
        private void SetScenelog(string Name)
        {
            string scenename = Name;
            if (scenename.Equals(Conster.SceneName.UI.ToString()))
            {
                scenename = "AppTop";
                if (!mBluetoothiOSState)
                {
                    OpenOFFUI();
                }
            }
            else if (scenename.Equals(Conster.SceneName.MyData.ToString()))
            {
                scenename = "PlayData";
            }
            else if (scenename.Equals(Conster.SceneName.BleSetup.ToString()))
            {
                scenename = "BluetoothNavigation";
                if (!mBluetoothiOSState)
                {
                    OpenOFFUI();
                }
            }
            else if (scenename.Equals(Conster.SceneName.Online.ToString()))
            {
                scenename = "OnlineRoby";
            }
            else if (scenename.Equals(Conster.SceneName.Login.ToString()))
            {
                scenename = "Login";
                if (!mBluetoothiOSState)
                {
                    OpenOFFUI();
                }
            }
            else if (scenename.Equals(Conster.SceneName.PlayerSelect.ToString()))
            {
                scenename = "PlayerSelect";
                if (!mBluetoothiOSState)
                {
                    OpenOFFUI();
                }
            }
            GBBleCore.Me.ChangeSceneLog(scenename);
        }

        /// <summary>
        /// Fires for every unloaded scene, including Loading. It forgets all panels and the current
        /// panel and clears SceneLoaded before freeing assets and collecting garbage.
        /// </summary>
        private void OnSceneUnLoaded(Scene scene)
        {
            _Panels.Clear();
            _Current_Panel = null;
            SceneLoaded = false;
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        private Panel_Loading mLoadingPanel = null;

        /// <summary>
        /// The cache outlives scene changes. A destroyed panel compares equal to null, so it is
        /// fetched or recreated on next use.
        /// </summary>
        private Panel_Loading CacheLoading
        {
            get
            {
                if (mLoadingPanel == null)
                {
                    mLoadingPanel = GetPage<Panel_Loading>();
                }

                return mLoadingPanel;
            }
        }

        /// <summary>
        /// Ignored until the scene's panels are collected. Hiding goes through the cache only if it
        /// was already filled, so a panel is never created just to be closed.
        /// </summary>
        public void Loading(bool show)
        {
            if (!SceneLoaded) return;

            if (show)
            {
                CacheLoading.Open();
            }
            else
            {
                if (mLoadingPanel != null)
                {
                    CacheLoading.Close();
                }
            }
        }

        /// <summary>
        /// False until the loading panel has been used once; after that it reflects whether that
        /// panel is active and enabled.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                if (mLoadingPanel != null)
                {
                    return CacheLoading.isActiveAndEnabled;
                }
                return false;
            }
        }

        public void Toast(string toast)
        {
            // Repeats are dropped without updating the time. Repeats of one text every 0.5 s
            // therefore show at 0 s, 1.0 s and 2.0 s and drop at 0.5 s and 1.5 s.
            if (toast.Equals(mLastToastMessage) &&
                Time.realtimeSinceStartup - mLastToastTime < 1.0f)
            {
                return;
            }

            mLastToastTime = Time.realtimeSinceStartup;
            mLastToastMessage = toast;

            // On Android and iOS the text is looked up as a localization key, falling back to the
            // raw text, and shown natively. Elsewhere Panel_Toast gets the raw text, and only once
            // panels are collected.
            if (MoMoUtils.AndroidPlatform || MoMoUtils.iOSPlatform)
            {
                string cn = toast;
                LocalizationClasses.LanguageInfoEntity info = GM.DBM.GetLanValueByKey(toast);
                if (info != null && info.LanguageData != null)
                {
                    cn = info.LanguageData;
                }
                Log.i(cn);
                if (MoMoUtils.AndroidPlatform)
                {
                    AndroidToast.ShowToastNotification(cn, 0);
                }
                else
                {
                    IOSMessage.Create(string.Empty, cn);
                }
            }
            else
            {
                if (!SceneLoaded) return;

                GetPage<Panel_Toast>().Show(toast);
            }
        }

        /// <summary>
        /// No localization is done here; OpenNotConnectUI looks its text up before calling.
        /// </summary>
        public void OKDialog(string message, string OkMessage = "OK", int fontsize = 28)
        {
            GetPage<Panel_OKDialog>().Show(message, OkMessage, fontsize);
        }

        /// <summary>
        /// Panel_Notification receives a Hashtable holding the JSON message under notify and the
        /// display time, default 4, under time.
        /// </summary>
        public void PopNotification(JsonData message, int time = 4)
        {
            Hashtable pair = new Hashtable();

            pair.Add("notify", message);
            pair.Add("time", time);

            GetPage<Panel_Notification>().OpenWith(pair);
        }

        /// <summary>
        /// Each text is localized by key, falling back to the raw text. When the left text is
        /// empty, a message-only dialog is built and the right text is unused. AndroidDialog is
        /// used on every platform.
        /// </summary>
        public void ShowTipDialog(string message, string leftMessage = "", string rightMessage = "", Action leftAction = null, Action rightAction = null)
        {
            string me = message;
            LocalizationClasses.LanguageInfoEntity info = GM.DBM.GetLanValueByKey(message);

            if (info != null && info.LanguageData != null)
            {
                me = info.LanguageData;
            }

            string le = leftMessage;

            if (!le.Equals(string.Empty))
            {
                info = GM.DBM.GetLanValueByKey(leftMessage);
                if (info != null && info.LanguageData != null)
                {
                    le = info.LanguageData;
                }
            }

            string ri = rightMessage;

            if (!ri.Equals(string.Empty))
            {
                info = GM.DBM.GetLanValueByKey(rightMessage);
                if (info != null && info.LanguageData != null)
                {
                    ri = info.LanguageData;
                }
            }

            AndroidDialog dialog;

            if (le.Equals(string.Empty))
            {
                dialog = AndroidDialog.Create(string.Empty, me);
            }
            else
            {
                dialog = AndroidDialog.Create(string.Empty, me, le, ri);
            }

            // YES runs leftAction and NO runs rightAction. Any other result, or a null action,
            // does nothing.
            dialog.ActionComplete += (result) =>
            {
                switch (result)
                {
                    case AndroidDialogResult.YES:
                        if (leftAction != null)
                        {
                            leftAction();
                        }
                        break;
                    case AndroidDialogResult.NO:
                        if (rightAction != null)
                        {
                            rightAction();
                        }
                        break;
                }
            };
        }
    }
}
