// Stand-in for UnityEngine.Ping: a real ICMP echo through System.Net.NetworkInformation; isDone turns true when the
// reply arrives (an unanswered ping never completes, as in Unity) and time holds the round trip in milliseconds.
using System;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class Ping
    {
        private volatile bool mDone;
        private int mTime = -1;

        public Ping(string address)
        {
            ip = address;
            Task.Run(async () =>
            {
                try
                {
                    using (System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping())
                    {
                        PingReply reply = await ping.SendPingAsync(address, 2000);
                        if (reply.Status == IPStatus.Success)
                        {
                            mTime = (int)reply.RoundtripTime;
                            mDone = true;
                        }
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        public string ip { get; private set; }
        public bool isDone { get { return mDone; } }
        public int time { get { return mDone ? mTime : -1; } }

        public void DestroyPing()
        {
        }
    }
}
