/*
 * Runs the entry screen for online play. When PrefsUtil.ShowOnlineSplash is set, a splash video
 * plays first. After that, either the certificate is checked with the server or, if a connection
 * already exists, the server is asked which game is in progress. The certificate reply decides
 * whether to connect to a server node, open the apply or purchase pages, report maintenance, or
 * demand an app update. The "login.back" reply stores profile, activity and handicap data, then
 * asks for the current game again. The "select.game.back" reply either opens game selection or
 * offers to resume or dismiss an unfinished room from a backup kept in PlayerPrefs. Handlers
 * registered with Reg_Callback have names that match their keys, with dots replaced by underscores
 * and "_Callback" appended.
 */
using System;
using System.IO;
using System.Linq;

using LitJson;

using TeldaDor;
using static TeldaDor.GameJudge;

using UnityEngine;

namespace DRAVOVIA.Online.Ready {
    public class Panel_Online : AirPanel {

        /// <summary>
        /// Real time of the splash start or the last certificate check, used to ignore splash taps
        /// that come within one second of it.
        /// </summary>
        private float mLastSendTime;
        private GameObject mSplashVideo;

        public GameObject _Pre_SplashVideo;
        
        public GameObject _OnlineBg;

        void Awake()
        {
            // With the splash shown, the certificate check runs after 10 seconds unless a tap on
            // the video triggers it sooner.
            if (PrefsUtil.ShowOnlineSplash)
            {
                this.mLastSendTime = Time.realtimeSinceStartup;
                this.mSplashVideo = NGUITools.AddChild(base.gameObject, this._Pre_SplashVideo);
                this.mSplashVideo.GetComponent<UIEventTrigger>().onPress.Add(new EventDelegate(new EventDelegate.Callback(this.OnSplashMovieClick)));
                GM.LEDController.LoginOnline();
                base.Invoke("CheckCertificate", 10f);
                return;
            }
            CheckCertificate();
        }

        /// <summary>
        /// Removes the offline and relogin handlers that OnCheckCertificate_Callback registers.
        /// </summary>
        void OnDisable()
        {
            GM.NM.OnlineNet.UnReg_SelfOffLine(OnSelfOffLineCallback);
            GM.NM.OnlineNet.UnReg_ReLogin(OnReloginCallback);
        }
        
        public void OnSplashMovieClick(){
                // For example, if the splash starts at t = 5.0, a tap at 5.6 is ignored, while a
                // tap at 6.2 runs the check at once.
                if (Mathf.Abs(Time.realtimeSinceStartup - this.mLastSendTime) > 1f)
                {
                    // The pending delayed call is cancelled so the check does not run a second
                    // time when the 10 seconds pass.
                    if (base.IsInvoking("CheckCertificate"))
                    {
                        base.CancelInvoke("CheckCertificate");
                    }
                    this.CheckCertificate();
                }
        }

        private void CancelUpdate()
        {
            // Used as the outcome of maintenance and of a declined mandatory update; it logs out
            // of the online service with a false argument.
            GM.NM.OnlineNet.LogoutOnline(false);
        }

