/*
 * Runs a video link to a rival peer over UDP: it logs in to a relay server, learns its own and the
 * rival's public addresses, and tries to open a direct peer-to-peer path, relaying through the
 * server otherwise. SendDataAuto queues outgoing frames, and a background thread sends them in
 * small numbered packets. Incoming packets are checked and passed to a FrameDataList, and getBytes
 * returns whole frames. Server replies arrive as JSON and, like most state changes, run on Unity's
 * main thread through the runInUiThread queue that Update drains. Init must run first; Dispose,
 * also called from OnDisable, stops the threads and clears all state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;
using TeldaDor;
using UnityEngine;
using System.IO;

namespace DRAVOVIA.NET
{
    public class OnlineVideoNetController : OnlineNetController, IRunUI
    {
        /// <summary>
        /// Handler type for Del_OnLogoutHall_CallBack, which receives true when the server
        /// acknowledges a logout.
        /// </summary>
        public delegate void NatCallBack(bool useNat);

        public enum DataPath
        {
            P2P = 1,
            Server = 2
        }

        public NatCallBack Del_OnLogoutHall_CallBack;

        /// <summary>
        /// Target for queued main-thread work; Init sets it to this instance.
        /// </summary>
        public IRunUI UIThread;

        private UdpServer mUdpServer;

        [HideInInspector]
        public string VIDEO_IP = "203.0.113.10";
        [HideInInspector]
        public int VIDEO_PORT = 10010;
        [HideInInspector]
        public int UDP_PORT = 33010;

        [HideInInspector]
        public float RecieveStep = 0.1f;

        /// <summary>
        /// SetVideoParams changes this and CameraQuality: 0.15 with quality 50 after a direct link
        /// on Android, and back to 0.3 and 30 on fallback.
        /// </summary>
        [HideInInspector]
        public float SendStep = 0.3f;

        /// <summary>
        /// Number of helpnat rounds ConmmunicationThread makes, about three seconds each, before it
        /// gives up on a direct link.
        /// </summary>
        [HideInInspector]
        public int P2P_CONNECT_TIMES = 20;

        [HideInInspector]
        public int CameraQuality = 30;

        private string mSelfDranetecId;
        /// <summary>
        /// The rival's id: server-path packets carry it in their header, receivers compare that
        /// header id against their own id, and getip and helpnat requests are keyed by it.
        /// </summary>
        private string mReplyDranetecId;
        private int mRoomId;

        /// <summary>
        /// These hold the address this side binds locally (set in Init), its address as the server
        /// sees it (from login.back), and the rival's public address (from getip.back).
        /// </summary>
        private IpAndPort mSelfInsideIp;
        private IpAndPort mSelfOutsideIp;
        private IpAndPort mRivalOutsideIp;

        private bool mP2PConnected = false;
        public bool P2PConnected { get { return mP2PConnected; } }

        private bool mLogined = false;
        public bool Logined { get { return mLogined; } }

        private bool mIsRivalIpGot = false;
        private bool mIsCalling = false;
        /// <summary>
        /// Only natnotify.back sets this; ConnectToP2P(true) refuses to switch to the direct path
        /// until it is true.
        /// </summary>
        private bool mIsRivalP2PConnected = false;
        public Vector2 RivalVideoSize { get; set; }

        /// <summary>
        /// Payload bytes per packet: 1024 on the server path and 5120 once the direct link is up.
        /// </summary>
        private int mDataPackSize = 1024;

        /// <summary>
        /// Frame number stamped into every packet header; the send thread advances it once per
        /// frame.
        /// </summary>
        private int mFrameIndex = 1;

        /// <summary>
        /// Path the send thread uses for each frame; it is read at send time, so frames already
        /// queued follow a later switch.
        /// </summary>
        private DataPath mCurrentDataPath;

        private FrameDataList mVideoFrameList = new FrameDataList();
        /// <summary>
        /// Actions for Update to run on the main thread, one per Update call, in queue order.
        /// </summary>
        private List<Runable> mMainFuns = new List<Runable>();

        private Thread mSendThread;
        /// <summary>
        /// Frames waiting for the send thread; the list is also its lock and its Monitor signal
        /// object.
        /// </summary>
        private List<byte[]> mSendProcess = new List<byte[]>();

        private Thread mGetRivalIpThread;
        private Thread mCallingThread;

        /// <summary>
        /// Any thread may queue work here; the lock is shared with Update.
        /// </summary>
        public void runInUiThread(Runable pFun)
        {
            lock (mMainFuns)
            {
                mMainFuns.Add(pFun);
            }
        }

        /// <summary>
        /// Runs at most one queued action per frame and removes it only after it returns. The lock
        /// is held while the action runs, so an action that queues more work re-enters the same
        /// lock on this thread without blocking.
        /// </summary>
        private void Update()
        {
            lock(mMainFuns)
            {
                if (mMainFuns.Count > 0)
                {
                    Runable fun = mMainFuns[0];
                    if (fun != null)
                    {
                        fun();
                        mMainFuns.RemoveAt(0);
                    }
                }
            }
        }

        private void OnDisable()
        {
            Dispose();
        }

        /// <summary>
        /// Builds a JsonData from alternating keys and values, so (action, heart, roomId, 5) gives
        /// an object with action heart and roomId 5. An odd count logs an error and returns null.
        /// The map is serialized and parsed again to get a JsonData.
        /// </summary>
        private JsonData MakeJsonData(params object[] datas)
        {
            Hashtable hs = new Hashtable();
            if (datas.Length % 2 != 0)
            {
                Log.e("sorry, wrong URL data lenght");
                return null;
            }
            for (int i = 0; i < datas.Length; i += 2)
            {
                hs.Add(datas[i], datas[i + 1]);
            }
            string str1 = JsonMapper.ToJson(hs);
            return JsonMapper.ToObject(str1);
        }

        /// <summary>
        /// Resets every flag, counter and queue, then opens the UDP socket with the string-message
        /// and byte-packet callbacks. It records the local address with the bound port and then
        /// starts the login loop.
        /// </summary>
        public void Init()
        {
            UIThread = this;
            mMainFuns = new List<Runable>();
            mFrameIndex = 1;
            mDataPackSize = 1024;
            mLogined = mP2PConnected = mIsCalling = mIsRivalIpGot = mIsRivalP2PConnected = false;
            mSendThread = mGetRivalIpThread = mCallingThread = null;
            mVideoFrameList = new FrameDataList();
            mUdpServer = new UdpServer();
            // The returned endpoint supplies the locally bound port that is reported to the server
            // at login.
            IPEndPoint iep = mUdpServer.Init(OnVideoSocketCallback, ConnectBytesReceiveCallback);
            string localIP = MoMoUtils.GetLocalIPAddress();
            try
            {
                mSelfInsideIp = new IpAndPort(localIP, iep.Port);
            }
            catch (Exception ex)
            {
                Log.e(ex.ToString());
            }
            LoginVideo();
        }

        /// <summary>
        /// Sends over the direct link once it is up, otherwise through the server.
        /// </summary>
        public void SendDataAuto(byte[] data)
        {
            DataPath path = DataPath.Server;
            if (P2PConnected)
            {
                path = DataPath.P2P;
            }
            SendDataBy(data, path);
        }

        /// <summary>
        /// Records the path, starts the send thread on demand while logged in, and queues the
        /// frame. Before login a frame is queued, but nothing sends it until a later call starts
        /// the thread.
        /// </summary>
        private void SendDataBy(byte[] data, DataPath path)
        {
            if (mCurrentDataPath != path)
            {
                mCurrentDataPath = path;
            }
            if (mLogined && (mSendThread == null || !mSendThread.IsAlive))
            {
                mSendThread = new Thread(SendVideoDataThread);
                mSendThread.Start();
            }
            lock (mSendProcess)
            {
                if (data != null)
                {
                    mSendProcess.Add(data);
                    // Wakes the send thread if it is waiting on an empty queue.
                    Monitor.Pulse(mSendProcess);
                }
            }
        }

        /// <summary>
        /// Takes the whole queue at once under the lock, then sends outside it so callers are not
        /// blocked. With nothing queued it waits for a Pulse. Dispose clears mLogined and
        /// interrupts the thread, and the caught ThreadInterruptedException lets the loop end.
        /// </summary>
        private void SendVideoDataThread()
        {
            while (mLogined)
            {
                try
                {
                    Thread.Sleep(10);
                    List<byte[]> data_list = new List<byte[]>();
                    lock (mSendProcess)
                    {
                        data_list.AddRange(mSendProcess);
                        mSendProcess.Clear();
                        if (data_list.Count == 0)
                        { 
                            Monitor.Wait(mSendProcess);
                        }
                    }
                    foreach(byte[] data in data_list)
                    {
                        SendVideoData(data, mCurrentDataPath);
                    }
                }
                catch (Exception ex)
                {
                    Log.e(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Splits one frame into packets laid out as id length, id bytes, piece index, piece total,
        /// a 4-byte frame number, the payload, then a byte 10. On the direct path the id length is
        /// 0 and there is no id; on the server path the id is the rival's in UTF-8. For 2500 bytes
        /// at 1024 per packet, count is 2 and totalCount is 3: pieces 1 and 2 carry 1024 bytes each
        /// and piece 3 carries the last 452.
        /// </summary>
        private void SendVideoData(byte[] data, DataPath path)
        {
            try
            {
                int count = data.Length / mDataPackSize;
                int totalCount = count;
                if (data.Length % mDataPackSize != 0)
                {
                    totalCount++;
                }
                // Uses machine byte order; the receiver decodes it with BitConverter.ToInt32 the
                // same way.
                byte[] mFrameBytes = BitConverter.GetBytes(mFrameIndex);
                mFrameIndex++;
                int m = 0;
                for (int i = 0; i < count; i++)
                {
                    MemoryStream ms = new MemoryStream();
                    if (path == DataPath.P2P)
                    {
                        ms.WriteByte(0);
                    }
                    else 
                    {
                        byte[] rgid = Encoding.UTF8.GetBytes(mReplyDranetecId);
                        ms.WriteByte((byte)rgid.Length);
                        ms.Write(rgid, 0, rgid.Length);
                    }
                    // Index and total take one byte each, which is how the receiver reads them.
                    ms.WriteByte((byte)(i + 1));
                    ms.WriteByte((byte)totalCount);
                    ms.Write(mFrameBytes, 0, 4);
                    ms.Write(data, m, mDataPackSize);
                    ms.WriteByte((byte)10);
                    if (path == DataPath.P2P)
                    {
                        mUdpServer.SendDataBy(ms.ToArray(), DataPath.P2P);
                        // Pauses between packets, longer on the server path, to pace the stream.
                        Thread.Sleep(10);
                    }
                    else
                    {
                        mUdpServer.SendDataBy(ms.ToArray(), DataPath.Server);
                        Thread.Sleep(20);
                    }
                    m += mDataPackSize;
                }
                // The remainder packet uses totalCount as its index, so it is always the last
                // piece; when the length divides evenly no remainder packet is sent.
                if (m < data.Length)
                {
                    MemoryStream ms = new MemoryStream();
                    if (path == DataPath.P2P)
                    {
                        ms.WriteByte(0);
                    }
                    else 
                    {
                        byte[] rgid = Encoding.UTF8.GetBytes(mReplyDranetecId);
                        ms.WriteByte((byte)rgid.Length);
                        ms.Write(rgid, 0, rgid.Length);
                    }
                    ms.WriteByte((byte)totalCount);
                    ms.WriteByte((byte)totalCount);
                    ms.Write(mFrameBytes, 0, 4);
                    ms.Write(data, m, (data.Length - m));
                    ms.WriteByte((byte)10);
                    if (path == DataPath.P2P)
                    {
                        mUdpServer.SendDataBy(ms.ToArray(), DataPath.P2P);
                    }
                    else
                    {
                        mUdpServer.SendDataBy(ms.ToArray(), DataPath.Server);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.e(ex.ToString());
            }
        }

        /// <summary>
        /// Restarts the login loop after a logout reply, unless it is already repeating.
        /// </summary>
        private void RetryLogin() {
            if (IsInvoking("LoginVideoTask"))
            {
                return;
            }
            // Calls LoginVideoTask now and then every 10 seconds, until a successful login.back
            // cancels it.
            InvokeRepeating("LoginVideoTask", 0, 10);
        }

        public void LoginVideo()
        {
            LoginVideo(GM.DBM.DranetecId, GM.NM.OnlineNet.Rival.dranetecId, GM.NM.OnlineNet.Room);
        }

        /// <summary>
        /// Stores the ids and room even when already logged in, so later packets and requests use
        /// the new values. It only starts the login loop when not logged in.
        /// </summary>
        private void LoginVideo(string selfDranetecId, string rivalgranid, int roomId)
        {
            mSelfDranetecId = selfDranetecId;
            mReplyDranetecId = rivalgranid;
            mRoomId = roomId;
            if (Logined)
            {
                return;
            }
            InvokeRepeating("LoginVideoTask", 0, 10);
        }

        private void LoginVideoTask()
        {
            // A room id of -1 skips the attempt without stopping the repeat.
            if (mRoomId == -1)
            {
                return;
            }
            // Reports the local address as well, which getip.back later hands to a rival that
            // shares this side's public address.
            JsonData data = MakeJsonData("action", "login", "dranetecId", mSelfDranetecId, "rivalgranid", mReplyDranetecId, "ip", mSelfInsideIp.Ip, "port", mSelfInsideIp.Port, "roomId", mRoomId);
            mUdpServer.SendMessageTo(data.ToJson(), DataPath.Server);
        }

        /// <summary>
        /// Tells the server, then tears everything down at once without waiting for logout.back.
        /// </summary>
        public void LogoutVideo()
        {
            JsonData data = MakeJsonData("action", "logout", "dranetecId", mSelfDranetecId);
            if (mUdpServer != null)
            {
                mUdpServer.SendMessageTo(data.ToJson(), DataPath.Server);
            }
            Dispose();
        }

        /// <summary>
        /// Coroutine that sends a heartbeat every 5 seconds. It is started through
        /// GM.Me.StartCoroutine, so CancelInvoke in Dispose does not stop it; it ends at its next
        /// check after mLogined turns false.
        /// </summary>
        IEnumerator SendHeartThread()
        {
            while (mLogined)
            {
                JsonData data = MakeJsonData("action", "heart", "dranetecId", mSelfDranetecId, "roomId", mRoomId);
                mUdpServer.SendMessageTo(data.ToJson(), DataPath.Server);
                yield return new WaitForSeconds(5);
            }
        }

        /// <summary>
        /// Starts one lookup thread unless the rival's address is already known.
        /// </summary>
        private void TryGetRivalIp()
        {
            if (mIsRivalIpGot)
            {
                return;
            }
            mGetRivalIpThread = new Thread(GetRivalIpThread);
            mGetRivalIpThread.Start();
        }

        /// <summary>
        /// Waits 3 seconds, then asks for the rival's address up to 5 times, 3 seconds apart, so it
        /// lasts at most about 18 seconds. getip.back sets mIsRivalIpGot on the main thread, and
        /// this thread reads it. Success moves on to the direct-link attempt on the main thread;
        /// failure falls back to the server path.
        /// </summary>
        private void GetRivalIpThread()
        {
            Thread.Sleep(3000);
            for (int i = 0; i < 5; i++)
            {
                if (mIsRivalIpGot)
                {
                    break;
                }
                Log.i(string.Format("{0}. try to get other sides ip: {1}", i + 1, mReplyDranetecId));
                JsonData data = MakeJsonData("action", "getip", "dranetecId", mReplyDranetecId);
                mUdpServer.SendMessageTo(data.ToJson(), DataPath.Server);
                Thread.Sleep(3000);
            }
            if (mIsRivalIpGot)
            {
                UIThread.runInUiThread(() => 
                {
                    TryConmmunication();
                });
            }
            else
            {
                Log.w("get ip failed!!!!!!!!!!!!!!!!!!!!!!!!!=========");
                ConnectToP2P(false);
            }
        }

        /// <summary>
        /// mIsCalling allows only one attempt thread at a time; ConnectToP2P clears it.
        /// </summary>
        public void TryConmmunication()
        {
            if (mIsCalling)
            {
                Log.i("trying communication by p2p");
                return;
            }
            if (P2PConnected)
            {
                return;
            }
            mIsCalling = true;
            mCallingThread = new Thread(ConmmunicationThread);
            mCallingThread.Start();
        }

        /// <summary>
        /// Each round sends helpnat to the server, waits 3 seconds for the helpnat.back and nat
        /// exchange, then calls TryP2PNat. At the default of 20 rounds this lasts about a minute.
        /// Finishing without a link, or any exception, falls back to the server path.
        /// </summary>
        private void ConmmunicationThread()
        {
            try
            {
                for (int i = 0; i < P2P_CONNECT_TIMES; i++)
                {
                    if (P2PConnected)
                    {
                        break;
                    }
                    JsonData data = MakeJsonData("action", "helpnat", "dranetecId", mSelfDranetecId, "replyDranetecId", mReplyDranetecId);
                    mUdpServer.SendMessageTo(data.ToJson(), DataPath.Server);
                    Thread.Sleep(3000);
                    mUdpServer.TryP2PNat();
                }
                if (!P2PConnected)
                {
                    ConnectToP2P(false);
                }
            }
            catch (Exception ex)
            {
                Log.e(ex.Message);
                ConnectToP2P(false);
            }

        }

        /// <summary>
        /// Sent after nat.back to tell the server, under the rival's id, that the direct path
        /// answered.
        /// </summary>
        public void NotifyP2PConnected()
        {
            JsonData data = MakeJsonData("action", "natnotify", "replyDranetecId", mReplyDranetecId);
            mUdpServer.SendMessageTo(data.ToJson(), DataPath.Server);
        }

        /// <summary>
        /// Writes through GM.NM.OnlineVideoNet rather than through this instance's fields.
        /// </summary>
        private void SetVideoParams(float sendStep, int quality)
        {
            GM.NM.OnlineVideoNet.SendStep = sendStep;
            GM.NM.OnlineVideoNet.CameraQuality = quality;
        }

        /// <summary>
        /// Ignored when not logged in; otherwise the change runs on the main thread and clears
        /// mIsCalling. The direct path is taken only once, and only after natnotify.back has set
        /// mIsRivalP2PConnected; it raises the packet size to 5120. Failure restores 1024 bytes and
        /// the slower video settings.
        /// </summary>
        public void ConnectToP2P(bool isP2P)
        {
            if (!mLogined)
            {
                return;
            }
            UIThread.runInUiThread(() => 
            {
                mIsCalling = false;
                if (isP2P)
                {
                    if (!mIsRivalP2PConnected || mP2PConnected)
                    {
                        return;
                    }
                    Log.i("p2p connected=================================");
                    mP2PConnected = true;
                    GM.NM.OnlineNet.MakeGameRecord(2);
                    mDataPackSize = 5120;
                    // Video settings change only on Android; other platforms get the larger
                    // packets but keep their current step and quality.
                    if (Application.platform == RuntimePlatform.Android && Application.platform != RuntimePlatform.OSXEditor)
                    {
                        SetVideoParams(0.15f, 50);
                    }
                }
                else
                {
                    Log.i("p2p failed================================");
                    mP2PConnected = false;
                    mDataPackSize = 1024;
                    SetVideoParams(0.3f, 30);
                    GM.NM.OnlineNet.MakeGameRecord(1);
                }
            });
        }

        /// <summary>
        /// Handles JSON messages from the socket on the main thread, dispatching on the action
        /// field. A missing key or invalid JSON is caught and logged together with the raw text.
        /// </summary>
        private void OnVideoSocketCallback(string data)
        {
            UIThread.runInUiThread(() =>
            {
                try
                {
                    JsonData result_data = JsonMapper.ToObject(data);
                    string act = (result_data["action"].ToString());
                    if (act.Equals("login.back"))
                    {
                        if ((result_data["result"]).ToString() == "1")
                        {
                            // Once logged in, repeated login replies are ignored.
                            if (mLogined)
                            {
                                return;
                            }

                            mLogined = true;

                            if (IsInvoking("LoginVideoTask"))
                            {
                                CancelInvoke("LoginVideoTask");
                            }
                            GM.Me.StartCoroutine(SendHeartThread());
                            // This side's address as the server saw it, compared with the rival's
                            // in getip.back.
                            string ip = (result_data["ip"]).ToString();
                            int port = (int)(result_data["port"]);
                            mSelfOutsideIp = new IpAndPort(ip, port);
                            TryGetRivalIp();
                        }
                    }
                    else if (act.Equals("logout.back"))
                    {
                        // A server-side logout resets the link flags and starts logging in again.
                        mLogined = mP2PConnected = mIsCalling = mIsRivalIpGot = false;
                        RetryLogin();
                        if (Del_OnLogoutHall_CallBack != null)
                        {
                            Del_OnLogoutHall_CallBack(true);
                        }
                    }
                    else if (act.Equals("getip.back"))
                    {
                        if ((result_data["result"]).ToString() == "1")
                        {
                            mIsRivalIpGot = true;
                            string ip = (result_data["ip"]).ToString();
                            int port = (int)(result_data["port"]);
                            mRivalOutsideIp = new IpAndPort(ip, port);

                            string insideip = (result_data["insideip"]).ToString();
                            int insideport = (int)(result_data["insideport"]);
                            // When both sides share one public IP, the rival's local address and
                            // port are used; otherwise its public ones are used.
                            if (mSelfOutsideIp.Ip == mRivalOutsideIp.Ip)
                            {
                                mUdpServer.InitP2P(insideip, insideport);
                            }
                            else
                            {
                                mUdpServer.InitP2P(ip, port);
                            }
                        }
                    }
                    else if (act.Equals("helpnat.back"))
                    {
                        string ip = (result_data["ip"]).ToString();
                        int port = (int)(result_data["port"]);
                        // Sends a nat message straight to the address the server supplied.
                        mUdpServer.SendMessageToTarget("{\"action\":\"nat\"}", ip, port);
                    }
                    else if (act.Equals("nat"))
                    {
                        // Answers over the direct path only once InitP2P has run after getip.back.
                        if (mUdpServer.IsP2PInited)
                        {
                            JsonData notifyData = new JsonData();
                            notifyData["action"] = "nat.back";
                            mUdpServer.SendMessageTo(notifyData.ToJson(), DataPath.P2P);
                        }
                    }
                    else if (act.Equals("nat.back"))
                    {
                        // The reply shows this side can reach the rival, but ConnectToP2P still
                        // waits for natnotify.back before switching.
                        ConnectToP2P(true);
                        NotifyP2PConnected();
                    }
                    else if (act.Equals("natnotify.back"))
                    {
                        mIsRivalP2PConnected = true;
                        ConnectToP2P(true);
                    }
                }
                catch (Exception ex)
                {
                    Log.i(ex.Message + ",json:" + data);
                }
            });
        }

        /// <summary>
        /// Header: data[0] is the id length n, then come n id bytes, the index at n+1, the count at
        /// n+2, the frame number at n+3 to n+6, and the payload after that. On the direct path n is
        /// 0, so the index is data[1] and a packet needs at least 8 bytes. FrameDataList locks
        /// internally, so this may run on any thread.
        /// </summary>
        private void ConnectBytesReceiveCallback(byte[] data)
        {
            if (data == null || data.Length < 1)
            {
                return;
            }
            int num = data[0];
            // Requires the n+7 header bytes plus at least one more byte.
            if (data.Length < num + 8)
            {
                return;
            }
            int index = data[num + 1];
            int count = data[num + 2];
            if (count < 1 || index < 1 || index > count)
            {
                return;
            }
            byte[] framIndexBytes = new byte[4];
            // Before the direct link is up, packets come through the server, and only those whose
            // header id equals this side's own id are kept.
            if (!P2PConnected)
            {
                byte[] remote_dranetecId_bytes = new byte[num];
                for (int i = 1; i <= num; i++)
                {
                    remote_dranetecId_bytes[i - 1] = data[i];
                }
                string remote_dranetecId = Encoding.UTF8.GetString(remote_dranetecId_bytes);
                if (!(GM.DBM.DranetecId).Equals(remote_dranetecId.ToString()))
                {
                    return;
                }
            }
            for (int i = 0; i < 4; i++)
            {
                framIndexBytes[i] = data[num + 3 + i];
            }
            int fram = BitConverter.ToInt32(framIndexBytes, 0);
            mVideoFrameList.addFram(fram, count, index, data);
        }

        /// <summary>
        /// Returns the oldest completed frame, or null while none is ready; callers poll it.
        /// </summary>
        public byte[] getBytes()
        {
            return mVideoFrameList.getData();
        }

        /// <summary>
        /// Stops the login loop and resets the flags, which ends the heartbeat and the send loop.
        /// It then interrupts the send and calling threads, clears the queues and received frames,
        /// and closes the socket. Init must run again before reuse.
        /// </summary>
        public void Dispose()
        {
            CancelInvoke();
            RivalVideoSize = Vector2.zero;
            mLogined = mP2PConnected = mIsCalling = mIsRivalIpGot = mIsRivalP2PConnected = false;
            if (mSendThread != null && mSendThread.IsAlive)
            {
                mSendThread.Interrupt();
                mSendThread = null;
            }
            if (mGetRivalIpThread != null && mGetRivalIpThread.IsAlive)
            {
                mGetRivalIpThread = null;
            }
            if (mCallingThread != null && mCallingThread.IsAlive)
            {
                mCallingThread.Interrupt();
                mCallingThread = null;
            }
            mMainFuns.Clear();
            mSendProcess.Clear();
            mVideoFrameList.cleanData();
            if (mUdpServer != null)
            {
                mUdpServer.dispose();
            }
            Log.i("video net disposed!", Color.yellow);
        }
    }
}
