/*
 * Runs the online match on top of the shared game controller. Start subscribes to player changes,
 * phone Bluetooth state and online events for disconnects, relogins, room dismissal and ratings.
 * Unless a game is being resumed, it also saves a backup of the match to PlayerPrefs. Connection
 * events open or close tip pages and stop or restart the GUI controller's automatic turn
 * countdown. Rating replies fill the real-time stats for both players one request at a time.
 * LeaveRoom dismisses the room and loads the online or UI scene.
 */
using DRAVOVIA.Game;
using DRAVOVIA.Online;
using LitJson;
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Online.Game
{

    public class Online_GameControllor : BaseGameControllor
    {
        /// <summary>
        /// Round count for the match: _Fake_RoundCount in fake tests, otherwise 20, set in Start.
        /// </summary>
        public int TargetRound;
        public int _Fake_RoundCount = 20;

        protected string mScoreType = string.Empty;

        /// <summary>
        /// Counts the rating replies already written to the stats; it picks the slot and ends the
        /// request chain at 2.
        /// </summary>
        private int setNumber;

        protected OnlineBackupEntity mOnlineBackupEntity;


        /// <summary>
        /// True while the rival reports a lost Bluetooth link; checked when the turn passes to the
        /// rival.
        /// </summary>
        protected bool mRivalBleBreakup;

        #region UI

        private Online_GUIController mOnline_GUIController;

        /// <summary>
        /// Fetched from the GUI object on first use and cached afterwards.
        /// </summary>
        public Online_GUIController GUIController
        {
            get
            {
                if (this.mOnline_GUIController == null)
                {
                    this.mOnline_GUIController = this.GUI.GetComponent<Online_GUIController>();
                }

                return this.mOnline_GUIController;
            }
        }

        #endregion

        #region Mono
        protected override void Start()
        {
            if (_FakeTest)
            {
                TargetRound = _Fake_RoundCount;
            }
            else
            {
                TargetRound = 20;
            }

            GM.GJ.OnlineGame = true;


            this.mRivalBleBreakup = false;

            GM.GJ.OnPlayerChange += this.OnPlayerChange;

            //手机蓝牙连接回调
            GBBleCore.Me.OnConnected_Callback += this.OnBleConnected_Callback;

            GM.NM.OnlineNet.Reg_RivalBleChange(this.OnRivalBleChange, false);
            GM.NM.OnlineNet.Reg_OnSyncOnlineDataCompletedCallback(OnSynOLDataCompleted_Callback, true);
            // These two are registered by event name with this game object instead of a delegate.
            GM.NM.OnlineNet.Reg_Callback("room.dismiss.push", this.gameObject, false);
            GM.NM.OnlineNet.Reg_Callback("room.offline.timeout.push", this.gameObject, false);
            GM.NM.OnlineNet.Reg_ReLogin(OnReloginCallback, true);
            GM.NM.OnlineNet.Reg_SelfOffLine(OnSelfOffLineCallback, false);
            GM.NM.OnlineNet.Reg_RivalOffLine(OnRivalOffLineCallback, false);
            GM.NM.OnlineNet.Reg_RivalRelogin(OnRivalReloginCallback, false);
            GM.NM.OnlineNet.Reg_RivalOutRoom(OnRivalOutRoomCallback, false);

            GM.NM.PlayerNet.Reg_GetPlayerRating(OnGetUserRateCallback, false);
            setNumber = 0;

            // The backup is written only for a new game, so a resumed game keeps the earlier
            // backup.
            if (!PlayerPrefsX.GetBool("Online_Resume", false))
            {
                mOnlineBackupEntity = new OnlineBackupEntity();
                BackupData();
            }

            // base.Start runs last, after every handler is registered.
            base.Start();
        }


        private void OnDisable()
        {
            // Unsubscribed here so a disabled controller no longer reacts to Bluetooth changes.
            GBBleCore.Me.OnConnected_Callback -= this.OnBleConnected_Callback;
            GM.NM.OnlineNet.UnReg_RivalBleChange(null);
        }

        /// <summary>
        /// Chains rating requests. OnGameStart asks for player 1, and its reply fills slot 0 and
        /// asks for player 2. That reply fills slot 1 and asks again, and the third reply finds
        /// setNumber 2 and is only logged. Code 101 is used for Online01 games and 102 otherwise.
        /// </summary>
        void OnGetUserRateCallback(JsonData data)
        {
            Log.w("callback game stats :" + setNumber);
            var tStatsScore = data["statsScore"];
            string tFormatScore1 = tStatsScore["formatScore1"].ToString();
            Log.w("tFormatScore1:" + tFormatScore1);

            if (setNumber >= 2)
            {
                return;
            }

            GUIController._RealTimeStats.Set80Persentstats(setNumber, tFormatScore1);
            setNumber++;

            if (GM.GJ.IsOnline01)
            {
                GM.NM.PlayerNet.GetPlayerRating(GM.GJ.GetPlayer(2).PlayerEntiy.dranetecId, 101);
            }
            else
            {
                GM.NM.PlayerNet.GetPlayerRating(GM.GJ.GetPlayer(2).PlayerEntiy.dranetecId, 102);
            }
        }
        #endregion

        #region OnBleConnected_Callback

        /// <summary>
        /// Acts only while a game runs. The rival is told the new state. A reconnect restarts the
        /// countdown with a 20 second delay and closes the break tip; a loss stops the countdown
        /// and opens the tip once.
        /// </summary>
        private void OnBleConnected_Callback(bool state)
        {
            //如果在游戏中,则发送给对方自己掉线啦!
            if (GM.GJ.IsGaming)
            {
                GM.NM.OnlineNet.SendMessageToRival("bluetooth.change", state.ToString());

                if (state)
                {
                    GUIController.StartCountToAutoChangePlayer(20f, 15);

                    if (GM.PM.IsPageActive<Panel_OnlineTip_SelfBleBreak>())
                    {
                        GM.PM.GetPage<Panel_OnlineTip_SelfBleBreak>().Close();
                    }
                }
                else
                {
                    GUIController.StopCountToAutoChangePlayer();

                    if (!GM.PM.IsPageActive<Panel_OnlineTip_SelfBleBreak>())
                    {
                        GM.PM.OpenPage<Panel_OnlineTip_SelfBleBreak>();
                    }
                }
            }
        }


        #endregion

        #region OnRivalBleChange

        private void OnRivalBleChange(JsonData data)
        {
            // The flag is stored on every change, but tips open only during the rival's turn; on
            // our turn, OnPlayerChange shows the break tip when the turn passes over.
            bool tState = (bool)data["state"];

            this.mRivalBleBreakup = !tState;

            if (!GM.GJ.IsMyTurn)
            {
                if (tState)
                {
                    if (GM.PM.IsPageActive<Panel_OnlineTip_RivalBleBreak>())
                    {
                        GM.PM.GetPage<Panel_OnlineTip_RivalBleBreak>().Close();
                    }

                    GM.PM.OpenPage<Panel_OnlineTip_RivalBleRestore>();
                }
                else if (!GM.PM.IsPageActive<Panel_OnlineTip_RivalBleBreak>())
                {
                    GM.PM.OpenPage<Panel_OnlineTip_RivalBleBreak>();
                }
            }
        }

        #endregion

        #region OnSelfOffLineCallback

        private void OnSelfOffLineCallback(JsonData data)
        {
            Log.i("我掉线啦！", Color.red);
            GM.PM.OpenPage<Panel_OnlineTip_SelfLost>();

            // The countdown stops so our turn is not ended while we are offline.
            GUIController.StopCountToAutoChangePlayer();
        }

        private void OnReloginCallback(JsonData data)
        {
            Log.i("我又上线啦！", Color.red);

            if (GM.PM.IsPageActive<Panel_OnlineTip_SelfLost>())
            {
                GM.PM.GetPage<Panel_OnlineTip_SelfLost>().Close();
            }

            GM.PM.OpenPage<Panel_OnlineTip_SelfRestore>();

            // A room number of 0 is handled as a dismissed room, which leaves the match if a game
            // is running; otherwise the countdown restarts and room data is requested again.
            if ((int)data["roomno"] != 0)
            {
                GUIController.StartCountToAutoChangePlayer(20f, 15);

                GM.NM.OnlineNet.GetRoomData();
            }
            else
            {
                this.room_dismiss_push_Callback(null);
            }
        }

        #endregion

        #region OnRivalOffLineCallback

        private void OnRivalOffLineCallback(JsonData data)
        {
            Log.i("对方掉线啦！", Color.red);

            // Shown only during the rival's turn and only once; 0 is passed as the time argument.
            if (!GM.GJ.IsMyTurn && !GM.PM.IsPageActive<Panel_OnlineTip_RvialLost>())
            {
                GM.PM.OpenPage<Panel_OnlineTip_RvialLost>(0);
            }
        }

        private void OnRivalOutRoomCallback(JsonData data)
        {

            Log.i("对方已经不在房间内了！", Color.red);
            if (!GM.PM.IsPageActive<Panel_OnlineTip_RvialLost>())
            {
                // offlineTime is divided by 1000 with integer division, so 45500 becomes 45.
                GM.PM.OpenPage<Panel_OnlineTip_RvialLost>((int)data["offlineTime"] / 1000);
            }

        }

        private void OnRivalReloginCallback(JsonData data)
        {
            Log.i("对方重新登陆啦！", Color.red);

            if (GM.PM.IsPageActive<Panel_OnlineTip_RvialLost>())
            {
                GM.PM.GetPage<Panel_OnlineTip_RvialLost>().Close();
            }

            GM.PM.OpenPage<Panel_OnlineTip_RivalRestore>();
        }

        private void room_dismiss_push_Callback(JsonData data)
        {
            // Ignored unless a game is running; LeaveRoom(false) stores the replay flag before
            // loading the next scene.
            if (GM.GJ.IsGaming)
            {
                GM.PM.Toast("MOnlineOfflineplayer");
                this.LeaveRoom(false);
            }
        }

        private void room_offline_timeout_push_Callback(JsonData data)
        {
            this.room_dismiss_push_Callback(data);
        }
        #endregion

        #region Sync Online Data

        protected virtual void OnSynOLDataCompleted_Callback(JsonData data)
        {
            Log.i(string.Format("{0}:OnSyncONlineDataCompleted_Callback", this.gameObject.name));

            // A game the synced data reports as over is left at once.
            if (data["gameProcess"].ToString().Equals("over"))
            {
                this.LeaveRoom(false);
                return;
            }
        }

        #endregion

        /// <summary>
        /// Copies the rival's profile, camera and blur settings, the video endpoint, game id, room,
        /// host flag and our order into the entity, and saves it as JSON under
        /// "Online_Game_Backup".
        /// </summary>
        protected virtual void BackupData()
        {
            mOnlineBackupEntity.RivalPlayer = new OnlineBackupEntity.RivalPlayerEntity();
            mOnlineBackupEntity.RivalPlayer.dranetecId = GM.NM.OnlineNet.Rival.dranetecId;
            mOnlineBackupEntity.RivalPlayer.name = GM.NM.OnlineNet.Rival.nickname;
            mOnlineBackupEntity.RivalPlayer.imagePass = GM.NM.OnlineNet.Rival.imagePass;
            mOnlineBackupEntity.RivalPlayer.userNo = GM.NM.OnlineNet.Rival.userNo;
            mOnlineBackupEntity.RivalPlayer.countryCode = GM.NM.OnlineNet.Rival.countryCode;
            mOnlineBackupEntity.RivalPlayer.rating = GM.NM.OnlineNet.Rival.rating.ToString();
            mOnlineBackupEntity.RivalPlayer.rank = GM.NM.OnlineNet.Rival.rank;

            mOnlineBackupEntity.RivalPlayer.openCamera = GM.NM.OnlineNet.Rival.IsCameraOpened;
            mOnlineBackupEntity.RivalPlayer.isFrontCamera = GM.NM.OnlineNet.Rival.IsFrontCamera;
            mOnlineBackupEntity.RivalPlayer.autoHandicap = GM.NM.OnlineNet.Rival.IsAutoHandicap;

            mOnlineBackupEntity.RivalPlayer.isAutoHandicapInGame = GM.NM.OnlineNet.Rival.IsAutoHandicapInGame;
            mOnlineBackupEntity.RivalPlayer.platform = GM.NM.OnlineNet.Rival.Platform;
            mOnlineBackupEntity.RivalPlayer.blurOpened = GM.NM.OnlineNet.Rival.IsBlurOpened;
            mOnlineBackupEntity.RivalPlayer.allBlur = GM.NM.OnlineNet.Rival.IsAllBlur;

            mOnlineBackupEntity.VideoData = new OnlineBackupEntity.VideoDataEntity();
            mOnlineBackupEntity.VideoData.ip = GM.NM.OnlineVideoNet.VIDEO_IP;
            mOnlineBackupEntity.VideoData.port = GM.NM.OnlineVideoNet.VIDEO_PORT;

            mOnlineBackupEntity.gameCode = GM.DBM.CurrentGameId;
            mOnlineBackupEntity.room = GM.NM.OnlineNet.Room;
            mOnlineBackupEntity.hostBySelf = GM.NM.OnlineNet.HostBySelf;

            // myOrder is our player index, looked up by our own dranetecId.
            mOnlineBackupEntity.myOrder = GM.GJ.GetPlayerIndex(GM.DBM.DranetecId);

            PlayerPrefs.SetString("Online_Game_Backup", JsonMapper.ToJson(mOnlineBackupEntity));
        }

        public void LeaveRoom(bool exitGame = false)
        {
            GM.NM.OnlineNet.DismissRoom();
            PrefsUtil.ShowOnlineSplash = false;

            // exitGame true skips the replay flag; otherwise it is 4 for online practice, 1 for
            // Online01 and 2 for the other online game.
            if (!exitGame)
            {
                if (GM.GJ.IsOnlinePractice)
                {
                    //设置一个标志位，标志玩完在线练习，退出游戏再玩一局在线练习赛
                    PlayerPrefs.SetInt("ReplayOnlineGameIndex", 4);
                }
                else
                {
                    //设置一个标志位，标志玩完正式在线赛，退出游戏再玩一局正式在线赛
                    PlayerPrefs.SetInt("ReplayOnlineGameIndex", GM.GJ.IsOnline01 ? 1 : 2);
                }
            }

            // Loads the online scene when OnlineNet reports IsLiving, otherwise the UI scene.
            if (GM.NM.OnlineNet.IsLiving)
            {
                GM.PM.LoadScene(Conster.SceneName.Online, false);
            }
            else
            {
                GM.PM.LoadScene(Conster.SceneName.UI, false);
            }

        }


        protected override void OnGameStart()
        {
            base.OnGameStart();
            // Resets the real-time stats and starts the rating chain with player 1; see
            // OnGetUserRateCallback.
            GUIController._RealTimeStats.InitValue();

            if (GM.GJ.IsOnline01)
            {
                GM.NM.PlayerNet.GetPlayerRating(GM.GJ.GetPlayer(1).PlayerEntiy.dranetecId, 101);
            }
            else
            {
                GM.NM.PlayerNet.GetPlayerRating(GM.GJ.GetPlayer(1).PlayerEntiy.dranetecId, 102);
            }
        }

        protected virtual void OnPlayerChange()
        {
            // Runs on every player change. When the turn passes to the rival, a lost rival takes
            // precedence over a Bluetooth break, and neither tip opens twice.
            if (!GM.GJ.IsMyTurn)
            {
                if (!GM.NM.OnlineNet.IsRivalLiving && !GM.PM.IsPageActive<Panel_OnlineTip_RvialLost>())
                {
                    GM.PM.OpenPage<Panel_OnlineTip_RvialLost>(0);
                }
                else if (this.mRivalBleBreakup && !GM.PM.IsPageActive<Panel_OnlineTip_RivalBleBreak>())
                {
                    GM.PM.OpenPage<Panel_OnlineTip_RivalBleBreak>();
                }
            }
        }

        /// <summary>
        /// Hook for subclasses; this version only ignores the "BTN@" key.
        /// </summary>
        protected virtual void OnBoardHitByOnline(int round, int gThrow, string key)
        {
            if (key.Equals("BTN@"))
            {
                return;
            }
        }

        protected override void OnBoardHit(int round, int gThrow, string key)
        {
            base.OnBoardHit(round, gThrow, key);

            // Hits are passed to the online hook and the GUI only in an online game or a fake
            // test.
            if (GM.GJ.OnlineGame || _FakeTest)
            {
                OnBoardHitByOnline(round, gThrow, key);
                GUIController.OnBoardHitByOnline(round, gThrow, key);
            }
        }
    }
}