        public void CheckCertificate()
        {
            // Resetting the time here also makes splash taps within one second after a check do
            // nothing.
            this.mLastSendTime = Time.realtimeSinceStartup;
            if (this.mSplashVideo != null)
            {
                UnityEngine.Object.Destroy(this.mSplashVideo);
            }
            NGUITools.SetActive(this._OnlineBg, true);
            // When a live connection already exists, the certificate step is skipped. The panel
            // goes straight to the current-game query and refreshes the user's profile figures.
            if (GM.NM.OnlineNet.IsLiving)
            {
                GM.NM.OnlineNet.Reg_Callback("select.game.back", base.gameObject, true);
                GM.NM.OnlineNet.SelectGameBy(OnlineGameCode.ONLINE_GAMECODE_OUT, string.Empty);
                GM.NM.UserNet.GetUserCommont(GM.DBM.DranetecId, GM.DBM.UserNo, OnGetUserCommontCallback);
            }
            else
            {
                GM.NM.OnlineNet.CheckCertificate(OnCheckCertificate_Callback);
            }
        }
        void OnGetUserCommontCallback(JsonData data)
        {
            // rating and rating2 are parsed from their string form, so a non-numeric value throws
            // a FormatException here.
            GM.DBM.CurrentPlayer.rank = data["rank"].ToString();
            GM.DBM.CurrentPlayer.rating = double.Parse(data["rating"].ToString());
            GM.DBM.CurrentPlayer.rating2 = double.Parse(data["rating2"].ToString());
            GM.DBM.CurrentPlayer.goodCount = (int)data["goodCount"];
        }
        void OnCheckCertificate_Callback(JsonData data)
        {
            // Hides the loading indicator before the status is read; the paid branch turns it back
            // on while connecting.
            GM.PM.Loading(false);
            // Enum.Parse throws ArgumentException when verStatus is not a member name of
            // ServerStatus.
            GBServerEntity.ServerStatus status = (GBServerEntity.ServerStatus)Enum.Parse(typeof(GBServerEntity.ServerStatus), data["verStatus"].ToString());
            switch (status)
            {
                // normal and upgrade both continue into login; only upgrade_must blocks it.
                case GBServerEntity.ServerStatus.normal:
                case GBServerEntity.ServerStatus.upgrade:
                    {
                        // Both continuing statuses need an authCode, and an exception is thrown
                        // here without one.
                        if (!data.Keys.Contains("authCode"))
                        {
                            throw new Exception("no contain authCode");
                        }
                        string authCode = data["authCode"].ToString();
                        GBServerEntity.OnlineUserStatus user_status = (GBServerEntity.OnlineUserStatus)Enum.Parse(typeof(GBServerEntity.OnlineUserStatus), data["playerStatus"].ToString());
                        switch (user_status)
                        {
                            // Only paid players reach server selection.
                            case GBServerEntity.OnlineUserStatus.pay:
                                {
                                    GBServerEntity[] servers = JsonMapper.ToObject<GBServerEntity[]>(data["servers"].ToJson());
                                    bool hasNode = false;
                                    // The same tokenid and authCode are copied onto every server
                                    // entry, so whichever entry is connected carries the
                                    // credentials.
                                    int tokenId = (int)data["tokenid"];
                                    foreach (GBServerEntity server in servers)
                                    {
                                        server.tokenId = tokenId;
                                        server.authCode = authCode;
                                    }
                                    GM.PM.Loading(true);
                                    // Server choice order: a non-empty currentNode is matched
                                    // against each entry's tag. Otherwise a stored server IP is
                                    // matched against each entry's ip. When a currentNode is given
                                    // but matches no tag, the stored IP is not tried.
                                    if (!data["currentNode"].ToString().Equals(string.Empty))
                                    {
                                        string currentNode = data["currentNode"].ToString();
                                        Log.i("current node found with " + currentNode);
                                        for (int i = 0; i < servers.Length; i++)
                                        {
                                            if (currentNode.Equals(servers[i].tag))
                                            {
                                                hasNode = true;
                                                GM.NM.OnlineNet.Reg_Callback("login.back", base.gameObject, true);
                                                GM.NM.OnlineNet.InitOnlineScocket(servers[i]);
                                                break;
                                            }
                                        }
                                    }
                                    else if (!PrefsUtil.OnlineGameServerIp.Equals(string.Empty))
                                    {
                                        foreach (GBServerEntity entity in servers)
                                        {
                                            if (PrefsUtil.OnlineGameServerIp.Equals(entity.ip))
                                            {
                                                hasNode = true;
                                                GM.NM.OnlineNet.Reg_Callback("login.back", base.gameObject, true);
                                                GM.NM.OnlineNet.InitOnlineScocket(entity);
                                                break;
                                            }
                                        }
                                    }
                                    // With no match, the chooser page gets the full server list
                                    // and "login.back" is registered to wait for the login to the
                                    // chosen server.
                                    if (!hasNode)
                                    {
                                        GM.PM.OpenPage<Panel_Online_ServerChooser>(servers);
                                        GM.NM.OnlineNet.Reg_Callback("login.back", base.gameObject, true);
                                    }
                                    break;
                                }
                            // Unpaid players are sent to the apply page and expired ones to the
                            // purchase page; other player statuses take no page action.
                            case GBServerEntity.OnlineUserStatus.unpaid:
                                GM.PM.GetPage<Panel_Online_Apply>().Open();
                                break;
                            case GBServerEntity.OnlineUserStatus.expire:
                                GM.PM.GoPage<Panel_Online_Purchase>(null);
                                break;
                        }
                        // These handlers are registered for every player status in the normal and
                        // upgrade branches, including unpaid and expire.
                        GM.NM.OnlineNet.Reg_SelfOffLine(OnSelfOffLineCallback, true);
                        GM.NM.OnlineNet.Reg_ReLogin(OnReloginCallback, true);
                        break;
                    }
                case GBServerEntity.ServerStatus.maintain:
                    GM.PM.Toast("Servermaintenance");
                    this.CancelUpdate();
                    break;
                case GBServerEntity.ServerStatus.upgrade_must:
                    // The dialog takes three text keys and two actions; one action opens the app
                    // store and the other logs out through CancelUpdate.
                    GM.PM.ShowTipDialog("MVersionUpdateTitle", "MVersionUpdate", "MVersionUpdateCancel", MoMoUtils.OpenAppStore, new Action(this.CancelUpdate));
                    break;
            }
        }

