/*
 * Singleton link between game code and the TCP connection. Init starts a send thread and a
 * dispatch thread and creates a CoreSocket. Send queues an InstructData, which the send thread
 * stamps with the session token, wraps in a ProtocolData and writes. CoreSocket's receive thread
 * calls ReceiveData, which answers sync itself, saves the token from connect.success, starts the
 * heartbeat on login.back, measures the round trip on heart.back, and queues instructs for the
 * dispatch thread to hand to IReceiveHandle. Both queues are guarded by locking the list and woken
 * with Monitor.Pulse; Dispose clears the run flags, wakes both queue threads and joins all three
 * threads.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using LitJson;
using TeldaDor;

namespace Cyrafen.Net
{
		internal class BridgeSocket
		{
				private CoreSocket mCoreSocket;
			
				/// <summary>
				/// Millisecond time of the heart whose reply is awaited; SendHeart refreshes it
				/// only when the previous heart was answered, so unanswered hearts keep the
				/// earliest time.
				/// </summary>
				private long mLastHeardSendTime;
				/// <summary>
				/// Link level from the last heart.back "level"; 5 until the first reply arrives.
				/// </summary>
				private int mHeartLevel = 5;
				/// <summary>
				/// Milliseconds between heartbeat sends; mHeartTimeout is the gap since the awaited
				/// heart after which the heartbeat thread reports "timeout".
				/// </summary>
				private long mHeartSendInvite = 3000;
				private long mHeartTimeout = 6000;
				/// <summary>
				/// Round trip of the last answered heart in milliseconds, sent to the server as "t"
				/// in the next heart.
				/// </summary>
				private long mHeartTime;
				/// <summary>
				/// Time of the last heartbeat tick; 0 makes the next heartbeat thread reset both
				/// clocks to its start time.
				/// </summary>
				private long mCurrentSendInvite;
				/// <summary>
				/// True once the last heart has been answered; each SendHeart clears it.
				/// </summary>
				private bool hearCallback = true;
				private bool mIsHeartThreadRunning = true;
				private List<InstructData> mSendProcess = new List<InstructData>();
				private List<InstructData> mReceiveProcess = new List<InstructData>();

				private Thread mHeartThread;
				private Thread mSendThread;
				private Thread mReceiveThread;

				private bool mIsThreadRunning;

				private IReceiveHandle mReceiveHandle;

				private static BridgeSocket sBridgeSocket;

				BridgeSocket ()
				{
				}

				public static BridgeSocket Me {
						get {
								if (sBridgeSocket == null) {
										sBridgeSocket = new BridgeSocket ();
								}
								return sBridgeSocket;
						}
				}

				/// <summary>
				/// The CoreSocket connects on its own thread, so Init returns before the link is
				/// up, and a failure arrives later as a "notify" with code "connect.fail". The
				/// fresh queues drop anything left from before.
				/// </summary>
				public void Init (string pIp, int pPort, string token, IReceiveHandle pReceiveHandle)
				{
						Log.i ("初始化socket ip: " + pIp + " 端口：" + pPort);
						mReceiveHandle = pReceiveHandle;
					
						mReceiveProcess = new List<InstructData> ();
						mSendProcess = new List<InstructData> ();
						//开启通讯线程
						StartWorking ();
						//开启socket服务
						mCoreSocket = new CoreSocket ();
						mCoreSocket.Init (pIp, pPort, token);
				}

				public void Dispose ()
				{
						mReceiveHandle = null;
						mIsThreadRunning = false;
						mIsHeartThreadRunning = false;
				
						// An entry with an empty action wakes a thread blocked in Monitor.Wait;
						// because mIsThreadRunning is already false, each loop exits when it
						// wakes, and items still queued are dropped.
						lock (mSendProcess) {
								Log.i ("清除发送队列！");
								mSendProcess.Add (new InstructData ());
								Monitor.Pulse (mSendProcess);
						}
				
						lock (mReceiveProcess) {
								Log.i ("清除接收队列！");
								mReceiveProcess.Add (new InstructData ());
								Monitor.Pulse (mReceiveProcess);
						}
				
						Thread.Sleep (50);
						if (mSendThread != null && mSendThread.IsAlive) {
								mSendThread.Join ();
						}
						if (mReceiveThread != null && mReceiveThread.IsAlive) {
								mReceiveThread.Join ();
						}
						// The heartbeat loop sees mIsHeartThreadRunning within one 50 ms poll.
						if (mHeartThread != null && mHeartThread.IsAlive) {
								mHeartThread.Join ();
						}
						Log.i ("停止收发和心跳线程");
						//延长心跳不激活时间，保证不可用的情况下心跳数为1；
						mCurrentSendInvite = 0;
						//断开socket
						if (mCoreSocket != null) {
								mCoreSocket.Dispose ();
								mCoreSocket = null;
						}
				}

				public void StartWorking ()
				{
						Log.i ("开启收发线程");
						mIsThreadRunning = true;
						//初始化发送线程
						mSendThread = new Thread (new ThreadStart (RunSendThread));
						mReceiveThread = new Thread (new ThreadStart (RunReceiveThread));
						
						mSendThread.Start ();
						mReceiveThread.Start ();
				}

				public bool Send (string action)
				{
						// Returns true once the item is queued, not once it is sent; the message
						// is empty.
						return Send (action, 1, string.Empty);
				}

				public bool Send (string action, string data)
				{
						return Send (action, 1, data);
				}

				public bool Send (string action, int version, string data)
				{
						InstructData pEntity = new InstructData ();
						pEntity.action = action;
						pEntity.version = version;
						pEntity.message = data;
						// SendDataTransit recomputes this digest after stamping the token.
						pEntity.genKey ();
						
						lock (mSendProcess) {
								mSendProcess.Add (pEntity);
								Monitor.Pulse (mSendProcess);
						}
						return true;
				}

				private bool SendDataTransit (InstructData cmd)
				{
						// The token is read when the item leaves the queue, so it is the session
						// id current at that moment, such as the one saved from connect.success.
						cmd.token = mCoreSocket.SessionId;
						cmd.genKey ();
						// Hearts go out every 3 s and are left out of the log.
						if (!cmd.action.Equals ("heart")) {
								Log.i ("SendDataTransit" + cmd.action);
						}
						ProtocolData protocolData = new ProtocolData ();
						protocolData.addInstructs (cmd);
				
						if (mCoreSocket != null) {
								// Also returns false when convert produces no bytes.
								return mCoreSocket.SendData (protocolData.convert ());
						}
						return false;
				}
			
				private void RunSendThread ()
				{
						while (true) {
					
								Thread.Sleep (1);
								if (!mIsThreadRunning) {
										Log.w ("停止发送线程");
										break;
								}
						
								try {
										InstructData sendData = null;
										// The whole step, including the network write in
										// SendDataTransit, runs under this lock, so Send callers
										// on other threads wait while a write is in progress;
										// Monitor.Wait releases the lock until the next Pulse.
										lock (mSendProcess) {
												if (mSendProcess.Count > 0) {
														sendData = mSendProcess [0];
														mSendProcess.RemoveAt (0);
												}
												if (sendData == null) {
														Monitor.Wait (mSendProcess);
												} else {
														// The empty-action entry from Dispose ends the
														// thread.
														if (string.IsNullOrEmpty (sendData.action)) {
																Log.w ("空数据，停止发送线程");
																break;
														}
														SendDataTransit (sendData);
												}
										}
								} catch (System.Exception ex) {
										// A failed send is logged, the item is dropped and the
										// loop continues.
										Log.e (ex.ToString ());
								}
						}
				}
			
				public bool ReceiveData (byte[] receiveData)
				{
						//unzip or decrypt data when received first bytes.
						ProtocolData dataPool = ProtocolData.convert (receiveData);
						// null means the bytes could not be decoded; returning false makes
						// CoreSocket stop its receive loop.
						if (dataPool != null) {
								foreach (var cmd in dataPool.instructs) {
										// Runs on CoreSocket's receive thread. A sync is answered
										// at once, bypassing the send queue, and is never passed
										// to the handler; the reply is the same JSON with sign
										// replaced by MoMoUtils.GetFromString(sign + KEY).
										if ("sync".Equals (cmd.action)) {
												JsonData cmdData = JsonMapper.ToObject (cmd.message);
												string sign = (string)cmdData ["sign"];
												string resign = MoMoUtils.GetFromString (sign + ByteUtil.KEY);
												cmdData ["sign"] = resign;
						
												InstructData _cmd = new InstructData ();
												_cmd.action = "sync";
												_cmd.message = cmdData.ToJson ();
												SendDataTransit (_cmd);
										} else if ("connect.success".Equals (cmd.action)) {
												JsonData cmdData = JsonMapper.ToObject (cmd.message);
												// The token becomes SessionId, which SendDataTransit
												// stamps on every later outgoing instruct.
												string token = (string)cmdData ["token"];
												//回复成功，保存token连接
												mCoreSocket.SessionId = token;
												Log.i ("socket 连接成功！");
												ReceiveCallback (cmd);
										} else if ("login.back".Equals (cmd.action)) {
												Log.i ("登陆成功！");
												//登录成功后，开启心跳线程
												if (mHeartThread != null && mHeartThread.IsAlive) {
														// A repeated login.back stops the old heartbeat
														// first, and Join can block this receive thread for
														// up to one 50 ms poll.
														mIsHeartThreadRunning = false;
														mHeartThread.Join ();
												}
												//新线程开启的心跳线程发送
												mIsHeartThreadRunning = true;
												mHeartThread = new Thread (new ThreadStart (runSendHeartThread));
												mHeartThread.Start ();
												Log.i ("开启新的心跳包！");
												// Marks no heart as pending, so the first SendHeart
												// records its send time.
												hearCallback = true;
												ReceiveCallback (cmd);
										} else if ("heart.back".Equals (cmd.action)) {
												hearCallback = true;
												// Round trip measured from the oldest unanswered
												// heart to now.
												mHeartTime = GetCurrentTime () - mLastHeardSendTime;
					
												JsonData cmdData = JsonMapper.ToObject (cmd.message);
												// The server's level replaces mHeartLevel and is
												// also copied to GM.DBM.CurrentPlayer.netLevel.
												GM.DBM.CurrentPlayer.netLevel = mHeartLevel = (int)cmdData ["level"];
												ReceiveCallback (cmd);
										} else {
												// Every other action goes to the handler unchanged.
												ReceiveCallback (cmd);
										}
								}
								return true;
						}
						return false;
				}

				private void ReceiveCallback (InstructData pEntity)
				{
						// Called from the socket and heartbeat threads; the dispatch thread drains
						// the list in order.
						lock (mReceiveProcess) {
								mReceiveProcess.Add (pEntity);
								Monitor.Pulse (mReceiveProcess);
						}
				}
				//分发数据线程
				private void RunReceiveThread ()
				{
						while (true) {
								if (!mIsThreadRunning) {
										Log.w ("停止接收线程");
										break;
								}
						
								try {
										InstructData receiveData = null;
										lock (mReceiveProcess) {
												if (mReceiveProcess.Count > 0) {
														receiveData = mReceiveProcess [0];
														mReceiveProcess.RemoveAt (0);
												}
												if (receiveData == null) {
														// No Sleep in this loop: the thread blocks here
														// until ReceiveCallback or Dispose pulses the list.
														Monitor.Wait (mReceiveProcess);
												} else {
														if (string.IsNullOrEmpty (receiveData.action)) {
																Log.w ("空数据，停止接收线程");
																break;
														}
														// The handler runs while mReceiveProcess is locked,
														// so ReceiveCallback waits until it returns; a
														// handler exception is logged and the item is
														// dropped.
														mReceiveHandle.SocketDataCallback (receiveData.action, receiveData.message);
												}
										}
								} catch (System.Exception ex) {
										Log.e (ex.ToString ());
								}
						}
				}

				public void RegReceiveListener (IReceiveHandle pReceiveHandle)
				{
						// Takes effect from the next item dispatched.
						mReceiveHandle = pReceiveHandle;
				}
			
				public void SendHeart ()
				{
						JsonData data = new JsonData ();
						data ["t"] = mHeartTime;
				
						InstructData pEntity = new InstructData ();
						pEntity.action = "heart";
						pEntity.message = data.ToJson ();
						// Only the first unanswered heart sets the clock: if a heart sent at 3000
						// gets no reply, the next one at 6000 keeps 3000.
						if (hearCallback) {
								mLastHeardSendTime = GetCurrentTime ();
						}
						hearCallback = false;
						SendDataTransit (pEntity);
				}

				private void runSendHeartThread ()
				{
						// 0 only before the first heartbeat thread and after Dispose; a thread
						// started by a later login.back keeps the old clocks.
						if (mCurrentSendInvite == 0) {
								mCurrentSendInvite = GetCurrentTime ();
								mLastHeardSendTime = GetCurrentTime ();
						}
				
						while (true) {
								Thread.Sleep (50);
				
								if (!mIsHeartThreadRunning) {
										break;
								}
								long time = GetCurrentTime ();
								// Trace: login at 0. At 3000 a heart is sent and timed from 3000.
								// With no reply, at 6000 the gap is 3000, so another heart is
								// sent. At 9000 the gap reaches 6000 and the thread stops with
								// "timeout".
								if (time - mCurrentSendInvite >= mHeartSendInvite) {
										if (time - mLastHeardSendTime >= mHeartTimeout) {
												//timeout
												mIsHeartThreadRunning = false;
												HeartBreak ("timeout", "send heart timeout.");
										} else {
												mCurrentSendInvite = time;
												SendHeart ();
										}
								}
						}

				}
			
				public void HeartBreak (string code, string msg)
				{
						// Turns a local failure into a "notify" instruct carrying code and msg,
						// queued to the handler like server data; connect.fail, distconnection and
						// timeout all arrive this way.
						JsonData json = new JsonData ();
						json ["code"] = code;
						json ["msg"] = msg;
						InstructData pEntity = new InstructData ();
						pEntity.action = "notify";
						pEntity.message = json.ToJson ();
						ReceiveCallback (pEntity);
				}

				public long GetHeartTime ()
				{
						// Example: with a last round trip of 120 ms, a heart pending for 80 ms
						// still reports 120, and one pending for 500 ms reports 500.
						if (hearCallback) {
								return mHeartTime;
						}
						long heartTime = GetCurrentTime () - mLastHeardSendTime;
						if (heartTime < mHeartTime) {
								return mHeartTime;
						}
						return heartTime;
				}

				public long GetHeartLevel ()
				{
						// Same rule as GetHeartTime, except that a pending heart older than the
						// last round trip reports level 1.
						if (hearCallback) {
								return mHeartLevel;
						}
						long heartTime = GetCurrentTime () - mLastHeardSendTime;
						if (heartTime < mHeartTime) {
								return mHeartLevel;
						}
						return 1;
				}
			
				private long GetCurrentTime ()
				{
						// DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds.
						return DateTime.Now.Ticks / 10000;
				}
		}
}
