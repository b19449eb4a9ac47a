// Stand-in for the online video relay: the UDP server the app's video link (OnlineVideoNetController, UdpServer)
// talks to, on 127.0.0.1. Text datagrams are JSON lines: login (answered with the address the relay saw), heart,
// getip (the rival's seen and own-network addresses), helpnat (the rival's address, for a direct link), natnotify
// (passed to the rival: the direct link works from this side), logout. Any other datagram is a video chunk that
// starts with the rival's id ([length][id]...): it goes on, as it came, to the player with that id.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace ServerStandIn
{
    public partial class GameServer
    {
        Socket mVideoSocket;
        readonly Dictionary<string, VideoPeer> mVideoPeers = new Dictionary<string, VideoPeer>();

        public int VideoPort { get; private set; }

        // Video chunks passed on so far.
        public int VideoChunksRelayed { get; private set; }

        class VideoPeer
        {
            public IPEndPoint Seen;
            public string InsideIp;
            public int InsidePort;
        }

        void StartVideoRelay(int port)
        {
            mVideoSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            mVideoSocket.Bind(new IPEndPoint(IPAddress.Loopback, port));
            VideoPort = ((IPEndPoint)mVideoSocket.LocalEndPoint).Port;
            new Thread(RelayVideo) { IsBackground = true, Name = "video relay" }.Start();
        }

        void RelayVideo()
        {
            byte[] buffer = new byte[65536];
            while (true)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                int length;
                try
                {
                    length = mVideoSocket.ReceiveFrom(buffer, ref from);
                }
                catch (SocketException)
                {
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                byte[] data = new byte[length];
                Array.Copy(buffer, data, length);
                lock (Store)
                {
                    if (length > 0 && data[0] == '{')
                    {
                        VideoMessage(JsonNode.Parse(Encoding.UTF8.GetString(data)).AsObject(), (IPEndPoint)from);
                    }
                    else if (length > 1 && length > data[0] && mVideoPeers.TryGetValue(Encoding.UTF8.GetString(data, 1, data[0]), out VideoPeer to))
                    {
                        VideoChunksRelayed++;
                        mVideoSocket.SendTo(data, to.Seen);
                    }
                }
            }
        }

        void VideoMessage(JsonObject m, IPEndPoint from)
        {
            string action = (string)m["action"];
            string id = (string)m["dranetecId"] ?? "";
            if (action != "heart")
            {
                Log?.Invoke("[video] " + from + ": " + m.ToJsonString());
            }
            switch (action)
            {
                case "login":
                    mVideoPeers[id] = new VideoPeer { Seen = from, InsideIp = (string)m["ip"], InsidePort = Int(m, "port") };
                    VideoSend(from, new JsonObject { ["action"] = "login.back", ["result"] = 1, ["ip"] = from.Address.ToString(), ["port"] = from.Port });
                    break;
                case "getip":
                    JsonObject back = new JsonObject { ["action"] = "getip.back", ["result"] = 0 };
                    if (mVideoPeers.TryGetValue(id, out VideoPeer rival))
                    {
                        back["result"] = 1;
                        back["ip"] = rival.Seen.Address.ToString();
                        back["port"] = rival.Seen.Port;
                        back["insideip"] = rival.InsideIp;
                        back["insideport"] = rival.InsidePort;
                    }
                    VideoSend(from, back);
                    break;
                case "helpnat":
                    if (mVideoPeers.TryGetValue((string)m["replyDranetecId"] ?? "", out VideoPeer peer))
                    {
                        VideoSend(from, new JsonObject { ["action"] = "helpnat.back", ["ip"] = peer.Seen.Address.ToString(), ["port"] = peer.Seen.Port });
                    }
                    break;
                case "natnotify":
                    if (mVideoPeers.TryGetValue((string)m["replyDranetecId"] ?? "", out VideoPeer told))
                    {
                        VideoSend(told.Seen, new JsonObject { ["action"] = "natnotify.back" });
                    }
                    break;
                case "logout":
                    mVideoPeers.Remove(id);
                    VideoSend(from, new JsonObject { ["action"] = "logout.back" });
                    break;
            }
        }

        void VideoSend(IPEndPoint to, JsonObject m)
        {
            mVideoSocket.SendTo(Encoding.UTF8.GetBytes(m.ToJsonString() + "\n"), to);
        }
    }
}