        void OnReloginCallback(JsonData data)
        {
        }

        void OnSelfOffLineCallback(JsonData data)
        {
        }

        /// <summary>
        /// Reads the backup JSON from "OnlineGameRecored.txt" under the path GM.DBM.FormerPath
        /// returns, and returns null when the file does not exist.
        /// </summary>
        private OnlineBackupEntity ReadDataFromNative()
        {
            string path = GM.DBM.FormerPath("OnlineGameRecored.txt");
            if (File.Exists(path))
            {
                FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
                StreamReader sr = new StreamReader(fileStream);
                return JsonMapper.ToObject<OnlineBackupEntity>(sr.ReadToEnd());
            }
            return null;
        }

        private void login_back_Callback(JsonData data)
        {
            JsonData data2 = data["data"];
            JsonData jsonData = data2["activityData"];
            // The activity flag is parsed from its string form. A value of 1 enables the activity
            // and stores its total score and settings text. Any other value only clears the flag,
            // and the stored score and settings keep their earlier values.
            int num = int.Parse(jsonData["activity"].ToString());
            if (num == 1)
            {
                GM.NM.OnlineNet.IsOnlineActivity = true;
                GM.NM.OnlineNet.OnlineAcitivitySumScore = (int)jsonData["activityScore"];
                GM.NM.OnlineNet.OnlineAcitivityScores = jsonData["activitySetting"].ToString();
            }
            else
            {
                GM.NM.OnlineNet.IsOnlineActivity = false;
            }
            // The camera flag is read from the "openCanera" key; only the value 1 counts as open.
            GM.NM.OnlineNet.IsCameraOpened = (((int)data2["openCanera"] == 1) ? true : false);
            GM.DBM.CurrentPlayer.comment = data2["commont"].ToString();
            GM.DBM.CurrentPlayer.rank = data2["rank"].ToString();
            GM.DBM.CurrentPlayer.rating = double.Parse(data2["rating"].ToString());
            GM.DBM.CurrentPlayer.rating2 = double.Parse(data2["rating2"].ToString());
            GM.DBM.CurrentPlayer.goodCount = (int)data2["goodCount"];
            GM.DBM.CurrentPlayer.totalOlgame = (int)data2["totalOlgame"];
            JsonData jsonData2 = data2["gameSetting"];
            // Both auto-handicap settings are reset to false first, so a game code missing from
            // gameSetting leaves its setting off.
            PrefsUtil.SetAutoHandicapNative(OnlineGameCode.ONLINE_GAMECODE_01, false);
            PrefsUtil.SetAutoHandicapNative(OnlineGameCode.ONLINE_GAMECODE_CR, false);
            // Entries are applied only when gameSetting has at least two items. For example, a
            // reply with just the 101 entry leaves both settings false. Code 101 maps to the 01
            // game and 102 to CR.
            if (jsonData2.Count >= 2)
            {
                for (int i = 0; i < jsonData2.Count; i++)
                {
                    if ((int)jsonData2[i]["gameCode"] == 101)
                    {
                        Log.i("01 handicap" + (int)jsonData2[i]["autoHandicap"]);
                        PrefsUtil.SetAutoHandicapNative(OnlineGameCode.ONLINE_GAMECODE_01, (((int)jsonData2[i]["autoHandicap"] == 1) ? true : false));
                    }
                    else if ((int)jsonData2[i]["gameCode"] == 102)
                    {
                        Log.i("CR.handicap" + (int)jsonData2[i]["autoHandicap"]);
                        PrefsUtil.SetAutoHandicapNative(OnlineGameCode.ONLINE_GAMECODE_CR, (((int)jsonData2[i]["autoHandicap"] == 1) ? true : false));
                    }
                }
            }
            MoMoUtils.RequestPermission((AN_Permission)39);
            MoMoUtils.RequestPermission((AN_Permission)45);
            // Ends in the same current-game query as the live-connection path of CheckCertificate,
            // so both paths arrive at select_game_back_Callback.
            GM.NM.OnlineNet.Reg_Callback("select.game.back", base.gameObject, true);
            GM.NM.OnlineNet.SelectGameBy(OnlineGameCode.ONLINE_GAMECODE_OUT, string.Empty);
        }

