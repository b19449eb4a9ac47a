/*
 * Runs one online match's socket session: MakeSocketCall sends an action with a flat JSON object,
 * and SocketDataCallback only queues incoming messages. UpdateMainThread repeats every 0.05 s
 * after Awake. It drains that queue, parses each payload, updates the connection flags, calls the
 * matching delegate fields and then uses SendMessage on GameObjects registered through
 * Reg_Callback. A disconnect notify starts Reconnect, which makes up to 8 tries; connect.success
 * triggers LoginOline, and login.back sets IsLiving. room.data.back rebuilds throws from the
 * server, by gap fill or full restore, while server lists, signup, purchase, records and voice
 * files go over HTTP.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BestHTTP;
using DRAVOVIA.Online.Game.ZeroOne;
using LitJson;
using TeldaDor;
using Cyrafen.Net;
using UnityEngine;

namespace DRAVOVIA.NET
{
    /// <summary>
    /// Passes itself to BridgeSocket.Me.Init as the IReceiveHandle argument; SocketDataCallback is
    /// the only method here that feeds mActionQueue, and all further handling happens in
    /// UpdateMainThread.
    /// </summary>
    public class OnlineGameNetController : OnlineNetController, IReceiveHandle
    {
        /// <summary>
        /// UI主线程调用的时间间隔
        /// </summary>
        private const float UIThreadInvokeTimeSpan = 0.05f;

        #region HTTP_VARIABLE

        /// <summary>
        /// 报名线上对战的回调
        /// </summary>
        private NetManager.Del_RequestBack OnApplyOnlineCallback = null;

        /// <summary>
        /// 内购的回调
        /// </summary>
        private NetManager.Del_RequestBack OnPurchaseCallback = null;

        #endregion

        #region SOCKET_MSG

        /// <summary>
        /// The delegate fields below are multicast. Each Reg_* method adds to or replaces one, each
        /// UnReg_* removes one occurrence or clears it, and ReleaseDelegate nulls them all.
        /// UpdateMainThread invokes them with the parsed payload.
        /// </summary>
        private NetManager.Del_RequestBack OnSelfReLoginCallback = null;
        private NetManager.Del_RequestBack OnSelfOfflineCallback = null;

        /// <summary>
        /// Rival-state callbacks. They fire from room.net.change.push (status 1 for relogin, 2 for
        /// offline), from room.data.back (rivalStatus 2 for out of room) and from the
        /// bluetooth.change transform command.
        /// </summary>
        private NetManager.Del_RequestBack OnRivalOfflineCallback = null;
        private NetManager.Del_RequestBack OnRivalReloginCallback = null;
        private NetManager.Del_RequestBack OnRivalOutRoomCallback = null;
        private NetManager.Del_RequestBack OnRivalBleChangeCallback = null;

        /// <summary>
        /// Fed by transform.receive commands. Each gets a freshly built JsonData instead of the raw
        /// payload, except the ready callback, which is invoked with null.
        /// </summary>
        private NetManager.Del_RequestBack OnOnlineGameResultInfoCallback = null;
        private NetManager.Del_RequestBack OnVoiceMessageTipCallback = null;
        private NetManager.Del_RequestBack OnVoiceMessageCallback = null;
        private NetManager.Del_RequestBack OnOnlineReadyMessageCallback = null;

        /// <summary>
        /// Held for GetFightRecord, which is an HTTP request rather than a socket message.
        /// </summary>
        private NetManager.Del_RequestBack OnGetFightRecordCallback = null;

        /// <summary>
        /// Fired only at the end of SyncOnlineDataFromServerByGameRestore, with the whole
        /// room.data.back payload. The ordinary gap-fill sync never calls it, and an empty
        /// roundData returns before reaching it.
        /// </summary>
        private NetManager.Del_RequestBack OnSyncOnlineDataCompletedCallback = null;

        #endregion

        #region SOCKET VARIABLE

        /// <summary>
        /// 接收到的动作队列
        /// </summary>
        private Queue<ActionData> mActionQueue = null;

        /// <summary>
        /// Remembered so the parameterless InitOnlineScocket, used by the reconnect loop, can
        /// reopen the last endpoint.
        /// </summary>
        private string mOnlineIp;

        private int mOnlinePort;
        /// <summary>
        /// Sent to BridgeSocket.Me.Init as text; it stays 0, so "0" is sent, until a GBServerEntity
        /// has been passed in.
        /// </summary>
        private int mTokenId = 0;
        /// <summary>
        /// Sent with the login action. Only InitOnlineScocket(GBServerEntity) sets it, and later
        /// reconnects reuse the stored value.
        /// </summary>
        private string mAuthCode;

        /// <summary>
        /// 是否登陆到其他的设备了？
        /// </summary>
        private bool mIsLoginOther = false;

        /// <summary>
        /// 是否正在尝试重连
        /// </summary>
        private bool mIsReconnecting = false;

        /// <summary>
        /// socket是否已经连接
        /// </summary>
        private bool mIsSocketConnected = false;

        /// <summary>
        /// 是否已经离开了游戏
        /// </summary>
        private bool mIsLogouted = false;

        /// <summary>
        /// One queued socket message: the action name and its raw JSON text, kept unparsed until
        /// the main thread handles it.
        /// </summary>
        private class ActionData
        {
            public string action;
            public string msg;

            public ActionData(string action, string data)
            {
                this.action = action;
                this.msg = data;
            }
        }

        /// <summary>
        /// A GameObject waiting for one action. With FireOnce set, it is dropped from the list just
        /// before its first delivery.
        /// </summary>
        private class ListenTarget
        {
            public GameObject Target;
            public bool FireOnce;

            public ListenTarget(GameObject target, bool fireOnce)
            {
                this.Target = target;
                this.FireOnce = fireOnce;
            }
        }


        /// <summary>
        /// Command names carried inside transform.receive messages as the text before the first
        /// ':', matched in UpdateMainThread; for example tranData "Voice:a&amp;3" selects the voice
        /// branch.
        /// </summary>
        public const string ACTION_VIDEO_SWITCH_TYPE = "video.switch";
        public const string ACTION_VOICE = "Voice";
        public const string ACTION_VOICE_TIP = "Voice_Tip";
        public const string ACTION_ONLINE_REMATCHING = "Online_Rematching";
        public const string ACTION_RESULT_MESSAGE = "result.message";

        /// <summary>
        /// ReFightQuest and LeaveRoomQuest send the ..._QUEST names. Any reply can only reach other
        /// code through Reg_Callback listeners keyed by the action name.
        /// </summary>
        private const string ACTION_REFIGHT_QUEST = "refight.quest";
        private const string ACTION_REFIGHT_QUEST_PUSH = "refight.quest_push";
        private const string ACTION_REFIGHT_QUEST_BACK = "refight.quest_back";

        private const string ACTION_LEAVE_QUEST = "leave.quest";
        private const string ACTION_LEAVE_QUEST_PUSH = "leave.quest_push";
        private const string ACTION_LEAVE_QUEST_BACK = "leave.quest_back";
        /// <summary>
        /// Maps an action name to the GameObjects to notify. Every read and write of it is done
        /// inside lock (mListeners).
        /// </summary>
        private Dictionary<string, List<ListenTarget>> mListeners = new Dictionary<string, List<ListenTarget>>();
        /// <summary>
        /// Index handed to GM.DBM.GetAndMakeGoodFile for each voice download. It starts at 100 and
        /// grows by one per call.
        /// </summary>
        private int mVoiceIndex = 100;
        private const string UPLOAD_VOICE = "audio/upload";

        /// <summary>
        /// Holds only the latest voice download. A new DownloadVoice call overwrites it, and a
        /// failed response or an unexpected state sets it to null.
        /// </summary>
        private HTTPRequest mRequest;

        #endregion

        #region HTTP

        /// <summary>
        /// 获取在线服务器
        /// </summary>
        private const string GET_ONLINE_SERVERS = "gateway/servers";

        /// <summary>
        /// 报名线上对战
        /// </summary>
        private const string APPLY = "online/qualified";

        /// <summary>
        /// 购买战果
        /// </summary>
        private const string PURCHASE = "online/pay";

        #endregion

        #region SOCKET

        /// <summary>
        /// 重新对战
        /// </summary>
        private const string ACTION_REREPLY = "rereply";

        /// <summary>
        /// 对战记录
        /// </summary>
        private const string FIGHT_RECORD = "online/getrecord";

        /// <summary>
        /// Sent by MakeGameRecord with the room, video and game-code fields.
        /// </summary>
        private const string ACTION_BATTLE_RECORD = "battle.record";

        #endregion

        #region PROPERTY

        /// <summary>
        /// 当前房间ID
        /// </summary>
        public int Room { get; set; }

        /// <summary>
        /// 房间被创建者自己
        /// </summary>
        public bool HostBySelf { get; set; }

        /// <summary>
        /// 对手信息
        /// </summary>
        public PlayerEntity Rival { get; set; }

        /// <summary>
        /// 对战的赢家
        /// </summary>
        public string Winner { get; set; }


        /// <summary>
        /// 对战的输家
        /// </summary>
        public string Loser { get; set; }

        /// <summary>
        /// 我的连接是否正常
        /// </summary>
        public bool IsLiving { get; set; }

        /// <summary>
        /// 对手的连接是否正常
        /// </summary>
        public bool IsRivalLiving { get; set; }


        /// <summary>
        /// 是否是线上对战活动
        /// </summary>
        public bool IsOnlineActivity { get; set; }

        /// <summary>
        /// 对战活动当前总分数
        /// </summary>
        public int OnlineAcitivitySumScore { get; set; }

        /// <summary>
        /// 对战活动当前分数列表
        /// </summary>
        public string OnlineAcitivityScores { get; set; }


        /// <summary>
        /// Looks up one game's score in OnlineAcitivityScores, a ';'-separated list of "key:score"
        /// pairs. The first pair whose key text contains the code's digits wins, so for
        /// "101:40;102:15" and code 102 the result is 15. Because the match is by substring, code 1
        /// would already match "101". Returns 0 when nothing matches.
        /// </summary>
        public int GetActivityScoreByGameCode(int code)
        {
            string[] tScores = OnlineAcitivityScores.Split(';');
            foreach (string tScore in tScores)
            {
                if (tScore.Split(':')[0].Contains(code.ToString()))
                {
                    // int.Parse throws FormatException on a non-numeric score, and a pair without
                    // a ':' throws IndexOutOfRangeException at [1].
                    return int.Parse(tScore.Split(':')[1]);
                }
            }

            return 0;
        }
        #endregion

        #region FUNCTION

        /// <summary>
        /// release all delegates
        /// </summary>
        public override void ReleaseDelegate()
        {
            // The base class clears its own delegates first. The lines below null all fourteen
            // delegate fields this class adds.
            base.ReleaseDelegate();

            OnApplyOnlineCallback = null;
            OnPurchaseCallback = null;
            OnOnlineGameResultInfoCallback = null;
            OnVoiceMessageTipCallback = null;
            OnOnlineReadyMessageCallback = null;
            OnVoiceMessageCallback = null;
            OnRivalOfflineCallback = null;
            OnRivalBleChangeCallback = null;
            OnGetFightRecordCallback = null;
            OnSelfReLoginCallback = null;
            OnSelfOfflineCallback = null;
            OnRivalReloginCallback = null;
            OnRivalOutRoomCallback = null;
            OnSyncOnlineDataCompletedCallback = null;
        }

        private void Awake()
        {
            // The queue must exist before the first UpdateMainThread tick or SocketDataCallback
            // call. InvokeRepeating waits 1 s before the first tick, then repeats every 0.05 s,
            // which is up to 20 drains per second.
            mActionQueue = new Queue<ActionData>();
            InvokeRepeating("UpdateMainThread", 1, UIThreadInvokeTimeSpan);
        }

        /// <summary>
        /// Disabling the component requests a logout through LogoutOnline with reload false.
        /// </summary>
        private void OnDisable()
        {
            LogoutOnline();
        }

        /// <summary>
        /// Reopens the last ip and port with the stored token and auth code; IeReconnect uses this
        /// overload.
        /// </summary>
        public void InitOnlineScocket()
        {
            InitOnlineScocket(mOnlineIp, mOnlinePort);
        }

        public void InitOnlineScocket(GBServerEntity server)
        {
            // Token and auth code must be stored before the private overload runs, because it
            // reads mTokenId and LoginOline later reads mAuthCode.
            mTokenId = server.tokenId;
            mAuthCode = server.authCode;

            InitOnlineScocket(server.ip, server.port);
        }

        private void InitOnlineScocket(string ip, int port)
        {
            Log.i("init socket", Color.red);

            // Clearing the logout flag lets notify messages be handled again after an earlier
            // LogoutOnline.
            mIsLogouted = false;
            mOnlineIp = ip;
            mOnlinePort = port;
            // mTokenId goes as text and this instance as the receive handler. During a reconnect,
            // Dispose runs before this call is repeated.
            BridgeSocket.Me.Init(ip, port, mTokenId.ToString(), this);
        }

        /// <summary>
        /// 立即进行重连
        /// 尝试重连8次，间隔为5s
        /// </summary>
        private void Reconnect()
        {
            // Guards against stacked coroutines, so several disconnect notifies in a row start
            // only one retry loop.
            if (mIsReconnecting)
            {
                Log.i("已经在尝试重新建立连接");
                return;
            }

            mIsReconnecting = true;
            StartCoroutine(IeReconnect());
        }

        /// <summary>
        /// 进行重连
        /// </summary>
        /// <returns></returns>
        private IEnumerator IeReconnect()
        {
            // Counts tries. The loop stops when 8 tries have run, or when connect.success or
            // login.back clears mIsReconnecting. Example: if connect.success arrives after the
            // third try, reCount stays 3 and no logout follows.
            int reCount = 0;
            while (mIsReconnecting && reCount < 8)
            {
                if (mIsReconnecting)
                {
                    reCount++;
                    Log.i("尝试重新连接第 " + reCount + " 次");
                    // A try is counted even when it does nothing because the socket is already
                    // marked connected or GM.NM.IsNetReachable returns false.
                    if (!mIsSocketConnected && GM.NM.IsNetReachable())
                    {
                        Log.i("开始重新建立连接...");
                        // Dispose also clears IsLiving. The 0.5 s pause separates tearing down the
                        // old socket from opening the new one.
                        Dispose();
                        yield return new WaitForSeconds(0.5f);
                        InitOnlineScocket();
                    }
                }

                // Spacing between tries: 8 tries take about 40 s, plus the 0.5 s pauses of the
                // tries that reconnect.
                yield return new WaitForSeconds(5);
            }

            // Gives up only after all 8 tries, and only if no login.back has set IsLiving; the
            // full logout then runs.
            if (reCount == 8 && !IsLiving)
            {
                Log.e("尝试重新连接失败");
                LogoutOnline();
            }
        }

        /// <summary>
        /// 释放到socket,释放的时候不会给我发下线的消息过来，自己注销的话最好LogOut
        /// 下
        /// </summary>
        public void Dispose()
        {
            // Marks the session dead locally without sending logout. Use LogoutOnline to also tell
            // the server.
            IsLiving = mIsSocketConnected = false;
            BridgeSocket.Me.Dispose();
        }

        /// <summary>
        /// 主线程需要的事件
        /// </summary>
        private void UpdateMainThread()
        {
            // Drains everything queued since the last tick. The lock is held only for the dequeue,
            // so handlers, delegates and SendMessage run without holding mActionQueue and never
            // block SocketDataCallback.
            while (true)
            {
                ActionData data;
                lock (mActionQueue)
                {
                    if (mActionQueue.Count == 0)
                    {
                        break;
                    }

                    data = mActionQueue.Dequeue();
                }
                string action = data.action;
                // On a parse failure the error is logged and jsonData stays a new, empty JsonData;
                // handling continues with it.
                LitJson.JsonData jsonData = new LitJson.JsonData();
                try
                {
                    jsonData = JsonMapper.ToObject(data.msg);
                }
                catch (Exception e)
                {
                    Log.e("解析数据出错啦: " + e);
                }

                // heart.back logs only its level and stores that level on the current player;
                // every other action has its raw text logged.
                if(action.Equals("heart.back"))
                {
                    Log.i(string.Format("net level: {0}", (int)jsonData["level"]));
                    GM.DBM.CurrentPlayer.netLevel = (int)jsonData["level"];
                }
                else
                {
                    Log.i("< '" + action + "' > back data: " + data.msg);
                }

                // Socket open. Clearing mIsReconnecting stops the retry loop, and the login action
                // is sent right away.
                if ("connect.success".Equals(action))
                {
                    mIsSocketConnected = true;
                    mIsReconnecting = false;
                    LoginOline();
                }
                else if ("notify".Equals(action) && !mIsLogouted)
                {
                    // Notify messages are ignored once LogoutOnline has set mIsLogouted; the code
                    // field names the reason.
                    string code = (string) jsonData["code"];

                    // other_login sets mIsLoginOther, and nothing in this class sets it back.
                    // Later disconnect notifies on this instance therefore skip Reconnect.
                    if (code.Equals("other_login"))
                    {
                        mIsReconnecting = false;
                        mIsLoginOther = true;
                        GM.PM.Toast("MOnlineOfflineyou");
                        LogoutOnline();
                    }
                    else if (code.Equals("timeout") || code.Equals("distconnection") || code.Equals("connect.fail"))
                    {
                        // timeout, distconnection and connect.fail all mark the socket and session
                        // down and call the self-offline callback. A retry follows unless another
                        // login has taken over.
                        mIsSocketConnected = false;
                        if (OnSelfOfflineCallback != null)
                        {
                            OnSelfOfflineCallback.Invoke(jsonData);
                        }

                        IsLiving = false;
                        if (!mIsLoginOther)
                        {
                            Reconnect();
                        }
                        else
                        {
                            Log.i("已經異地登陸，不予理會");
                        }
                    }
                }
                else if ("login.back".Equals(action))
                {
                    // The server accepted the login. The session is live again, and any retry loop
                    // ends at its next check of mIsReconnecting.
                    IsLiving = true;
                    mIsReconnecting = false;
                    if (OnSelfReLoginCallback != null)
                    {
                        OnSelfReLoginCallback.Invoke(jsonData);
                    }
                }
                else if ("room.dismiss.push".Equals(action) || "room.offline.timeout.push".Equals(action))
                {
                    // A dismissed room or a rival offline for too long only clears IsRivalLiving.
                    // No delegate fires, but Reg_Callback listeners still receive the action
                    // below.
                    IsRivalLiving = false;
                }
                else if ("room.net.change.push".Equals(action))
                {
                    // Rival network changes are ignored outside a game. Status 1 means back
                    // online, 2 means offline, and any other value changes nothing.
                    if (GM.GJ.IsGaming)
                    {
                        switch ((int) jsonData["status"])
                        {
                            case 1:
                                IsRivalLiving = true;
                                if (OnRivalReloginCallback != null)
                                {
                                    OnRivalReloginCallback.Invoke(jsonData);
                                }

                                break;
                            case 2:
                                IsRivalLiving = false;
                                if (OnRivalOfflineCallback != null)
                                {
                                    OnRivalOfflineCallback.Invoke(jsonData);
                                }

                                break;
                        }
                    }
                }
                else if ("room.data.back".Equals(action))
                {
                    // A finished match is only logged; the sync below still runs.
                    if (jsonData["gameProcess"].ToString().Equals("over"))
                    {
                        Log.i("比赛已经结束了");
                    }

                    // Set first from rivalStatus; the switch below sets it again and handles
                    // status 2.
                    IsRivalLiving = ((int) jsonData["rivalStatus"] == 1);

                    // The Online_Resume pref selects a full restore of every throw. It is cleared
                    // after use, so the next room.data.back does only the gap-fill sync. The rival
                    // receives online_restored with our id, and its transform.receive branch then
                    // resets the video link.
                    if (PlayerPrefsX.GetBool("Online_Resume", false))
                    {
                        SendMessageToRival("online_restored", GM.DBM.DranetecId);
                        SyncOnlineDataFromServerByGameRestore(jsonData);
                        PlayerPrefsX.SetBool("Online_Resume", false);
                    }
                    else
                    {
                        SyncOnlineDataFromServer(jsonData);
                    }

                    switch ((int) jsonData["rivalStatus"])
                    {
                        case 1:
                            IsRivalLiving = true;
                            break;
                        case 2:
                            Log.i("我上来了但是对方走了！");
                            IsRivalLiving = false;
                            if (OnRivalOutRoomCallback != null)
                            {
                                OnRivalOutRoomCallback.Invoke(jsonData);
                            }

                            break;
                    }
                }
                else if ("search.reply.push".Equals(action))
                {
                    // Reply to our invite. Only type 1 is parsed, and msg holds six ';'-separated
                    // fields in the order order;camera;camera_size;blur;platform;handicap.
                    // Example: "0;1;x;2;3;0" sets IsFrontCamera, IsBlurOpened and IsAllBlur and
                    // sets Platform to "3"; handicap 0 falls back to the stored auto-handicap pref
                    // for GM.GJ.OnlineGameIndex.
                    IsRivalLiving = true;
                    var data2 = new JsonData();
                    if ((int) jsonData["data"]["type"] == 1)
                    {
                        string[] strings = jsonData["data"]["msg"].ToString().Split(';');
                        data2["order"] = int.Parse(strings[0]);
                        data2["camera"] = (int.Parse(strings[1]) == 1);
                        Rival.IsFrontCamera = int.Parse(strings[1]) == 1;
                        data2["camera_size"] = (strings[2]);
                        int blur = 0;

                        // Blur 1 sets only IsBlurOpened, and 2 also sets IsAllBlur; 0 leaves both
                        // flags as they were rather than clearing them.
                        data2["blur"] = (blur = int.Parse(strings[3]));
                        if(blur != 0)
                        {
                            Rival.IsBlurOpened = true;
                            if(blur == 2)
                            {
                                Rival.IsAllBlur = true;
                            }
                        }

                        Rival.Platform = strings[4];
                        data2["platform"] = int.Parse(strings[4]);

                        int handicap = 0;
                        data2["handicap"] = (handicap = int.Parse(strings[5]));
                        // Either side's setting turns auto handicap on for both players in this
                        // game; otherwise both are turned off.
                        if(handicap == 1 || PrefsUtil.IsAutoHandicapNative(GM.GJ.OnlineGameIndex))
                        {
                            GM.DBM.CurrentPlayer.IsAutoHandicapInGame = Rival.IsAutoHandicapInGame = true;
                        }
                        else
                        {
                            GM.DBM.CurrentPlayer.IsAutoHandicapInGame = Rival.IsAutoHandicapInGame = false;
                        }
                    }
                }
                else if (action.Equals("room.reply.push"))
                {
                    // Same six-field msg as search.reply.push, but type and msg sit at the top
                    // level of the payload, not under data.
                    IsRivalLiving = true;

                    if ((int) jsonData["type"] == 1)
                    {
                        string[] strings = jsonData["msg"].ToString().Split(';');
                        var data2 = new JsonData();
                        data2["order"] = int.Parse(strings[0]);
                        data2["camera"] = (int.Parse(strings[1]) == 1);
                        Rival.IsFrontCamera = int.Parse(strings[1]) == 1;
                        data2["camera_size"] = (strings[2]);
                        int blur = 0;
                        data2["blur"] = (blur = int.Parse(strings[3]));
                        if(blur != 0)
                        {
                            Rival.IsBlurOpened = true;
                            if(blur == 2)
                            {
                                Rival.IsAllBlur = true;
                            }
                        }

                        Rival.Platform = strings[4];
                        data2["platform"] = int.Parse(strings[4]);
                        int handicap = 0;
                        data2["handicap"] = (handicap = int.Parse(strings[5]));
                        // Unlike search.reply.push, the fallback is the current player's existing
                        // in-game flag, not the stored pref. Once that flag is true, it stays true
                        // through any number of these replies.
                        if(handicap == 1 || GM.DBM.CurrentPlayer.IsAutoHandicapInGame)
                        {
                            GM.DBM.CurrentPlayer.IsAutoHandicapInGame = Rival.IsAutoHandicapInGame = true;
                        }
                        else
                        {
                            GM.DBM.CurrentPlayer.IsAutoHandicapInGame = Rival.IsAutoHandicapInGame = false;
                        }
                    }
                }
                else if ("game.data.push".Equals(action))
                {
                    // Throws relayed by the server. Only ret 1 is processed; other values are only
                    // logged.
                    int ret = (int) jsonData["ret"];
                    if (ret != 1)
                    {
                        Log.w("需要处理如果不是1怎么办");
                    }
                    else
                    {
                        string dranetecId = jsonData["dranetecId"].ToString();
                        // Only the rival's throws are replayed; messages carrying our own
                        // dranetecId are skipped.
                        if (Rival.dranetecId.Equals(dranetecId))
                        {
                            string key = jsonData["key"].ToString();
                            int round = (int) jsonData["round"];
                            int throwCount = (int) jsonData["throwCount"];

                            // Round or throw mismatches are only logged, and the key is applied
                            // anyway. The expected throwCount is one past GM.GJ.CurrentThrow, so
                            // CurrentThrow 1 expects 2.
                            if (round != GM.GJ.CurrentRound)
                            {
                                Log.w("对方回合似乎和我方不一致请处理！");
                            }

                            if (throwCount != GM.GJ.CurrentThrow + 1)
                            {
                                Log.w("对方投镖数似乎和我方不一致请处理！");
                            }

                            GM.GJ.OnOnlineJaldanixEvent(key);
                        }
                    }
                }
                else if ("game.data.back".Equals(action))
                {
                }
                else if ("transform.receive".Equals(action))
                {
                    // tranData is "command:content", as SendMessageToRival builds it. Only the
                    // text between the first and second ':' becomes content, and a message with no
                    // ':' throws at [1].
                    string msg = jsonData["tranData"].ToString();

                    string cmd = msg.Split(':')[0];
                    string content = msg.Split(':')[1];
                    if (cmd.Equals(ACTION_VIDEO_SWITCH_TYPE))
                    {
                        // The video switch ignores content and calls ConnectToP2P(false).
                        GM.NM.OnlineVideoNet.ConnectToP2P(false);
                    }
                    else if (cmd.Equals(ACTION_RESULT_MESSAGE))
                    {
                        // Result and voice-tip commands carry an integer in content, passed on as
                        // data2["type"]; a non-numeric content throws in int.Parse.
                        var data2 = new JsonData();
                        data2["type"] = int.Parse(content);
                        if (OnOnlineGameResultInfoCallback != null)
                        {
                            OnOnlineGameResultInfoCallback.Invoke(data2);
                        }
                    }
                    else if (cmd.Equals(ACTION_VOICE))
                    {
                        var data2 = new JsonData();
                        // Voice content is "url&count". For example, "a&3" gives url "a" and count
                        // "3", which is kept as a string.
                        data2["url"] = content.Split('&')[0];
                        data2["count"] = content.Split('&')[1];
                        if (OnVoiceMessageCallback != null)
                        {
                            OnVoiceMessageCallback.Invoke(data2);
                        }
                    }
                    else if (cmd.Equals(ACTION_VOICE_TIP))
                    {
                        var data2 = new JsonData();
                        data2["type"] = int.Parse(content);
                        if (OnVoiceMessageTipCallback != null)
                        {
                            OnVoiceMessageTipCallback.Invoke(data2);
                        }
                    }
                    else if (cmd.Equals("Online_Ready"))
                    {
                        if (OnOnlineReadyMessageCallback != null)
                        {
                            OnOnlineReadyMessageCallback.Invoke(null);
                        }
                    }
                    else if (cmd.Equals("bluetooth.change"))
                    {
                        var data2 = new JsonData();
                        // content must be text that bool.Parse accepts, such as "True" or "false".
                        data2["state"] = bool.Parse(content);
                        if (OnRivalBleChangeCallback != null)
                            OnRivalBleChangeCallback.Invoke(data2);
                    }
                    else if (cmd.Equals("online_restored"))
                    {
                        JsonData data2 = new JsonData();
                        // The rival's restore path sends its own id; when that matches Rival, the
                        // video link is torn down and rebuilt.
                        if (content.Equals(Rival.dranetecId))
                        {
                            Log.i("他要我重新连接视频");
                            GM.NM.OnlineVideoNet.Dispose();
                            GM.NM.OnlineVideoNet.Init();
                        }
                    }
                }

                // Listener delivery runs for every action, including those handled above, after
                // that built-in handling.
                lock (mListeners)
                {
                    if (mListeners.ContainsKey(data.action))
                    {
                        // Walks backward so RemoveAt does not skip the next entry.
                        for (int i = mListeners[data.action].Count - 1; i >= 0; i--)
                        {
                            // Null entries are pruned here, as are targets that compare equal to
                            // null, which includes destroyed GameObjects under Unity's ==
                            // operator.
                            if (mListeners[data.action][i] == null ||
                                mListeners[data.action][i].Target == null)
                            {
                                mListeners[data.action].RemoveAt(i);
                                continue;
                            }

                            GameObject tTarget = mListeners[data.action][i].Target;
                            // The method name comes from the action, so room.data.back calls
                            // room_data_back_Callback on the target with the parsed JsonData.
                            // Because of DontRequireReceiver, targets without that method are
                            // skipped silently.
                            string tFuncName = action.Replace(".", "_") + "_Callback";
                            bool tOnce = mListeners[data.action][i].FireOnce;
                            // One-shot targets are removed before the call. A handler that
                            // registers itself again during the call is therefore added back as a
                            // new entry.
                            if (tOnce)
                            {
                                Log.i("删除回调" + tTarget.name + " & " + tFuncName + " 因为只打一炮！");
                                mListeners[data.action].RemoveAt(i);
                            }
                                
                            Log.i("发送回调给：" + tTarget.name + " 动作：" + tFuncName + " 参数：" +
                                  jsonData.ToJson());
                            tTarget.SendMessage(tFuncName, jsonData, SendMessageOptions.DontRequireReceiver);
                        }
                    }

                    // Pulse wakes one thread waiting on mListeners, if any, and is issued once per
                    // message.
                    System.Threading.Monitor.Pulse(mListeners);
                }
            }
        }

        /// <summary>
        /// Adds target for action; if target is already listed, only its FireOnce flag is updated.
        /// Through this method, each target appears at most once per action.
        /// </summary>
        public void Reg_Callback(string action, GameObject target, bool fireOnce = false)
        {
            lock (mListeners)
            {
                if (mListeners.ContainsKey(action))
                {
                    bool isRegister = false;
                    for (int i = mListeners[action].Count - 1; i >= 0; i--)
                    {
                        if (mListeners[action][i].Target == target)
                        {
                            isRegister = true;
                            mListeners[action][i].FireOnce = fireOnce;
                            break;
                        }
                    }

                    if (!isRegister)
                    {
                        ListenTarget listenTarget = new ListenTarget(target, fireOnce);
                        mListeners[action].Add(listenTarget);
                    }
                }
                else
                {
                    List<ListenTarget> targets = new List<ListenTarget>();
                    ListenTarget listenTarget = new ListenTarget(target, fireOnce);
                    targets.Add(listenTarget);
                    mListeners.Add(action, targets);
                }

                Log.i("注册监听：" + target.name + " 动作：" + action);
                System.Threading.Monitor.Pulse(mListeners);
            }
        }

        /// <summary>
        /// Removes the first match found scanning from the end. Registrations of the same target
        /// under other actions stay.
        /// </summary>
        public void UnReg_Callback(string action, GameObject target)
        {
            lock (mListeners)
            {
                if (mListeners.ContainsKey(action))
                {
                    for (int i = mListeners[action].Count - 1; i >= 0; i--)
                    {
                        if (mListeners[action][i].Target == target)
                        {
                            mListeners[action].RemoveAt(i);
                            break;
                        }
                    }
                }

                System.Threading.Monitor.Pulse(mListeners);
            }
        }

        /// <summary>
        /// This may be called off the main thread. It only enqueues, and UpdateMainThread does the
        /// work. The queue itself is locked.
        /// </summary>
        public bool SocketDataCallback(string action, string data)
        {
            // Messages are queued in arrival order, and UpdateMainThread dequeues them in that
            // order. Always returns true.
            ActionData actionData = new ActionData(action, data);
            lock (mActionQueue)
            {
                mActionQueue.Enqueue(actionData);
            }

            return true;
        }

        /// <summary>
        /// 注册自己重新连接上的回调
        /// </summary>
        /// <param name="back"></param>
        public void Reg_ReLogin(NetManager.Del_RequestBack back, bool plus = true)
        {
            // plus true adds back to the existing invocation list; false replaces the whole list
            // with back. Every Reg_* method below follows the same rule.
            if (plus)
                OnSelfReLoginCallback += back;
            else
                OnSelfReLoginCallback = back;
        }

        /// <summary>
        /// 逆注册自己重新连接上的回调
        /// </summary>
        /// <param name="back"></param>
        public void UnReg_ReLogin(NetManager.Del_RequestBack back = null)
        {
            // A non-null back removes one occurrence of it; no argument clears every subscriber.
            // Every UnReg_* method below follows the same rule.
            if (back != null)
            {
                try
                {
                    OnSelfReLoginCallback -= back;
                }
                catch (Exception e)
                {
                }
            }
            else
            {
                OnSelfReLoginCallback = null;
            }
        }

        /// <summary>
        /// 注册我下线了的回调
        /// </summary>
        /// <param name="back"></param>
        public void Reg_SelfOffLine(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnSelfOfflineCallback += back;
            else
                OnSelfOfflineCallback = back;
        }

        /// <summary>
        /// 逆注册自己下线的回调
        /// </summary>
        /// <param name="back"></param>
        public void UnReg_SelfOffLine(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
            {
                try
                {
                    OnSelfOfflineCallback -= back;
                }
                catch (Exception e)
                {
                }
            }
            else
            {
                OnSelfOfflineCallback = null;
            }
        }

        /// <summary>
        /// 同步完数据之后的操作
        /// </summary>
        /// <param name="back"></param>
        /// <param name="plus"></param>
        public void Reg_OnSyncOnlineDataCompletedCallback(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnSyncOnlineDataCompletedCallback += back;
            else
                OnSyncOnlineDataCompletedCallback = back;
        }


        public void UnReg_OnSyncOnlineDataCompletedCallback(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
            {
                try
                {
                    OnSyncOnlineDataCompletedCallback -= back;
                }
                catch (Exception e)
                {
                }
            }
            else
            {
                OnSyncOnlineDataCompletedCallback = null;
            }
        }

        public void Reg_GameResultInfo(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnOnlineGameResultInfoCallback += back;
            else
                OnOnlineGameResultInfoCallback = back;
        }

        public void UnReg_GameResultInfo(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
            {
                try
                {
                    OnOnlineGameResultInfoCallback -= back;
                }
                catch (Exception e)
                {
                }
            }
            else
            {
                OnOnlineGameResultInfoCallback = null;
            }
        }

        public void Reg_VoiceMessageTip(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnVoiceMessageTipCallback += back;
            else
                OnVoiceMessageTipCallback = back;
        }

        public void UnReg_VoiceMessageTip(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
            {
                try
                {
                    OnVoiceMessageTipCallback -= back;
                }
                catch (Exception e)
                {
                }
            }
            else
            {
                OnVoiceMessageTipCallback = null;
            }
        }

        public void Reg_OnlineReady(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnOnlineReadyMessageCallback += back;
            else
                OnOnlineReadyMessageCallback = back;
        }

        public void UnReg_OnlineReady(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
            {
                try
                {
                    OnOnlineReadyMessageCallback -= back;
                }
                catch (Exception e)
                {
                }
            }
            else
            {
                OnOnlineReadyMessageCallback = null;
            }
        }

        public void Reg_VoiceMessage(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnVoiceMessageCallback += back;
            else
                OnVoiceMessageCallback = back;
        }

        public void UnReg_VoiceMessage(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
            {
                try
                {
                    OnVoiceMessageCallback -= back;
                }
                catch (Exception e)
                {
                }
            }
            else
            {
                OnVoiceMessageCallback = null;
            }
        }

        /// <summary>
        /// 注册对手掉线的回调
        /// </summary>
        /// <param name="back"></param>
        public void Reg_RivalOffLine(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnRivalOfflineCallback += back;
            else
                OnRivalOfflineCallback = back;
        }

        /// <summary>
        /// 逆注册对手掉线的回调
        /// </summary>
        /// <param name="back"></param>
        public void UnReg_RivalOffLine(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
            {
                try
                {
                    OnRivalOfflineCallback -= back;
                }
                catch (Exception e)
                {
                }
            }
            else
            {
                OnRivalOfflineCallback = null;
            }
        }

        /// <summary>
        /// 注册对手离开房间了的回调
        /// </summary>
        /// <param name="back"></param>
        public void Reg_RivalOutRoom(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnRivalOutRoomCallback += back;
            else
                OnRivalOutRoomCallback = back;
        }

        /// <summary>
        /// 逆注册对手离开房间了的回调
        /// </summary>
        /// <param name="back"></param>
        public void UnReg_RivalOutRoom(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
            {
                try
                {
                    OnRivalOutRoomCallback -= back;
                }
                catch (Exception e)
                {
                }
            }
            else
            {
                OnRivalOutRoomCallback = null;
            }
        }

        /// <summary>
        /// 注册对手重新上线了的回调
        /// </summary>
        /// <param name="back"></param>
        public void Reg_RivalRelogin(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnRivalReloginCallback += back;
            else
                OnRivalReloginCallback = back;
        }

        /// <summary>
        /// 逆注册对手重新上线了的回调
        /// </summary>
        /// <param name="back"></param>
        public void UnReg_RivalRelogin(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
            {
                try
                {
                    OnRivalReloginCallback -= back;
                }
                catch (Exception e)
                {
                }
            }
            else
            {
                OnRivalReloginCallback = null;
            }
        }

        public void Reg_RivalBleChange(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnRivalBleChangeCallback += back;
            else
                OnRivalBleChangeCallback = back;
        }

        public void UnReg_RivalBleChange(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
            {
                try
                {
                    OnRivalBleChangeCallback -= back;
                }
                catch (Exception e)
                {
                }
            }
            else
            {
                OnRivalBleChangeCallback = null;
            }
        }

        /// <summary>
        /// Sends the voice bytes as the audioFile field and the stored dranetecId as URL data to
        /// audio/upload; the outcome reaches back through GM.NM.CallNet.
        /// </summary>
        public void UploadVoice(byte[] data, int count, NetManager.Del_RequestBack back)
        {
            var arg = MakeURLData("dranetecId", GM.DBM.DranetecId);
            var data2 = new Hashtable();
            data2.Add("audioFile", data);
            GM.NM.CallNet(UPLOAD_VOICE, arg, back, true, 0, data2);
        }

        /// <summary>
        /// Fetches NetManager.VOICE_HOST + url with BestHTTP streaming and writes it to a path from
        /// GM.DBM.GetAndMakeGoodFile. back receives the path and the caller's count only when the
        /// response succeeded and streaming has finished. In any state other than Processing and
        /// Finished, and on an unsuccessful response, back is never called and mRequest is cleared.
        /// </summary>
        public void DownloadVoice(string url, int count, NetManager.Del_RequestBack back)
        {
            Uri originUri = new Uri(NetManager.VOICE_HOST + url);
            // The index is read before the increment, so the first download uses 100 and the next
            // 101.
            string filePath = GM.DBM.GetAndMakeGoodFile(10, 0, mVoiceIndex);
            mVoiceIndex++;

            mRequest = new HTTPRequest(originUri, (req, resp) =>
            {
                switch (req.State)
                {
                    case HTTPRequestStates.Processing:
                        break;
                    case HTTPRequestStates.Finished:
                        if (resp.IsSuccess)
                        {
                            // Fragments gathered when the request reaches Finished are written in
                            // order into a freshly created file, replacing earlier content at that
                            // path.
                            List<byte[]> chunks = resp.GetStreamedFragments();
                            using (var ms = new System.IO.FileStream(filePath, System.IO.FileMode.Create,
                                System.IO.FileAccess.Write))
                            {
                                foreach (byte[] chunk in chunks)
                                {
                                    ms.Write(chunk, 0, chunk.Length);
                                }
                            }

                            if (resp.IsStreamingFinished)
                            {
                                Log.i("download finished!");
                                var data = new LitJson.JsonData();
                                data["path"] = filePath;
                                data["count"] = count;
                                back.Invoke(data);
                            }
                        }
                        else
                        {
                            mRequest = null;
                        }

                        break;
                    default:
                        mRequest = null;
                        break;
                }
            });

            // Fragments are 3 * 1024 * 1024 = 3,145,728 bytes, and the request times out after 10
            // s.
            mRequest.UseStreaming = true;
            mRequest.StreamFragmentSize = 3 * 1024 * 1024;
            mRequest.Timeout = TimeSpan.FromSeconds(10);
            mRequest.Send();
        }

        /// <summary>
        /// 检查版本，并获取在线服务器列表和认证码
        /// </summary>
        public void CheckCertificate(NetManager.Del_RequestBack back)
        {
            // userNo, dranetecId and the app version go as URL data to gateway/servers; handling
            // the reply is left to back.
            Hashtable arg = MakeURLData("userNo", GM.DBM.UserNo.ToString(), "dranetecId", GM.DBM.DranetecId, "version",
                GM.Me._Version);

            GM.NM.CallNet(GET_ONLINE_SERVERS, arg, back);
        }

        /// <summary>
        /// 注册报名线上对战的回调
        /// </summary>
        /// <param name="back"></param>
        public void Reg_ApplyOnline(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnApplyOnlineCallback += back;
            else
                OnApplyOnlineCallback = back;
        }

        /// <summary>
        /// 逆注册报名线上对战的回调
        /// </summary>
        /// <param name="back"></param>
        public void UnReg_ApplyOnline(NetManager.Del_RequestBack back = null)
        {
            // The HTTP callbacks use the same add/replace and remove/clear rules as the socket
            // callbacks, but removal here is not wrapped in try/catch.
            if (back != null)
                OnApplyOnlineCallback -= back;
            else
                OnApplyOnlineCallback = null;
        }

        /// <summary>
        /// 报名线上对战
        /// </summary>
        public void ApplyForOnline()
        {
            // Uses the stored user number and dranetecId.
            ApplyForOnline(GM.DBM.UserNo, GM.DBM.DranetecId);
        }

        public void ApplyForOnline(int no, string dranetecId)
        {
            string deviceName = SystemInfo.deviceModel;
            var data = MakeURLData("userNo", no, "dranetecId", dranetecId, "deviceName", deviceName);
            // The delegate's current value is passed, so callbacks must be registered through
            // Reg_ApplyOnline before this call. Later Reg or UnReg calls do not affect a request
            // already sent.
            GM.NM.CallNet(APPLY, data, OnApplyOnlineCallback);
        }

        /// <summary>
        /// 注册购买赛果的回调
        /// </summary>
        /// <param name="back"></param>
        public void Reg_Purchase(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnPurchaseCallback += back;
            else
                OnPurchaseCallback = back;
        }

        /// <summary>
        /// 逆注册购买赛果的回调
        /// </summary>
        /// <param name="back"></param>
        public void UnReg_Purchase(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
                OnPurchaseCallback -= back;
            else
                OnPurchaseCallback = null;
        }

        public void Purchase(int day)
        {
            Purchase(GM.DBM.UserNo.ToString(), day);
        }

        /// <summary>
        /// 购买战果
        /// </summary>
        public void Purchase(string no, int day)
        {
            // day goes as text. As in ApplyForOnline, OnPurchaseCallback is passed with the value
            // it has at call time.
            var data = MakeURLData("userNo", no, "day", day.ToString());
            GM.NM.CallNet(PURCHASE, data, OnPurchaseCallback);
        }

        public void LoginOline()
        {
            // Sent after connect.success. The current scene name and the stored auth code go with
            // it, and login.back in reply sets IsLiving.
            MakeSocketCall("login", "scene", GM.PM.CurrentSceneName, "authCode", mAuthCode);
        }

        /// <summary>
        /// 开始游戏，还包括做游戏的类型（如果是501,总分50等）
        /// </summary>
        /// <param name="gameCode"></param>
        public void SelectGameBy(GameJudge.OnlineGameCode gameCode, string subGameCode = "")
        {
            // gameCode goes as its enum's int value. OnlineGameIndex is stored so
            // search.reply.push can look up the auto-handicap pref for this game.
            MakeSocketCall("select.game", "gameCode", (int)gameCode, "subGameCode", subGameCode);
            GM.GJ.OnlineGameIndex = gameCode;
        }

        /// <summary>
        /// 申请同意线上对战的玩家列表
        /// </summary>
        /// <param name="type">0是在线，1是区域</param>
        /// <param name="page">起始页码</param>
        public void GetPlayers(int type, int page)
        {
            // Per the parameter notes, type 0 is online and 1 is regional; both values go as JSON
            // ints.
            MakeSocketCall("player.list", "type", type, "page", page);
        }

        /// <summary>
        /// 发起对战
        /// </summary>
        /// <param name="inviteDranetecId"></param>
        public void Invite(string inviteDranetecId, int gameCode, bool reinvite = false, string msg = "")
        {
            // reinvite becomes 1 or 0 because MakeSocketCall keeps only int values numeric; a bool
            // would be sent as the text "True" or "False".
            MakeSocketCall("search.invite",
                "inviteDranetecId", inviteDranetecId,
                "gameCode", gameCode,
                "reinvite", reinvite ? 1 : 0,
                "msg", msg);
        }

        /// <summary>
        /// 回复对战
        /// </summary>
        /// <param name="replyDranetecId"></param>
        public void Reply(string replyDranetecId, int type, string msg = "")
        {
            MakeSocketCall("search.reply",
                "replyDranetecId", replyDranetecId,
                "type", type,
                "msg", msg);
        }

        /// <summary>
        /// 获取双方的胜场数
        /// </summary>
        public void GetWinRecord(string rivalPlayerId, int gameCode)
        {
            // Asks for both sides' win counts for one game; rivalPlayerId and gameCode go as
            // given.
            MakeSocketCall("game.win.num",
                "rivalPlayerId", rivalPlayerId,
                "gameCode", gameCode);
        }

        /// <summary>
        /// Runs as a coroutine, so callers return before the logout finishes.
        /// </summary>
        public void LogoutOnline(bool reload = false)
        {
            StartCoroutine(IeLogoutOnline(reload));
        }

        private IEnumerator IeLogoutOnline(bool reload = false)
        {
            Log.i("登出");
            // Set first so notify messages arriving during the wait below are ignored.
            mIsLogouted = true;
            // logout is sent only while the session is live. The 0.5 s wait gives it time to go
            // out before Dispose tears down BridgeSocket.
            if (IsLiving)
            {
                MakeSocketCall("logout");
                IsLiving = false;
                yield return new WaitForSeconds(0.5f);
            }

            GM.GJ.QuitGame();
            // Every delegate registered through Reg_* is dropped here, so they must be registered
            // again after the next connect.
            ReleaseDelegate();
            Rival = null;
            Winner = string.Empty;
            Loser = string.Empty;
            Dispose();

            // reload true loads the Online scene; otherwise GM.PM.JumpBack2Top is called.
            if (reload)
                GM.PM.LoadScene(Conster.SceneName.Online, false);
            else
                GM.PM.JumpBack2Top();
        }

        /// <summary>
        /// datas are key, value pairs flattened into one JSON object; int values stay numbers and
        /// everything else is sent as its ToString. Example: ("open.camera", "status", 1) sends
        /// {"status":1}. Any exception is logged and not rethrown, so a failed send is silent to
        /// the caller.
        /// </summary>
        private void MakeSocketCall(string action, params object[] datas)
        {
            try
            {
                // With no pairs, only the action name is sent.
                if (datas.Length < 1)
                {
                    Log.i("Send To Socket: **** <'" + action + "'> by time " +
                          System.DateTime.Now.ToString("HH:mm:ss.fff"));
                    BridgeSocket.Me.Send(action);
                    return;
                }

                Hashtable tParm = new Hashtable();
                LitJson.JsonData tJsonData = new LitJson.JsonData();
                // An odd count means a key without a value; the call is logged and nothing is
                // sent.
                if (datas.Length % 2 != 0)
                {
                    Log.e("sorry, wrong URL data lenght");
                    return;
                }

                for (int i = 0; i < datas.Length; i += 2)
                {
                    // A repeated key makes Hashtable.Add throw, and the catch below then drops the
                    // whole call.
                    tParm.Add(datas[i], datas[i + 1]);
                    // Only a boxed int passes; long, float, bool and enum values fall through to
                    // ToString. Callers therefore cast enums and turn bools into 1 or 0 to send
                    // numbers.
                    if (datas[i + 1] is int)
                    {
                        tJsonData[datas[i].ToString()] = (int) datas[i + 1];
                    }
                    else
                    {
                        tJsonData[datas[i].ToString()] = datas[i + 1].ToString();
                    }
                }

                Log.i("Send To Socket: **** <'" + action + "'> by time with" + tJsonData.ToJson() +
                      System.DateTime.Now.ToString("HH:mm:ss.fff"));
                BridgeSocket.Me.Send(action, tJsonData.ToJson());
            }
            catch (Exception e)
            {
                Log.e(e.ToString());
            }
        }

        /// <summary>
        /// 通知完成游戏
        /// </summary>
        public void FinishOlineGame(string selfScore = "0", string rivalScore = "0")
        {
            // Room -1 means no room, as DismissRoom sets it; nothing is sent then.
            if (Room == -1)
            {
                return;
            }

            // winDranetecId takes Winner as it stands. IeLogoutOnline and DismissRoom reset Winner
            // to an empty string.
            MakeSocketCall("game.finished", "winDranetecId", Winner, "selfScore", selfScore, "rivalScore", rivalScore);
        }

        /// <summary>
        /// Local teardown runs first. room.dismiss is then sent with the current Room before Room
        /// is reset to -1; swapping those two steps would send -1. Delegates, Rival and the result
        /// names are cleared as in logout, but the socket stays open.
        /// </summary>
        public void DismissRoom()
        {
            PlayerPrefs.DeleteKey("Online_Game_Backup");
            GM.NM.OnlineVideoNet.LogoutVideo();
            GM.DBM.StopGame();
            GM.GJ.QuitGame();
            MakeSocketCall("room.dismiss", "roomId", Room);
            Room = -1;
            ReleaseDelegate();
            Rival = null;
            Winner = string.Empty;
            Loser = string.Empty;
        }

        public void ReInviteOnlinePlayer(int gameCode, string msg = "")
        {
            MakeSocketCall("room.invite",
                "gameCode", gameCode,
                "msg", msg);
        }

        public void GetRoomData()
        {
            MakeSocketCall("room.data");
        }

        public void ReFightQuest(string inviteId, int gameCode, string msg = "")
        {
            // Sent as refight.quest with the same field names as Invite.
            MakeSocketCall(ACTION_REFIGHT_QUEST,
                "inviteDranetecId", inviteId,
                "gameCode", gameCode,
                "msg", msg);
        }

        /// <summary>
        /// Same fields as ReFightQuest, sent as leave.quest.
        /// </summary>
        public void LeaveRoomQuest(string inviteId, int gameCode, string msg = "")
        {
            MakeSocketCall(ACTION_LEAVE_QUEST,
                "inviteDranetecId", inviteId,
                "gameCode", gameCode,
                "msg", msg);
        }

        public void ReplyOnlineReInvite(string replyId, int reply, string msg = "")
        {
            // Only type and msg are sent; the request does not name the room.
            MakeSocketCall("room.reply",
                "type", reply,
                "msg", msg);
        }

        /// <summary>
        /// 注册拉取自己对战记录的回调
        /// </summary>
        /// <param name="back"></param>
        public void Reg_GetFightRecord(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnGetFightRecordCallback += back;
            else
                OnGetFightRecordCallback = back;
        }

        /// <summary>
        /// 反注册拉取自己对战记录的回调
        /// </summary>
        /// <param name="back"></param>
        public void UnReg_GetFightRecord(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
                OnGetFightRecordCallback -= back;
            else
                OnGetFightRecordCallback = null;
        }

        public void GetFightRecord(string rivalDranetecId, string gameCodes)
        {
            // HTTP request to online/getrecord with both players' ids and gameCodes as given. The
            // result goes to OnGetFightRecordCallback as registered at call time.
            var data = MakeURLData("userNo", GM.DBM.UserNo, "dranetecId", GM.DBM.DranetecId, "rivalDranetecId", rivalDranetecId,
                "gameCodes", gameCodes);
            GM.NM.CallNet(FIGHT_RECORD, data, OnGetFightRecordCallback);
        }

        /// <summary>
        /// 更新房间信息
        /// </summary>
        /// <param name="roomId"></param>
        /// <param name="isHostBySelf"></param>
        public void NewPlayRoom(string ip, int port, int roomId, bool isHostBySelf)
        {
            // An empty ip keeps the previous video endpoint; otherwise ip and port replace it.
            // Room and HostBySelf are always updated.
            if (!ip.Equals(string.Empty))
            {
                GM.NM.OnlineVideoNet.VIDEO_IP = ip;
                GM.NM.OnlineVideoNet.VIDEO_PORT = port;
            }

            Room = roomId;
            HostBySelf = isHostBySelf;
        }

        /// <summary>
        /// 制作游戏记录
        /// </summary>
        /// <param name="videoType"></param>
        public void MakeGameRecord(int videoType)
        {
            // Nothing is recorded outside a room.
            if (Room == -1)
            {
                return;
            }

            int createdRoom = 0;
            if (HostBySelf)
                createdRoom = 1;
            string gameCode = string.Empty;
            // Maps GM.DBM.CurrentGameId to the record's game code text, and ids outside 101 to 106
            // leave it empty. For 101, a ZeroOneScore setting of 501 or 301 keeps that value
            // (default 701), and any other score is recorded as 701.
            switch (GM.DBM.CurrentGameId)
            {
                case 101:
                    var score = GM.GJ.GetConfigur<int>("ZeroOneScore", 701);
                    if (score == 501)
                        gameCode = "501";
                    else if (score == 301)
                        gameCode = "301";
                    else
                        gameCode = "701";
                    break;
                case 102:
                    gameCode = "CR";
                    break;
                case 103:
                    gameCode = "CU";
                    break;
                case 104:
                    gameCode = "CR.CU";
                    break;
                case 105:
                    gameCode = "HI";
                    break;
                case 106:
                    gameCode = "SF";
                    break;
            }

            string deviceName = SystemInfo.deviceModel;

            // videoType 0 becomes 2 when OnlineVideoNet reports P2PConnected, and 1 otherwise; any
            // non-zero value is sent unchanged.
            int vt = videoType;
            if (vt==0 && GM.NM.OnlineVideoNet.P2PConnected) //當vt==0(P2P視訊連接失敗)，且 P2PConnected==true(實際是P2P連接成功)，需轉為 vt=2(P2P連接成功無視訊)。出現此情況是因為 P2P建立成功瞬間關閉視訊(未連接就直接關閉，優先關閉視訊，正常情況是連接成功再關)。
            {
                vt = 2;
            }
            else if(vt==0){ vt = 1; }
            
            // HostBySelf and the auto-handicap flag go as 1 or 0. masterSet is the stored
            // online_master_set string, which is empty if never set.
            MakeSocketCall(ACTION_BATTLE_RECORD, 
                "roomId", Room, 
                "isCreatedRoom", createdRoom,
                "deviceName", deviceName, 
                "videoType", vt,
                "videoFrame", Conster.AppSettings.SendFrameRate, 
                "gameCode", gameCode,
                "autoHandicap", GM.DBM.CurrentPlayer.IsAutoHandicap ? 1 : 0,
                "masterSet", PlayerPrefs.GetString("online_master_set", string.Empty));
        }

        public void Survey(int delay, int cutoff, int quality, string message)
        {
        }


        /// <summary>
        /// The wire form is "action:message". The receiving branch keeps only the text up to the
        /// next ':', so a message containing ':' arrives cut short.
        /// </summary>
        public void SendMessageToRival(string action, string message)
        {
            // The rival's dranetecId is needed, so Rival must be set before this is called.
            MakeSocketCall("transform.send", "tranData", action + ":" + message, "rivalDranetecId", Rival.dranetecId);
        }


        public void SendGameData(string data)
        {
            // data must be JSON with dranetecId, round, throwCount and key.
            var tJsonObj = LitJson.JsonMapper.ToObject(data);
            // round and throwCount are cast to int, so they must be integer JSON values;
            // dranetecId and key are sent as their text.
            MakeSocketCall("game.data",
                "dranetecId", tJsonObj["dranetecId"].ToString(),
                "round", (int) tJsonObj["round"],
                "throwCount", (int) tJsonObj["throwCount"],
                "key", tJsonObj["key"].ToString());
        }

        /// <summary>
        /// The delay keeps several resends in order: callers pass 0.1 s steps per throw and a
        /// longer delay for the closing BTN@.
        /// </summary>
        private IEnumerator SendGameDataDelay(string data, float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            SendGameData(data);
        }

        public bool IsCameraOpened
        {
            // Defaults to open when the pref was never written.
            get { return PlayerPrefsX.GetBool("Online_Camera_Opened", true); }
            set
            {
                // Turning the camera on when MoMoUtils.CheckHasCamera reports none forces the
                // value to off, and that off is what gets sent and stored.
                if (value && !MoMoUtils.CheckHasCamera())
                {
                    value = false;
                }

                // Sent and stored on every set, even when the value has not changed.
                MakeSocketCall("open.camera", "status", value ? 1 : 0);
                PlayerPrefsX.SetBool("Online_Camera_Opened", value);
            }
        }

        public void OpenCamera()
        {
            IsCameraOpened = true;
        }

        public void CloseCamera()
        {
            IsCameraOpened = false;
        }

        public void ToggleAutoHandicap(GameJudge.OnlineGameCode gameCode, bool open)
        {
            // Sends the choice to the server and stores it per game code; search.reply.push reads
            // that stored value.
            MakeSocketCall("open.handicap", "status", open ? 1 : 0, "gameCode", (int)gameCode);
            PrefsUtil.SetAutoHandicapNative(gameCode, open);
        }

        private void SyncOnlineDataFromServer(LitJson.JsonData data)
        {
            // roundData comes from room.data.back; a missing or empty value means there is nothing
            // to sync.
            var roundData = data["roundData"];
            if (roundData == null || roundData.ToJson().Equals(string.Empty))
            {
                return;
            }

            // Player indexes are 1-based. otherIndex is 2 for player 1 and myIndex - 1 otherwise,
            // so 2 gives 1.
            int myIndex = GM.GJ.GetPlayerIndex(GM.DBM.DranetecId);
            Log.i("我的顺序是" + myIndex);
            int otherIndex = myIndex > 1 ? myIndex - 1 : myIndex + 1;
            // Two records are keyed by dranetecId. Each holds the last key, round, throwCount and
            // keys, a per-round array indexed [round - 1][throw - 1].
            if (roundData.Count == 2)
            {
                Log.i("two player's record");
                var myData = roundData[GM.DBM.DranetecId];
                Log.i("[my game data is] : " + myData.ToJson());
                string myKey = myData["key"].ToString();
                int myRound = (int)myData["round"];
                int myThrowCount = (int)myData["throwCount"];
                var myKeysArr = myData["keys"];
                var rivalData = roundData[Rival.dranetecId];
                Log.i("[rival game data is] : " + rivalData.ToJson());
                string rivalKey = rivalData["key"].ToString(); ;
                int rivalRound = (int)rivalData["round"];
                int rivalThrowCount = (int)rivalData["throwCount"];
                var rivalKeysArr = rivalData["keys"];

                // Local per-round keys for both players, compared with the server's arrays below
                // to find throws one side is missing.
                var myKeys = GM.GJ.GetPlayer(myIndex).AllKeys;
                var rivalKeys = GM.GJ.GetPlayer(otherIndex).AllKeys;

                //判断是不是「对方回合」假如我的回合小于对手，并且最后一镖不是切回合
                if (GM.GJ.IsMyTurn   //我方自己的回合

                    //对方回合，而且对方的回合小于当前回合，说明对方没投完，我方继续把差的数据灌进去
                    || (!GM.GJ.IsMyTurn && GM.GJ.CurrentRound > rivalRound && !myKey.Equals("BTN@")))
                {
                    // Only my current server round is checked. A throw present locally but empty
                    // on the server is resent with its 1-based throw number, staggered 0.1 s apart
                    // (0, 0.1 and 0.2 s) so the throws arrive in order. This loop runs
                    // GM.GJ.MaxThrow times, while the rival branch runs a fixed 3.
                    for (int j = 0; j < GM.GJ.MaxThrow; j++)
                    {
                        // A null entry on either side counts as no throw.
                        string iKeysArr = myKeys[myRound - 1][j] == null
                            ? string.Empty
                            : myKeys[myRound - 1][j].ToString();
                        string iMyKeysArr = myKeysArr[myRound - 1][j] == null
                            ? string.Empty
                            : myKeysArr[myRound - 1][j].ToString();
                        // Example: locally throw 2 has a key but the server slot is null, so throw
                        // 2 is resent with round myRound and throwCount 2 after 0.1 s.
                        if (!iKeysArr.Equals(string.Empty) && iMyKeysArr.Equals(string.Empty))
                        {
                            Log.i("本地数据>网络数据！在回合" + myRound + " 第" + (j + 1) + "投, 本地数据是" + iKeysArr);
                            //发送投镖事件
                            var hashData = new Hashtable();
                            hashData.Add("dranetecId", GM.DBM.DranetecId);
                            hashData.Add("round", myRound);
                            hashData.Add("throwCount", j + 1);
                            hashData.Add("key", iKeysArr);

                            string jsonData = LitJson.JsonMapper.ToJson(hashData);
                            StartCoroutine(SendGameDataDelay(jsonData, .1f * j));
                        }
                    }

                    //上述之后做个检测，如果对方的回合并不是 BTN@（新回合的标志），而我方的回合
                    //假如我方的回合大于对方，则需切回合，补一个 line10 的数据
                    if (!GM.GJ.IsMyTurn)
                    {
                        Log.i("我自己还按下了红色按钮哦");
                        //发送投镖事件
                        var hashData = new Hashtable();
                        hashData.Add("dranetecId", GM.DBM.DranetecId);
                        hashData.Add("round", myRound);
                        hashData.Add("throwCount", 3);
                        hashData.Add("key", "BTN@");

                        string jsonData = LitJson.JsonMapper.ToJson(hashData);
                        // When the local state has already passed the turn, the turn-switch key
                        // BTN@ is resent as throw 3 after 0.5 s, which places it after the
                        // staggered throws.
                        StartCoroutine(SendGameDataDelay(jsonData, .5f));

                    }
                }
                //如果是判断对方的回合
                else if (!GM.GJ.IsMyTurn)
                {
                    // Rival's turn: throws the server holds for the rival's current round but the
                    // local board lacks are replayed locally, in throw order.
                    for (int j = 0; j < 3; j++)
                    {
                        string iKeysArr = rivalKeys[rivalRound - 1][j] == null
                            ? string.Empty
                            : rivalKeys[rivalRound - 1][j].ToString();
                        string iRivalKeysArr = rivalKeysArr[rivalRound - 1][j] == null
                            ? string.Empty
                            : rivalKeysArr[rivalRound - 1][j].ToString();
                        // The opposite test from my branch: the server has the throw and the local
                        // board does not.
                        if (iKeysArr.Equals(string.Empty) && !iRivalKeysArr.Equals(string.Empty))
                        {
                            Log.i("网络数据>本地数据！在回合" + rivalRound + " 第" + (j + 1) + "投, 网络数据是" + iRivalKeysArr);
                            // OnOnlineJaldanixEvent seems to be ignored while paused, so the
                            // pause is lifted for a single applied throw and then restored.
                            if (GM.GJ.IsPause)
                            {
                                GM.GJ.IsPause = false;
                                GM.GJ.OnOnlineJaldanixEvent(iRivalKeysArr);
                                GM.GJ.IsPause = true;
                                continue;
                            }

                            GM.GJ.OnOnlineJaldanixEvent(iRivalKeysArr);
                        }
                    }


                    // A last rival key of BTN@ means the rival ended the turn, so the switch is
                    // replayed after the throws.
                    if (rivalKey.Equals("BTN@"))
                    {
                        Log.i("对方还按下了红色按钮哦");
                        GM.GJ.OnOnlineJaldanixEvent("BTN@");
                    }
                }
            }
            else if (roundData.Count == 1)
            {
                // Only player 1 has a record, so only round 1 (index 0) of player 1 is compared.
                Log.i("one player's record");
                string record = roundData[0].ToJson();
                Log.i("[player1] game data: " + record);
                var playerData = LitJson.JsonMapper.ToObject(record);
                // In the one-record case the record belongs to player 1, so dranetecId is whichever of
                // us is player 1.
                string dranetecId = myIndex == 1 ? GM.DBM.DranetecId : GM.NM.OnlineNet.Rival.dranetecId;
                string key = playerData["key"].ToString();
                int round = (int)playerData["round"];
                int throwCount = (int)playerData["throwCount"];
                var keysArr = playerData["keys"];

                //判断自己没出去的时候
                var keys = GM.GJ.GetPlayer(1).AllKeys;
                for (int j = 0; j < 3; j++)
                {
                    string iKeysArr = keys[0][j] == null ? string.Empty : keys[0][j].ToString();
                    string iRivalKeysArr = keysArr[0][j] == null ? string.Empty : keysArr[0][j].ToString();
                    if (myIndex == 1)
                    {
                        if (!iKeysArr.Equals(string.Empty) && iRivalKeysArr.Equals(string.Empty))
                        {
                            Log.i("本地数据>网络数据！在回合" + round + " 第" + (j + 1) + "投, 本地数据是" + keys[round - 1][j]);
                            //发送投镖事件
                            var hashData = new Hashtable();
                            hashData.Add("dranetecId", dranetecId);
                            hashData.Add("round", 1);
                            hashData.Add("throwCount", j + 1);
                            hashData.Add("key", iKeysArr);

                            string jsonData = LitJson.JsonMapper.ToJson(hashData);
                            StartCoroutine(SendGameDataDelay(jsonData, .1f * j));
                        }
                    }
                    else
                    {
                        // Player 2's side of the comparison: the server has the throw and the
                        // local board lacks it, so it is replayed with the pause lifted around the
                        // call.
                        if (!iRivalKeysArr.Equals(string.Empty) && iKeysArr.Equals(string.Empty))
                        {
                            Log.i("网络数据>本地数据！在回合" + round + " 第" + (j + 1) + "投, 网络数据是" + keysArr[round - 1][j]);
                            if (GM.GJ.IsPause)
                            {
                                GM.GJ.IsPause = false;
                                GM.GJ.OnOnlineJaldanixEvent(iRivalKeysArr);
                                GM.GJ.IsPause = true;
                            }
                            else
                            {
                                GM.GJ.OnOnlineJaldanixEvent(iRivalKeysArr);
                            }
                        }
                    }
                }


                //如果是先手玩家自己并且他没有投满三镖，并且最后一镖不是切回合直接补上一镖
                if (myIndex == 1 && !GM.GJ.IsMyTurn && !key.Equals("BTN@"))
                {
                    Log.i("我自己还按下了红色按钮哦");
                    //发送投镖事件
                    var hashData = new Hashtable();
                    hashData.Add("dranetecId", dranetecId);
                    hashData.Add("round", 1);
                    hashData.Add("throwCount", 3);
                    hashData.Add("key", "BTN@");

                    string jsonData = LitJson.JsonMapper.ToJson(hashData);
                    // Player 1, whose local turn has ended while the server record does not end in
                    // BTN@, resends the switch after 1 s. Player 2 instead replays BTN@ when the
                    // server has it and the local turn is still the rival's.
                    StartCoroutine(SendGameDataDelay(jsonData, 1f));
                }
                else if (myIndex != 1 && key.Equals("BTN@") && !GM.GJ.IsMyTurn)
                {
                    Log.i("对方还按下了红色按钮哦");
                    GM.GJ.OnOnlineJaldanixEvent("BTN@");
                }
            }
            else
            {
                // Any other record count is only logged.
                Log.i("none player's record");
            }
        }

        /// <summary>
        /// Full rebuild after a resume. Every server throw of both players is written with
        /// SetThrow. The current player, round and throw are then worked out from each side's last
        /// key and round and pushed through GM.GJ.NotifyBoardHit. It ends by calling
        /// OnSyncOnlineDataCompletedCallback with the whole payload, unless roundData is missing or
        /// empty.
        /// </summary>
        private void SyncOnlineDataFromServerByGameRestore(LitJson.JsonData data)
        {
            Log.i("恢复游戏数据同步");
            var roundData = data["roundData"];
            if (roundData == null || roundData.ToJson().Equals(string.Empty))
            {
                return;
            }

            int myIndex = GM.GJ.GetPlayerIndex(GM.DBM.DranetecId);
            Log.i("我的顺序是" + myIndex);
            int otherIndex = myIndex > 1 ? myIndex - 1 : myIndex + 1;
            // Defaults kept when no case below matches: round 1, throw 1, no key.
            int searchRound = 1;
            int searchThrowCount = 1;
            string searchKey = string.Empty;
            if (roundData.Count == 2)
            {
                Log.i("two player's record");
                var myData = roundData[GM.DBM.DranetecId];
                Log.i("[my game data is] : " + myData.ToJson());
                string myKey = myData["key"].ToString();
                int myRound = (int)myData["round"];
                int myThrowCount = (int)myData["throwCount"];
                var myKeysArr = myData["keys"];
                var rivalData = roundData[GM.NM.OnlineNet.Rival.dranetecId];
                Log.i("[rival game data is] : " + rivalData.ToJson());
                string rivalKey = rivalData["key"].ToString(); ;
                int rivalRound = (int)rivalData["round"];
                int rivalThrowCount = (int)rivalData["throwCount"];
                var rivalKeysArr = rivalData["keys"];
                bool isDoubleIn = false;
                bool isDIn = false;
                bool isMIn = false;
                bool doorRivalOpen = false;
                bool skipDot8 = false;
                // Game id 101 enables the entry rule below, and the double_in and master_in config
                // values decide which form applies.
                if (GM.DBM.CurrentGameId == 101)
                {
                    isDoubleIn = true;
                    isDIn = GM.GJ.GetConfigur<bool>("double_in", false);
                    isMIn = GM.GJ.GetConfigur<bool>("master_in", false);
                    Log.w("01Game:" + isDoubleIn + " DIn:" + isDIn + " MIn:" + isMIn);
                }

                // Replays every throw of rounds 1 to myRound, three per round.
                for (int myRoundIdx = 0; myRoundIdx < myRound; myRoundIdx++)
                {
                    for (int myThrowCountIdx = 0; myThrowCountIdx < 3; myThrowCountIdx++)
                    {
                        string key = string.Empty;
                        if (myKeysArr[myRoundIdx][myThrowCountIdx] != null)
                        {
                            key = myKeysArr[myRoundIdx][myThrowCountIdx].ToString();
                        }

                        if (isDoubleIn)
                        {
                            if (skipDot8 && key.Equals("8.0@"))
                            {
                                key = "8.1@";
                            }

                            // Until a player's first qualifying throw, every throw is replaced by
                            // MISS@. Double in needs a GetDart result containing "D"; master in
                            // accepts "D", "T" or "BULL". Once one throw qualifies, the door stays
                            // open and later throws are kept. With double_in set, master_in is not
                            // checked.
                            if (isDIn || isMIn)
                            {
                                if (!doorRivalOpen)
                                {
                                    if (isDIn)
                                    {
                                        if (!GM.GJ.GetDart(key).Contains("D"))
                                        {
                                            key = "MISS@";
                                        }
                                        else
                                        {
                                            doorRivalOpen = true;
                                        }
                                    }
                                    else if (isMIn)
                                    {
                                        if (!GM.GJ.GetDart(key).Contains("D") && !GM.GJ.GetDart(key).Contains("T") &&
                                            !GM.GJ.GetDart(key).Contains("BULL"))
                                        {
                                            key = "MISS@";
                                        }
                                        else
                                        {
                                            doorRivalOpen = true;
                                        }
                                    }
                                }
                            }
                            
                            // The door state is stored in this player's slot (index - 1) after
                            // each throw, so it ends as the state after the last throw.
                            GM.GJ.GameCtl.GetComponent<ZeroOneOnline_GameControllor>().DoorOpened[myIndex - 1] = doorRivalOpen;
                        }


                        Log.w(string.Format("Round:{0}，ThrowCount:{1}，Key:{2}",
                            myRoundIdx + 1, myThrowCountIdx + 1, key));
                        // A null server entry is written as empty, whatever rewrite was applied to
                        // key.
                        GM.GJ.GetPlayer(myIndex).SetThrow(myRoundIdx + 1, myThrowCountIdx + 1,
                            myKeysArr[myRoundIdx][myThrowCountIdx] == null
                                ? string.Empty
                                : key);
                    }
                }

                // Reset so the rival's entry state is computed from the rival's own throws only.
                doorRivalOpen = false;

                for (int rivalRoundIdx = 0; rivalRoundIdx < rivalRound; rivalRoundIdx++)
                {
                    for (int rivalThrowCountIdx = 0; rivalThrowCountIdx < 3; rivalThrowCountIdx++)
                    {
                        string key = string.Empty;
                        if (rivalKeysArr[rivalRoundIdx][rivalThrowCountIdx] != null)
                        {
                            key = rivalKeysArr[rivalRoundIdx][rivalThrowCountIdx].ToString();
                        }

                        if (isDoubleIn)
                        {
                            if (skipDot8 && key.Equals("8.0@"))
                            {
                                key = "8.1@";
                            }

                            // Same entry rule as for my throws, tracked separately for the rival.
                            if (isDIn || isMIn)
                            {
                                if (!doorRivalOpen)
                                {
                                    if (isDIn)
                                    {
                                        if (!GM.GJ.GetDart(key).Contains("D"))
                                        {
                                            key = "MISS@";
                                        }
                                        else
                                        {
                                            doorRivalOpen = true;
                                        }
                                    }
                                    else if (isMIn)
                                    {
                                        if (!GM.GJ.GetDart(key).Contains("D") && !GM.GJ.GetDart(key).Contains("T") &&
                                            !GM.GJ.GetDart(key).Contains("BULL"))
                                        {
                                            key = "MISS@";
                                        }
                                        else
                                        {
                                            doorRivalOpen = true;
                                        }
                                    }
                                }
                            }

                            GM.GJ.GameCtl.GetComponent<ZeroOneOnline_GameControllor>().DoorOpened[otherIndex - 1] = doorRivalOpen;
                        }


                        Log.w(string.Format("Round:{0}，ThrowCount:{1}，Key:{2}",
                            rivalRoundIdx + 1, rivalThrowCountIdx + 1, key));
                        // The rival's throws go into the other slot with the same null-to-empty
                        // rule.
                        GM.GJ.GetPlayer(otherIndex).SetThrow(rivalRoundIdx + 1, rivalThrowCountIdx + 1,
                            rivalKeysArr[rivalRoundIdx][rivalThrowCountIdx] == null
                                ? string.Empty
                                : key);
                    }
                }

                // Who is on turn: in this branch and the next, player 1 is a round ahead, so
                // player 2's round has not started. If player 1's last key is BTN@, the turn
                // passes to player 2 at throw 1; otherwise player 1 continues at its throwCount.
                if (myIndex == 1 && myRound > rivalRound)
                {
                    Log.i("我是先手，而且我的回合大于对方");
                    if (myKey.Equals("BTN@"))
                    {
                        Log.i("我按下了切换按钮");
                        GM.GJ.CurrentPlayerIndex = 2;
                        GM.GJ.NotifyBoardHit(myRound, myThrowCount, "BTN@");
                        searchThrowCount = 1;
                        myKey = string.Empty;
                    }
                    else
                    {
                        Log.i("我还没有投完");
                        GM.GJ.CurrentPlayerIndex = 1;
                        searchThrowCount = myThrowCount;
                    }

                    searchKey = myKey;
                    searchRound = myRound;
                }
                else if (myIndex != 1 && rivalRound > myRound)
                {
                    // Mirror of the case above with the rival as player 1; index 2 here is me.
                    Log.i("对方是先手，而且对方的回合大于我的");
                    if (rivalKey.Equals("BTN@"))
                    {
                        Log.i("对方按下了切换按钮");
                        GM.GJ.CurrentPlayerIndex = 2;
                        GM.GJ.NotifyBoardHit(rivalRound, rivalThrowCount, "BTN@");
                        searchThrowCount = 1;
                        rivalKey = string.Empty;
                    }
                    else
                    {
                        Log.i("对方还没有投完");
                        GM.GJ.CurrentPlayerIndex = 1;
                        searchThrowCount = rivalThrowCount;
                    }

                    searchKey = rivalKey;
                    searchRound = rivalRound;
                }
                //回合相同
                else if (myRound == rivalRound)
                {
                    // Equal rounds. Both keys BTN@ means the round is complete, so play moves to
                    // player 1 in the next round. Player 1 done and player 2 not means player 2
                    // continues at its throwCount. Other combinations, and a player 2 that is
                    // ahead, keep throw 1 with no key and leave CurrentPlayerIndex untouched.
                    searchRound = myRound;
                    if (myIndex == 1)
                    {
                        Log.i("我是1号玩家，我们回合对等");
                        if (myKey.Equals("BTN@") && rivalKey.Equals("BTN@"))
                        {
                            Log.i("对方已经结束投镖，并按下了红色按钮");
                            GM.GJ.CurrentPlayerIndex = 1;
                            searchKey = string.Empty;
                            searchRound++;
                            searchThrowCount = 1;
                        }
                        else if (myKey.Equals("BTN@") && !rivalKey.Equals("BTN@"))
                        {
                            // Player 1 (me) ended the turn, so player 2 resumes; NotifyBoardHit
                            // with throw 3 and BTN@ replays the switch first.
                            Log.i("对方还没有结束投镖，现在是对方的回合");
                            GM.GJ.CurrentPlayerIndex = 2;
                            GM.GJ.NotifyBoardHit(searchRound, 3, "BTN@");
                            searchKey = rivalKey;
                            searchThrowCount = rivalThrowCount;
                        }
                    }
                    else if (otherIndex == 1)
                    {
                        Log.i("我是2号玩家");
                        if (myKey.Equals("BTN@") && rivalKey.Equals("BTN@"))
                        {
                            Log.i("我已经结束投镖，并且按下了红色按钮");
                            GM.GJ.CurrentPlayerIndex = 1;
                            searchKey = string.Empty;
                            searchRound++;
                            searchThrowCount = 1;
                        }
                        else if (!myKey.Equals("BTN@") && rivalKey.Equals("BTN@"))
                        {
                            Log.i("我还没有结束投镖，现在是我的回合");
                            GM.GJ.CurrentPlayerIndex = 2;
                            GM.GJ.NotifyBoardHit(searchRound, 3, "BTN@");
                            searchKey = myKey;
                            searchThrowCount = myThrowCount;
                        }
                    }
                }
            }
            else if (roundData.Count == 1)
            {
                // Only player 1 has a record. Its last key and throwCount become the search state.
                searchRound = 1;
                Log.i("one player's record");
                string record = roundData[0].ToJson();
                Log.i("[player1] game data: " + record);
                var playerData = LitJson.JsonMapper.ToObject(record);
                string dranetecId = myIndex == 1 ? GM.DBM.DranetecId : GM.NM.OnlineNet.Rival.dranetecId;
                searchKey = playerData["key"].ToString();
                int round = (int)playerData["round"];
                searchThrowCount = (int)playerData["throwCount"];
                var keysArr = playerData["keys"];
                // Only player 1's three throws of round 1 are written, since player 2 has no
                // record yet.
                for (int j = 0; j < 3; j++)
                {
                    GM.GJ.GetPlayer(1).SetThrow(1, j + 1,
                        keysArr[0][j] == null ? string.Empty : keysArr[0][j].ToString());
                }

                //如果回合是先手玩家最后操作的，同我切换回合吧
                if (searchKey.Equals("BTN@"))
                {
                    // Player 1 has ended round 1, so player 2 starts at throw 1.
                    GM.GJ.CurrentPlayerIndex = 2;
                    GM.GJ.NotifyBoardHit(searchRound, searchThrowCount, "BTN@");
                    searchThrowCount = 1;
                }
            }
            else
            {
                Log.i("none player's record");
            }

            // CurrentThrow is clamped to 3 before NotifyBoardHit and set to its final value after
            // it.
            GM.GJ.CurrentRound = searchRound;
            GM.GJ.CurrentThrow = searchThrowCount > 3 ? 3 : searchThrowCount;
            // BTN@ is never passed as the final key. It becomes empty, which also sends the
            // pointer to throw 1 below.
            if (searchKey.Equals("BTN@"))
            {
                searchKey = string.Empty;
            }

            GM.GJ.NotifyBoardHit(searchRound, searchThrowCount, searchKey);


            //如果我要投第一下东西，指针调到第一箭的位置上
            if (searchKey.Equals(string.Empty))
            {
                // An empty key means nothing has been thrown this turn, so the pointer goes to
                // throw 1. Otherwise it moves to the next throw, capped at 3: throwCount 2 gives
                // 3, and 3 stays 3.
                GM.GJ.CurrentThrow = 1;
            }
            else
            {
                GM.GJ.CurrentThrow = searchThrowCount;
                GM.GJ.CurrentThrow++;

                if (GM.GJ.CurrentThrow > 3)
                    GM.GJ.CurrentThrow = 3;
            }

            if (OnSyncOnlineDataCompletedCallback != null)
            {
                OnSyncOnlineDataCompletedCallback.Invoke(data);
            }
        }

        #endregion
    }
}
