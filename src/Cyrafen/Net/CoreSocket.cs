/*
 * TCP client holding one connection for BridgeSocket. Init connects on a background thread that
 * then starts a receive loop. Each frame is a 4-byte big-endian length that counts itself,
 * followed by a body that goes to BridgeSocket.Me.ReceiveData. mIsThreadRunning gates both sending
 * and receiving, and a disconnect is reported to the handler once through HeartBreak.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Cyrafen.Net
{
		internal class CoreSocket
		{
				private Socket mSocket = null;
				private Thread mReciveThread;
				private bool mIsThreadRunning = true;

				/// <summary>
				/// Starts as the token given to Init and is replaced by the token from
				/// connect.success.
				/// </summary>
				public string SessionId{ get; internal set; }

				public CoreSocket ()
				{
				}

				public bool Init (string ip, int port, string sessionId)
				{
						// Returns false at once; success is not signalled, and failure arrives as
						// a connect.fail notify. ip must be a literal IPv4 address, since the
						// socket is InterNetwork.
						new Thread(new ThreadStart(()=>{
								try {
										SessionId = sessionId;
										
										IPAddress address = IPAddress.Parse (ip);
										IPEndPoint endpoint = new IPEndPoint (address, port);
										mSocket = new Socket (AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
										mSocket.Connect (endpoint);

										mReciveThread = new Thread (new ThreadStart (RunReceiveThread));
										mReciveThread.Start ();
								} catch (Exception e) {
										BridgeSocket.Me.HeartBreak ("connect.fail", string.Format ("connect ip [{0}] fail.", ip));
								}
						})).Start();
						return false;
				}

				public bool SendData (byte[] data)
				{
						if (data == null) {
								return false;
						}
						if (!mIsThreadRunning) {
								return false;
						}
						// A blocking send; a result of 0 or less marks the link down, yet true is
						// still returned.
						int len = mSocket.Send (data);
						if (len <= 0) {
								Disconnect ();
						}
						return true;
				}

				public void Dispose ()
				{
						try {
								// Clearing the flag first keeps Disconnect from reporting
								// distconnection during shutdown. The thread is not joined: its
								// loop ends at its next flag check, or when Close makes a blocked
								// Receive fail.
								mIsThreadRunning = false;
								if (mReciveThread != null && mReciveThread.IsAlive) {
										mReciveThread = null;
								}
								
								if (mSocket == null) {
										return;
								}
				
								if (!mSocket.Connected) {
										return;
								}
								mSocket.Shutdown (SocketShutdown.Both);
								mSocket.Close ();
						} catch (System.Exception e) {
								Log.e (e.Message);
						}
				}

				// Listen for external events  
				private void RunReceiveThread ()
				{
						while (true) {
								Thread.Sleep (1);
								if (!mIsThreadRunning) {
										break;
								}
								
								try {
										byte[] header = new byte[4];
										if (mSocket == null || !mSocket.Connected) {
												break;
										}
										int size = 0;
										int got = 1;
										// Receive may return fewer bytes than asked for, so this
										// loops until four have arrived; a return of 0 means the
										// peer closed.
										while (size < 4 && got > 0) {
												got = mSocket.Receive (header, size, 4 - size, SocketFlags.None);
												size += got;
										}
										if (got <= 0) {
												Disconnect ();
												break;
										}
										if (size == 4) {
												// The length counts its own four bytes, so a header
												// of 20 leaves a 16-byte body.
												int len = ByteUtil.convertInt (header, 0) - 4;
												if (len > 0) {
														MemoryStream body = new MemoryStream ();
														byte[] chunk = new byte[Math.Min (len, 4096)];
														int _t = 0;
														while (true) {
																// Never asks for more than the rest of this body, so
																// the next frame's header stays in the socket.
																size = mSocket.Receive (chunk, 0, Math.Min (chunk.Length, len - _t), SocketFlags.None);
																if (size > 0) {
																		body.Write (chunk, 0, size);
																		_t += size;
																} else {
																		Disconnect ();
																		break;
																}
																if (_t == len) {
																		bool result = ReceiveData (body.ToArray ());
																		// Undecodable data stops the loop without a notify,
																		// since mIsThreadRunning is cleared directly.
																		if (!result) {
																				mIsThreadRunning = false;
																				break;
																		}
																		break;
																}
																Thread.Sleep (5);
																if (!mIsThreadRunning) {
																		break;
																}
														}
												} else {
														Log.i ("接受信息位数不对");
														Disconnect ();
														break;
												}
										}
								} catch (Exception e) {
										// Errors while the socket still reports connected are
										// ignored, and the loop reads again.
										if (!mSocket.Connected) {
												Log.i ("socket 异常" + DateTime.Now.ToString ("HH:mm:ss.fff"));
												Disconnect ();
										}
								}
						}
				}

				private bool ReceiveData (byte[] data)
				{
						return BridgeSocket.Me.ReceiveData (data);
				}

				private void Disconnect ()
				{
						// The flag makes the report happen once per connection.
						if (mIsThreadRunning) {
								BridgeSocket.Me.HeartBreak ("distconnection", "native net error.");
								mIsThreadRunning = false;
						}
				}
		}
}