        private void select_game_back_Callback(JsonData data)
        {
            GM.PM.Loading(false);
            // A non-zero room number means an unfinished room on the server; DismissRoom and
            // GobackRoom are the two actions of the dialog.
            if ((int)data["roomno"] != 0)
            {
                GM.PM.ShowTipDialog("OnlineRestartCheck", "MCancel", "OK", DismissRoom, GobackRoom);
                return;
            }
            // No room to resume, so the resume flag is cleared before game selection opens.
            PlayerPrefsX.SetBool("Online_Resume", false);
            GM.PM.GoPage<Panel_Online_SelectGame>(null);
        }

        public void GobackRoom()
        {
            // Any exception while restoring is only logged; in that case the room is not dismissed
            // and no page change happens.
            try
            {
                string @string = PlayerPrefs.GetString("Online_Game_Backup", string.Empty);
                if (@string.Equals(string.Empty))
                {
                    GM.PM.Toast("sorry, game data missing!");
                    this.DismissRoom();
                }
                else
                {
                    OnlineBackupEntity onlineBackupEntity = JsonMapper.ToObject<OnlineBackupEntity>(@string);
                    if (onlineBackupEntity != null)
                    {
                        // Backups with game code 103 or higher cannot be resumed, and the room is
                        // dismissed.
                        if(onlineBackupEntity.gameCode>=103){
                            DismissRoom();
                            return;
                        }
                        GM.DBM.CurrentGameId = onlineBackupEntity.gameCode;
                        PlayerPrefsX.SetBool("Online_Resume", true);
                        // The rival is rebuilt from the backup. openCamera and autoHandicap are
                        // stored as 1 or 0, and rating is parsed from text, so a non-numeric
                        // rating throws and ends in the catch.
                        PlayerEntity playerEntity = new PlayerEntity();
                        playerEntity.dranetecId = onlineBackupEntity.RivalPlayer.dranetecId;
                        playerEntity.nickname = onlineBackupEntity.RivalPlayer.name;
                        playerEntity.countryCode = onlineBackupEntity.RivalPlayer.countryCode;
                        playerEntity.imagePass = onlineBackupEntity.RivalPlayer.imagePass;
                        playerEntity.rating = double.Parse(onlineBackupEntity.RivalPlayer.rating);
                        playerEntity.rank = onlineBackupEntity.RivalPlayer.rank;
                        playerEntity.openCamera = (onlineBackupEntity.RivalPlayer.openCamera ? 1 : 0);
                        playerEntity.IsFrontCamera = onlineBackupEntity.RivalPlayer.isFrontCamera;
                        playerEntity.autoHandicap = (onlineBackupEntity.RivalPlayer.autoHandicap ? 1 : 0);
                        playerEntity.IsAutoHandicapInGame = onlineBackupEntity.RivalPlayer.isAutoHandicapInGame;
                        playerEntity.Platform = onlineBackupEntity.RivalPlayer.platform;
                        playerEntity.IsBlurOpened = onlineBackupEntity.RivalPlayer.blurOpened;
                        playerEntity.IsAllBlur = onlineBackupEntity.RivalPlayer.allBlur;
                        GM.NM.OnlineNet.NewPlayRoom(onlineBackupEntity.VideoData.ip, onlineBackupEntity.VideoData.port, onlineBackupEntity.room, onlineBackupEntity.hostBySelf);
                        GM.NM.OnlineNet.Rival = playerEntity;
                        // Players are listed local first, then the rival. A myOrder above 1
                        // reverses the list; with myOrder 2 the rival throws first.
                        GM.GJ.ReadyPlayers(new PlayerEntity[]
                        {
                            GM.DBM.CurrentPlayer,
                            GM.NM.OnlineNet.Rival
                        });
                        if (onlineBackupEntity.myOrder > 1)
                        {
                            GM.GJ.PlayersList.Reverse();
                        }
                        switch (GM.DBM.CurrentGameId)
                        {
                            // For 01 games the saved settings go back into the judge's
                            // configuration before the scene loads. The match-up panel, for
                            // instance, reads ZeroOneScore from there for its title. CR games need
                            // no extra settings.
                            case 101:
                                GM.GJ.AddConfigur("ZeroOneScore", onlineBackupEntity.GameSetting.targetScore, false);
                                GM.GJ.AddConfigur("separate_bull", onlineBackupEntity.GameSetting.separateBull, false);
                                GM.GJ.AddConfigur("double_in", onlineBackupEntity.GameSetting.dIn, false);
                                GM.GJ.AddConfigur("double_out", onlineBackupEntity.GameSetting.dOut, false);
                                GM.GJ.AddConfigur("master_in", onlineBackupEntity.GameSetting.mIn, false);
                                GM.GJ.AddConfigur("master_out", onlineBackupEntity.GameSetting.mOut, false);
                                GM.GJ.OnlineGameIndex = OnlineGameCode.ONLINE_GAMECODE_01;
                                GM.PM.LoadScene(Conster.SceneName.ZeroOneOnline, false);
                                break;
                            case 102:
                                GM.GJ.OnlineGameIndex = OnlineGameCode.ONLINE_GAMECODE_CR;
                                GM.PM.LoadScene(Conster.SceneName.CROnline, false);
                                break;
                            case 103:
                            case 104:
                            case 105:
                            case 106:
                            default:
                                this.DismissRoom();
                                break;
                        }
                    }
                    else
                    {
                        GM.PM.Toast("sorry, game data missing!");
                        this.DismissRoom();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.e(ex.ToString());
            }
        }

        public void DismissRoom()
        {
            // Clears the resume flag, asks the server to dismiss the room, then opens game
            // selection; this is also the fallback whenever a backup cannot be restored.
            PlayerPrefsX.SetBool("Online_Resume", false);
            GM.NM.OnlineNet.DismissRoom();
            GM.PM.GoPage<Panel_Online_SelectGame>(null);
        }
    }
}
