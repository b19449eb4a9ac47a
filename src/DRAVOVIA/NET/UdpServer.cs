/*
 * Runs one UDP socket that exchanges newline-terminated text and raw bytes with a server and, once
 * set up, with a peer. Init must come first: it resolves the server address from
 * GM.NM.OnlineVideoNet, binds a local port, starts a background receive thread and returns the
 * local endpoint. InitP2P must precede any send on the P2P path. Sends choose the server or peer
 * endpoint by DataPath. The receive thread passes each datagram to one of the two callbacks given
 * to Init, on that thread rather than the caller's, until dispose stops it and closes the socket.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TeldaDor;

namespace DRAVOVIA.NET
{
    public class UdpServer
    {
        private Socket mSocketSender;

        public delegate void NetCharCallBack(string data);
        public delegate void NetByteCallBack(byte[] data);

        /// <summary>
        /// Used for the socket buffer sizes.
        /// </summary>
        private static int SIZE = 10240;

        /// <summary>
        /// Receives datagrams whose first byte is 0x7b, decoded as UTF-8; callFun receives every
        /// other datagram as raw bytes.
        /// </summary>
        private NetCharCallBack callCharFun;
        private NetByteCallBack callFun;

        private Thread mReceiveThread;

        private EndPoint remoteServerEndPoint;
        private EndPoint remoteP2PEndPoint;
        /// <summary>
        /// Built in Init from the port that the bind loop finally tries.
        /// </summary>
        private EndPoint localUdpEndPoint;

        /// <summary>
        /// Loop condition for the receive thread; Init sets it true and dispose sets it false.
        /// </summary>
        private bool mReceiveble = true;
        /// <summary>
        /// Set only by InitP2P; dispose leaves it as it is.
        /// </summary>
        public bool IsP2PInited;

        public UdpServer()
        {
        }

        /// <summary>
        /// Returns null instead of throwing when any step fails, after logging the error.
        /// </summary>
        public IPEndPoint Init(NetCharCallBack serverDataCallback, NetByteCallBack p2pDataCallback)
        {
            callCharFun = serverDataCallback;
            callFun = p2pDataCallback;
            IPAddress ipAddress = null;
            try
            {
                // A host name that is not a literal address is resolved through DNS, and the first
                // IPv4 address returned is used.
                if (!IPAddress.TryParse(GM.NM.OnlineVideoNet.VIDEO_IP, out ipAddress))
                {
                    IPHostEntry hosEntry = Dns.GetHostEntry(GM.NM.OnlineVideoNet.VIDEO_IP);
                    IPAddress[] addr = hosEntry.AddressList;
                    // Array.Find yields null when no IPv4 address exists, so the first address of
                    // any family is used instead; an empty list throws, which the outer catch
                    // turns into a null result.
                    ipAddress = Array.Find(addr, a => a.AddressFamily == AddressFamily.InterNetwork) ?? addr[0];
                }

                remoteServerEndPoint = new IPEndPoint(ipAddress, GM.NM.OnlineVideoNet.VIDEO_PORT);
                mSocketSender = null;
                mReceiveThread = null;

                mSocketSender = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                mSocketSender.SendBufferSize = SIZE;
                mSocketSender.ReceiveBufferSize = SIZE;

                // Each failed bind adds one to the shared OnlineVideoNet.UDP_PORT and retries, and
                // that value keeps the increments for later calls. Because n is checked before
                // each try, at most 51 binds are attempted. After that the loop ends with the
                // socket unbound, the receive thread still starts, and LocalEndPoint, which is
                // null for an unbound socket, makes Init return null.
                int n = 0;
                while (true)
                {
                    if (n > 50)
                    {
                        break;
                    }
                    try
                    {
                        localUdpEndPoint = new IPEndPoint(IPAddress.Any, GM.NM.OnlineVideoNet.UDP_PORT);
                        mSocketSender.Bind(localUdpEndPoint);
                        break;
                    }
                    catch (Exception ex)
                    {
                        Log.e("Bind:" + ex.Message);

                        GM.NM.OnlineVideoNet.UDP_PORT = GM.NM.OnlineVideoNet.UDP_PORT + 1;
                        n++;
                    }
                }

                mReceiveble = true;
                mReceiveThread = new Thread(new ThreadStart(this.ReceiveThread));
                mReceiveThread.Start();

                // The socket is bound to IPAddress.Any, so only the port of the returned endpoint
                // identifies this client.
                return this.mSocketSender.LocalEndPoint as IPEndPoint;
            }
            catch (Exception e)
            {
                Log.e(e.ToString());
            }

            return null;
        }

        /// <summary>
        /// IPAddress.Parse needs a literal address and throws FormatException otherwise; unlike
        /// Init there is no DNS lookup and no catch here.
        /// </summary>
        public void InitP2P(string ip, int port)
        {
            IPAddress ipAddress = IPAddress.Parse(ip);
            remoteP2PEndPoint = new IPEndPoint(ipAddress, port);
            IsP2PInited = true;
        }

        /// <summary>
        /// Returns without sending while the socket is missing or unbound, and appends a newline to
        /// each message. A failed send, such as a P2P send made while the peer endpoint is still
        /// null before InitP2P, is logged rather than thrown.
        /// </summary>
        public void SendMessageTo(string data, OnlineVideoNetController.DataPath path)
        {
            try
            {
                if (mSocketSender == null || !mSocketSender.IsBound)
                {
                    return;
                }
                byte[] s = Encoding.UTF8.GetBytes(data + "\n");

                switch (path)
                {
                    case OnlineVideoNetController.DataPath.P2P:
                        mSocketSender.SendTo(s, this.remoteP2PEndPoint);
                        break;
                    default:
                        mSocketSender.SendTo(s, this.remoteServerEndPoint);
                        break;
                }

            }
            catch (Exception e)
            {
                Log.e(e.ToString());
            }
        }

        /// <summary>
        /// Checks only for a missing socket and catches nothing, so a bad address or a failed send
        /// throws to the caller.
        /// </summary>
        public void SendMessageToTarget(string senddata, string ip, int port)
        {
            if (this.mSocketSender == null)
            {
                return;
            }
            IPAddress ipAddress = IPAddress.Parse(ip);
            IPEndPoint epServer = new IPEndPoint(ipAddress, port);

            Byte[] s = Encoding.UTF8.GetBytes(senddata + "\n");
            this.mSocketSender.SendTo(s, epServer);
        }

        /// <summary>
        /// Sends the bytes as given, with no newline, and catches nothing.
        /// </summary>
        public void SendDataBy(byte[] data, OnlineVideoNetController.DataPath path)
        {
            if (this.mSocketSender == null || !this.mSocketSender.IsBound)
            {
                return;
            }

            switch (path)
            {
                case OnlineVideoNetController.DataPath.P2P:
                    mSocketSender.SendTo(data, this.remoteP2PEndPoint);
                    break;
                default:
                    mSocketSender.SendTo(data, this.remoteServerEndPoint);
                    break;
            }
        }

        /// <summary>
        /// Goes through SendMessageTo on the P2P path, so it needs InitP2P first and sends nothing
        /// before Init has bound the socket.
        /// </summary>
        public void TryP2PNat()
        {
            string s = @"{""action"":""nat""}";
            this.SendMessageTo(s, OnlineVideoNetController.DataPath.P2P);
        }

        private void ReceiveThread()
        {
            int readSize = ushort.MaxValue;
            EndPoint sender = new IPEndPoint(IPAddress.Any, 0);
            while (mReceiveble)
            {
                // Each pass sleeps 20 ms before the blocking ReceiveFrom, and the flag is checked
                // again after the sleep so that a stop during the sleep ends the loop without
                // another read.
                Thread.Sleep(20);
                if (!mReceiveble)
                {
                    Log.i("false runReceiveThread");
                    break;
                }

                try
                {
                    MemoryStream ms = new MemoryStream();
                    int len = readSize;
                    // The buffer holds any whole datagram, so one read takes exactly one message
                    // and never fills the buffer.
                    while (len == readSize)
                    {
                        byte[] recieveData = new byte[readSize];
                        //接收客户端信息
                        len = mSocketSender.ReceiveFrom(recieveData, ref sender);
                        if (len <= 0)
                        {
                            break;
                        }

                        ms.Write(recieveData, 0, len);
                        if (mSocketSender.Available == 0)
                        {
                            break;
                        }
                    }

                    // A zero-length read ends the whole thread, not only this message.
                    if (len <= 0) break;

                    byte[] data = ms.ToArray();
                    
                    if (data[0] == 0x7b)
                    {
                        String s = Encoding.UTF8.GetString(data);

                        if (callCharFun != null)
                        {
                            callCharFun(s);
                        }
                    }
                    else
                    {
                        if (callFun != null)
                        {
                            callFun(data);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Errors are logged and the loop continues. After dispose clears the flag and
                    // closes the socket, the blocked ReceiveFrom fails, the error is logged, and
                    // the loop condition then ends the thread.
                    Log.e(e.Message);
                }
            }

            Log.w("exit SocketCommunication receive thread");
        }

        /// <summary>
        /// Callbacks are cleared first, so a datagram read during shutdown reaches no handler. The
        /// flag is cleared before Close so the receive loop exits once its blocked read fails; the
        /// thread is not waited for.
        /// </summary>
        public void dispose()
        {
            callCharFun = null;
            callFun = null;
            if (mReceiveThread != null && mReceiveThread.IsAlive)
            {
                mReceiveble = false;
                mReceiveThread = null;
            }

            if (mSocketSender != null)
            {
                mSocketSender.Close();
                mSocketSender = null;
            }

            mReceiveble = false;
        }
    }
}
